namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the common EFD drivers.
    /// </summary>
    public abstract class CommonDriver<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
