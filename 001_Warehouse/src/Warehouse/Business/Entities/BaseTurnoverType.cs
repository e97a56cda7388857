namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The built-in kinds of turnover. Each has the turnover type with the same id, which
    /// TurnoverType.GetDefaultId returns.
    /// </summary>
    public enum BaseTurnoverType
    {
        Income = 1,
        Expense = 2,
        Sale = 3,
        Purchase = 4,
        Return = 5,
        PurchaseReturn = 6,
        PartnerAdvanceCash = 7,
        PartnerAdvanceRefundCash = 8
    }
}
