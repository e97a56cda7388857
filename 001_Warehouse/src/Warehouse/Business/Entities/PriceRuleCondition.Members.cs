using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members the PriceRuleCondition parts use and none of them declares.
    /// </summary>
    public partial class PriceRuleCondition
    {
        /// <summary>
        /// The value text of the condition ("Type = value|value").
        /// </summary>
        private string conditionValue
        {
            get { return valueText; }
        }

        /// <summary>
        /// False when the condition has no usable values and so is never applied.
        /// </summary>
        public bool IsActive
        {
            get { return !isDisabled; }
        }

        /// <summary>
        /// The payment type ids of a PaymentTypeUsed condition; -2 stands for payments without a
        /// payment type.
        /// </summary>
        private List<long?> GetPaymentTypeIds()
        {
            return (conditionParameters ?? new object[0]).Where(v => v != null).Select(v => (long?)Convert.ToInt64(v)).ToList();
        }

        /// <summary>
        /// True when an active promotion of the price group covers the item of the line.
        /// </summary>
        private static bool IsGoodInPromotion(CachePromotionCollection cache, OperationDetail detail, PriceGroup priceGroup)
        {
            if (detail == null || detail.ItemId <= 0)
                return false;

            return cache.GetAllActiveByItemId(detail.ItemId).Any(d => d.PriceGroup == priceGroup);
        }

        /// <summary>
        /// The event a parameter names (kept as its name); PriceRuleEvent.None when it names none.
        /// </summary>
        private static PriceRuleEvent ToPriceRuleEvent(object value)
        {
            if (value is PriceRuleEvent priceRuleEvent)
                return priceRuleEvent;

            return Enum.TryParse(Convert.ToString(value), true, out priceRuleEvent) ? priceRuleEvent : PriceRuleEvent.None;
        }

        private static string GetEventName(PriceRuleEvent priceRuleEvent)
        {
            return Translator.GetString(priceRuleEvent.ToString());
        }

        private sealed partial class PromotionFilter
        {
            public PriceGroup PriceGroup;
            public ICollection<long> TypeIds = new List<long>();
            public long FirstId;
            public long SecondId;
        }
    }
}
