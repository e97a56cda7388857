/*
 * Holds a booking operation that owns a list of additional booking details, the sales built from
 * them and those sales' payments, and saves all of them inside one database transaction. Payments
 * are cached from the sales and summed into the paid, due and debt totals. DetailsByType is a
 * grouped view that is built lazily from the additional details. List and property change handlers
 * then keep it in step, except while the edit flag marks changes that come from that view. Commit
 * gives unsaved states a new id, stamps the reference id on each additional detail, saves, commits
 * or annuls each sale, and finally rebuilds the sale-based details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Mono.Addins;

using Newtonsoft.Json;

using Warehouse.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Data.DataBinding;
using System.Linq.Expressions;
using System.Data;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    [Extension("/Warehouse/Business/Operations")]
    public partial class Booking : OperationWithPropertiesBase<BookingSaleDetail, BookingDetail>, IReceiptOperation, IAdditionalOperation
    {
        #region Private fields

        /// <summary>
        /// Filled on first read of AllPayments and reused after that. Nothing in this class resets
        /// it, so later payment changes are not seen through this instance.
        /// </summary>
        private List<Payment> cachedPayments;
        /// <summary>
        /// A non-null value makes AllPayments read payments from AllSales even when the booking is
        /// not closed.
        /// </summary>
        private List<Sale> cachedSales;

        private ECRReceipt ecrReceipt;
        protected bool additionalDetailsLoaded;

        /// <summary>
        /// Created on the first read of DetailsByType. It stays null until then, and the list
        /// handler indexes into it, so the handler is only subscribed once it exists.
        /// </summary>
        private BindList<BookingDetailByType> detailsByTypeList;
        /// <summary>
        /// While true, list changes on the additional details are ignored by the grouping handler,
        /// so edits made through the grouped view are not applied twice.
        /// </summary>
        private bool detailByTypeEditFlag;

        #endregion

        #region Constructors

        public Booking()
        {
            operationType = OperationType.BookingDocument;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored in the LocationId column rather than a column of its own.
        /// </summary>
        [DbColumn(DataField.LocationId, true)]
        public override long? ChildLocationId
        {
            get => base.ChildLocationId;
            set => base.ChildLocationId = value;
        }

        /// <summary>
        /// The reference document id is persisted in the FromLocationId column.
        /// </summary>
        [DbColumn(DataField.FromLocationId)]
        public override long ReferenceDocumentId
        {
            get => base.ReferenceDocumentId;
            set => base.ReferenceDocumentId = value;
        }

        [JsonIgnore]
        public List<Payment> AllPayments
        {
            get
            {
                // The list is cached only for closed or open bookings, or when sales are cached.
                // Other states get a fresh empty list on every read, so a later state change is
                // still picked up.
                if (cachedPayments == null)
                {
                    OperationState state = State;
                    if (state == OperationState.Closed || cachedSales != null)
                        cachedPayments = AllSales.SelectMany(x => x.payments).ToList();
                    else if (state == OperationState.Open)
                        cachedPayments = GetAllSaleIdsById(id)
                            .SelectMany(x => Sale.GetPayments(x.Item1, State, x.Item2)).ToList();
                    else
                        return new List<Payment>();
                }

                return cachedPayments;
            }
        }

        [JsonIgnore]
        public double TotalPaid => AllPayments.Where(x => x.State != OperationState.Cancelled).Sum(x => x.Amount);

        [JsonIgnore]
        public double TotalDue
        {
            get
            {
                List<Payment> all = AllPayments;
                // With no payments the whole TotalPlusVAT is due. For example, 120 due and 0 paid
                // gives a TotalDebt of 120. Once payments exist, only the PaidAmount of non-cash
                // payments counts as due.
                return all.Count > 0
                    ? all.Where(x => x.Type != PaymentType.Cash).Sum(x => x.PaidAmount)
                    : TotalPlusVAT;
            }
        }

        [JsonIgnore]
        public double TotalDebt => TotalDue - TotalPaid;

        [JsonIgnore]
        public DateTime? Arrival
        {
            get => GetDateTimePropertyValue("Arrival");
            set
            {
                // The change notice is raised only when SetPropertyValue reports that the stored
                // value actually changed.
                if (SetPropertyValue("Arrival", value))
                    OnPropertyChanged("TotalPlusVAT");
            }
        }

        [JsonIgnore]
        public DateTime? Departure
        {
            get => GetDateTimePropertyValue("Departure");
            set
            {
                if (SetPropertyValue("Departure", value))
                    OnPropertyChanged("TotalFromInit");
            }
        }

        public ECRReceipt Receipt { get => ecrReceipt; set => ecrReceipt = value; }

        public bool AdditionalDetailsLoaded { get => additionalDetailsLoaded; set => additionalDetailsLoaded = value; }
        
        [JsonIgnore]
        public BindList<BookingDetailByType> DetailsByType
        {
            get
            {
                if (detailsByTypeList == null)
                {
                    // Builds one BookingDetailByType per group key of the current additional
                    // details, in the order of each group's first member.
                    detailsByTypeList = new BindList<BookingDetailByType>(
                        additionalDetails.GroupBy(BookingDetailByType.GetGroupKey)
                            .Select(CreateDetailByType));

                    // Unsubscribing first keeps the handler attached exactly once if this branch
                    // runs again after the list was reset to null.
                    additionalDetails.ListChanged -= OnAdditionalDetailsListChanged;
                    additionalDetails.ListChanged += OnAdditionalDetailsListChanged;

                    // Each existing detail is also watched for property changes, so price or tax
                    // edits can move it to another group.
                    foreach (BookingDetail detail in additionalDetails)
                        SubscribeToItem(detail);
                }

                return detailsByTypeList;
            }
        }

        public bool EditingFromDetailByType { get => detailByTypeEditFlag; set => detailByTypeEditFlag = value; }

        #endregion

        #region Booking to BookingDetailByType list maintenance

        private void OnAdditionalDetailsListChanged(object sender, ListChangedEventArgs e)
        {
            if (detailByTypeEditFlag)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    BookingDetail newDetail = additionalDetails[e.NewIndex];
                    SubscribeToItem(newDetail);
                    string key = BookingDetailByType.GetGroupKey(newDetail);
                    // A new detail joins the group with the same key and raises that group's
                    // Quantity, or else starts a new group.
                    BookingDetailByType detailByType = detailsByTypeList.FirstOrDefault(d => d.GroupKey == key);
                    if (detailByType != null)
                    {
                        detailByType.Details.Add(newDetail);
                        detailByType.Quantity++;
                    }
                    else
                    {
                        detailsByTypeList.Add(new BookingDetailByType(this, newDetail));
                    }

                    break;

                case ListChangedType.ItemDeleted:
                    // The deleted item is no longer at NewIndex, so the handler relies on the
                    // custom event args to carry the removed object. A plain ListChangedEventArgs
                    // would fail this cast.
                    CustomListChangedEventArgs cle = (CustomListChangedEventArgs)e;
                    BookingDetail deletedDetail = (BookingDetail)cle.DeletedObject;
                    UnregisterBookingDetailPropertyChanged(deletedDetail);
                    foreach (BookingDetailByType d in detailsByTypeList)
                    {
                        // Only the first group that held the detail is touched. A group whose
                        // Quantity drops to zero is removed from the view.
                        if (!d.Details.Remove(deletedDetail))
                            continue;

                        d.Quantity--;
                        if (d.Quantity != 0)
                            break;

                        detailsByTypeList.Remove(d);
                        break;
                    }
                    break;

                case ListChangedType.ItemChanged:
                    // A changed detail may now have a different group key, so it is removed from
                    // its old group and regrouped under its current key.
                    BookingDetail movedDetail = additionalDetails[e.NewIndex];
                    foreach (BookingDetailByType d in detailsByTypeList)
                    {
                        if (!d.Details.Remove(movedDetail))
                            continue;

                        d.Quantity--;
                        if (d.Quantity != 0)
                            break;

                        detailsByTypeList.Remove(d);
                        break;
                    }

                    string movedKey = BookingDetailByType.GetGroupKey(movedDetail);
                    BookingDetailByType movedDetailByType = detailsByTypeList.FirstOrDefault(d => d.GroupKey == movedKey);
                    if (movedDetailByType != null)
                    {
                        movedDetailByType.Details.Add(movedDetail);
                        movedDetailByType.Quantity++;
                    }
                    else
                    {
                        detailsByTypeList.Add(new BookingDetailByType(this, movedDetail));
                    }

                    break;

                default:
                    // Any other change type, such as a reset or a move, throws, so the grouped
                    // view only supports add, delete and change notices.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SubscribeToItem(INotifyPropertyChanged obj)
        {
            obj.PropertyChanged -= OnDetailPropertyChanged;
            obj.PropertyChanged += OnDetailPropertyChanged;
        }

        private void UnregisterBookingDetailPropertyChanged(INotifyPropertyChanged obj)
        {
            obj.PropertyChanged -= OnDetailPropertyChanged;
        }

        private void OnDetailPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these pricing and tax properties cause regrouping. The handler raises a
            // synthetic ItemChanged at the detail's current index, which sends it down the same
            // path as a list change.
            if (!e.PropertyName.IsIn("TotalPlusVAT", "TotalFromInit", "VAT", "TaxRate", "Discount"))
                return;

            OnAdditionalDetailsListChanged(null, new CustomListChangedEventArgs(ListChangedType.ItemChanged,
                additionalDetails.IndexOf((BookingDetail)sender)));
        }

        #endregion

        public override void Commit()
        {
            if (isPendingEdit)
            {
                // When the domain takes over a pending edit and returns true, nothing is saved
                // here.
                if (BusinessDomain.RequestOperationEdit(this))
                    return;
            }

            using (DbTransaction dbTransaction = new DbTransaction(BusinessDomain.DataAccessProvider,
                       IsolationLevel.ReadCommitted))
            {
                // If an exception escapes before Complete, the using block disposes the
                // transaction without completing it.
                dbTransaction.SnapshotObject(this);
                bool update = true;

                switch (State)
                {
                    case OperationState.Draft:
                    case OperationState.New:
                    case OperationState.PreOrder:
                        detailsLoaded = true;
                        // Operation type values above 1000 keep id 0, while others get a new id
                        // from the data provider. Either way the booking is inserted rather than
                        // updated.
                        id = (int)operationType > 1000
                            ? 0
                            : BusinessDomain.DataAccessProvider.CreateNewOperationId(operationType, 0, State);
                        update = false;
                        // An unsaved booking without a reference id gets a random non-negative
                        // int, which is then shared by all of its additional details.
                        if (referenceDocumentId == 0)
                            referenceDocumentId = new Random().Next();

                        // A negative location is replaced by the location of the first sale
                        // detail, when one exists.
                        if (locationId < 0 && details.Count > 0)
                            locationId = details[0].LocationId;
                        break;
                }

                foreach (BookingDetail detail in additionalDetails)
                    detail.ReferenceDocumentId = referenceDocumentId;

                // An existing booking loads all properties before saving, so CommitProperties
                // works on the full set.
                if (update)
                    LoadAllProperties();

                CheckUsageCapacity();

                DataProviderExtender.Provider.AddUpdateOperation(this, additionalDetails,
                    BusinessDomain.AppConfiguration.SubtractRestaurantOrdersFromAvailability,
                    ItemsManagementType.None, false, DataField.LastSaleDate, true);

                // The second flag is true only when updating and the summed quantity of the sale
                // details is zero.
                CommitProperties(true, update && Number.IsZero(details.Sum(x => x.Quantity)));

                List<Sale> relevantSales = BuildSales();

                foreach (Sale sale in relevantSales)
                {
                    if (sale.State == OperationState.Open)
                    {
                        // An open sale whose quantities sum to zero is annulled instead of
                        // committed. If the annul fails, an exception aborts the whole
                        // transaction, including the booking save above.
                        if (Number.IsZero(sale.Details.Sum(x => x.Quantity)))
                        {
                            if (!sale.AnnulAndPrint())
                                throw new ApplicationException(
                                    $"Eksiye düşerek sonlandırılamayan miksiz satış var! [ SID : {sale.Id} ]");

                            continue;
                        }
                    }

                    sale.Commit();
                }

                List<BookingSaleDetail> relevantDetails = new List<BookingSaleDetail>();
                foreach (Sale sale in relevantSales)
                    relevantDetails.AddRange(sale.Details.Select(d => new BookingSaleDetail(d, this)
                    ));

                // The details are rebuilt from the sales just committed, so they reflect what was
                // actually saved.
                details.Clear();
                details.AddRange(relevantDetails);

                AfterOperationSaved();

                dbTransaction.Complete();
            }
        }

        protected override void LoadDetailsInternal(bool loadCorrections)
        {
            if (detailsLoaded)
                return;

            LoadAdditionalDetails(false); // load additional stuff first!

            // When there are no sales, the existing details are left as they were.
            List<Sale> sales = AllSales;

            if (sales.Count > 0)
            {
                List<BookingSaleDetail> bookingSaleDetails = new List<BookingSaleDetail>();
                foreach (Sale s in sales)
                {
                    s.LoadDetails();
                    bookingSaleDetails.AddRange(s.Details.Select(d => new BookingSaleDetail(d, this)));
                }

                details.Clear();
                details.AddRange(bookingSaleDetails);
            }

            LoadAllProperties();

            OnDetailsLoaded();

            // Loading clears the dirty flag, so a freshly loaded booking does not count as edited.
            IsDirty = false;
            detailsLoaded = true;
        }

        public void LoadAdditionalDetails(bool loadProperties = false)
        {
            if (additionalDetailsLoaded)
                return;

            IEnumerable<BookingDetail> additionalList = BusinessDomain.DataAccessProvider.GetOperationDetailsById<BookingDetail>(
                OperationType.BookingDocument, id, null, locationId, null, userId, loggedInUserId,
                BusinessDomain.AppConfiguration.ItemsManagementUseLots, false);

            // A closed booking keeps only the rows that pass MatchesBookingDetailReference.
            if (State == OperationState.Closed)
                additionalList = additionalList.Where(MatchesBookingDetailReference);

            additionalDetails.Clear();
            // Rows are ordered by reservation date, and DetailId breaks ties, which gives a stable
            // order for rows on the same date.
            additionalDetails
                .AddRange(additionalList.OrderBy(x => x.ReservationDate)
                    .ThenBy(x => x.DetailId));

            if (loadProperties)
                LoadAllProperties();

            foreach (BookingDetail det in additionalDetails)
            {
                if (det.LocationId > 0)
                    det.LocationName = Location.Cache.GetById(det.LocationId)?.Name;
                
                if (det.LocationTypeId > 0)
                    det.LocationTypeName = LocationsTag.Cache.GetById(det.LocationTypeId.Value)?.Name;
                
                // A detail with a constant price is marked as manually priced.
                det.ManualSalePrice = det.UsesConstantPrice;
            }

            IsDirty = false;
            additionalDetailsLoaded = true;
        }
        
        protected override long? GetDetailIdForOperationProperty()
        {
            // A closed booking uses the negated DetailId of its first additional detail, so
            // DetailId 57 gives -57. Every other state returns null.
            return State == OperationState.Closed ? -additionalDetails[0].DetailId : (long?) null;
        }

        protected override string LogCancelledOperation()
        {
            ECRReceipt receiptData = Receipt;

            string receiptInfo = string.Empty;

            // Fiscal receipt details are added to the log text only when the receipt has a unique
            // sale number.
            if (receiptData?.CheckContainsUniqueSaleNumber() == true)
                receiptInfo += " Receipt fiscal information: " + receiptData.Description;

            return base.LogCancelledOperation() + receiptInfo;
        }

        protected override string GetVoidOperationLogMessage()
        {
            // When no receipt is attached, the first receipt stored for this operation is used
            // instead.
            ECRReceipt receiptData = Receipt ?? CollectionHelpers.FirstItemOrDefault(ECRReceipt.GetForOperation(this));

            string receiptInfo = string.Empty;

            if (receiptData?.CheckContainsUniqueSaleNumber() == true)
                receiptInfo += " Receipt fiscal information: " + receiptData.Description;

            return base.GetVoidOperationLogMessage() + receiptInfo;
        }
    }
}
