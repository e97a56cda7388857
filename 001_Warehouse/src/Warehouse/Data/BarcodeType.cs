namespace Warehouse.Data
{
    /// <summary>
    /// The symbology of a barcode to print.
    /// </summary>
    public enum BarcodeType
    {
        Code128 = 0,
        EAN13 = 1,
        EAN8 = 2,
        QR = 3,
        DataMatrix = 4,
        Ean8 = EAN8
    }
}
