namespace Warehouse.Data
{
    /// <summary>
    /// The state of an operation (document) in its life. Stored as its number; -1 (Unknown) means
    /// no state.
    /// </summary>
    public enum OperationState
    {
        Unknown = -1,
        New = 0,
        Saved = 1,
        Draft = 2,
        NewDraft = 3,
        Pending = 4,
        NewPending = 5,
        Open = 6,
        Opened = 7,
        OpenedOrder = 8,
        PreOrder = 9,
        Committed = 10,
        Posted = 11,
        Completed = 12,
        Finalized = 13,
        Closed = 14,
        ClosedPartial = 15,
        Cancelled = 16,
        Deleted = 17,
        Invalid = 18,
        Temporary = 19,
        Receipt = 20,
        OperationAccepted = 21,
        PaymentCard = 22,
        PaymentOnDelivery = 23,
        PooledAnnulled = 24,
        PooledFinalized = 25
    }
}
