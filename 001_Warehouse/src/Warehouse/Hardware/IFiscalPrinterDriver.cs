namespace Warehouse.Hardware
{
    /// <summary>
    /// Marks a fiscal printer driver.
    /// </summary>
    public interface IFiscalPrinterDriver
    {
    }
}
