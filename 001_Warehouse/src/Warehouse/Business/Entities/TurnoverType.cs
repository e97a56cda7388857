using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A kind of turnover that payments and cash book entries are booked under. Every turnover
    /// type has one of the built-in base types.
    /// </summary>
    public class TurnoverType : ICacheableEntity<TurnoverType>, IIdentifiableEntity, IStrongEntity
    {
        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "turnovertypes";

        /// <summary>
        /// One cache for all turnover types. Every look-up and CommitChanges puts its result into
        /// it.
        /// </summary>
        private static readonly CacheEntityCollection<TurnoverType> cache = new CacheEntityCollection<TurnoverType>();

        [DbColumn(DataField.TurnoverTypeId)]
        public long Id { get; set; } = -1;

        [DbColumn(DataField.TurnoverTypeCode, 255)]
        public string Code { get; set; } = string.Empty;

        [DbColumn(DataField.TurnoverTypeName, 255)]
        public string Name { get; set; } = string.Empty;

        [DbColumn(DataField.TurnoverTypeBaseType)]
        public BaseTurnoverType BaseType { get; set; } = BaseTurnoverType.Income;

        public static CacheEntityCollection<TurnoverType> Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// The id of the turnover type that payments of the operation type and sign (1 money in,
        /// -1 money out) get when none is chosen.
        /// </summary>
        public static long GetDefaultId(OperationType operationType, int sign)
        {
            // The id returned is the base type's enum value, so each built-in type must be stored
            // under an id equal to its value.
            switch (operationType)
            {
                case OperationType.Sale:
                case OperationType.SalesInvoice:
                case OperationType.ConsignmentSale:
                case OperationType.RestaurantOrder:
                case OperationType.WholeSale:
                    return (long)BaseTurnoverType.Sale;
                case OperationType.Purchase:
                    return (long)BaseTurnoverType.Purchase;
                case OperationType.Return:
                    return (long)BaseTurnoverType.Return;
                case OperationType.PurchaseReturn:
                    return (long)BaseTurnoverType.PurchaseReturn;
                case OperationType.AdvancePayment:
                    // Sign 0 counts as money in, the same as 1.
                    return (long)(sign >= 0 ? BaseTurnoverType.PartnerAdvanceCash : BaseTurnoverType.PartnerAdvanceRefundCash);
                default:
                    // Every other operation type falls back to plain income or expense.
                    return (long)(sign >= 0 ? BaseTurnoverType.Income : BaseTurnoverType.Expense);
            }
        }

        public TurnoverType CommitChanges()
        {
            // Saved before it is cached, so if the provider throws the cache is left unchanged.
            BusinessDomain.DataAccessProvider.AddUpdateTurnoverType(this);
            return cache.Set(this, true);
        }

        public static TurnoverType[] GetAll()
        {
            // With no data provider the result is an empty array, not an exception. The single
            // look-ups below have no such check.
            if (BusinessDomain.DataAccessProvider == null)
                return new TurnoverType[0];

            return BusinessDomain.DataAccessProvider.GetAllTurnoverTypes<TurnoverType>().ToArray();
        }

        public static TurnoverType GetById(long id)
        {
            // Whatever the provider returns is put into the cache and returned, also when no type
            // matches.
            TurnoverType type = BusinessDomain.DataAccessProvider.GetTurnoverTypeById<TurnoverType>(id);
            cache.Set(type);
            return type;
        }

        public static TurnoverType GetByCode(string code)
        {
            TurnoverType type = BusinessDomain.DataAccessProvider.GetTurnoverTypeByCode<TurnoverType>(code);
            cache.Set(type);
            return type;
        }

        public static TurnoverType GetByName(string name)
        {
            TurnoverType type = BusinessDomain.DataAccessProvider.GetTurnoverTypeByName<TurnoverType>(name);
            cache.Set(type);
            return type;
        }

        public object Clone()
        {
            // A shallow copy. Every field is a value or a string, so the copy shares no mutable
            // state.
            return MemberwiseClone();
        }

        /// <summary>
        /// These route the ICacheableEntity look-ups to the static ones, so they fill the cache
        /// too.
        /// </summary>
        public TurnoverType GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public TurnoverType GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public TurnoverType GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<TurnoverType> GetAllEntities()
        {
            return GetAll();
        }
    }
}
