using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A business partner: a customer or a supplier. Partners belong to a partners group and
    /// may be found by code, name or loyalty card number.
    /// </summary>
    public class Partner : ICacheableEntity<Partner>, IIdentifiableEntity, IPersistableEntity<Partner>, IStrongEntity, IHierarchicalEntity, ISerializationNotifiableObject
    {
        #region Error Codes

        /// <summary>
        /// Passed as ints to the validation callback so a handler can tell which check failed.
        /// </summary>
        public enum ErrorCodes
        {
            NameEmpty,
            NameInUse,
            CodeInUse,
            CardInUse
        }

        #endregion

        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "partners";

        /// <summary>
        /// Id of the default partner that every database has.
        /// </summary>
        public const long DefaultId = 1;

        /// <summary>
        /// The names price rule formulas know the price groups by.
        /// </summary>
        public const string PriceGroup1 = "PriceGroup1";
        public const string PriceGroup2 = "PriceGroup2";
        public const string PriceGroup3 = "PriceGroup3";
        public const string PriceGroup4 = "PriceGroup4";
        public const string PriceGroup5 = "PriceGroup5";
        public const string PriceGroup6 = "PriceGroup6";
        public const string PriceGroup7 = "PriceGroup7";
        public const string PriceGroup8 = "PriceGroup8";
        public const string PriceGroup9 = "PriceGroup9";
        public const string PriceGroup10 = "PriceGroup10";
        public const string PriceGroup11 = "PriceGroup11";
        public const string PriceGroup12 = "PriceGroup12";
        public const string PriceGroup13 = "PriceGroup13";

        /// <summary>
        /// One cache for all partners, filled by the lookups and CommitChanges and cleared by
        /// Delete.
        /// </summary>
        private static readonly CacheEntityCollection<Partner> cache = new CacheEntityCollection<Partner>();

        #region Properties

        /// <summary>
        /// Stays -1 until saved. CommitChanges treats any negative Id as new, and Delete does
        /// nothing for Id &lt;= 0.
        /// </summary>
        [DbColumn(DataField.PartnerId)]
        public long Id { get; set; } = -1;

        [ExchangeProperty("Code", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerCode, 255)]
        public string Code { get; set; } = string.Empty;

        [ExchangeProperty("Name", true, DataField.NotSet)]
        [DbColumn(DataField.PartnerName, 255)]
        public string Name { get; set; } = string.Empty;

        [ExchangeProperty("Liable person", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerLiablePerson, 255)]
        public string LiablePerson { get; set; } = string.Empty;

        [ExchangeProperty("Liable person 2", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerLiablePerson2, 255)]
        public string LiablePerson2 { get; set; } = string.Empty;

        [ExchangeProperty("City", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerCity, 255)]
        public string City { get; set; } = string.Empty;

        [ExchangeProperty("City 2", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerCity2, 255)]
        public string City2 { get; set; } = string.Empty;

        [ExchangeProperty("Address", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerAddress, 255)]
        public string Address { get; set; } = string.Empty;

        [ExchangeProperty("Address 2", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerAddress2, 255)]
        public string Address2 { get; set; } = string.Empty;

        [ExchangeProperty("Telephone", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerPhone, 255)]
        public string Telephone { get; set; } = string.Empty;

        [ExchangeProperty("Telephone 2", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerPhone2, 255)]
        public string Telephone2 { get; set; } = string.Empty;

        [ExchangeProperty("Fax", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerFax, 255)]
        public string Fax { get; set; } = string.Empty;

        [ExchangeProperty("Email", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerEmail, 255)]
        public string Email { get; set; } = string.Empty;

        [ExchangeProperty("Tax number", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerTaxNumber, 255)]
        public string TaxNumber { get; set; } = string.Empty;

        [ExchangeProperty("Bulstat", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBulstat, 255)]
        public string Bulstat { get; set; } = string.Empty;

        [ExchangeProperty("Bank name", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBankName, 255)]
        public string BankName { get; set; } = string.Empty;

        [ExchangeProperty("Bank code", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBankCode, 255)]
        public string BankCode { get; set; } = string.Empty;

        [ExchangeProperty("Bank account", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBankAccount, 255)]
        public string BankAccount { get; set; } = string.Empty;

        [ExchangeProperty("Bank VAT name", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBankVATName, 255)]
        public string BankVATName { get; set; } = string.Empty;

        [ExchangeProperty("Bank VAT code", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBankVATCode, 255)]
        public string BankVATCode { get; set; } = string.Empty;

        [ExchangeProperty("Bank VAT account", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerBankVATAccount, 255)]
        public string BankVATAccount { get; set; } = string.Empty;

        [ExchangeProperty("Card number", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerCardNumber, 255)]
        public string CardNumber { get; set; } = string.Empty;

        [ExchangeProperty("Note", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerNote1, 255)]
        public string Note { get; set; } = string.Empty;

        [ExchangeProperty("Note 2", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerNote2, 255)]
        public string Note2 { get; set; } = string.Empty;

        /// <summary>
        /// The display name, which falls back to Name when no second name is set.
        /// </summary>
        [ExchangeProperty("Name 2", false, DataField.NotSet)]
        [DbColumn(DataField.PartnerName2, 255)]
        public string Name2
        {
            // A blank or whitespace-only second name counts as unset: with name2 "  " and Name
            // "Shop A" this returns "Shop A". The setter stores the value as given.
            get { return !string.IsNullOrWhiteSpace(name2) ? name2 : Name; }
            set { name2 = value; }
        }

        [DbColumn(DataField.PartnerType)]
        public PartnerType Type { get; set; } = PartnerType.Partner;

        /// <summary>
        /// The price group that sales to the partner use.
        /// </summary>
        [DbColumn(DataField.PartnerPriceGroup)]
        public PriceGroup PriceGroup { get; set; }

        [DbColumn(DataField.GroupId)]
        public long GroupId { get; set; } = 1;

        [DbColumn(DataField.DeletedFlag)]
        public int DeletedDb { get; set; }

        /// <summary>
        /// The stored flag is -1 for a deleted partner.
        /// </summary>
        public bool Deleted
        {
            // Any stored value other than -1, including 1, reads as not deleted.
            get { return DeletedDb == -1; }
            set { DeletedDb = value ? -1 : 0; }
        }

        /// <summary>
        /// The path of the partner's group, e.g. "Customers\Shops".
        /// </summary>
        public string GroupPath
        {
            // Uses the absolute value of GroupId, so a negative id gives the path of the matching
            // positive group.
            get { return GroupBase<PartnersGroup>.GetPath<PartnersGroup>(Math.Abs(GroupId), PartnersGroup.Cache); }
        }

        public static CacheEntityCollection<Partner> Cache
        {
            get { return cache; }
        }

        #endregion

        #region Methods

        public Partner CommitChanges()
        {
            // Taken before the save, so the log message tells an add from an update even if saving
            // changes Id.
            bool isNew = Id < 0;
            BusinessDomain.DataAccessProvider.AddUpdatePartner(this);
            ApplicationLogEntry.AddNew(isNew
                ? string.Format(Translator.GetString("Partner \"{0}\" was added"), Name)
                : string.Format(Translator.GetString("Partner \"{0}\" was updated"), Name));
            return cache.Set(this, true);
        }

        public void Delete()
        {
            // An unsaved partner is not sent to the database.
            if (Id > 0)
                Delete(Id);
        }

        public static void Delete(long partnerId)
        {
            BusinessDomain.DataAccessProvider.DeletePartner(partnerId);
            // The cache entry is dropped only after the database delete returns. If that throws,
            // the cache keeps the partner.
            cache.Remove(partnerId);
        }

        /// <summary>
        /// Only asks whether the partner may be deleted; nothing is removed.
        /// </summary>
        public static DeletePermission RequestDelete(long partnerId)
        {
            return BusinessDomain.DataAccessProvider.CanDeletePartner(partnerId);
        }

        public static IManageableListModel<Partner> GetAll(long? groupId = null)
        {
            return BusinessDomain.DataAccessProvider.GetAllPartners<Partner>(groupId);
        }

        public static Partner GetById(long partnerId)
        {
            Partner partner = BusinessDomain.DataAccessProvider.GetPartnerById<Partner>(partnerId);
            // Lookups always query the database; the cache is only refreshed with what comes back,
            // never read here.
            cache.Set(partner);
            return partner;
        }

        public static Partner GetByCode(string partnerCode)
        {
            Partner partner = BusinessDomain.DataAccessProvider.GetPartnerByCode<Partner>(partnerCode);
            cache.Set(partner);
            return partner;
        }

        public static Partner GetByName(string partnerName)
        {
            // The name passes through the same serialization handler as a stored name, so the
            // search matches the stored form, e.g. an encrypted name. Codes and card numbers are
            // searched as given.
            Partner partner = BusinessDomain.DataAccessProvider.GetPartnerByName<Partner>(OnFieldSerialized((DbField)DataField.PartnerName, partnerName));
            cache.Set(partner);
            return partner;
        }

        public static Partner GetByCard(string cardNumber)
        {
            // A blank card number never matches and causes no query, so partners without a card
            // never clash over it.
            if (string.IsNullOrWhiteSpace(cardNumber))
                return null;

            Partner partner = BusinessDomain.DataAccessProvider.GetPartnerByCard<Partner>(cardNumber);
            cache.Set(partner);
            return partner;
        }

        /// <summary>
        /// The partner kinds a partner may be of, as (int) value and shown name.
        /// </summary>
        public static KeyValuePair<int, string>[] GetAllTypes()
        {
            return new[]
            {
                new KeyValuePair<int, string> ( (int) PartnerType.Partner, Translator.GetString ( "Partner" ) ),
                new KeyValuePair<int, string> ( (int) PartnerType.BasePartner, Translator.GetString ( "Base partner" ) )
            };
        }

        /// <summary>
        /// What the partner owes (positive) or has paid in advance (negative).
        /// </summary>
        public static double GetDebt(long partnerId)
        {
            return BusinessDomain.DataAccessProvider.GetPartnerDebt(partnerId);
        }

        /// <summary>
        /// The partner's payments that are planned and not paid yet.
        /// </summary>
        public static Payment[] GetDuePayments(long partnerId)
        {
            return BusinessDomain.DataAccessProvider.GetDuePayments<Payment>(partnerId);
        }

        /// <summary>
        /// The total of the partner's sales in the period; a null bound leaves that side open.
        /// </summary>
        public static double GetTurnover(long partnerId, DateTime? from, DateTime? to)
        {
            return BusinessDomain.DataAccessProvider.GetPartnerTurnover(partnerId, from, to);
        }

        /// <summary>
        /// What the partner still owes on payments whose due date is before the given date.
        /// </summary>
        public static double GetUnpaidAmountWithExpiredDueDate(long partnerId, DateTime date)
        {
            return BusinessDomain.DataAccessProvider.GetPartnerUnpaidAmountWithExpiredDueDate(partnerId, date);
        }

        #endregion

        #region Validation

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            // Name and code are checked first; if that check stops, the card is not checked.
            if (!EntityValidation.ValidateNameAndCode(this, callback, state, (int)ErrorCodes.NameEmpty,
                                                         "Partner {0} already exists", ErrorSeverity.Warning, (int)ErrorCodes.NameInUse,
                                                         "Partner code {0} is already in use", ErrorSeverity.Warning, (int)ErrorCodes.CodeInUse))
                return false;

            if (!string.IsNullOrWhiteSpace(CardNumber))
            {
                Partner duplicate = GetByCard(CardNumber);
                // The Id comparison keeps a saved partner from clashing with itself. A card in use
                // is an Error, while name and code clashes are Warnings. A callback returning
                // false stops validation.
                if (duplicate != null && duplicate.Id != Id && !callback(new ValidationErrorArgs(string.Format(Translator.GetString("Card number {0} is already registered for another partner"), CardNumber),
                                                                                                  ErrorSeverity.Error, (int)ErrorCodes.CardInUse, state, duplicate)))
                    return false;
            }

            return true;
        }

        #endregion

        #region ICacheableEntity

        public object Clone()
        {
            // A shallow copy: any reference fields are shared with the original.
            return MemberwiseClone();
        }

        public Partner GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public Partner GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public Partner GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<Partner> GetAllEntities()
        {
            return GetAll();
        }

        #endregion

        #region ISerializationNotifiableObject

        /// <summary>
        /// Lets a registered handler change a value read from the database (e.g. decrypt it).
        /// </summary>
        public object OnPropertyDeserialized(DbField dbField, object value)
        {
            // Copied to a local so a handler removed by another thread between the check and the
            // call causes no NullReferenceException.
            var handler = PropertyDeserialized;
            if (handler == null)
                return value;

            // Handlers share one args object, so each sees the value the previous one set and the
            // last one's value is returned.
            var args = new DbFieldEventArgs(dbField) { Value = value };
            handler(this, args);
            return args.Value;
        }

        /// <summary>
        /// Lets a registered handler change a value written to the database (e.g. encrypt it).
        /// </summary>
        public object OnPropertySerialized(DbField dbField, object value, int? maxLength)
        {
            var handler = PropertySerialized;
            if (handler == null)
                return value;

            // MaxLength is passed so a handler can keep its changed value within the column width.
            var args = new DbFieldEventArgs(dbField) { Value = value, MaxLength = maxLength };
            handler(this, args);
            return args.Value;
        }

        private static string OnFieldSerialized(DbField dbField, string value)
        {
            var handler = PropertySerialized;
            if (handler == null)
                return value;

            var args = new DbFieldEventArgs(dbField) { Value = value };
            // There is no instance when searching by name, so the sender is null.
            handler(null, args);
            // A handler must leave a string or null in Value, or this cast throws.
            return (string)args.Value;
        }

        /// <summary>
        /// Static, so a handler applies to every partner until it is removed.
        /// </summary>
        public static event EventHandler<DbFieldEventArgs> PropertyDeserialized;
        public static event EventHandler<DbFieldEventArgs> PropertySerialized;

        #endregion

        private string name2 = string.Empty;

        #region Tags and properties

        /// <summary>
        /// The ids of the tags attached to the partner itself.
        /// </summary>
        public long[] TagsIds
        {
            get
            {
                // An unsaved partner, or no data provider, yields an empty array without a query.
                if (Id <= 0 || BusinessDomain.DataAccessProvider == null)
                    return new long[0];

                return PartnersTag.GetAllForPartner(Id, GroupType.Standard, TagConnectionType.Direct).Select(t => t.Id).ToArray();
            }
        }

        /// <summary>
        /// The extra properties of the partner (documents, birthday, country, …).
        /// </summary>
        public List<PartnerProperty> Properties
        {
            // An unsaved partner gets a new list on every call, so items added to it are lost.
            get { return Id > 0 ? PartnerProperty.Cache.Get(Id) : new List<PartnerProperty>(); }
        }

        /// <summary>
        /// The birthday property of the partner, or null.
        /// </summary>
        public DateTime? Birthday
        {
            // The first birthday property wins if there are several. Null when there is none or it
            // has no date.
            get { return Properties.FirstOrDefault(p => p.TypeId == PartnerBirthdayProperty.StaticTypeId)?.DateValue; }
        }

        /// <summary>
        /// True for a private person: a partner without a company registration number.
        /// </summary>
        public bool IsPerson
        {
            // A whitespace-only Bulstat counts as empty, so such a partner is a person.
            get { return string.IsNullOrWhiteSpace(Bulstat); }
        }

        #endregion

    }
}
