using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A sale: the items leave the location, the partner owes the total and the payments taken
    /// are saved with it. Price rules are applied when it is saved.
    /// </summary>
    public partial class Sale : OperationWithPropertiesBase<SaleDetail>, IReceiptOperation
    {
        /// <summary>
        /// Date and time format of the dates sent in e-mailed and exported receipts.
        /// </summary>
        public const string EmailDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Key of the detail property with the time a line was sold (kept per line when a sale is
        /// built from several orders).
        /// </summary>
        public const string SALE_TIME_KEY = "SaleTime";

        public Sale()
        {
            operationType = OperationType.Sale;
        }

        public string DetailsSaleTimeProperty
        {
            get { return SALE_TIME_KEY; }
        }

        /// <summary>
        /// Name of the child location (table, room) the sale was made at.
        /// </summary>
        [JsonIgnore]
        public string ChildLocation
        {
            get { return childLocationId > 0 ? Entities.Location.Cache.GetById(childLocationId.Value)?.Name : null; }
        }

        public override bool CanUseAdvancePayments
        {
            get { return true; }
        }

        public override bool CanUsePaymentsOwedToUs
        {
            get { return true; }
        }

        public override bool AllowCashReceipt
        {
            get { return true; }
        }

        [JsonIgnore]
        public double TotalWithoutVAT
        {
            get { return Currency.Round(details.Sum(d => d.TotalWithoutVAT), TotalsPriceType); }
        }

        public void SetState(OperationState newState)
        {
            State = newState;
        }

        /// <summary>
        /// Takes the change back from the cash payments: what was paid above the total. With no
        /// amount given the change is worked out from the payments.
        /// </summary>
        public void SubtractChange(double? change)
        {
            double toSubtract = change ?? payments.Where(p => p.Mode == PaymentMode.Paid).Sum(p => p.Quantity) - TotalPlusVAT;
            if (toSubtract <= 0)
                return;

            foreach (Payment payment in payments.Where(p => p.Mode == PaymentMode.Paid && p.Type.BaseType == BasePaymentType.Cash).Reverse())
            {
                double taken = Math.Min(payment.Quantity, toSubtract);
                payment.Quantity -= taken;
                toSubtract -= taken;
                if (toSubtract <= 0)
                    break;
            }
        }

        /// <summary>
        /// Saves the sale: items leave the location, the payments are written and the price rules
        /// that act on saving are applied.
        /// </summary>
        public override void Commit()
        {
            if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;

            var config = BusinessDomain.AppConfiguration;
            using (DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
            {
                transaction.SnapshotObject(this);
                if (config.AutoProduction)
                    AutomaticProduction();

                bool editMode = true;
                if (State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted || State == OperationState.Cancelled)
                {
                    id = CreateNewId();
                    editMode = false;
                }
                else
                    LoadAllProperties();

                LotsEvaluate(details);
                BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details.Concat(RemovedDetails), config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability);
                InvalidateItemsCache();

                bool isEmpty = editMode && Number.IsZero(details.Sum(d => d.Quantity));
                CommitProperties(true, isEmpty);

                Payment[] paidPayments, duePayments;
                CreatePayments(out paidPayments, out duePayments);
                CommitPayments(paidPayments, duePayments, editMode, isEmpty);

                AfterOperationSaved(editMode);
                transaction.Complete();
            }
        }

        public void CommitProperties()
        {
            CommitProperties(true, false);
        }

        /// <summary>
        /// Annuls the sale (stock goes back, payments become zero). Returns false when the sale
        /// was not saved.
        /// </summary>
        public bool AnnulAndPrint()
        {
            if (id <= 0)
                return false;

            Annul();
            return true;
        }

        public void LoadDetails()
        {
            LoadDetails(false);
        }

        public override void AppendDetail(OperationDetail detail, bool fullCopy)
        {
            details.Add(new SaleDetail(detail, fullCopy));
        }

        #region Static methods

        public static Sale GetById(long saleId)
        {
            Sale sale = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Sale>(OperationType.Sale, saleId);
            if (sale != null)
            {
                sale.LoadDetails(false);
                sale.IsDirty = false;
            }

            return sale;
        }

        public static Sale GetPending(long partnerId, long locationId)
        {
            Sale sale = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<Sale>(OperationType.Sale, partnerId, locationId);
            if (sale != null)
            {
                sale.LoadDetails(false);
                sale.IsDirty = false;
            }

            return sale;
        }

        public static LazyListModel<Sale> GetAll(DataQuery dataQuery)
        {
            AddPartnerLocationFilters(ref dataQuery);
            return BusinessDomain.DataAccessProvider.GetAllSales<Sale>(dataQuery);
        }

        /// <summary>
        /// The paid payments of a sale; a sale of an open booking has none yet.
        /// </summary>
        public static List<Payment> GetPayments(long saleId, OperationState bookingState, long? locationId)
        {
            Sale sale = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Sale>(OperationType.Sale, saleId);
            if (sale == null)
                return new List<Payment>();

            return Payment.GetForOperation(sale, PaymentMode.Paid).ToList();
        }

        #endregion
    }
}
