/*
 * Purchase return line with sign -1 and saved lots; its lot starts at -1 when lot management is
 * on, otherwise at 1. Setting the original purchase price calls OnAfterPriceInEvaluate with the
 * old value but runs no price-change check.
 */
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations {
	public class PurchaseReturnDetail : PriceInOperationDetail {

		#region Constructor

		public PurchaseReturnDetail() {
			sign = -1;
			lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
		}

		#endregion

		#region Overrides

		public override bool UsesSavedLots { get { return true; } }

		public override void OriginalPriceInEvaluate(double value, Operation operation = null) {
			double oldValue = OriginalPriceIn;
			OriginalPriceIn = value;
			OnAfterPriceInEvaluate(operation, oldValue);
		}

		#endregion
	}
}
