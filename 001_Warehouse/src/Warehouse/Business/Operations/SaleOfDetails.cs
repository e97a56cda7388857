namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Loads sales for callers that name the sale by its detail type.
    /// </summary>
    public static class Sale<T> where T : SaleDetail
    {
        public static Sale GetById(long saleId)
        {
            return Sale.GetById(saleId);
        }
    }
}
