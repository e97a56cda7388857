using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// What an operation detail is given when an item is set on it (OperationDetail.ItemEvaluate).
    /// </summary>
    public class ItemEvaluateArgs
    {
        /// <summary>
        /// The item to set on the detail.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// The price group whose sale price the detail takes.
        /// </summary>
        public PriceGroup PriceGroup { get; set; }

        /// <summary>
        /// The location whose purchase price the detail takes.
        /// </summary>
        public long LocationId { get; set; }

        /// <summary>
        /// True to reset the prices even when the item of the detail does not change.
        /// </summary>
        public bool UpdatePrice { get; set; }
    }
}
