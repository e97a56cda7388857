using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A transfer of items from one location (the operation's location) to another.
    /// </summary>
    public class Transfer : OperationWithPropertiesBase<TransferDetail>
    {
        private long targetLocationId = -1;
        private string targetLocation;

        public Transfer()
        {
            operationType = OperationType.Transfer;
        }

        /// <summary>
        /// The location the items leave: the operation's location.
        /// </summary>
        public long SourceLocationId
        {
            get { return LocationId; }
            set { LocationId = value; }
        }

        private string sourceLocation;

        /// <summary>
        /// Name of the source location.
        /// </summary>
        [JsonIgnore]
        public string SourceLocation
        {
            get { return sourceLocation ?? Location2; }
            set { sourceLocation = value; }
        }

        /// <summary>
        /// Printed name of the source location (the location name the operation keeps).
        /// </summary>
        [JsonIgnore]
        public string SourceLocation2
        {
            get { return Location2; }
            set { Location2 = value; }
        }

        /// <summary>
        /// The location the items arrive at (kept on the lines by the data provider).
        /// </summary>
        public long TargetLocationId
        {
            get { return targetLocationId; }
            set
            {
                if (targetLocationId == value)
                    return;

                targetLocationId = value;
                isDirty = true;
                OnPropertyChanged(nameof(TargetLocationId));
            }
        }

        [JsonIgnore]
        public string TargetLocation
        {
            get { return targetLocation ?? (targetLocation = Entities.Location.Cache.GetById(targetLocationId)?.Name); }
            set { targetLocation = value; }
        }

        public override PriceType TotalsPriceType
        {
            get { return GetUsePriceIn() ? PriceType.PurchaseTotal : PriceType.SaleTotal; }
        }

        public override bool GetUsePriceIn()
        {
            return usePriceIn ?? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice;
        }

        public override void Commit()
        {
            CommitChanges(true, true);
        }

        /// <summary>
        /// Saves the transfer: the items leave the source location and, when
        /// increaseStoreAvailability is set, arrive at the target one. When an annulled transfer
        /// is saved, the target gives them back only with increaseStoreAvailabilityOnAnnul.
        /// </summary>
        public void CommitChanges(bool increaseStoreAvailability, bool increaseStoreAvailabilityOnAnnul)
        {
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

                LotsEvaluate(details);
                BusinessDomain.DataAccessProvider.AddUpdateTransfer(this, details.Concat(RemovedDetails), increaseStoreAvailability, increaseStoreAvailabilityOnAnnul, config.ItemsManagementType, config.AllowNegativeAvailability);
                InvalidateItemsCache();

                CommitProperties(true, editMode && Number.IsZero(details.Sum(d => d.Quantity)));
                AfterOperationSaved(editMode);
                transaction.Complete();
            }
        }

        public override void AppendDetail(OperationDetail detail, bool fullCopy)
        {
            details.Add(new TransferDetail(detail, fullCopy));
        }

        public void LoadDetails()
        {
            LoadDetails(false);
        }

        public static Transfer GetById(long transferId)
        {
            Transfer transfer = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Transfer>(OperationType.Transfer, transferId);
            if (transfer != null)
            {
                transfer.LoadDetails(false);
                transfer.IsDirty = false;
            }

            return transfer;
        }

        public static Transfer GetPending(long partnerId, long locationId)
        {
            Transfer transfer = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<Transfer>(OperationType.Transfer, partnerId, locationId);
            if (transfer != null)
            {
                transfer.LoadDetails(false);
                transfer.IsDirty = false;
            }

            return transfer;
        }
    }
}
