namespace Warehouse.Business.Operations
{
    /// <summary>
    /// What a sale sells: goods, or only services (non-inventory items).
    /// </summary>
    public enum SaleType
    {
        Goods,
        Service
    }
}
