/*
 * A serial fiscal printer driver, registered as an add-in at the drivers extension point and built
 * on the Icl printer base. It reports a fixed attribute set and one supported device entry. Its
 * Connect sets up the connector, password, encoding and line widths only while disconnected, then
 * hands over to the base Connect.
 */
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class FiscalPrinterDriverCyrillic : IclPrinterBaseDriver<SerialDeviceConnector>, ISerialFiscalDriver
{
    public FiscalPrinterDriverCyrillic()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> values = new SerializableDictionary<string, object>();
        values.Add(StringTable.GetString2(-1981898282), true);
        values.Add(StringTable.GetString2(-1981897484), true);
        values.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
        values.Add(StringTable.GetString2(-1982025570), true);
        values.Add(StringTable.GetString2(-1982025623), 115200);
        values.Add(StringTable.GetString2(-1981897567), true);
        values.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        values.Add(StringTable.GetString2(-1981897578), true);
        values.Add(StringTable.GetString2(-1981897715), true);
        values.Add(StringTable.GetString2(-1981897676), true);
        return values;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1982023718)) };
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Setup runs only when the connector is closed; if it is already open, the port, baud
        // rate, password and encoding stay as they were.
        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            Connector.SetBaudRate(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
            // Line widths in characters: item names get 42, four fewer than the 46 used for fiscal
            // and non-fiscal text.
            itemNameCharsPerLine = 42;
            fiscalTextCharsPerLine = 46;
            nonFiscalTextCharsPerLine = 46;
        }

        // Called on both paths, so when the connector was closed the base sees the settings made
        // above.
        base.Connect(parameters);
    }
}
