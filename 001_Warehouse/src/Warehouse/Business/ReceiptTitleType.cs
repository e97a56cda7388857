namespace Warehouse.Business
{
    /// <summary>
    /// The title printed at the top of a non-fiscal receipt.
    /// </summary>
    public enum ReceiptTitleType
    {
        None,
        KitchenOrder,
        BackupKitchenOrder,
        CustomerOrder,
        SalesReceipt,
        ClientReceipt,
        FinalCustomerReceipt,
        PartialOrder,
        PaymentNote,
        ReceiptAnnulled,
        TransferToRoom
    }
}
