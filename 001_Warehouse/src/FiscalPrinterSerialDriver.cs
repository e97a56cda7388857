/*
 * A serial fiscal printer driver add-in on the generic FiscalPrinter base. It publishes a fixed
 * attribute set and one device entry. On Connect it prepares the connector while disconnected,
 * then defers to the base.
 */
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class FiscalPrinterSerialDriver : FiscalPrinter<SerialDeviceConnector>, ISerialFiscalDriver
{
    public FiscalPrinterSerialDriver()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> values = new SerializableDictionary<string, object>();
        values.Add(StringTable.GetString2(-1981898282), true);
        values.Add(StringTable.GetString2(-1982025570), true);
        values.Add(StringTable.GetString2(-1982025623), 9600);
        values.Add(StringTable.GetString2(-1981893801), true);
        values.Add(StringTable.GetString2(-1981897578), true);
        values.Add(StringTable.GetString2(-1981897676), true);
        return values;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981893844), StringTable.GetString2(-1982021968)) };
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Unlike the Cyrillic driver, this sets an admin password, and its encoding is fixed to
        // the Windows Cyrillic code page instead of being read from the parameters.
        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            Connector.SetBaudRate(parameters);
            SetAdminPassword(parameters);
            SetEncoding(WINDOWS_CYR_CODE_PAGE);
            // Only the fiscal and non-fiscal text widths are set here; no item-name width is
            // assigned.
            fiscalTextCharsPerLine = 46;
            nonFiscalTextCharsPerLine = 46;
        }

        // Runs whether or not setup happened above.
        base.Connect(parameters);
    }
}
