/*
 * Serial driver add-in listing four device entries under the fiscal device manufacturer.
 * Initialize runs the base first and then sets all three line widths to 34, so these values
 * replace any the base assigned. Connect sets the port, baud rate and password from the parameters
 * but always uses the Windows Cyrillic code page rather than reading an encoding from them.
 */
using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialReceiptPrinterDriver : IclUsnFiscalDriver<SerialDeviceConnector>,
	IExternalDisplayController
{
	public SerialReceiptPrinterDriver()
	{
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] {
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorAmico),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorSprinter),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorNexus),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorCommander),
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
		// Settings are applied only on a fresh connection; base.Connect runs either way.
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
