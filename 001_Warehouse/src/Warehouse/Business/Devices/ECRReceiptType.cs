namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The kinds of receipts a cash register records.
    /// </summary>
    public enum ECRReceiptType
    {
        Standard,
        RegisterReceipt,
        CancelingReceipt,
        Purchase
    }
}
