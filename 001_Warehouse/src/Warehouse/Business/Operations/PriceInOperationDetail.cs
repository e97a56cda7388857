/*
 * Abstract base for operation details whose GetUsePriceIn override always returns true.
 */
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
	public abstract class PriceInOperationDetail : OperationDetail
	{
		protected PriceInOperationDetail()
		{
		}

		public override bool GetUsePriceIn()
		{
			return true;
		}
	}
}
