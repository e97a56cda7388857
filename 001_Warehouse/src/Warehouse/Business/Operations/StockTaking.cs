using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A stock-taking (inventory count) of a location: each line brings the location's quantity
    /// of the item to the counted one.
    /// </summary>
    public class StockTaking : OperationWithPropertiesBase<StockTakingDetail>
    {
        public StockTaking()
        {
            operationType = OperationType.StockTaking;
            // Every stock-taking is given partner 1.
            partnerId = 1;
        }

        public override PriceType TotalsPriceType
        {
            // Totals are at purchase prices unless purchase prices are hidden from the user.
            get { return GetUsePriceIn() ? PriceType.PurchaseTotal : PriceType.SaleTotal; }
        }

        public override bool GetUsePriceIn()
        {
            // An explicit choice wins. Otherwise purchase prices are used only when the logged-in
            // user may see them.
            return usePriceIn ?? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice;
        }

        /// <summary>
        /// Saves the stock-taking: the differences between counted and expected quantities are
        /// added to or taken from the location. Negative availability is allowed here: the count
        /// is what the location really has.
        /// </summary>
        public override void Commit()
        {
            // When RequestOperationEdit takes over a pending edit, nothing is saved here.
            if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;

            var config = BusinessDomain.AppConfiguration;
            using (DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
            {
                transaction.SnapshotObject(this);
                bool editMode = true;
                if (State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted || State == OperationState.Cancelled)
                {
                    id = CreateNewId();
                    editMode = false;
                }
                else
                    LoadAllProperties();

                // Lots are assigned before the stock is written.
                LotsEvaluate(details);
                // Restaurant orders are never subtracted and negative availability is always
                // allowed, whatever the settings.
                BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details.Concat(RemovedDetails), false, config.ItemsManagementType, true);
                InvalidateItemsCache();
                // Here "empty" means every line counted zero, not a zero sum as in the other
                // operations. Lines of +2 and -2 are not empty. A new stock-taking never is.
                CommitProperties(true, editMode && details.All(d => Number.IsZero(d.Quantity)));
                AfterOperationSaved(editMode);
                transaction.Complete();
            }
        }

        public override void AppendDetail(OperationDetail detail, bool fullCopy)
        {
            details.Add(new StockTakingDetail(detail, fullCopy));
        }

        public static StockTaking GetById(long stockTakingId)
        {
            StockTaking stockTaking = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<StockTaking>(OperationType.StockTaking, stockTakingId);
            if (stockTaking != null)
            {
                stockTaking.LoadDetails(false);
                stockTaking.IsDirty = false;
            }

            return stockTaking;
        }

        public static StockTaking GetPending(long partnerId, long locationId)
        {
            StockTaking stockTaking = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<StockTaking>(OperationType.StockTaking, partnerId, locationId);
            if (stockTaking != null)
            {
                stockTaking.LoadDetails(false);
                stockTaking.IsDirty = false;
            }

            return stockTaking;
        }
    }
}
