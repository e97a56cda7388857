namespace Warehouse.Business.Devices
{
    /// <summary>
    /// How the device work after an operation is committed is carried out.
    /// </summary>
    public enum FinalizeMode
    {
        Default,
        Sequential,
        NestedTransaction,
        AddToBuffer,
        SendIfCommitted
    }
}
