/*
 * Adds a customer display driver built on DisplayDriverBase that reaches its device through a
 * Bluetooth printer connector. Connect configures the connector from the parameters and sets the
 * password and a fixed Windows Cyrillic code page before the base connect. Initialize narrows all
 * three text widths to 34 characters.
 */
using System;

using Mono.Addins;

using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

#region Drivers
// *********************************************************

[Extension("/Warehouse/Business/Drivers")]
sealed class ExternalDisplayDriver : DisplayDriverBase<BluetoothPrinterConnector>, IExternalDisplayController, IConnectableDevice, IDisposable
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(ConnectParameters.SupportsBluetoothConnection, true);
		attributes.Add(ConnectParameters.UsesPassword, true);
		attributes.Add(ConnectParameters.HasFiscalPaymentSubtotalResult, true);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		string maker = StringTable.GetString2(-1981894413);

		return new DeviceInfo[]
		{
			new DeviceInfo(maker, StringTable.GetString2(-1981894459)),
			new DeviceInfo(maker, StringTable.GetString2(-1981894442)),
			new DeviceInfo(maker, StringTable.GetString2(-1981894489))
		};
	}

	public override void Initialize()
	{
		// The widths are assigned after base.Initialize, so they replace whatever values the base
		// call leaves in these fields.
		base.Initialize();

		nonFiscalTextCharsPerLine = 34;
		fiscalTextCharsPerLine = 34;
		itemNameCharsPerLine = 34;
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.ConfigureFromParameters(parameters);
			SetPassword(parameters);
			// The code page is fixed here rather than read from the parameters, and GetAttributes
			// offers no custom encoding setting.
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
		}

		base.Connect(parameters);
	}
}
#endregion
