using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// An account (a cash desk, a bank account) that payments are booked to.
    /// </summary>
    public class PaymentAccount : ICacheableEntity<PaymentAccount>, IIdentifiableEntity, IStrongEntity
    {
        /// <summary>
        /// One cache for all accounts, filled by CommitChanges and by the single look-ups.
        /// </summary>
        private static readonly CacheEntityCollection<PaymentAccount> cache = new CacheEntityCollection<PaymentAccount>();

        [DbColumn(DataField.PaymentAccountId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.PaymentAccountCode, 255)]
        public string Code { get; set; } = string.Empty;

        [DbColumn(DataField.PaymentAccountName, 255)]
        public string Name { get; set; } = string.Empty;

        public static CacheEntityCollection<PaymentAccount> Cache
        {
            get { return cache; }
        }

        public PaymentAccount CommitChanges()
        {
            // Saved before caching, so a save that throws leaves the cache as it was.
            BusinessDomain.DataAccessProvider.AddUpdatePaymentAccount(this);
            return cache.Set(this, true);
        }

        public static PaymentAccount[] GetAll()
        {
            // With no data provider, an empty array rather than null.
            if (BusinessDomain.DataAccessProvider == null)
                return new PaymentAccount[0];

            // Unlike the look-ups by id, code or name, this does not fill the cache.
            return BusinessDomain.DataAccessProvider.GetAllPaymentAccounts<PaymentAccount>().ToArray();
        }

        public static PaymentAccount GetById(long id)
        {
            // No data provider check here, unlike GetAll.
            PaymentAccount account = BusinessDomain.DataAccessProvider.GetPaymentAccountById<PaymentAccount>(id);
            // Every look-up by id, code or name puts what it read into the cache.
            cache.Set(account);
            return account;
        }

        public static PaymentAccount GetByCode(string code)
        {
            PaymentAccount account = BusinessDomain.DataAccessProvider.GetPaymentAccountByCode<PaymentAccount>(code);
            cache.Set(account);
            return account;
        }

        public static PaymentAccount GetByName(string name)
        {
            PaymentAccount account = BusinessDomain.DataAccessProvider.GetPaymentAccountByName<PaymentAccount>(name);
            cache.Set(account);
            return account;
        }

        public object Clone()
        {
            // A shallow copy is enough: the fields are a long and strings, so the copy shares
            // nothing that can change.
            return MemberwiseClone();
        }

        /// <summary>
        /// These forward to the static look-ups, so a look-up through the interface refreshes the
        /// cache too.
        /// </summary>
        public PaymentAccount GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public PaymentAccount GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public PaymentAccount GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<PaymentAccount> GetAllEntities()
        {
            return GetAll();
        }
    }
}
