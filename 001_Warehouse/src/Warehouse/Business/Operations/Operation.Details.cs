using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.DataBinding;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// An operation with its detail lines (Details) and, for operations that have two kinds of
    /// lines (products and materials, rooms and services), a second list (AdditionalDetails).
    /// Holds the saving steps the operations share: ids, lots, properties, payments and the log.
    /// </summary>
    public partial class Operation<T1, T2> : Operation
        where T1 : OperationDetail, new()
        where T2 : OperationDetail, new()
    {
        protected BindList<T1> details = new BindList<T1>();
        protected BindList<T2> additionalDetails = new BindList<T2>();
        protected bool detailsLoaded;
        private readonly List<T1> removedDetails = new List<T1>();
        private bool basePricesOnPricePlusVAT;

        #region Data access helpers

        /// <summary>
        /// Creates the queries the list and report methods filter with.
        /// </summary>
        protected static class ReportProvider
        {
            public static DataQuery CreateDataQuery()
            {
                return new DataQuery();
            }
        }

        /// <summary>
        /// Restricts the query to the partner and location the logged in user is locked to.
        /// </summary>
        protected static void AddPartnerLocationFilters(ref DataQuery dataQuery, bool filterPartner = true, bool filterLocation = true)
        {
            if (dataQuery == null)
                dataQuery = new DataQuery();

            User user = BusinessDomain.LoggedInUser;
            if (user == null)
                return;

            if (filterLocation && user.LockedLocationId > 0)
                dataQuery.Filters.Add(new DataFilter(new DbField(DataField.LocationId)) { Values = new object[] { user.LockedLocationId } });

            if (filterPartner && user.LockedPartnerId > 0)
                dataQuery.Filters.Add(new DataFilter(new DbField(DataField.PartnerId)) { Values = new object[] { user.LockedPartnerId } });
        }

        #endregion

        #region Details

        public BindList<T1> Details
        {
            get { return details; }
            set { details = value ?? new BindList<T1>(); }
        }

        public BindList<T2> AdditionalDetails
        {
            get { return additionalDetails; }
            set { additionalDetails = value ?? new BindList<T2>(); }
        }

        /// <summary>
        /// Saved lines removed from the operation; they are written with zero quantity on commit.
        /// </summary>
        [JsonIgnore]
        public List<T1> RemovedDetails
        {
            get { return removedDetails; }
        }

        public override IList<OperationDetail> DetailsBase
        {
            get { return details.Cast<OperationDetail>().ToList(); }
        }

        public override IList<OperationDetail> AdditionalDetailsBase
        {
            get { return additionalDetails.Cast<OperationDetail>().ToList(); }
        }

        [JsonIgnore]
        public bool DetailsLoaded
        {
            get { return detailsLoaded; }
            set { detailsLoaded = value; }
        }

        /// <summary>
        /// When set, line totals are computed from the price with VAT (as restaurant orders do).
        /// </summary>
        public bool BasePricesOnPricePlusVAT
        {
            get { return basePricesOnPricePlusVAT; }
            set
            {
                basePricesOnPricePlusVAT = value;
                foreach (T1 detail in details)
                    detail.BaseTotalOnPricePlusVAT = value;
                foreach (T2 detail in additionalDetails)
                    detail.BaseTotalOnPricePlusVAT = value;
            }
        }

        public virtual T1 AddNewDetail()
        {
            T1 detail = new T1();
            detail.BaseTotalOnPricePlusVAT = basePricesOnPricePlusVAT;
            detail.OperationType = operationType;
            details.Add(detail);
            isDirty = true;
            return detail;
        }

        public virtual T2 AddNewAdditionalDetail()
        {
            T2 detail = new T2();
            detail.BaseTotalOnPricePlusVAT = basePricesOnPricePlusVAT;
            detail.OperationType = operationType;
            additionalDetails.Add(detail);
            isDirty = true;
            return detail;
        }

        /// <summary>
        /// Adds a copy of a line of another operation.
        /// </summary>
        public virtual void AppendDetail(OperationDetail detail, bool fullCopy)
        {
            T1 newDetail = new T1();
            newDetail.CopyFrom(detail, fullCopy);
            details.Add(newDetail);
        }

        public override bool RemoveDetail(int index, bool logChange = true)
        {
            if (index < 0 || index >= details.Count)
                return false;

            T1 detail = details[index];
            if (logChange && detail.DetailId > 0 && id > 0)
                ApplicationLogEntry.AddNew(string.Format("{0} {1}{2}{3}: {4} -> 0", Translator.GetOperationTypeName(operationType), GetFormattedOperationNumber(id), LogDelimiter, detail.ItemName, detail.Quantity));

            details.RemoveAt(index);
            if (detail.DetailId > 0)
            {
                detail.Quantity = 0;
                removedDetails.Add(detail);
            }

            isDirty = true;
            return true;
        }

        public override bool RemoveAdditionalDetail(int index)
        {
            if (index < 0 || index >= additionalDetails.Count)
                return false;

            additionalDetails.RemoveAt(index);
            isDirty = true;
            return true;
        }

        /// <summary>
        /// Removes every line; saved lines are kept in RemovedDetails so the commit zeroes them.
        /// </summary>
        public void ClearDetails(bool logChanges = false)
        {
            for (int i = details.Count - 1; i >= 0; i--)
                RemoveDetail(i, logChanges);
        }

        public override void LoadDetails(bool loadCorrections)
        {
            LoadDetailsInternal(loadCorrections);
        }

        protected virtual void LoadDetailsInternal(bool loadCorrections)
        {
            if (detailsLoaded)
                return;

            details.Clear();
            if (id > 0)
                details.AddRange(BusinessDomain.DataAccessProvider.GetOperationDetailsById<T1>(operationType, id, partnerId, locationId, date, userId, loggedInUserId, BusinessDomain.AppConfiguration.ItemsManagementUseLots, loadCorrections));

            OnDetailsLoaded();
            IsDirty = false;
            detailsLoaded = true;
        }

        /// <summary>
        /// Called when the lines were read from the database: they remember the values they were
        /// loaded with.
        /// </summary>
        public virtual void OnDetailsLoaded()
        {
            foreach (T1 detail in details)
            {
                detail.BaseTotalOnPricePlusVAT = basePricesOnPricePlusVAT;
                detail.OperationType = operationType;
                detail.OnLoaded();
            }

            foreach (T2 detail in additionalDetails)
            {
                detail.BaseTotalOnPricePlusVAT = basePricesOnPricePlusVAT;
                detail.OperationType = operationType;
                detail.OnLoaded();
            }
        }

        /// <summary>
        /// Merged pending lines (DetailId 0 after a merge) must not be saved twice.
        /// </summary>
        protected void RemoveMergedPendingDetail<T>(IList<T> list) where T : OperationDetail
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].DetailId == 0 && Number.IsZero(list[i].Quantity))
                    list.RemoveAt(i);
            }
        }

        #endregion

        #region Totals

        public override double Total
        {
            get { return Currency.Round(details.Sum(d => d.Total), TotalsPriceType); }
        }

        public override double VAT
        {
            get { return Currency.Round(details.Sum(d => d.TotalVAT), TotalsPriceType); }
        }

        public override double TotalPlusVAT
        {
            get { return Currency.Round(details.Sum(d => d.TotalPlusVAT), TotalsPriceType); }
        }

        #endregion

        #region Lots

        /// <summary>
        /// Spreads the quantities of the lines over the lots of their items (first in, first out),
        /// splitting a line when it needs more than one lot.
        /// </summary>
        public void LotsEvaluate<T>(IList<T> list) where T : OperationDetail
        {
            if (!BusinessDomain.AppConfiguration.ItemsManagementUseLots)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                T detail = list[i];
                if (detail.LotId >= 0 || !detail.UsesSavedLots)
                    continue;

                LotsEvaluate(list, detail, null);
            }
        }

        /// <summary>
        /// Gives the line the lot (or, with no lot, the oldest lots that have the quantity at the
        /// location); what one lot cannot cover goes to a copy of the line when splitting is
        /// allowed, otherwise the line keeps the first lot.
        /// </summary>
        public void LotsEvaluate<T>(IList<T> list, T detail, Lot lot, bool splitToAvailableLots = true, bool markDirty = true) where T : OperationDetail
        {
            if (lot != null)
            {
                detail.SetLot(lot);
                detail.IsDirty |= markDirty;
                return;
            }

            if (!detail.UsesSavedLots)
                return;

            long lotLocationId = locationId;
            double needed = detail.Quantity;
            if (needed <= 0)
                return;

            int index = list.IndexOf(detail);
            bool first = true;
            foreach (Lot available in Lot.GetAvailable(detail.ItemId, lotLocationId).ToList())
            {
                if (needed <= 0)
                    break;

                double quantity = Math.Min(needed, available.AvailableQuantity);
                if (quantity <= 0)
                    continue;

                T target = detail;
                if (!first)
                {
                    if (!splitToAvailableLots)
                        break;

                    target = (T)detail.Clone();
                    target.DetailId = -1;
                    list.Insert(++index, target);
                }

                target.SetLot(available);
                target.IsDirty = true;
                EvaluateQuantityForLot(target, available.AvailableQuantity, quantity);
                needed -= quantity;
                first = false;
            }
        }

        public virtual void EvaluateQuantityForLot(OperationDetail operationDetail, double availableQuantity, double qttyToUse)
        {
            operationDetail.Quantity = qttyToUse;
        }

        #endregion

        #region Items

        /// <summary>
        /// Clears the cached item data after stock changed.
        /// </summary>
        protected void InvalidateItemsCache()
        {
            Item.Cache.Clear(details.Select(d => d.ItemId).Distinct());
        }

        #endregion

        #region Saving

        /// <summary>
        /// Saves the operation and its lines and moves the stock of the items.
        /// </summary>
        public override void Commit()
        {
            if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;

            var config = BusinessDomain.AppConfiguration;
            using (DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
            {
                transaction.SnapshotObject(this);
                bool editMode = true;
                if (State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted)
                {
                    id = CreateNewId();
                    editMode = false;
                }
                else
                    LoadAllProperties();

                LotsEvaluate(details);
                BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details.Concat(removedDetails), config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability);
                CommitProperties(true, editMode && Number.IsZero(details.Sum(d => d.Quantity)));
                AfterOperationSaved(editMode);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Makes the payments of a new operation: the due payment (what is owed) and the paid ones
        /// already added to Payments.
        /// </summary>
        protected void CreatePayments(out Payment[] paidPayments, out Payment[] duePayments)
        {
            paidPayments = payments.Where(p => p.Mode == PaymentMode.Paid && !Number.IsZero(p.Quantity)).ToArray();

            if (debt == null)
                debt = Payment.GetForOperation(this, PaymentMode.Due).FirstOrDefault() ?? new Payment(this, GetDefaultPaymentTypeId(), PaymentMode.Due);

            debt.Quantity = TotalPlusVAT;
            debt.PartnerId = partnerId;
            debt.LocationId = locationId;
            debt.UserId = userId;
            duePayments = new[] { debt };
        }

        public override void CommitPayments()
        {
            Payment[] paidPayments, duePayments;
            CreatePayments(out paidPayments, out duePayments);
            CommitPayments(paidPayments, duePayments, id > 0, Number.IsZero(details.Sum(d => d.Quantity)));
        }

        /// <summary>
        /// Writes the payments of the operation. With an empty (annulled) operation the due
        /// payment and the stored paid ones become zero. The external payments (the usages of the advances
        /// the payment drew from) are saved as they are. Paid cash payments go to the cash book.
        /// </summary>
        protected void CommitPayments(Payment[] paidPayments, Payment[] duePayments, bool editMode, bool isEmpty)
        {
            foreach (Payment payment in duePayments)
            {
                payment.OperationId = id;
                payment.OperationType = operationType;
                if (isEmpty)
                    payment.Quantity = 0;

                payment.CommitChanges();
            }

            if (isEmpty)
                paidPayments = Payment.GetForOperation(this, PaymentMode.Paid).ToArray();
            foreach (Payment payment in paidPayments)
            {
                payment.OperationId = id;
                payment.OperationType = operationType;
                if (isEmpty)
                    payment.Quantity = 0;
                payment.CommitChanges();
            }
            foreach (Payment payment in ExternalPayments)
                payment.CommitChanges();

            UpdateCashBook(paidPayments);
        }

        /// <summary>
        /// Writes the cash book entries of the new cash payments (money coming in by default).
        /// </summary>
        protected virtual void UpdateCashBook(IEnumerable<Payment> paidPayments)
        {
            var entries = paidPayments.Where(payment => payment.Id < 0 && payment.Type.BaseType == BasePaymentType.Cash)
                .Select(payment => new CashBookEntry(payment) { LocationId = locationId }).ToArray();
            UpdateCashBook(entries);
        }

        protected void UpdateCashBook(CashBookEntry[] entries)
        {
            foreach (CashBookEntry entry in entries)
                entry.CommitChanges();
        }

        /// <summary>
        /// The detail id the operation's own properties are tied to (null: the operation itself).
        /// </summary>
        protected virtual long? GetDetailIdForOperationProperty()
        {
            return null;
        }

        /// <summary>
        /// Writes the properties of the operation and of its lines.
        /// </summary>
        public void CommitProperties(bool trackChanges, bool annulling, Func<OperationDetail, OperationProperty, bool> trackDetailIdChange = null)
        {
            foreach (OperationProperty property in removedProperties.Where(p => p.Id > 0))
                OperationProperty.Delete(property.Id);
            removedProperties.Clear();

            if (properties != null)
            {
                long? detailId = GetDetailIdForOperationProperty();
                foreach (OperationProperty property in properties)
                {
                    property.OperationType = operationType;
                    property.OperationNumber = id;
                    if (detailId != null)
                        property.OperationDetailId = detailId;

                    // The properties of an annulled operation stay, marked inactive.
                    if (annulling)
                        property.Status = OperationProperty.StatusType.Inactive;

                    BeforePropertyCommit(property);
                    CommitProperty(property, trackChanges);
                    AfterPropertyCommit(property);
                }
            }

            foreach (T1 detail in details)
                detail.CommitProperties(this, trackChanges, annulling, trackDetailIdChange);
            foreach (T2 detail in additionalDetails)
                detail.CommitProperties(this, trackChanges, annulling, trackDetailIdChange);
        }

        /// <summary>
        /// Runs after the operation was written: the change log and the state. (The price rules
        /// that act on and after saving are applied by the caller through PriceRule.)
        /// </summary>
        protected void AfterOperationSaved(bool editMode = false)
        {
            if (editMode)
                LogEditOperation();

            removedDetails.Clear();
            isPendingEdit = false;
            if (state == OperationState.New || state == OperationState.Temporary || state == OperationState.Deleted || state == OperationState.Pending)
                state = OperationState.Saved;

            detailsLoaded = true;
            IsDirty = false;
        }

        /// <summary>
        /// Annuls the operation: every line gets quantity 0 and the operation is saved again, which
        /// returns the stock and zeroes the payments.
        /// </summary>
        public override void Annul()
        {
            string error, warning;
            if (!BusinessDomain.CanAnnulOperation(this, out error, out warning))
            {
                if (error != null)
                    BusinessDomain.OnErrorMessage(new MessageEventArgs(error, ErrorSeverity.Error));
                return;
            }

            LoadDetails(false);
            LogVoidOperation();
            foreach (T1 detail in details)
                detail.Quantity = 0;
            foreach (T2 detail in additionalDetails)
                detail.Quantity = 0;

            isDirty = true;
            Commit();
            state = OperationState.Cancelled;
        }

        #endregion

        #region Log

        /// <summary>
        /// Writes to the application log what changed in the saved lines.
        /// </summary>
        protected void LogChanges(bool logDetails = true, bool newDetailChanges = false)
        {
            if (id <= 0)
                return;

            foreach (T1 detail in details)
            {
                if (detail.DetailId > 0 ? !(logDetails && detail.IsDirty) : !newDetailChanges)
                    continue;

                if (detail.DetailId > 0 && Number.IsEqualTo(detail.Quantity, detail.OriginalQuantity))
                    continue;

                ApplicationLogEntry.AddNew(string.Format("{0} {1}{2}{3}: {4} -> {5}", Translator.GetOperationTypeName(operationType), GetFormattedOperationNumber(id), LogDelimiter, detail.ItemName, detail.OriginalQuantity, detail.Quantity));
            }
        }

        protected void LogEditOperation()
        {
            ApplicationLogEntry.AddNew(Translator.GetOperationTypeName(operationType) + " " + GetFormattedOperationNumber(id) + LogDelimiter + "edit");
        }

        protected void LogVoidOperation()
        {
            ApplicationLogEntry.AddNew(GetVoidOperationLogMessage());
        }

        protected virtual string GetVoidOperationLogMessage()
        {
            return Translator.GetOperationTypeName(operationType) + " " + GetFormattedOperationNumber(id) + LogDelimiter + "void";
        }

        protected virtual string LogCancelledOperation()
        {
            return Translator.GetOperationTypeName(operationType) + " " + GetFormattedOperationNumber(id) + LogDelimiter + "cancelled";
        }

        #endregion

        #region Cloning

        public override object Clone()
        {
            var clone = (Operation<T1, T2>)MemberwiseClone();
            clone.details = new BindList<T1>();
            foreach (T1 detail in details)
                clone.details.Add((T1)detail.Clone());
            clone.additionalDetails = new BindList<T2>();
            foreach (T2 detail in additionalDetails)
                clone.additionalDetails.Add((T2)detail.Clone());

            clone.properties = properties?.Select(p => (OperationProperty)p.Clone()).ToList();
            clone.removedProperties = new List<OperationProperty>();
            clone.payments = new List<Payment>(payments);
            clone.appliedPriceRules = new List<long>(appliedPriceRules);
            return clone;
        }

        /// <summary>
        /// Copies the operation into one of another type with the same detail type.
        /// </summary>
        public TOperation Clone<TOperation, TDetail>()
            where TOperation : Operation<TDetail>, new()
            where TDetail : OperationDetail, new()
        {
            return Clone<TOperation, TDetail, TDetail>();
        }

        public TOperation Clone<TOperation, TDetail, TDetail2>()
            where TOperation : Operation<TDetail, TDetail2>, new()
            where TDetail : OperationDetail, new()
            where TDetail2 : OperationDetail, new()
        {
            TOperation operation = CloneOperationBody<TOperation>();
            operation.Id = id;
            operation.State = state;
            operation.OperationType = operationType;
            foreach (T1 detail in details)
            {
                var newDetail = new TDetail();
                newDetail.CopyFrom(detail, true);
                operation.Details.Add(newDetail);
            }

            foreach (T2 detail in additionalDetails)
            {
                var newDetail = new TDetail2();
                newDetail.CopyFrom(detail, true);
                operation.AdditionalDetails.Add(newDetail);
            }

            operation.properties = properties?.Select(p => (OperationProperty)p.Clone()).ToList();
            operation.AppliedPriceRules.AddRange(appliedPriceRules);
            return operation;
        }

        /// <summary>
        /// A new operation of the type with the header (partner, location, users, date, note) of
        /// this one and no lines.
        /// </summary>
        protected TOperation CloneOperationBody<TOperation>() where TOperation : Operation, new()
        {
            var operation = new TOperation();
            operation.PartnerId = partnerId;
            operation.LocationId = locationId;
            operation.UserId = userId;
            operation.LoggedInUserId = loggedInUserId;
            operation.Date = date;
            operation.PartnerName2 = partnerName2;
            operation.Location2 = location2;
            operation.UserName2 = userName2;
            operation.CurrencyId = currencyId;
            operation.CurrencyRate = currencyRate;
            return operation;
        }

        #endregion
    }
}
