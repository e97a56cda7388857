namespace Warehouse.Business.Devices.Wrappers
{
    /// <summary>
    /// Names of the errors a receipt write can end with, as the drivers set them in the error
    /// state.
    /// </summary>
    public static class ReceiptWriteProxy
    {
        public static class Error
        {
            public static class Code
            {
                /// <summary>The printer is out of paper (or its cover is open).</summary>
                public const string PrinterPaper = "PrinterOutOfPaper";
            }
        }
    }
}
