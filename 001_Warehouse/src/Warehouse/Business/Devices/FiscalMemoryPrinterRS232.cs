namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the fiscal memory printers on RS232.
    /// </summary>
    public abstract class FiscalMemoryPrinterRS232<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
