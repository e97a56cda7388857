/*
 * Serial device driver registered as an add-in at the drivers extension path, offering one device
 * model and default attributes of two true flags and 19200 baud. Incoming data is framed by
 * terminator byte 3 and matched against a table-defined reading pattern.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class IclPrinterDriver :
    SerialDeviceDriverBase,
    IDeviceDriver {
    public IclPrinterDriver() { }

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes() {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();
        attributes.Add(
            StringTable.GetString2(-1981898282),
            true);
        attributes.Add(
            StringTable.GetString2(-1982025570),
            true);
        attributes.Add(
            StringTable.GetString2(-1982025623),
            19200);
        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices() {
        return new DeviceInfo[] {
            new DeviceInfo(
                StringTable.GetString2(-1982022814), StringTable.GetString2(-1982022831))
        };
    }

    protected override byte? GetTerminatorByte() { return (byte) 3; }

    protected override string GetReadingPattern() { return StringTable.GetString2(-1982022875); }
}
