namespace Warehouse.Data
{
    /// <summary>
    /// Where an order stands in its processing (stored as its number).
    /// </summary>
    public enum OperationStatus
    {
        Pending = 0,
        Authorizing = 1,
        Confirmed = 2,
        Received = 3,
        Transferred = 4,
        Shipped = 5,
        Decreased = 6,
        Completed = 7,
        Error = 8,
        ErrorProcessing = 9
    }
}
