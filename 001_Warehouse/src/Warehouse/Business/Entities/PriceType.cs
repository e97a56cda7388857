namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The kind of an amount; it selects the precision and format an amount is shown with.
    /// </summary>
    public enum PriceType
    {
        Unknown = 0,
        Sale,
        SaleTotal,
        Purchase,
        PurchaseTotal,
        PurchaseVatIncluded,
        Cost,
        Debt,
        Input,
        Real,
        Actual,
        Default
    }
}
