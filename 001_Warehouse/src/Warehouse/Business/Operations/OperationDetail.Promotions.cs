using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class OperationDetail
    {
        /// <summary>
        /// Ids of the item tags (groups, combos, modifier classes) of the item.
        /// </summary>
        [JsonIgnore]
        public long[] ItemsTags
        {
            get { return ItemsTag.GetAllForItem(itemId, GroupType.Standard, TagConnectionType.Default).Select(t => t.Id).ToArray(); }
        }

        /// <summary>
        /// Gives the line the promotional price of the item when a promotion for the price group
        /// is active now.
        /// </summary>
        protected internal void CheckForActivePromotion(PriceGroup priceGroup)
        {
            if (itemId <= 0 || UsesConstantPrice)
                return;

            PromotionDescription promotion = PromotionDescription.GetAllActive(itemId).FirstOrDefault(p => p.PriceGroup == priceGroup);
            if (promotion == null)
                return;

            if (GetUsePriceIn())
                OriginalPriceIn = promotion.PromoPrice;
            else
                OriginalPriceOut = promotion.PromoPrice;
        }
    }
}
