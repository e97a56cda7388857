using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A payment method (cash, card, bank transfer, ...). Each has a base type that tells the
    /// program and the fiscal devices how to treat it.
    /// </summary>
    public class PaymentType : ICacheableEntity<PaymentType>, IIdentifiableEntity, IStrongEntity
    {
        #region Nested types

        public enum ErrorCodes
        {
            EmptyName,
            DuplicatedName,
            InvalidCode,
            DuplicatedCode
        }

        /// <summary>
        /// Kinds of payment rows counted in the turnover by payment type.
        /// </summary>
        public enum Types
        {
            Payment = 1,
            PaidIn = 2,
            PaidOut = 3,
            SafeLeaveCash = 4
        }

        #endregion

        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "paymenttypes";

        /// <summary>
        /// Id of the cash payment type that every database has.
        /// </summary>
        public const long CashId = 1;

        private static readonly CacheEntityCollection<PaymentType> cache = new CacheEntityCollection<PaymentType>();

        #region Properties

        [DbColumn(DataField.PaymentTypeId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.PaymentTypeCode, 255)]
        public string Code { get; set; } = string.Empty;

        [DbColumn(DataField.PaymentType_Name, 255)]
        public string Name { get; set; } = string.Empty;

        [DbColumn(DataField.PaymentType_Type)]
        public BasePaymentType BaseType { get; set; } = BasePaymentType.Cash;

        [DbColumn(DataField.PaymentTypePrintCashReceiptByDefault)]
        public bool PrintCashReceiptByDefault { get; set; } = true;

        [DbColumn(DataField.PaymentTypePrintFullPaymentIfSaleNotFullyPaid)]
        public bool PrintFullPaymentIfSaleNotFullyPaid { get; set; }

        public static CacheEntityCollection<PaymentType> Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// The cash payment type.
        /// </summary>
        public static PaymentType Cash
        {
            get { return cache.GetById(CashId); }
        }

        #endregion

        #region Equality

        /// <summary>
        /// Two payment types are the same when they have the same id; the cache hands out copies,
        /// so references are not compared.
        /// </summary>
        public static bool operator ==(PaymentType a, PaymentType b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            return a.Id == b.Id;
        }

        public static bool operator !=(PaymentType a, PaymentType b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is PaymentType other && this == other;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region Methods

        public PaymentType CommitChanges()
        {
            if (BusinessDomain.AppConfiguration.AutoGeneratePaymentTypeCodes && string.IsNullOrWhiteSpace(Code))
                AutoGenerateCode();

            BusinessDomain.DataAccessProvider.AddUpdatePaymentType(this);
            return cache.Set(this, true);
        }

        /// <summary>
        /// Gives the payment type the next free code of the payment type code pattern.
        /// </summary>
        public void AutoGenerateCode()
        {
            string pattern = BusinessDomain.AppConfiguration.PaymentTypeCodePattern;
            long nextValue = BusinessDomain.DataAccessProvider.GetMaxCodeValue(DbTable.PaymentTypes, pattern);
            if (nextValue >= 0)
                Code = CodeGenerator.GenerateCode(pattern, nextValue + 1);
        }

        public static void Delete(long paymentTypeId)
        {
            BusinessDomain.DataAccessProvider.DeletePaymentType(paymentTypeId);
            cache.Remove(paymentTypeId);
        }

        public static PaymentType[] GetAll()
        {
            if (BusinessDomain.DataAccessProvider == null)
                return new PaymentType[0];

            return BusinessDomain.DataAccessProvider.GetAllPaymentTypes<PaymentType>().ToArray();
        }

        public static PaymentType GetById(long paymentTypeId)
        {
            PaymentType paymentType = BusinessDomain.DataAccessProvider.GetPaymentTypeById<PaymentType>(paymentTypeId);
            cache.Set(paymentType);
            return paymentType;
        }

        public static PaymentType GetByCode(string code)
        {
            PaymentType paymentType = BusinessDomain.DataAccessProvider.GetPaymentTypeByCode<PaymentType>(code);
            cache.Set(paymentType);
            return paymentType;
        }

        public static PaymentType GetByName(string name)
        {
            PaymentType paymentType = BusinessDomain.DataAccessProvider.GetPaymentTypeByName<PaymentType>(name);
            cache.Set(paymentType);
            return paymentType;
        }

        /// <summary>
        /// Id and name of every payment type.
        /// </summary>
        public static KeyValuePair<long, string>[] GetAllPairs()
        {
            return GetAll().Select(p => new KeyValuePair<long, string>(p.Id, p.Name)).ToArray();
        }

        /// <summary>
        /// The payment types for a report filter, led by "All" (id -1).
        /// </summary>
        public static KeyValuePair<long, string>[] GetAllFilters()
        {
            var result = new List<KeyValuePair<long, string>> { new KeyValuePair<long, string>(-1, Translator.GetString("All")) };
            result.AddRange(GetAllPairs());
            return result.ToArray();
        }

        private static readonly BasePaymentType[] baseTypes =
        {
            BasePaymentType.Cash,
            BasePaymentType.BankTransfer,
            BasePaymentType.Card,
            BasePaymentType.Coupon
        };

        /// <summary>
        /// The base types a payment type may have, as (int) value and shown name.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllBaseTypePairs()
        {
            return baseTypes.Select(t => new KeyValuePair<int, string>((int)t, Translator.GetString(t.ToString(), "BasePaymentType"))).ToArray();
        }

        /// <summary>
        /// The base types with the advance payment added.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllBaseTypePairsWithAdvance()
        {
            return GetAllBaseTypePairs()
                .Concat(new[] { new KeyValuePair<int, string>((int)BasePaymentType.Advance, Translator.GetString("Advance", "BasePaymentType")) })
                .ToArray();
        }

        #endregion

        #region Validation

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            return EntityValidation.ValidateNameAndCode(this, callback, state, (int)ErrorCodes.EmptyName,
                                                          "Payment type {0} already exists", ErrorSeverity.Error, (int)ErrorCodes.DuplicatedName,
                                                          "Payment type code {0} is already in use", ErrorSeverity.Error, (int)ErrorCodes.DuplicatedCode);
        }

        #endregion

        #region ICacheableEntity

        public object Clone()
        {
            return MemberwiseClone();
        }

        public PaymentType GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public PaymentType GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public PaymentType GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<PaymentType> GetAllEntities()
        {
            return GetAll();
        }

        #endregion
    }
}
