/*
 * Return line derived from PriceOutOperationDetail; its constructor sets sign to 1 after the base
 * constructor runs.
 */
using Warehouse.Data;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations {
	public class ReturnDetail : PriceOutOperationDetail {

		#region Constructor

		public ReturnDetail()
			: base() {
			sign = 1;
		}

		#endregion
	}
}
