using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// One row of a complex recipe: an item and its quantity.
    /// </summary>
    public class ComplexRecipeDetail
    {
        [DbColumn(DataField.ItemId)]
        public long ItemId { get; set; }

        [DbColumn(DataField.OperationDetailQuantity)]
        public double Quantity { get; set; }
    }
}
