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
        Purchase,
        /// <summary>A receipt for the whole (rest of the) sale, after partial receipts.</summary>
        Full
    }
}
