namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The kind of fiscal receipt open on the printer.
    /// </summary>
    public enum FiscalMode
    {
        None,
        Fiscal,
        USNSale,
        USNAnnul,
        USNReturn
    }
}
