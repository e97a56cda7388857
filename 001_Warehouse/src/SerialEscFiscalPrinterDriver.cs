/*
 * Serial fiscal printer driver registered as an add-in under the drivers extension path.
 * GetAttributes and GetSupportedDevices report its capabilities and one device entry. Initialize
 * fixes the line widths and logo size before the base class initializes. Connect configures the
 * serial link only when it is not already open, then hands over to the base Connect. ParseStatus
 * lets the base decode the status bytes and then clears two error flags.
 */
using Warehouse.Business.Fiscal;
using Warehouse.Data;
using Warehouse.Business.Devices;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialEscFiscalPrinterDriver : SybedorFprintV2_PL_FP1_Ext_ESC_Base<SerialDeviceConnector>,
	IEscPrinterDevice
{
	public SerialEscFiscalPrinterDriver()
	{
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		// A new dictionary is built on every call; the 115200 baud value and the code page sit
		// beside the boolean flags.
		var attributes = new SerializableDictionary<string, object>();
		attributes.Add(StringTable.GetString2(-1981898282), true);
		attributes.Add(StringTable.GetString2(-1981897484), true);
		attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
		attributes.Add(StringTable.GetString2(-1982025570), true);
		attributes.Add(StringTable.GetString2(-1982025623), 115200);
		attributes.Add(StringTable.GetString2(-1981897567), true);
		attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		attributes.Add(StringTable.GetString2(-1981897578), true);
		attributes.Add(FiscalDeviceAttributes.CanCutPaper, true);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[] {
			new DeviceInfo(StringTable.GetString2(-1981896152), Strings.FDrvDaisyAvant),
		};
	}

	public override void Initialize()
	{
		// These are assigned before base.Initialize, so the base initialization runs with these
		// widths and logo size already in place.
		fiscalTextCharsPerLine = 30; //symbols
		nonFiscalTextCharsPerLine = 46;	// symbols
		itemNameCharsPerLine = 72;	// symbols

		graphicalLogoWidth = 432;
		graphicalLogoHeight = 96;

		base.Initialize();
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// Port, baud, password and encoding are applied only on a fresh connection; when already
		// connected, base.Connect still runs with the earlier settings.
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			SetPassword(parameters);
			SetEncoding(parameters);
		}

		base.Connect(parameters);
	}

	protected override void ParseStatus(byte[] buffer)
	{
		// Base parsing runs first, so the two Unset calls afterwards override whatever it recorded
		// for those flags.
		base.ParseStatus(buffer);

		lastErrorState.Unset(StringTable.GetString2(-1982024988));
		lastErrorState.Unset(StringTable.GetString2(-1981919464));
	}
}
