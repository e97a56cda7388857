/*
 * Promotion line with sign 0 that sets any unset VAT field to 0 instead of evaluating it.
 */
using Warehouse.Business.Entities;

namespace Warehouse.Business.Operations
{
	public class PromotionDetail : PriceOutOperationDetail
	{
		public PromotionDetail()
		{
			sign = 0;
		}

		protected override void VatEvaluate()
		{
			if (vatInDb == null)
				VatInDb = 0;

			if (vatOutDb == null)
				VatOutDb = 0;
		}
	}
}
