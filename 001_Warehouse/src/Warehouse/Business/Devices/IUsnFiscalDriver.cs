namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Marks the kind of driver named; the driver's own members do the work.
    /// </summary>
    public interface IUsnFiscalDriver
    {
    }
}
