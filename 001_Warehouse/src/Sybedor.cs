/*
 * A fiscal driver over a Bluetooth printer connector, registered as a driver extension, offering
 * three devices that share one first name string. Connect lets the connector configure itself from
 * the parameters and takes the encoding from them too. It fixes both text widths at 30 and then
 * hands over to the base.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class Sybedor : FiscalDriverBase<BluetoothPrinterConnector>, IDeviceDriver
{
    public Sybedor()
        : base()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981896935), true);
        attributes.Add(StringTable.GetString2(-1981897567), true);
        // Advertised next to the keys above; Connect takes the encoding from the parameters rather
        // than from this value.
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);

        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] { 
            new DeviceInfo(StringTable.GetString2(-1981895482), StringTable.GetString2(-1981895480)),
            new DeviceInfo(StringTable.GetString2(-1981895482), StringTable.GetString2(-1981895519)),
            new DeviceInfo(StringTable.GetString2(-1981895482), StringTable.GetString2(-1981895494))
        };
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Setup is skipped while the connector is already connected, so new parameters only take
        // effect after a disconnect.
        if (!this.Connector.IsConnected)
        {
            this.Connector.ConfigureFromParameters(parameters);
            // The parameters choose the encoding here; the serial drivers pass a fixed code page.
            this.SetEncoding(parameters);

            this.fiscalTextCharsPerLine = 30;
            this.nonFiscalTextCharsPerLine = 30;
        }
        base.Connect(parameters);
    }
}
