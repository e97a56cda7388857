namespace Warehouse.Business.Devices
{
    /// <summary>
    /// How the device work after an operation is committed is carried out. ResolvePrintDecision names the
    /// modes by what happens to the receipt, FinalizeOperation by how the save runs: SendIfCommitted is
    /// the nested transaction (save, then print, restoring the snapshot if printing fails), AddToBuffer
    /// the sequential one (print first, then save).
    /// </summary>
    public enum FinalizeMode
    {
        Default,
        Sequential,
        NestedTransaction,
        AddToBuffer = Sequential,
        SendIfCommitted = NestedTransaction
    }
}
