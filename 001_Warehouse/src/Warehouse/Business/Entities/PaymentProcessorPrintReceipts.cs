namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Which card payment receipts a processor prints. The values are stored with the processor
    /// setting and match the keys of Translator.GetAllPaymentProcessorPrintedReceipts.
    /// </summary>
    public enum PaymentProcessorPrintReceipts
    {
        None = 0,
        FirstVoucher = 1,
        SecondVoucher = 2,
        BothVouchers = 3
    }
}
