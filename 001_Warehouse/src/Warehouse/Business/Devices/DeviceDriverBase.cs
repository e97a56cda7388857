namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal register base of the cash registers (serial and TCP).
    /// </summary>
    public abstract class DeviceDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
