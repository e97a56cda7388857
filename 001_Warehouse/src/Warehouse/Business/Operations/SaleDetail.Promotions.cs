using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
    public partial class SaleDetail
    {
        /// <summary>
        /// After the item is set, a promotion active for the price group gives the line its price.
        /// </summary>
        public override bool ItemEvaluate(ItemEvaluateArgs a)
        {
            if (!base.ItemEvaluate(a))
                return false;

            CheckForActivePromotion(a.PriceGroup);
            return true;
        }
    }
}
