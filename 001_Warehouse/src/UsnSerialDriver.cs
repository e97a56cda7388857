/*
 * A serial-port fiscal printer driver built on the ICL base driver, registered as an add-in
 * extension. It reports one supported device and a fixed set of attribute values, including 115200
 * and the Windows Cyrillic code page constant. Connect sets the port, baud rate, password and
 * encoding and fixes the line widths only while the connector is not yet connected, then always
 * calls the base Connect.
 */
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Hardware;


/// <summary>
/// Mono.Addins finds the driver through this extension path.
/// </summary>
[Extension("/Warehouse/Business/Drivers")]
internal sealed class UsnSerialDriver : IclPrinterBaseDriver<SerialDeviceConnector>, IUsnFiscalDriver
{
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();

		attributes.Add(StringTable.GetString2(-1981898282), true);
		attributes.Add(StringTable.GetString2(-1981897484), true);
		attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
		attributes.Add(StringTable.GetString2(-1982025570), true);
		attributes.Add(StringTable.GetString2(-1982025623), 115200);
		attributes.Add(StringTable.GetString2(-1981897567), true);
		attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		attributes.Add(StringTable.GetString2(-1981897578), true);
		attributes.Add(StringTable.GetString2(-1981897676), true);
		attributes.Add(StringTable.GetString2(-1981897715), true);

		return attributes;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new[] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1982024471)) };
	}

	public override void Connect(ConnectParametersCollection connectParameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.SetPortName(connectParameters);
			Connector.SetBaudRate(connectParameters);

			SetPassword(connectParameters);
			SetEncoding(connectParameters);

			// Item names get 42 characters per line, while fiscal and non-fiscal text both get 46.
			itemNameCharsPerLine = 42;
			fiscalTextCharsPerLine = 46;
			nonFiscalTextCharsPerLine = 46;
		}

		// Called in both cases, so an already connected driver still runs the base connect logic.
		base.Connect(connectParameters);
	}
}
