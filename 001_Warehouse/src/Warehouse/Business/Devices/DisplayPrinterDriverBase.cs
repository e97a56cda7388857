namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The base of the printers with a customer display.
    /// </summary>
    public abstract class DisplayPrinterDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
