using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A saved payment processor setting: which processor type to use, for which payment types,
    /// and how to reach the terminal. The list is kept per workstation, since the terminal is
    /// attached to it.
    /// </summary>
    public class PaymentProcessor : XmlEntityBase<PaymentProcessor>
    {
        public enum ValidationCodes
        {
            EmptyName,
            NameExists
        }

        /// <summary>
        /// Raised each time the processors in use are listed; handlers may add settings to the
        /// collection (for example a hidden one for a hotel system). Added settings are not saved.
        /// </summary>
        public static event EventHandler<CollectionEventArgs<PaymentProcessor>> InitialLoad;

        #region Entity base implementation

        /// <summary>
        /// Instance used only to reach the instance-level base methods from the static API.
        /// </summary>
        private static readonly PaymentProcessor staticEntity = new PaymentProcessor();

        protected override string DatabaseCategory => "paymentprocessors";
        protected override bool WorkstationSpecific => true;

        private static long? lastDatabaseWorkstationId;
        protected override long? LastDatabaseWorkstationId { get => lastDatabaseWorkstationId; set => lastDatabaseWorkstationId = value; }

        private static readonly object entityCacheLock = new object();
        private static PaymentProcessor[] entityCache;
        private static DateTime lastCacheRefresh = DateTime.MinValue;
        private static DateTime? nextCacheRefresh;

        protected override PaymentProcessor[] EntityCache
        {
            get
            {
                lock (entityCacheLock)
                    return GetEntityCache(entityCache, lastCacheRefresh, nextCacheRefresh);
            }
            set
            {
                lock (entityCacheLock)
                {
                    entityCache = value;
                    lastCacheRefresh = DateTime.Now;
                    nextCacheRefresh = GetNextCacheRefresh(100000);
                }
            }
        }

        private static readonly object writeLock = new object();
        protected override object WriteLock => writeLock;

        #endregion

        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// The <see cref="PaymentProcessorInfo.TypeName"/> of the processor type.
        /// </summary>
        public string TypeName { get; set; }

        public string DisplayTypeName { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// True for settings added by <see cref="InitialLoad"/> handlers; they are not listed for
        /// editing.
        /// </summary>
        [JsonIgnore]
        public bool Hidden { get; set; }

        private long[] paymentTypeIds = new long[0];

        public long[] PaymentTypeIds
        {
            get => paymentTypeIds;
            set => paymentTypeIds = value ?? new long[0];
        }

        public string SerialPort { get; set; }

        public int BaudRate { get; set; }

        public string EndpointUrl { get; set; }

        public string MerchantId { get; set; }

        public string MerchantKey { get; set; }

        public string LocationId { get; set; }

        public string CommunicationKey { get; set; }

        public string CommunicationSecret { get; set; }

        public string TerminalId { get; set; }

        public PaymentProcessorPrintReceipts PrintReceipts { get; set; }

        public bool ShowPhoneNumber { get; set; }

        public bool ShowConfirmation { get; set; }

        public bool ShowClientName { get; set; }

        #endregion

        #region Static methods

        /// <summary>
        /// The saved settings. With <paramref name="includeHidden"/> the settings added by
        /// <see cref="InitialLoad"/> handlers are listed too.
        /// </summary>
        public static PaymentProcessor[] GetAll(bool includeHidden = false)
        {
            var all = new List<PaymentProcessor>(staticEntity.GetAllEntities(true));
            if (!includeHidden)
                return all.ToArray();

            var args = new CollectionEventArgs<PaymentProcessor> { Collection = all };
            InitialLoad?.Invoke(null, args);
            return args.Collection.ToArray();
        }

        public static PaymentProcessor GetById(long id)
        {
            return staticEntity.GetAllEntities(true).FirstOrDefault(p => p.Id == id);
        }

        public static void Delete(long id)
        {
            staticEntity.DeleteEntity(id);
        }

        #endregion

        /// <summary>
        /// Saves the setting; a new one gets the next free id.
        /// </summary>
        public new PaymentProcessor CommitChanges()
        {
            base.CommitChanges();
            return this;
        }

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            if (string.IsNullOrWhiteSpace(Name))
                return callback(new ValidationErrorArgs(Translator.GetString("Payment processor name cannot be empty!"),
                                                           ErrorSeverity.Error, (int)ValidationCodes.EmptyName, state));

            PaymentProcessor duplicate = GetAll().FirstOrDefault(p => p.Id != Id &&
                string.Equals(p.Name?.Trim(), Name.Trim(), StringComparison.CurrentCultureIgnoreCase));
            if (duplicate != null &&
                !callback(new ValidationErrorArgs(string.Format(Translator.GetString("Payment processor with name \"{0}\" already exists!"), Name),
                                                     ErrorSeverity.Error, (int)ValidationCodes.NameExists, state, duplicate)))
                return false;

            return true;
        }

        public override object Clone()
        {
            var clone = (PaymentProcessor)MemberwiseClone();
            clone.paymentTypeIds = (long[])paymentTypeIds.Clone();
            return clone;
        }

        public override string ToString()
        {
            return $"{nameof(Id)} = {id}, {nameof(Name)} = {Name}, {nameof(TypeName)} = {TypeName}";
        }
    }
}
