/*
 * Driver add-in on the IclUsnFiscalDriver base that talks through a BluetoothPrinterConnector,
 * advertising three device entries and three attributes, including paper cutting. Initialize lets
 * the base run first and then sets all three line widths to 34. Connect acts only when the link is
 * not open: it lets the connector read its own settings, sets the password and the fixed Windows
 * Cyrillic code page, then calls the base Connect.
 */
using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialCustomerDisplayDriver : IclUsnFiscalDriver<BluetoothPrinterConnector>,
	IExternalDisplayController
{
	public SerialCustomerDisplayDriver()
	{
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		var attributes = new SerializableDictionary<string, object>();
		attributes.Add(StringTable.GetString2(-1981896935), true);
		attributes.Add(StringTable.GetString2(-1981897578), true);
		attributes.Add(FiscalDeviceAttributes.CanCutPaper, true);
		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] {
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorAmico),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorSprinter),
			new DeviceInfo(Strings.FiscalDeviceManufacturer, Strings.FDrvSybedorNexus),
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
			// Unlike the serial drivers, port settings are not set one by one here; the connector
			// takes them from the parameter collection itself.
			Connector.ConfigureFromParameters(parameters);
			SetPassword(parameters);
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
		}

		base.Connect(parameters);
	}
}
