/*
 * Registers a driver, derived from the serial fiscal printer base, as an add-in extension.
 * GetAttributes advertises its options, including an entry of 115200 and the Windows Cyrillic code
 * page. GetSupportedDevices lists three models that share the same first string. Connect takes
 * port, baud rate, password and encoding from the parameters before the base connects.
 */
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class MP51Scale : SerialFiscalPrinterBase<SerialDeviceConnector>, IDeviceDriver
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> sDict = new SerializableDictionary<string, object>();
		sDict.Add(StringTable.GetString2(-1981898282), true);
		sDict.Add(StringTable.GetString2(-1981897484), true);
		sDict.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981897511));
		sDict.Add(StringTable.GetString2(-1982025570), true);
		sDict.Add(StringTable.GetString2(-1982025623), 115200);
		sDict.Add(StringTable.GetString2(-1981897567), true);
		sDict.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		sDict.Add(StringTable.GetString2(-1981897578), true);
		sDict.Add(StringTable.GetString2(-1981897715), true);
		sDict.Add(StringTable.GetString2(-1981897676), true);
		return sDict;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new[] {
			new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895832)),
			new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895812)),
			new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981895857))
		};
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// The configuration runs only on first connection; it fixes item names at 22 characters
		// per line and both fiscal and non-fiscal text at 36.
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(parameters);
			Connector.SetBaudRate(parameters);
			
			this.SetPassword(parameters);
			this.SetEncoding(parameters);

			this.itemNameCharsPerLine = 22;
			this.fiscalTextCharsPerLine = 36;
			this.nonFiscalTextCharsPerLine = 36;
		}
		base.Connect(parameters);
	}		
}
