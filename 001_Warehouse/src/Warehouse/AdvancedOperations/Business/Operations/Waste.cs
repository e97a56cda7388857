using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    /// <summary>
    /// Waste (spoilage): items taken out of a location without a sale.
    /// </summary>
    public class Waste : OperationWithPropertiesBase<WasteDetail>, IAdditionalOperation
    {
        public Waste()
        {
            // Set here, so Type and the stored operation type are always Waste.
            operationType = OperationType.Waste;
        }

        public OperationType Type
        {
            get { return OperationType; }
        }

        public override PriceType TotalsPriceType
        {
            get { return GetUsePriceIn() ? PriceType.PurchaseTotal : PriceType.SaleTotal; }
        }

        public override bool GetUsePriceIn()
        {
            // An explicit usePriceIn wins. Otherwise purchase prices are used unless the logged-in
            // user must not see them.
            return usePriceIn ?? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice;
        }

        /// <summary>
        /// Saves the waste: the items leave the location (made first by automatic production when
        /// configured).
        /// </summary>
        public override void Commit()
        {
            // When the pending edit is passed on as a request and that returns true, nothing is
            // saved here.
            if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;

            var config = BusinessDomain.AppConfiguration;
            using (DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
            {
                transaction.SnapshotObject(this);
                // Automatic production runs inside the same transaction, before the waste is
                // written.
                if (config.AutoProduction)
                    AutomaticProduction();

                bool editMode = true;
                // New, temporary, deleted and cancelled wastes get a fresh id and are saved as
                // new. All others are edits and load their properties first.
                if (State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted || State == OperationState.Cancelled)
                {
                    id = CreateNewId();
                    editMode = false;
                }
                else
                    LoadAllProperties();

                // Lots are evaluated before the lines are written.
                LotsEvaluate(details);
                // Removed lines are written along with the current ones.
                BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details.Concat(RemovedDetails), config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability);
                InvalidateItemsCache();
                // The second flag is true only on an edit whose quantities sum to zero.
                CommitProperties(true, editMode && Number.IsZero(details.Sum(d => d.Quantity)));
                AfterOperationSaved(editMode);
                // Reached only when every step before it succeeded.
                transaction.Complete();
            }
        }

        public static Waste GetById(long wasteId)
        {
            Waste waste = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Waste>(OperationType.Waste, wasteId);
            if (waste != null)
            {
                waste.LoadDetails(false);
                // Loading the details does not count as a change.
                waste.IsDirty = false;
            }

            return waste;
        }

        public static Waste GetPending(long partnerId, long locationId)
        {
            Waste waste = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<Waste>(OperationType.Waste, partnerId, locationId);
            if (waste != null)
            {
                waste.LoadDetails(false);
                // Loading the details does not count as a change.
                waste.IsDirty = false;
            }

            return waste;
        }

        public Operation GetByOperationId(long operationId)
        {
            return GetById(operationId);
        }

        public Operation GetPendingOperation(long pId, long lId)
        {
            return GetPending(pId, lId);
        }
    }
}
