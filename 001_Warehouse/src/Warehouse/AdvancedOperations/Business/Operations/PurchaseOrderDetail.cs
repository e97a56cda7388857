/*
 * Purchase order line derived from PriceInOperationDetail, starting with sign 0 and lot 1. It
 * checks promotions after item evaluation and can take its starting price from the item's last
 * purchase.
 */
using System;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations {
	public class PurchaseOrderDetail : PriceInOperationDetail {

		#region Constructor

		public PurchaseOrderDetail() {
			sign = 0;
			lotId = 1;
		}

		#endregion

		#region Overrides

		public override bool ItemEvaluate(ItemEvaluateArgs a) {
			if (!base.ItemEvaluate(a))
				return false;
			CheckForActivePromotion(a.PriceGroup);
			return true;
		}

		protected override void ResetPriceIn(long locationId, Item newItem) {
			if (BusinessDomain.AppConfiguration.UseLastPurchasePriceByDefaultInPurchases) {
				ObjectsContainer<double, double, DateTime> lastPricing = Item.GetLastPurchasePriceDiscountDate(newItem.Id, locationId);
				// The last purchase price is multiplied by measureRatio and divided by
				// currencyRate: 10 with ratio 12 and rate 2 gives 60.
				OriginalPriceInEvaluate(lastPricing.Value1 * measureRatio / currencyRate);
				Discount = lastPricing.Value2;
				return;
			}

			base.ResetPriceIn(locationId, newItem);
		}

		public override void OriginalPriceInEvaluate(double value, Operation operation = null) {
			double oldValue = OriginalPriceIn;
			OriginalPriceIn = value;
			OnAfterPriceInEvaluate(operation, oldValue);
			// The purchase-price change check runs only when the new value differs from the old
			// one.
			if (!oldValue.IsEqualTo(value))
				CheckForPurchasePriceChange(operation);
		}

		#endregion
	}
}
