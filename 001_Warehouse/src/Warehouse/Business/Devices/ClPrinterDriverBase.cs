namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the Cl and USN printer drivers.
    /// </summary>
    public abstract class ClPrinterDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
        /// <summary>The number of items on the open receipt.</summary>
        protected int itemsCount;
    }
}
