namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal register base of the registers with an external display.
    /// </summary>
    public abstract class BaseICLPrinter<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
