/*
 * Registers a Mono.Addins extension that drives a fiscal printer over a Bluetooth connector and
 * also serves as an external display controller. It reports a fixed attribute set and three
 * supported device models. On connect it fills printer settings from the connection parameters,
 * then hands off to the base class.
 */
using Android.Hardware.Usb;
using Android.Runtime;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Android.Content;
using Android.Graphics;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class FiscalPrinterDriver2 : FiscalPrinterBase<BluetoothPrinterConnector>, IExternalDisplayController
{
	public FiscalPrinterDriver2()
	{
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		var list = new SerializableDictionary<string, object>();
		// Keys and values come from the string table: six flags are true, two entries share the
		// same text value, and the last entry holds the integer 2.
		list.Add(StringTable.GetString2(-1981896935), true);
		list.Add(StringTable.GetString2(-1981897484), true);
		list.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981893433));
		list.Add(StringTable.GetString2(-1981893430), true);
		list.Add(StringTable.GetString2(-1981893472), StringTable.GetString2(-1981893433));
		list.Add(StringTable.GetString2(-1981897578), true);
		list.Add(StringTable.GetString2(-1981897715), true);
		list.Add(StringTable.GetString2(-1981897676), true);
		list.Add(StringTable.GetString2(-1981894595), 2);
		return list;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new[]
		{
			new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893519)),
			new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893538)),
			new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893579))
		};
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// Configuration runs only on a fresh connection, but base.Connect is called either way, so
		// an already open connector keeps its earlier settings.
		if (!Connector.IsConnected)
		{
			Connector.ConfigureFromParameters(parameters);
			ApplyConnectParameters(parameters);
			AdminPassword = (string)parameters[ConnectParameters.AdminPassword];
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
			receiptWidth = 32;
			CloseReceiptTimeout = 500;
			Connector.MaxSendRetries = 20;
			nonFiscalTextCharsPerLine = 30;
			fiscalTextCharsPerLine = 30;
		}
		base.Connect(parameters);
	}
}
