using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A purchase (goods receipt): the items come into the location at their purchase price and
    /// the supplier is owed the total.
    /// </summary>
    public class Purchase : OperationWithPropertiesBase<PurchaseDetail>
    {
        public Purchase()
        {
            operationType = OperationType.Purchase;
        }

        public override bool CanUseAdvancePayments
        {
            get { return true; }
        }

        public override bool CanUsePaymentsOwedByUs
        {
            get { return true; }
        }

        public override PriceType TotalsPriceType
        {
            get { return PriceType.PurchaseTotal; }
        }

        /// <summary>
        /// Saves the purchase: the items come into the location, lots are recorded, and the due
        /// and paid payments to the supplier are written.
        /// </summary>
        public override void Commit()
        {
            // When RequestOperationEdit takes over a pending edit, nothing is saved here.
            if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;

            var config = BusinessDomain.AppConfiguration;
            using (DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
            {
                // The snapshot is taken first, before a new id is assigned below.
                transaction.SnapshotObject(this);
                bool editMode = true;
                // These states are saved as a new record under a fresh id. Any other state is an
                // edit of the saved record, whose properties are loaded before they are written
                // back.
                if (State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted || State == OperationState.Cancelled)
                {
                    id = CreateNewId();
                    editMode = false;
                }
                else
                    LoadAllProperties();

                // Removed lines go in with the current ones, so the write covers them too.
                BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details.Concat(RemovedDetails), config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability);
                // Stock changed, so cached item data is dropped.
                InvalidateItemsCache();

                // Only an edited purchase can be empty: lines of +5 and -5 sum to zero and count
                // as empty. A new purchase never does.
                bool isEmpty = editMode && Number.IsZero(details.Sum(d => d.Quantity));
                CommitProperties(true, isEmpty);

                Payment[] paidPayments, duePayments;
                // Payments are built after the operation is written, under the id it now has.
                CreatePayments(out paidPayments, out duePayments);
                CommitPayments(paidPayments, duePayments, editMode, isEmpty);

                AfterOperationSaved(editMode);
                // Nothing is kept unless this is reached. An exception before it leaves the
                // transaction uncompleted.
                transaction.Complete();
            }
        }

        public override void AppendDetail(OperationDetail detail, bool fullCopy)
        {
            details.Add(new PurchaseDetail(detail, fullCopy));
        }

        public static Purchase GetById(long purchaseId)
        {
            Purchase purchase = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Purchase>(OperationType.Purchase, purchaseId);
            if (purchase != null)
            {
                purchase.LoadDetails(false);
                // Freshly loaded, so it starts out unchanged.
                purchase.IsDirty = false;
            }

            return purchase;
        }

        public static Purchase GetPending(long partnerId, long locationId)
        {
            Purchase purchase = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<Purchase>(OperationType.Purchase, partnerId, locationId);
            if (purchase != null)
            {
                purchase.LoadDetails(false);
                purchase.IsDirty = false;
            }

            return purchase;
        }
    }
}
