namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Direction of money in the cash book.
    /// </summary>
    public enum TurnoverDirection
    {
        Out = -1,
        In = 1,

        Outgoing = Out,
        Incoming = In
    }
}
