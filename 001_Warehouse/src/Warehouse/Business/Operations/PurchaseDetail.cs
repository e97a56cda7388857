/*
 * Purchase line with sign 1 built on the price-in base. Its Quantity setter forces -1 for
 * product-or-material items, and ItemEvaluate adds a check for an active promotion in the given
 * price group. Price-in resets can use the last purchase price and discount, and
 * OriginalPriceInEvaluate runs its follow-up checks around the stored price.
 */
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public class PurchaseDetail : PriceInOperationDetail
    {
        public PurchaseDetail()
        {
            sign = 1;
        }

        public PurchaseDetail(OperationDetail detail, bool fullCopy) : this()
        {
            Populate(detail, fullCopy);
        }

        public override double Quantity
        {
            get { return base.Quantity; }
            set
            {
                if (base.Quantity.IsEqualTo(value)) return;
                // Bitmask test: when ItemType holds every ProductOrMaterial bit, any quantity
                // other than -1 is replaced by -1.
                if (!value.IsEqualTo(-1) && ((int)ItemType & (int)ItemType.ProductOrMaterial) ==
                    (int)ItemType.ProductOrMaterial)
                    value = -1;

                base.Quantity = value;
            }
        }

        public override bool ItemEvaluate(ItemEvaluateArgs a)
        {
            if (!base.ItemEvaluate(a))
                return false;

            CheckForActivePromotion(a.PriceGroup);
            return true;
        }

        protected override void ResetPriceIn(long locationId, Item newItem)
        {
            if (BusinessDomain.AppConfiguration.UseLastPurchasePriceByDefaultInPurchases)
            {
                var container = Item.GetLastPurchasePriceDiscountDate(newItem.Id, locationId);
                // The stored price is scaled by measureRatio and divided by currencyRate; e.g. 12
                // with ratio 1 and rate 1.2 gives 10.
                OriginalPriceInEvaluate(container.Value1 * measureRatio / currencyRate);
                Discount = container.Value2;
            }
            else
            {
                base.ResetPriceIn(locationId, newItem);
            }
        }

        public override void OriginalPriceInEvaluate(double value, Operation operation = null)
        {
            // The previous price is kept so the hook receives it and so the purchase price change
            // check runs only when the value really moved.
            double current = OriginalPriceIn;
            OriginalPriceIn = value;
            OnAfterPriceInEvaluate(operation, current);

            if (!current.IsEqualTo(value))
                CheckForPurchasePriceChange(operation);
        }
    }
}
