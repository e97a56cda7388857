namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Filter of payments by how much of them is paid.
    /// </summary>
    public enum PaymentBalanceState
    {
        All = -1,
        PartiallyPaid = 0,
        FullyPaid = 1
    }
}
