/*
 * Serial fiscal memory printer driver add-in listing four device entries. Initialize runs the base
 * first, then sets the fiscal, non-fiscal and item-name widths to 34 characters each. Connect
 * applies the port, baud rate and password from the parameters plus the fixed Windows Cyrillic
 * code page, but only when the connector is not yet connected; base.Connect runs either way.
 */
using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialFiscalMemoryPrinterDriver : FiscalMemoryPrinterRS232<SerialDeviceConnector>,
	IExternalDisplayController
{
	public SerialFiscalMemoryPrinterDriver()
	{
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] {
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorFprint),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorComet),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorIris),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, StringTable.GetString2(-1982022266)),
		};
	}

	public override void Initialize()
	{
		base.Initialize();
		nonFiscalTextCharsPerLine = 34;	// symbols
		fiscalTextCharsPerLine = 34;	// symbols
		itemNameCharsPerLine = 34;	// symbols
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			SetPassword(parameters);
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
		}

		base.Connect(parameters);
	}
}
