using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A currency the program knows, and the rules for amounts of money: how they are rounded,
    /// shown, edited and read back. Amounts are kept in the default (base) currency; another
    /// currency's exchange rate is the value of one of its units in the base currency.
    /// </summary>
    public class Currency : ICacheableEntity<Currency>
    {
        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "currencies";

        /// <summary>
        /// Digits after the decimal point when the configuration has no valid precision.
        /// </summary>
        private const int DefaultPrecision = 2;

        private static readonly CacheEntityCollection<Currency> cache = new CacheEntityCollection<Currency>();
        private static readonly object defaultsLock = new object();
        private static Currency defaultCurrency;

        #region Properties

        [DbColumn(DataField.CurrencyId)]
        public long Id { get; set; } = -1;

        /// <summary>
        /// The numeric code of the currency (ISO 4217, e.g. "978"), which payment terminals use.
        /// </summary>
        [DbColumn(DataField.CurrencyCode, 3)]
        public string Code { get; set; } = string.Empty;

        /// <summary>
        /// The name of the currency, its letter code (e.g. "EUR"); shown with amounts in it.
        /// </summary>
        [DbColumn(DataField.CurrencyName, 255)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Digits of the minor unit (2 for cents): an amount in minor units is the amount times
        /// 10 to this power.
        /// </summary>
        [DbColumn(DataField.CurrencyMinorUnitDigits)]
        public int MinorUnitDigits { get; set; } = 2;

        /// <summary>
        /// The value of one unit of this currency in the base currency (1 for the base currency).
        /// </summary>
        [DbColumn(DataField.CurrencyExchangeRate)]
        public double ExchangeRate { get; set; } = 1;

        public static CacheEntityCollection<Currency> Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// The base currency: the first stored currency, or, when none is stored, the currency of
        /// the current culture.
        /// </summary>
        public static Currency Default
        {
            get
            {
                lock (defaultsLock)
                {
                    if (defaultCurrency == null)
                        defaultCurrency = LoadDefault();

                    return defaultCurrency;
                }
            }
        }

        /// <summary>
        /// The currency partners' balances are shown in; the base currency.
        /// </summary>
        public static Currency DefaultForPartnersBalance
        {
            get { return Default; }
        }

        #endregion

        #region Currencies

        public static Currency[] GetAll()
        {
            if (BusinessDomain.DataAccessProvider == null)
                return new Currency[0];

            return BusinessDomain.DataAccessProvider.GetAllCurrencies<Currency>().ToArray();
        }

        /// <summary>
        /// Reads the default currencies again (after the database or the language changed).
        /// </summary>
        public static void ReloadDefaultCurrencies()
        {
            cache.Clear();
            lock (defaultsLock)
                defaultCurrency = null;
        }

        private static Currency LoadDefault()
        {
            Currency stored = null;
            try
            {
                stored = GetAll().OrderBy(c => c.Id).FirstOrDefault();
            }
            catch (DbConnectionLostException)
            {
            }

            return stored ?? FromCulture(CultureInfo.CurrentCulture);
        }

        private static Currency FromCulture(CultureInfo culture)
        {
            Currency currency = new Currency { MinorUnitDigits = culture.NumberFormat.CurrencyDecimalDigits };
            try
            {
                if (!culture.IsNeutralCulture && !string.IsNullOrEmpty(culture.Name))
                    currency.Name = new RegionInfo(culture.Name).ISOCurrencySymbol;
            }
            catch (ArgumentException)
            {
            }

            return currency;
        }

        /// <summary>
        /// <paramref name="amount"/> in the base currency, converted to this currency and shown
        /// with its name.
        /// </summary>
        public string ToStringFromBaseCurrency(double amount, PriceType priceType)
        {
            double value = ExchangeRate > 0 && !Number.IsEqualTo(ExchangeRate, 1) ? amount / ExchangeRate : amount;
            return ToString(value, priceType, this);
        }

        #endregion

        #region Amounts

        /// <summary>
        /// Digits after the decimal point of amounts of the kind <paramref name="priceType"/>.
        /// </summary>
        private static int GetPrecision(PriceType priceType)
        {
            ConfigurationHolderBase configuration = BusinessDomain.AppConfiguration;
            int precision = configuration == null ? DefaultPrecision : configuration.CurrencyPrecision;
            return precision < 0 || precision > 15 ? DefaultPrecision : precision;
        }

        public static double Round(double value)
        {
            return Round(value, PriceType.Unknown);
        }

        /// <summary>
        /// <paramref name="value"/> rounded to the precision of its kind of amount.
        /// </summary>
        public static double Round(double value, PriceType priceType)
        {
            return Number.Round(value, GetPrecision(priceType));
        }

        public static string ToString(double value)
        {
            return ToString(value, PriceType.Unknown, null);
        }

        public static string ToString(double value, PriceType priceType)
        {
            return ToString(value, priceType, null);
        }

        /// <summary>
        /// The amount as shown to the user, with the name of <paramref name="currency"/> or, when
        /// that is null, the currency symbol of the current culture.
        /// </summary>
        public static string ToString(double value, PriceType priceType, Currency currency)
        {
            int precision = GetPrecision(priceType);
            NumberFormatInfo format = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            format.CurrencyDecimalDigits = precision;
            if (currency != null && !string.IsNullOrEmpty(currency.Name))
                format.CurrencySymbol = currency.Name;
            else if (string.IsNullOrEmpty(format.CurrencySymbol) || format.CurrencySymbol == "\u00a4")
                return ToStringNoSymbols(value, priceType);

            return Number.Round(value, precision).ToString("C", format);
        }

        /// <summary>
        /// The amount with its digit groups and no currency symbol.
        /// </summary>
        public static string ToStringNoSymbols(double value, PriceType priceType)
        {
            int precision = GetPrecision(priceType);
            return Number.Round(value, precision).ToString("N" + precision, CultureInfo.CurrentCulture);
        }

        public static string ToEditString(double value)
        {
            return ToEditString(value, PriceType.Unknown);
        }

        /// <summary>
        /// The amount as the user edits it: all its decimals, no digit groups, no symbol.
        /// </summary>
        public static string ToEditString(double value, PriceType priceType)
        {
            int precision = GetPrecision(priceType);
            return Number.Round(value, precision).ToString("F" + precision, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// True when <paramref name="text"/> is an amount or a calculation of amounts (see
        /// <see cref="ParseExpression(string, PriceType)"/>).
        /// </summary>
        public static bool IsValidExpression(string text)
        {
            double value;
            return NumberExpression.TryEvaluate(text, out value);
        }

        public static bool TryParseExpression(string text, out double value, PriceType priceType)
        {
            if (!NumberExpression.TryEvaluate(text, out value))
                return false;

            value = Round(value, priceType);
            return true;
        }

        public static double ParseExpression(string text)
        {
            return ParseExpression(text, PriceType.Unknown);
        }

        /// <summary>
        /// The amount the user typed, which may be a calculation ("2*3.50"), rounded to its
        /// precision; 0 when the text is empty or no amount.
        /// </summary>
        public static double ParseExpression(string text, PriceType priceType)
        {
            double value;
            return TryParseExpression(text, out value, priceType) ? value : 0;
        }

        #endregion

        #region Price groups

        /// <summary>
        /// The price groups of sale prices, as (number of the group, name).
        /// </summary>
        public static List<KeyValuePair<int, string>> GetAllSalePriceGroups()
        {
            PriceGroup[] groups =
            {
                PriceGroup.RegularPrice,
                PriceGroup.Wholesale,
                PriceGroup.PriceGroup1,
                PriceGroup.PriceGroup2,
                PriceGroup.PriceGroup3,
                PriceGroup.PriceGroup4,
                PriceGroup.PriceGroup5,
                PriceGroup.PriceGroup6,
                PriceGroup.PriceGroup7,
                PriceGroup.PriceGroup8
            };

            return groups.Select(g => new KeyValuePair<int, string>((int)g, GetPriceGroupName(g))).ToList();
        }

        /// <summary>
        /// The name of a price group, as in lists of price groups.
        /// </summary>
        public static string GetPriceGroupName(PriceGroup priceGroup)
        {
            switch (priceGroup)
            {
                case PriceGroup.RegularPrice:
                    return Translator.GetString("Retail price");
                case PriceGroup.Wholesale:
                    return Translator.GetString("Wholesale price");
                case PriceGroup.Cost:
                    return Translator.GetString("Purchase price");
                case PriceGroup.ToCustomer:
                    return Translator.GetString("Partner's price group");
                case PriceGroup.Unspecified:
                    return string.Empty;
                default:
                    return string.Format(Translator.GetString("Price group {0}"), GetGroupNumber(priceGroup));
            }
        }

        /// <summary>
        /// The short name of a price group, as in column captions.
        /// </summary>
        public static string GetPriceGroupLabel(PriceGroup priceGroup)
        {
            switch (priceGroup)
            {
                case PriceGroup.RegularPrice:
                    return Translator.GetString("Retail");
                case PriceGroup.Wholesale:
                    return Translator.GetString("Wholesale");
                case PriceGroup.Cost:
                    return Translator.GetString("Purchase");
                case PriceGroup.ToCustomer:
                    return Translator.GetString("Partner's");
                case PriceGroup.Unspecified:
                    return string.Empty;
                default:
                    return string.Format(Translator.GetString("Group {0}"), GetGroupNumber(priceGroup));
            }
        }

        /// <summary>
        /// 1 for PriceGroup1 / Group1, … 13 for Group13.
        /// </summary>
        private static int GetGroupNumber(PriceGroup priceGroup)
        {
            return (int)priceGroup - (int)PriceGroup.PriceGroup1 + 1;
        }

        #endregion

        #region ICacheableEntity

        public object Clone()
        {
            return MemberwiseClone();
        }

        public Currency GetEntityById(long entityId)
        {
            return BusinessDomain.DataAccessProvider.GetCurrencyById<Currency>(entityId);
        }

        public Currency GetEntityByCode(string entityCode)
        {
            return BusinessDomain.DataAccessProvider.GetCurrencyByCode<Currency>(entityCode);
        }

        public Currency GetEntityByName(string entityName)
        {
            return BusinessDomain.DataAccessProvider.GetCurrencyByName<Currency>(entityName);
        }

        public IEnumerable<Currency> GetAllEntities()
        {
            return GetAll();
        }

        #endregion
    }
}
