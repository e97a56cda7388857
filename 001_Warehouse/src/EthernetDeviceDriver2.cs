/*
 * Registers a device driver add-in that reaches its device through a network connector.
 * GetAttributes builds a new dictionary of flags and defaults on every call, keyed by string-table
 * entries. Initialize fixes the text widths and logo size and then runs the base initialization.
 * Connect applies address, port, timing, password and encoding only while the connector is
 * disconnected, and then always hands off to the base Connect.
 */
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class EthernetDeviceDriver2 : GenericConnectorDriver<EthernetDeviceConnector>, IDeviceManager
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> serializableDictionary = new SerializableDictionary<string, object>();
		serializableDictionary.Add(StringTable.GetString2(-1981895408), true);
		serializableDictionary.Add(StringTable.GetString2(-1981893899), true);
		// This entry holds a number (4999) rather than a flag. The code-page entry below carries
		// the shared constant.
		serializableDictionary.Add(StringTable.GetString2(-1981893939), 4999);
		serializableDictionary.Add(StringTable.GetString2(-1981897484), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
		serializableDictionary.Add(StringTable.GetString2(-1981897567), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		serializableDictionary.Add(StringTable.GetString2(-1981897578), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897715), true);
		serializableDictionary.Add(StringTable.GetString2(-1981897676), true);
		return serializableDictionary;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[1] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1982023830)) };
	}

	public override void Initialize()
	{
		// The widths and logo size are assigned before base.Initialize(), so any base logic that
		// reads them during initialization sees these values.
		fiscalTextCharsPerLine = 46;
		nonFiscalTextCharsPerLine = 46;
		itemNameCharsPerLine = 72;
		graphicalLogoWidth = 432;
		graphicalLogoHeight = 96;
		base.Initialize();
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// When the connector is already open, the parameters are not reapplied, but base.Connect
		// still runs.
		if (!Connector.IsConnected)
		{
			Connector.SetNetworkAddress(parameters);
			Connector.SetNetworkPort(parameters);
			// The timing and retry counts are fixed here rather than taken from the parameters.
			Connector.WaitBeforeFirstSend = 200;
			Connector.MaxReceiveRetries = 5;
			SetPassword(parameters);
			SetEncoding(parameters);
		}
		base.Connect(parameters);
	}
}
