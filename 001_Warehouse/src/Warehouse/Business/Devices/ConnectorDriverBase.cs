namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the fiscal drivers.
    /// </summary>
    public abstract class ConnectorDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
