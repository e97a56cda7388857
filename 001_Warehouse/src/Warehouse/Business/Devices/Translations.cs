namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Texts of the device manager's errors.
    /// </summary>
    public static class Translations
    {
        public const string ErrorCashReceiptPrinterConnectionFailed = "The connection to the cash receipt printer failed.";
    }
}
