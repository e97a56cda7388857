namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The base of the customer display drivers.
    /// </summary>
    public abstract class DisplayDriverBase<TCon> : ConnectorHost<TCon>, IExternalDisplayController where TCon : DeviceConnector, new()
    {
    }
}
