/*
 * Purchase order operation, registered as a Mono.Addins extension at the business operations path.
 * Commit saves the order and its details in one database transaction, and the order's state
 * decides whether it gets a new id or is saved as an edit of the stored order. GetById and
 * GetPending load an order with its partner and details and then clear its dirty flag; the
 * IAdditionalOperation members wrap those two lookups.
 */
using Warehouse.Data;
using Warehouse.Data.Model;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;

namespace Warehouse.AdvancedOperations.Business.Operations {
	[Mono.Addins.Extension("/Warehouse/Business/Operations")]
	public class PurchaseOrder : OperationWithPropertiesBase<PurchaseOrderDetail>, IAdditionalOperation {

		#region Constructor

		public PurchaseOrder() {
			operationType = OperationType.PurchaseOrder;
		}

		#endregion

		#region Overrides

		public override void Commit() {
			// When a pending order is being edited and RequestOperationEdit returns true, nothing
			// is saved here.
			if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
				return;

			using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider)) {
				transaction.SnapshotObject(this);
				LogChanges(false);
				bool editMode = true;
				switch (State) {
					case OperationState.New:
					case OperationState.Cancelled:
					case OperationState.Invalid:
						id = CreateNewId();
						editMode = false;
						break;
					default:
						LoadAllProperties();
						break;
				}

				BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details, false, ItemsManagementType.AveragePrice, false);
				// In edit mode the second argument is true when the detail quantities add up to
				// zero, e.g. 3 and -3; a new order always passes false.
				CommitProperties(true, editMode ? details.Sum(detail => detail.Quantity).IsZero() : false);

				AfterOperationSaved(editMode);
				transaction.Complete();
			}
		}

		public static LazyListModel<PurchaseOrder> GetAll(DataQuery dataQuery) {
			AddPartnerLocationFilters(ref dataQuery, true, true);
			return DataProviderExtender.GetAllPurchaseOrders<PurchaseOrder>(dataQuery);
		}

		public static PurchaseOrder GetById(long orderId) {
			PurchaseOrder order = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<PurchaseOrder>(OperationType.PurchaseOrder, orderId);
			if (order != null) {
				order.LoadDetails(false);
				order.IsDirty = false;
			}
			return order;
		}

		public static PurchaseOrder GetPending(long pId, long lId) {
			PurchaseOrder order = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<PurchaseOrder>(OperationType.PurchaseOrder, pId, lId);
			if (order != null) {
				order.LoadDetails(false);
				order.IsDirty = false;
			}
			return order;
		}

		public override void OnDetailsLoaded() {
			base.OnDetailsLoaded();
			// Each time details finish loading, promotions are checked again after the base
			// handling.
			CheckForCurrentPromotion();
		}

		#endregion

		#region IAdditionalOperation implementation

		public OperationType Type { get { return OperationType; } }

		public Operation GetByOperationId(long operationId) { return GetById(operationId); }

		public Operation GetPendingOperation(long pId, long lId) { return GetPending(pId, lId); }

		#endregion

	}
}
