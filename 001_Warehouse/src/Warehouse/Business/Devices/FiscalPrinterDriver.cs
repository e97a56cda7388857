namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the Bluetooth fiscal printers.
    /// </summary>
    public abstract class FiscalPrinterDriver<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
