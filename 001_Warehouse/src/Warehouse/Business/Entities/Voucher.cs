using System;
using System.Collections.Generic;

using Warehouse.Data;

using Newtonsoft.Json;

using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    public partial class Voucher : ICacheableEntity<Voucher>, ICloneable, IIdentifiableEntity, IStrongEntity
    {
        public Voucher()
        {
        }

        #region Associations

        private double balance;
        private long paymentTypeId;
        private PaymentType paymentType;
        private VoucherType type;
        private VoucherStatus status;
        private DateTime createdAt;
        private DateTime timeStamp;
        private DateTime? validUntil;

        #endregion

        #region Members

        /// <summary>
        /// An id of -1 marks a voucher that has not been saved yet; CommitChanges treats any
        /// negative id as a new entity.
        /// </summary>
        private long id = -1;
        private string code = string.Empty;
        private string name = string.Empty;

        #endregion

        #region Properties

        [DbColumn(DataField.VoucherId)]
        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        [DbColumn(DataField.VoucherCode, 255)]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        [DbColumn(DataField.VoucherName, 255)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        [DbColumn(DataField.VoucherBalance)]
        public double Balance
        {
            get { return balance; }
            set { balance = value; }
        }

        /// <summary>
        /// PaymentTypeId is the persisted key, while the PaymentType property below only resolves
        /// it to an object and is excluded from JSON.
        /// </summary>
        [DbColumn(DataField.VoucherPaymentTypeId)]
        public long PaymentTypeId
        {
            get { return paymentTypeId; }
            set { paymentTypeId = value; }
        }

        [JsonIgnore]
        public PaymentType PaymentType
        {
            // The held object is reloaded from PaymentType.Cache whenever it is null or its Id no
            // longer matches paymentTypeId, so assigning PaymentTypeId directly takes effect on
            // the next read. For example, if the held payment type has Id 3 and PaymentTypeId is
            // set to 5, the next read fetches id 5.
            get
            {
                if (paymentType is null || paymentType.Id != paymentTypeId)
                {
                    paymentType = PaymentType.Cache.GetById(paymentTypeId);
                }
                return paymentType;
            }

            set
            {
                // Assigning the same reference again returns early and leaves paymentTypeId
                // untouched.
                if (ReferenceEquals(paymentType, value))
                {
                    return;
                }

                paymentType = value;
                // Assigning null stores -1 as the key, so the getter then asks the cache for id
                // -1.
                paymentTypeId = value?.Id ?? -1;
            }
        }

        [DbColumn(DataField.VoucherType)]
        public VoucherType Type
        {
            get { return type; }
            set { type = value; }
        }

        [DbColumn(DataField.VoucherStatus)]
        public VoucherStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        [DbColumn(DataField.VoucherCreatedAt)]
        public DateTime CreatedAt
        {
            get { return createdAt; }
            set { createdAt = value; }
        }

        [DbColumn(DataField.VoucherTimestamp)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        [DbColumn(DataField.VoucherValidUntil)]
        public DateTime? ValidUntil
        {
            get { return validUntil; }
            set { validUntil = value; }
        }

        [JsonIgnore]
        public bool IsOneTimeUse
        {
            // OneTimeUse is one bit inside the persisted Type flags. Setting true ORs the bit in,
            // and setting false clears it with AND NOT, so any other bits in Type are kept either
            // way.
            get { return (type & VoucherType.OneTimeUse) != 0; }
            set
            {
                if (value)
                {
                    type |= VoucherType.OneTimeUse;
                    return;
                }

                type &= ~VoucherType.OneTimeUse;
            }
        }

        [JsonIgnore]
        public bool IsSelectableAtPayment
        {
            // Works the same way as IsOneTimeUse, but on the SelectableAtUsage bit.
            get { return (type & VoucherType.SelectableAtUsage) != 0; }
            set
            {
                if (value)
                {
                    type |= VoucherType.SelectableAtUsage;
                    return;
                }

                type &= ~VoucherType.SelectableAtUsage;
            }
        }

        [JsonIgnore]
        public bool IsValid
        {
            get
            {
                // A voucher with no ValidUntil never expires. Otherwise the comparison uses >=, so
                // ValidUntil equal to BusinessDomain.Today still counts as valid, while a value
                // one day earlier does not.
                if (ValidUntil is not null)
                {
                    return ValidUntil.Value >= BusinessDomain.Today;
                }

                return true;
            }
        }
        #endregion

        /// <summary>
        /// One cache instance is shared by every Voucher; the lookups, CommitChanges and Delete all
        /// update it.
        /// </summary>
        private static readonly CacheEntityCollection<Voucher> cache = new();

        public static CacheEntityCollection<Voucher> Cache
        {
            get { return cache; }
        }

        #region Methods

        public Voucher CommitChanges()
        {
            // Whether the voucher is new is decided from the id before the save call, and only
            // this flag picks the log message afterwards.
            bool newEntity = id < 0L;

            BusinessDomain.DataAccessProvider.AddUpdateVoucher(this);

            // Writes one of two translated messages, both formatted with the voucher name,
            // depending on whether the voucher was new.
            ApplicationLogEntry.AddNew(newEntity ? string.Format(Translator.GetString(StringTable.GetString2(-1981821970)), name) : string.Format(Translator.GetString(StringTable.GetString2(-1981822451)), name));

            // The method returns whatever cache.Set gives back for this instance, marked as saved.
            return cache.Set(this, entitySaved: true);
        }

        /// <summary>
        /// Only asks the data provider for a DeletePermission for the given id; Delete does not
        /// call this itself, so callers check first.
        /// </summary>
        public static DeletePermission RequestDelete(long paymentTypeId)
        {
            return BusinessDomain.DataAccessProvider.CanDeleteVoucher(paymentTypeId);
        }

        public static void Delete(long paymentTypeId)
        {
            // Localizations, then the stored row, then the cache entry are removed, all keyed by
            // the same id passed in.
            LocalizationSet.DeleteForEntity<Voucher>(paymentTypeId);

            BusinessDomain.DataAccessProvider.DeleteVoucher(paymentTypeId);

            cache.Remove(paymentTypeId);
        }

        public static IManageableListModel<Voucher> GetAll()
        {
            return BusinessDomain.DataAccessProvider.GetAllVouchers<Voucher>();
        }

        public static Voucher GetById(long voucherId)
        {
            var voucher = BusinessDomain.DataAccessProvider.GetVoucherById<Voucher>(voucherId);

            // Fetched vouchers are put in the cache with entitySaved false, unlike CommitChanges,
            // which passes true.
            cache.Set(voucher, entitySaved: false);

            return voucher;
        }

        public static Voucher GetByCode(string voucherCode)
        {
            var voucher = BusinessDomain.DataAccessProvider.GetVoucherByCode<Voucher>(voucherCode);

            cache.Set(voucher, entitySaved: false);

            return voucher;
        }

        public static Voucher GetByName(string voucherName)
        {
            var voucher = BusinessDomain.DataAccessProvider.GetVoucherByName<Voucher>(voucherName);

            cache.Set(voucher, entitySaved: false);

            return voucher;
        }

        public static KeyValuePair<int, string>[] GetAllStatuses()
        {
            // Returns three pairs, keyed 0, 1 and 2, with translated labels that share the same
            // second argument to Translator.GetString.
            return new KeyValuePair<int, string>[]
            {
                new KeyValuePair<int, string>(
                    0,
                    Translator.GetString(StringTable.GetString2(-1981822002), StringTable.GetString2(-1981821999))),
                new KeyValuePair<int, string>(
                    1,
                    Translator.GetString(StringTable.GetString2(-1981822045), StringTable.GetString2(-1981821999))),
                new KeyValuePair<int, string>(
                    2,
                    Translator.GetString(StringTable.GetString2(-1981822028), StringTable.GetString2(-1981821999)))
            };
        }

        public override string ToString()
        {
            return string.Format(StringTable.GetString2(-1981822023), id, name, code);
        }

        /// <summary>
        /// Each failed check is reported to the callback. If the callback returns false, Validate
        /// stops and returns false; if it returns true, checking continues with the next rule, and
        /// true is returned after all checks. A null callback throws.
        /// </summary>
        public bool Validate(
            ValidateCallback callback,
            StateHolder state)
        {
            if (callback is null)
            {
                throw new ArgumentNullException(StringTable.GetString2(-1981822100));
            }

            if (string.IsNullOrEmpty(code) && !callback(new ValidationErrorArgs(Translator.GetString(StringTable.GetString2(-1981822095)), ErrorSeverity.Error, (int)ErrorCodes.CodeEmpty, state, null)))
            {
                return false;
            }

            if (string.IsNullOrEmpty(name) && !callback(new ValidationErrorArgs(Translator.GetString(StringTable.GetString2(-1981822115)), ErrorSeverity.Error, (int)ErrorCodes.NameEmpty, state, null)))
            {
                return false;
            }

            // Reading PaymentType here may load it from the PaymentType cache. It is null when no
            // payment type matches paymentTypeId, including the -1 key.
            if (PaymentType is null && !callback(new ValidationErrorArgs(Translator.GetString(StringTable.GetString2(-1981838385)), ErrorSeverity.Error, (int)ErrorCodes.InvalidPaymentType, state, null)))
            {
                return false;
            }

            // A code counts as taken only by a different voucher (different Id) whose Status is
            // Valid. The clashing voucher is attached to the error, and the lookup also caches it.
            Voucher voucher = GetByCode(code);
            if (voucher is not null && voucher.Id != id && voucher.Status == VoucherStatus.Valid && !callback(new ValidationErrorArgs(string.Format(Translator.GetString(StringTable.GetString2(-1981822151)), code), ErrorSeverity.Error, (int)ErrorCodes.CodeInUse, state, voucher)))
            {
                return false;
            }

            voucher = GetByName(name);
            // A duplicate name is reported as a Warning rather than an Error, so a callback can
            // accept it and let validation pass.
            if (voucher is not null && voucher.Id != id && voucher.Status == VoucherStatus.Valid && !callback(new ValidationErrorArgs(string.Format(Translator.GetString(StringTable.GetString2(-1981822741)), name), ErrorSeverity.Warning, (int)ErrorCodes.NameInUse, state, voucher)))
            {
                return false;
            }

            return true;
        }

        public object Clone()
        {
            // MemberwiseClone copies the fields shallowly, so the clone shares the cached
            // PaymentType object with the original.
            return MemberwiseClone();
        }

        /// <summary>
        /// These interface members delegate to the static lookups, so they have the same cache side
        /// effects.
        /// </summary>
        public Voucher GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public Voucher GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public Voucher GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<Voucher> GetAllEntities()
        {
            return GetAll();
        }

        #endregion

        /// <summary>
        /// The values are cast to int in ValidationErrorArgs, so their declaration order fixes the
        /// reported numbers 0 to 4, and reordering them changes those codes.
        /// </summary>
        public enum ErrorCodes
        {
            #region Values

            CodeEmpty,
            NameEmpty,
            InvalidPaymentType,
            CodeInUse,
            NameInUse

            #endregion
        }
    }
}
