using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    /// <summary>
    /// Header of every document: who, where, when and in which state. The detail lists live in
    /// Operation&lt;T1, T2&gt;; code that does not know the detail type works through DetailsBase.
    /// </summary>
    public partial class Operation : ICloneable, INotifyPropertyChanged
    {
        /// <summary>
        /// Keys of the operation properties that several operation kinds keep in the property table.
        /// A key equals the name of the .NET property that exposes it.
        /// </summary>
        public static class PropertyKeys
        {
            public const string Start = "Start";
            public const string End = "End";
            public const string IntValue01 = "IntValue01";
            public const string Persons = "Persons";
            public const string Description = "Description";
            public const string Options = "Options";
            public const string CreatedAt = "CreatedAt";
            public const string Arrival = "Arrival";
            public const string Departure = "Departure";
        }

        /// <summary>
        /// Prefix of the internal log entries that carry operation requests between devices
        /// ("@@" results, "@@D" detail switches, "@@OD" document numbers, ...).
        /// </summary>
        public const string InvalidationDataType = "@@";

        public const string PROPERTY_NOTE = OperationProperty.NOTE_KEY;
        public const string PROPERTY_ORIGINAL_DETAIL_ID = "OriginalDetailId";

        protected const string LogDelimiter = " | ";

        /// <summary>
        /// Operation numbers are shown padded with zeros to this many digits.
        /// </summary>
        public const int OperationNumberLength = 10;

        protected long id = -1;
        protected OperationType operationType = OperationType.Any;
        protected long partnerId;
        protected long locationId;
        protected long userId;
        protected long loggedInUserId;
        protected long? workstationId;
        protected DateTime date = BusinessDomain.Today;
        protected DateTime createdAt;
        protected DateTime timeStamp;
        protected OperationState state = OperationState.New;
        protected bool isDirty;
        protected bool isPendingEdit;
        protected string note;
        protected string location2;
        protected string partnerName2;
        protected string userName2;
        protected long referenceDocumentId;
        protected long? currencyId;
        protected double? currencyRate;
        protected long? childLocationId;
        protected bool? usePriceIn;
        protected internal List<OperationProperty> properties;
        protected internal List<Payment> payments = new List<Payment>();
        protected List<long> appliedPriceRules = new List<long>();
        protected Payment debt;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when another device changed operations of the given types.
        /// </summary>
        public static event EventHandler<OperationExternalChangeEventArgs> ExternalChange;

        #region Header

        [DbColumn(DataField.OperationNumber)]
        public long Id
        {
            get { return id; }
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        [DbColumn(DataField.OperationType)]
        public OperationType OperationType
        {
            get { return operationType; }
            set { operationType = value; }
        }

        [DbColumn(DataField.PartnerId)]
        public long PartnerId
        {
            get { return partnerId; }
            set
            {
                if (partnerId == value)
                    return;

                partnerId = value;
                isDirty = true;
                OnPropertyChanged(nameof(PartnerId));
            }
        }

        [DbColumn(DataField.LocationId)]
        public long LocationId
        {
            get { return locationId; }
            set
            {
                if (locationId == value)
                    return;

                locationId = value;
                isDirty = true;
                OnPropertyChanged(nameof(LocationId));
            }
        }

        [DbColumn(DataField.UserId)]
        public long UserId
        {
            get { return userId; }
            set
            {
                if (userId == value)
                    return;

                userId = value;
                isDirty = true;
                OnPropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// The user who was logged in when the operation was saved (UserId is the operator it is
        /// made for).
        /// </summary>
        [DbColumn(DataField.OperationsUser)]
        public long LoggedInUserId
        {
            get { return loggedInUserId; }
            set { loggedInUserId = value; }
        }

        [DbColumn(DataField.WorkstationId)]
        public long? WorkstationId
        {
            get { return workstationId; }
            set { workstationId = value; }
        }

        [DbColumn(DataField.OperationDate)]
        public DateTime Date
        {
            get { return date; }
            set
            {
                if (date == value)
                    return;

                date = value;
                isDirty = true;
                OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// Date with the time of day the operation was created, for rules that look at both.
        /// </summary>
        [JsonIgnore]
        public DateTime OperationDate
        {
            get
            {
                DateTime created = CreatedAt;
                return created == DateTime.MinValue ? date : date.Date.Add(created.TimeOfDay);
            }
        }

        [DbColumn(DataField.CreatedAt)]
        public virtual DateTime CreatedAt
        {
            get { return createdAt; }
            set { createdAt = value; }
        }

        [DbColumn(DataField.TimeStamp)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public OperationState State
        {
            get { return state; }
            set
            {
                if (state == value)
                    return;

                state = value;
                OnPropertyChanged(nameof(State));
            }
        }

        [JsonIgnore]
        public bool IsDirty
        {
            get { return isDirty || DetailsBase.Any(d => d.IsDirty) || AdditionalDetailsBase.Any(d => d.IsDirty); }
            set
            {
                isDirty = value;
                if (value)
                    return;

                foreach (OperationDetail detail in DetailsBase)
                    detail.IsDirty = false;
                foreach (OperationDetail detail in AdditionalDetailsBase)
                    detail.IsDirty = false;
            }
        }

        public virtual string Note
        {
            get { return note; }
            set
            {
                if (note == value)
                    return;

                note = value;
                isDirty = true;
                OnPropertyChanged(nameof(Note));
            }
        }

        /// <summary>
        /// Name of the location (as printed).
        /// </summary>
        [DbColumn(DataField.LocationName, true)]
        public string Location2
        {
            get { return location2; }
            set { location2 = value; }
        }

        [DbColumn(DataField.PartnerName, true)]
        public string PartnerName2
        {
            get { return partnerName2; }
            set { partnerName2 = value; }
        }

        [DbColumn(DataField.UserName, true)]
        public string UserName2
        {
            get { return userName2; }
            set { userName2 = value; }
        }

        /// <summary>
        /// The name of the operation's user: the name read with the operation, else the user's current name.
        /// </summary>
        [JsonIgnore]
        public string UserName
        {
            get { return userName2 ?? User.Cache.GetById(userId)?.Name; }
        }

        [DbColumn(DataField.OperationDetailReferenceId, true)]
        public virtual long ReferenceDocumentId
        {
            get { return referenceDocumentId; }
            set { referenceDocumentId = value; }
        }

        [DbColumn(DataField.CurrencyId)]
        public virtual long? CurrencyId
        {
            get { return currencyId; }
            set { currencyId = value; }
        }

        [DbColumn(DataField.CurrencyRate)]
        public virtual double? CurrencyRate
        {
            get { return currencyRate; }
            set { currencyRate = value; }
        }

        public virtual long? ChildLocationId
        {
            get { return childLocationId; }
            set { childLocationId = value; }
        }

        [JsonIgnore]
        public string FormattedOperationNumber
        {
            get { return GetFormattedOperationNumber(id); }
        }

        #endregion

        #region Payments and price rules

        [JsonIgnore]
        public List<Payment> Payments
        {
            get { return payments; }
        }

        /// <summary>
        /// Payments of other operations that are to be saved with the operation: the usages of the
        /// advances its payment drew from.
        /// </summary>
        [JsonIgnore]
        public List<Payment> ExternalPayments { get; } = new List<Payment>();

        /// <summary>
        /// The due payment of the operation: what the partner owes or is owed.
        /// </summary>
        [JsonIgnore]
        public Payment Debt
        {
            get { return debt; }
            set { debt = value; }
        }

        public List<long> AppliedPriceRules
        {
            get { return appliedPriceRules; }
        }

        public virtual bool CanUseAdvancePayments
        {
            get { return false; }
        }

        public virtual bool CanUsePaymentsOwedByUs
        {
            get { return false; }
        }

        public virtual bool CanUsePaymentsOwedToUs
        {
            get { return false; }
        }

        public virtual bool AllowCashReceipt
        {
            get { return false; }
        }

        public virtual bool AllowCashReceiptReturn
        {
            get { return false; }
        }

        public virtual bool AllowRegisterCashExpense
        {
            get { return false; }
        }

        #endregion

        #region Details and totals

        /// <summary>
        /// The lines of the operation; a plain operation (one made only to carry its type, e.g. for
        /// a location check) has none.
        /// </summary>
        [JsonIgnore]
        public virtual IList<OperationDetail> DetailsBase
        {
            get { return new List<OperationDetail>(); }
        }

        [JsonIgnore]
        public virtual IList<OperationDetail> AdditionalDetailsBase
        {
            get { return new List<OperationDetail>(); }
        }

        [JsonIgnore]
        public virtual PriceType TotalsPriceType
        {
            get { return GetUsePriceIn() ? PriceType.PurchaseTotal : PriceType.SaleTotal; }
        }

        [JsonIgnore]
        public virtual double Total
        {
            get { return Currency.Round(DetailsBase.Sum(d => d.Total), TotalsPriceType); }
        }

        [JsonIgnore]
        public virtual double VAT
        {
            get { return Currency.Round(DetailsBase.Sum(d => d.TotalVAT), TotalsPriceType); }
        }

        [JsonIgnore]
        public virtual double TotalPlusVAT
        {
            get { return Currency.Round(DetailsBase.Sum(d => d.TotalPlusVAT), TotalsPriceType); }
        }

        /// <summary>
        /// Total with VAT of the details per VAT percent.
        /// </summary>
        [JsonIgnore]
        public Dictionary<double, double> TotalWithVATGrouped
        {
            get
            {
                var result = new Dictionary<double, double>();
                foreach (OperationDetail detail in DetailsBase)
                {
                    double sum;
                    result.TryGetValue(detail.VatPercent, out sum);
                    result[detail.VatPercent] = sum + detail.TotalPlusVAT;
                }

                return result;
            }
        }

        /// <summary>
        /// True when no detail carries VAT.
        /// </summary>
        [JsonIgnore]
        public bool IsVATExempt
        {
            get { return DetailsBase.All(d => Number.IsZero(d.VatPercent)); }
        }

        public virtual bool GetUsePriceIn()
        {
            return usePriceIn ?? GetOperationTypeUsesPriceIn(operationType);
        }

        public virtual PriceGroup GetPriceGroup()
        {
            Partner partner = Partner.Cache.GetById(partnerId);
            if (partner != null && partner.PriceGroup != PriceGroup.RegularPrice)
                return partner.PriceGroup;

            Location location = Location.Cache.GetById(locationId);
            return location != null ? location.PriceGroup : PriceGroup.RegularPrice;
        }

        public virtual long GetDefaultPaymentTypeId()
        {
            return DefaultPaymentTypeId();
        }

        #endregion

        #region Properties

        [JsonIgnore]
        public virtual List<OperationProperty> Properties
        {
            get
            {
                if (properties == null)
                    LoadAllProperties();

                return properties ?? (properties = new List<OperationProperty>());
            }
        }

        /// <summary>
        /// Loads the operation's own properties (not the details') from the database.
        /// </summary>
        public virtual void LoadAllProperties()
        {
            properties = id > 0
                ? OperationProperty.GetAll(operationType: operationType, operationId: id).Where(p => p.OperationDetailId == null).ToList()
                : new List<OperationProperty>();
        }

        protected OperationProperty GetProperty(string key)
        {
            return Properties.FirstOrDefault(p => p.Key == key);
        }

        public string GetStringPropertyValue(string key)
        {
            return GetProperty(key)?.StringValue;
        }

        public long? GetIntPropertyValue(string key)
        {
            return GetProperty(key)?.IntValue;
        }

        public DateTime? GetDateTimePropertyValue(string key)
        {
            return GetProperty(key)?.DateValue;
        }

        /// <summary>
        /// Properties taken out of the operation; the saved ones are deleted when the properties
        /// are committed.
        /// </summary>
        protected internal List<OperationProperty> removedProperties = new List<OperationProperty>();

        /// <summary>
        /// Sets the value of the property with the key, adding the property when missing. A null
        /// value removes it. Returns true when the stored value changed.
        /// </summary>
        public bool SetPropertyValue(string key, object value, bool markDirty = true)
        {
            OperationProperty property = GetProperty(key);
            if (value == null)
            {
                if (property == null)
                    return false;

                Properties.Remove(property);
                removedProperties.Add(property);
                if (markDirty)
                    isDirty = true;
                return true;
            }

            if (property == null)
            {
                property = new OperationProperty { Key = key, OperationType = operationType };
                Properties.Add(property);
            }

            bool changed = SetPropertyObjectValue(property, value);
            if (changed && markDirty)
                isDirty = true;

            return changed;
        }

        /// <summary>
        /// Puts the value into the property's column for its kind: whole numbers, enums and
        /// flags as IntValue, other numbers as NumberValue, dates as DateValue, the rest as text.
        /// Returns true when the value changed.
        /// </summary>
        internal static bool SetPropertyObjectValue(OperationProperty property, object value)
        {
            switch (value)
            {
                case DateTime dateValue:
                    if (property.DateValue == dateValue)
                        return false;
                    property.DateValue = dateValue;
                    return true;
                case double _:
                case float _:
                case decimal _:
                    double numberValue = Convert.ToDouble(value);
                    if (property.NumberValue == numberValue)
                        return false;
                    property.NumberValue = numberValue;
                    return true;
                case bool boolValue:
                    return SetPropertyObjectValue(property, boolValue ? 1L : 0L);
                case string stringValue:
                    if (property.StringValue == stringValue)
                        return false;
                    property.StringValue = stringValue;
                    return true;
                default:
                    if (value is Enum || value is IConvertible)
                    {
                        long intValue = Convert.ToInt64(value);
                        if (property.IntValue == intValue)
                            return false;
                        property.IntValue = intValue;
                        return true;
                    }

                    string text = value.ToString();
                    if (property.StringValue == text)
                        return false;
                    property.StringValue = text;
                    return true;
            }
        }

        /// <summary>
        /// Saves one property, with the change tracking of the data provider off when asked.
        /// </summary>
        internal static void CommitProperty(OperationProperty property, bool trackChanges)
        {
            if (trackChanges)
            {
                property.CommitChanges();
                return;
            }

            BusinessDomain.DataAccessProvider.DisableTracking();
            try
            {
                property.CommitChanges();
            }
            finally
            {
                BusinessDomain.DataAccessProvider.EnableTracking();
            }
        }

        public virtual void BeforePropertyCommit(OperationProperty property)
        {
        }

        public virtual void AfterPropertyCommit(OperationProperty property)
        {
        }

        #endregion

        #region Operations of each kind

        // A plain Operation (new Operation { OperationType = ... }) only carries its type and
        // header for checks such as BusinessDomain.CanUseLocationInOperation; the operation
        // classes (Sale, Purchase, ...) override these members with their own saving.

        /// <summary>
        /// Saves the operation; only an operation of a given kind (Sale, Purchase, ...) can be saved.
        /// </summary>
        public virtual void Commit()
        {
            throw new NotSupportedException("Only an operation of a given kind can be saved.");
        }

        public virtual void LoadDetails(bool loadCorrections)
        {
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public virtual bool RemoveDetail(int index, bool logChange = true)
        {
            return false;
        }

        public virtual bool RemoveAdditionalDetail(int index)
        {
            return false;
        }

        public virtual void CommitPayments()
        {
        }

        /// <summary>
        /// Annuls the operation: its quantities go back to zero and it is saved, so stock and
        /// payments are restored. Only an operation of a given kind can be annulled.
        /// </summary>
        public virtual void Annul()
        {
            throw new NotSupportedException("Only an operation of a given kind can be annulled.");
        }

        /// <summary>
        /// True when the saved copy differs from this one (another device changed it). When
        /// showAppropriateMessage is set, the user is told why.
        /// </summary>
        public virtual bool CheckForSavedModification(bool showAppropriateMessage = true, bool silently = false)
        {
            if (id <= 0)
                return false;

            Operation saved = GetById(operationType, id);
            if (saved == null)
                return false;

            bool modified = saved.TimeStamp > timeStamp && timeStamp != DateTime.MinValue;
            if (modified && showAppropriateMessage && !silently)
                BusinessDomain.OnErrorMessage(new MessageEventArgs(Translator.GetString("The document was changed on another device."), ErrorSeverity.Warning));

            return modified;
        }

        /// <summary>
        /// Saves a pending (parked) operation as a normal saved one.
        /// </summary>
        public virtual void CommitPendingAsSaved()
        {
            if (state != OperationState.Pending)
                return;

            LoadDetails(false);
            state = OperationState.Saved;
            isPendingEdit = false;
            Commit();
        }

        /// <summary>
        /// Reads the id and state of the operation again through the id of its first detail.
        /// Returns false when the operation can no longer be found.
        /// </summary>
        public bool RefreshIDByDetail()
        {
            OperationDetail detail = DetailsBase.FirstOrDefault(d => d.DetailId > 0);
            if (detail == null)
                return id > 0;

            long? newId = GetIdByDetailId(detail.DetailId);
            if (newId == null)
                return false;

            id = newId.Value;
            Operation saved = GetById(operationType, id);
            if (saved == null)
                return false;

            state = saved.State;
            return true;
        }

        public virtual long CreateNewId()
        {
            long numberLocationId = BusinessDomain.AppConfiguration.DocumentNumbersPerLocation ? locationId : 0;
            return BusinessDomain.DataAccessProvider.CreateNewOperationId(operationType, numberLocationId, state);
        }

        #endregion

        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #region Static members

        private static readonly Dictionary<OperationType, Func<long, long, Operation>> pendingHandlers = new Dictionary<OperationType, Func<long, long, Operation>>();
        private static readonly Dictionary<OperationType, Func<long, Operation>> byIdHandlers = new Dictionary<OperationType, Func<long, Operation>>();
        private static bool handlersRegistered;

        /// <summary>
        /// The operation types whose pending (parked) operations can be loaded, with the loader
        /// taking the partner and location id.
        /// </summary>
        public static Dictionary<OperationType, Func<long, long, Operation>> GetPendingHandlers
        {
            get
            {
                RegisterOperationHandlers();
                return pendingHandlers;
            }
        }

        /// <summary>
        /// Every operation class of this assembly (the built-in ones and the ones registered at the
        /// "/Warehouse/Business/Operations" extension point) that declares static
        /// GetById(long) and GetPending(long, long) loaders is registered under the type its new
        /// instances have. The first class found for a type is kept.
        /// </summary>
        private static void RegisterOperationHandlers()
        {
            if (handlersRegistered)
                return;

            lock (byIdHandlers)
            {
                if (handlersRegistered)
                    return;

                const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach (Type type in typeof(Operation).Assembly.GetTypes().OrderBy(t => t.FullName))
                {
                    if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(Operation).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                        continue;

                    MethodInfo getById = type.GetMethod("GetById", flags, null, new[] { typeof(long) }, null);
                    MethodInfo getPending = type.GetMethod("GetPending", flags, null, new[] { typeof(long), typeof(long) }, null);
                    if (getById == null && getPending == null)
                        continue;

                    OperationType operationType = ((Operation)Activator.CreateInstance(type)).OperationType;
                    if (getById != null && typeof(Operation).IsAssignableFrom(getById.ReturnType) && !byIdHandlers.ContainsKey(operationType))
                        byIdHandlers[operationType] = i => (Operation)getById.Invoke(null, new object[] { i });

                    if (getPending != null && typeof(Operation).IsAssignableFrom(getPending.ReturnType) && !pendingHandlers.ContainsKey(operationType))
                        pendingHandlers[operationType] = (p, l) => (Operation)getPending.Invoke(null, new object[] { p, l });
                }

                handlersRegistered = true;
            }
        }

        public static Operation GetById(OperationType type, long operationId)
        {
            RegisterOperationHandlers();
            Func<long, Operation> handler;
            return byIdHandlers.TryGetValue(type, out handler) ? handler(operationId) : null;
        }

        public static Operation GetPending(OperationType type, long partnerId, long locationId)
        {
            RegisterOperationHandlers();
            Func<long, long, Operation> handler;
            return pendingHandlers.TryGetValue(type, out handler) ? handler(partnerId, locationId) : null;
        }

        /// <summary>
        /// Type, partner and location of every pending operation in the database.
        /// </summary>
        public static IEnumerable<ObjectsContainer<OperationType, long, long>> GetAllPending()
        {
            return BusinessDomain.DataAccessProvider.GetAllPendingOperations();
        }

        public static long? GetIdByDetailId(long detailId)
        {
            return BusinessDomain.DataAccessProvider.GetOperationId(detailId);
        }

        /// <summary>
        /// Operation numbers are shown padded with zeros to the configured width.
        /// </summary>
        public static string GetFormattedOperationNumber(object number)
        {
            long value;
            if (number == null || number is DBNull || !long.TryParse(number.ToString(), out value))
                return string.Empty;

            if (value < 0)
                return value.ToString();

            return value.ToString().PadLeft(OperationNumberLength, '0');
        }

        public static bool GetOperationTypeUsesPriceIn(OperationType type)
        {
            switch (type)
            {
                case OperationType.Purchase:
                case OperationType.PurchaseOrder:
                case OperationType.PurchaseReturn:
                case OperationType.StockTaking:
                case OperationType.Waste:
                case OperationType.Transfer:
                case OperationType.ComplexProduction:
                case OperationType.ComplexProductionProd:
                    return true;
                default:
                    return false;
            }
        }

        public static long DefaultPaymentTypeId()
        {
            // Payment type 1 is cash, the type every database starts with.
            return 1;
        }

        public static void AddNewPriceRuleUsage(long priceRuleId, long partnerId)
        {
            BusinessDomain.DataAccessProvider.AddPriceRuleUsage(priceRuleId, partnerId, BusinessDomain.Now);
        }

        public static long CountPriceRuleUsages(long priceRuleId, long partnerId, DateTime? to)
        {
            return BusinessDomain.DataAccessProvider.CountPriceRuleUsages(priceRuleId, partnerId, to);
        }

        /// <summary>
        /// Takes the next unique sale number of the fiscal device with the serial number: the
        /// device's own counter (the receipt id of ECRReceipt); the provider may give it alone or
        /// after the serial number ("serial-0000001").
        /// </summary>
        public static long CreateNewFiscalSaleId(string deviceSerialNumber)
        {
            object id = BusinessDomain.DataAccessProvider.CreateNewFiscalSaleId(deviceSerialNumber);
            string text = Convert.ToString(id, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
            int separator = text.LastIndexOf('-');
            return long.Parse(separator >= 0 ? text.Substring(separator + 1) : text, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void OnExternalChange(HashSet<OperationType> changedOperationTypes)
        {
            ExternalChange?.Invoke(null, new OperationExternalChangeEventArgs(changedOperationTypes));
        }

        #endregion
    }
}
