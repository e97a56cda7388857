namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Marks a class as a device driver.
    /// </summary>
    public interface IDeviceDriver
    {
    }
}
