/*
 * A flat row for one promotion price on an item, with start, end, price group, item and promo
 * price mapped to columns by DbColumn attributes. GetAllActive queries rows for a date range that
 * defaults to today at both ends, and a static cache shared by all instances can keep the result
 * per item. Clone returns a shallow MemberwiseClone copy.
 */
using System;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class PromotionDescription : ICloneable
    {
        private static readonly CachePromotionCollection cache = new CachePromotionCollection();

        [DbColumn(DataField.ItemStart)]
        public DateTime Start { get; set; }

        [DbColumn(DataField.ItemEnd)]
        public DateTime End { get; set; }

        [DbColumn(DataField.ItemPriceGroup)]
        public PriceGroup PriceGroup { get; set; }

        [DbColumn(DataField.ItemId)]
        public long ItemId { get; set; }

        [DbColumn(DataField.PromoPrice)]
        public double PromoPrice { get; set; }

        public static CachePromotionCollection Cache => cache;

        public static PromotionDescription[] GetAllActive(long? itemId, DateTime? fromDateTime = null, DateTime? toDateTime = null)
        {
            DateTime today = BusinessDomain.Today;
            var results = BusinessDomain.DataAccessProvider.GetAllPromotionDescriptions<PromotionDescription>(
                fromDateTime ?? today, toDateTime ?? today, itemId,
                Operation.PropertyKeys.Start,
                Operation.PropertyKeys.End,
                Operation.PropertyKeys.IntValue01);

            // Only the default today query for a single item refreshes the cache, so a query with
            // explicit dates or without an item never overwrites the cached list.
            if (itemId.HasValue && fromDateTime == null && toDateTime == null)
                Cache.SetAllByItemId(itemId.Value, results.ToList());

            return results.ToArray();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
