namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Marks the Tanzanian virtual fiscal device driver.
    /// </summary>
    public interface IVirtualFiscalDeviceDriver
    {
    }
}
