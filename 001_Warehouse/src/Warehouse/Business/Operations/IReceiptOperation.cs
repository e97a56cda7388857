namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Marks the operations a fiscal or cash receipt is printed for (sales, restaurant orders,
    /// bookings, returns).
    /// </summary>
    public interface IReceiptOperation
    {
    }
}
