/*
 * Registers an add-in driver that reaches a device through an Android USB connector. On first
 * connection, Connect narrows device selection with class, vendor, product and endpoint filters
 * and sets the password and encoding. The connector's transfer gate is reset after the base
 * connect and after every message sent.
 */
using Android.Hardware.Usb;
using Mono.Addins;
using Warehouse.Data;
using Warehouse.Business.Devices;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class UsbCommunicationDriver : DriverBase2<UsbDeviceConnector>, IDeviceDriver
{
	public UsbCommunicationDriver()
	{
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new[] {
			new DeviceInfo(StringTable.GetString2(-1981897623), StringTable.GetString2(-1981897270))
		};
	}

	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> sDict = new SerializableDictionary<string, object>();
		sDict.Add(StringTable.GetString2(-1981897311), true);
		sDict.Add(StringTable.GetString2(-1981897484), true);
		sDict.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981897511));
		sDict.Add(StringTable.GetString2(-1981897567), true);
		sDict.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		sDict.Add(StringTable.GetString2(-1981897578), true);
		return sDict;
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			// The filters narrow the device to the communications class, vendor id 1155, product
			// id 22336 and bulk endpoints.
			Connector.SetClassFilter(UsbClass.Comm);
			Connector.SetVendorIdFilter(1155);
			Connector.SetProductIdFilter(22336);
			Connector.SetEndpointTypeFilter(UsbAddressing.XferBulk);

			this.SetPassword(parameters);
			this.SetEncoding(parameters);
		}

		base.Connect(parameters);
		// The gate is reset after every Connect, including one on an already open link.
		Connector.GetTransferGate().Reset();
	}

	protected override void SendMessage(byte command, DeviceCommands commandType, params byte[] data)
	{
		try
		{
			base.SendMessage(command, commandType, data);
		}
		finally
		{
			// The finally block resets the gate even when the base send throws.
			Connector.GetTransferGate().Reset();
		}
	}
}
