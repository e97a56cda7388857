/*
 * Holds the per-workstation settings for the hotel link add-in and turns some of the delimited
 * strings into lookup tables. Each persisted property pairs a private field with a
 * ConfigurationMemberAttribute that gives its default text and database key, and its setter goes
 * through the base class's SetValueConfig or SetClassConfig. PaymentTypeIds parses a semicolon
 * list into numeric ids. GetPaymentTypesMap, GetEnabledPaymentTypes and GetVATGroupsMap read the
 * mapping and printing properties and return fresh collections, so callers see current settings on
 * each call. Code elsewhere reaches the live instance through the static Addin property.
 */
using Mono.Addins;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Data;
using Warehouse.Business;

using Warehouse.Business.Entities;

namespace Warehouse.AdvancedOperations.HotelLink
{
    [Extension("/Warehouse/Business/Config")]
    class HotelLinkConfig : ConfigurationBase, IConfigurationAddin
    {
        #region Check
        /// <summary>
        /// Fetches the registered instance from the application configuration's add-in table, keyed
        /// by this type. The cast to ConfigurationProvider throws InvalidCastException if
        /// AppConfiguration has another runtime type.
        /// </summary>
        public static HotelLinkConfig Addin
        {
            get => (HotelLinkConfig)((ConfigurationProvider)Business.BusinessDomain.AppConfiguration).Addins[typeof(HotelLinkConfig)];
        }

        /// <summary>
        /// A static auto-property carrying no ConfigurationMemberAttribute, so it is one in-memory
        /// flag for the whole process rather than a stored per-workstation setting.
        /// </summary>
        public static bool LicenseLimitationWarningDisplayed
        {
            get; set;
        }

        private bool sendBillsEnabled;
        /// <summary>
        /// Every persisted member follows this pattern: the first attribute argument is the default
        /// as text, DbKey names the stored entry, and PerWorkstation keeps a separate value per
        /// workstation. Value-type properties use SetValueConfig, while string properties use
        /// SetClassConfig.
        /// </summary>
        [ConfigurationMemberAttribute("false", DbKey = "HotelLinkEnabled", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool SendBillsEnabled
        {
            get => sendBillsEnabled;
            set => SetValueConfig(ref sendBillsEnabled, value);
        }

        private HotelLinkType type;
        /// <summary>
        /// The default is built with nameof, so the stored text matches the enum member name and
        /// follows it if the member is renamed.
        /// </summary>
        [ConfigurationMemberAttribute(nameof(HotelLinkType.ProtelApi), DbKey = "HotelLinkType", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public HotelLinkType Type
        {
            get => type;
            set => SetValueConfig(ref type, value);
        }

        private string server;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkServer", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string Server
        {
            get => server;
            set => SetClassConfig(ref server, value);
        }

        private int port;
        [ConfigurationMemberAttribute("5057", DbKey = "HotelLinkServerPort", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public int Port
        {
            get => port;
            set => SetValueConfig(ref port, value);
        }

        /// <summary>
        /// Raw storage behind PaymentTypeIds, kept as ids separated by semicolons.
        /// </summary>
        private string paymentTypeIdString;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkPaymentTypeId", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string PaymentTypeIdString
        {
            get => paymentTypeIdString;
            set => SetClassConfig(ref paymentTypeIdString, value);
        }
        /// <summary>
        /// A view over PaymentTypeIdString that is computed on each access. Only the string is
        /// stored, so a new array is built on every get.
        /// </summary>
        public long[] PaymentTypeIds
        {
            get
            {
                // Null, empty or whitespace-only text gives an empty array instead of one parse
                // failure.
                if (string.IsNullOrWhiteSpace(paymentTypeIdString))
                    return Array.Empty<long>();

                // Each segment parses with NumberStyles.Any and invariant culture, so surrounding
                // spaces are accepted. Failed parses become -1, and the filter then drops them
                // along with zero and negatives. For example, "3; x;-2;0;7" gives [3, 7].
                return paymentTypeIdString
                    .Split(';')
                    .Select(s => long.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out long id) ? id : -1)
                    .Where(i => i > 0)
                    .ToArray();
            }
            set
            {
                // Writes through the PaymentTypeIdString setter so the change is persisted. An
                // empty array stores "", which reads back as empty. Ids of zero or below are
                // stored but dropped on the next read, so the values do not round-trip. A null
                // array throws from Select.
                PaymentTypeIdString = string.Join(";", value.Select(i => i.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Defaults to two copies. The setter does no range check.
        /// </summary>
        private int receiptCopies;
        [ConfigurationMemberAttribute("2", DbKey = "HotelLinkReceiptCopies", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public int ReceiptCopies
        {
            get => receiptCopies;
            set => SetValueConfig(ref receiptCopies, value);
        }

        /// <summary>
        /// Stored by enum name, with Room as the default.
        /// </summary>
        private HotelReservationSearchType lastSearchType;
        [ConfigurationMemberAttribute("Room", DbKey = "HotelLinkLastSearchType", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public HotelReservationSearchType LastSearchType
        {
            get => lastSearchType;
            set => SetValueConfig(ref lastSearchType, value);
        }

        /// <summary>
        /// The key and secret below default to empty strings and are stored as plain settings like
        /// the others.
        /// </summary>
        private string accessKey;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkAccessKey", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string AccessKey
        {
            get => accessKey;
            set => SetClassConfig(ref accessKey, value);
        }

        private string accessSecret;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkAccessSecret", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string AccessSecret
        {
            get => accessSecret;
            set => SetClassConfig(ref accessSecret, value);
        }

        private string mewsServerUrl;
        /// <summary>
        /// Address of the Mews connector API; the public Mews server by default.
        /// </summary>
        [ConfigurationMemberAttribute("https://www.mews.li", DbKey = "HotelLinkMewsServerUrl", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string MewsServerUrl
        {
            get => mewsServerUrl;
            set => SetClassConfig(ref mewsServerUrl, value);
        }

        /// <summary>
        /// Both identifiers default to empty. They are not checked here, so callers must handle an
        /// unset value.
        /// </summary>
        private string serviceId;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkServiceId", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string ServiceId
        {
            get => serviceId;
            set => SetClassConfig(ref serviceId, value);
        }

        private string outletId;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkOutletId", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string OutletId
        {
            get => outletId;
            set => SetClassConfig(ref outletId, value);
        }

        private bool printCashReceiptsEnabled;
        [ConfigurationMemberAttribute("false", DbKey = "HotelLinkPrintCashReceiptsEnabled", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool PrintCashReceiptsEnabled
        {
            get => printCashReceiptsEnabled;
            set => SetValueConfig(ref printCashReceiptsEnabled, value);
        }

        /// <summary>
        /// Both folder paths are plain strings. Nothing here checks that they exist.
        /// </summary>
        private string cashReceiptsFolder;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkCashReceiptsFolder", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string CashReceiptsFolder
        {
            get => cashReceiptsFolder;
            set => SetClassConfig(ref cashReceiptsFolder, value);
        }

        private string hotelSoftwareBaseFolder;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkHotelSoftwareBaseFolder", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string HotelSoftwareBaseFolder
        {
            get => hotelSoftwareBaseFolder;
            set => SetClassConfig(ref hotelSoftwareBaseFolder, value);
        }

        /// <summary>
        /// The four payment mappings each hold a comma-separated list of names that
        /// GetPaymentTypesMap assigns to one BasePaymentType.
        /// </summary>
        private string cashPaymentMapping;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkCashPaymentMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string CashPaymentMapping
        {
            get => cashPaymentMapping;
            set => SetClassConfig(ref cashPaymentMapping, value);
        }

        private string cardPaymentMapping;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkCardPaymentMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string CardPaymentMapping
        {
            get => cardPaymentMapping;
            set => SetClassConfig(ref cardPaymentMapping, value);
        }

        private string bankPaymentMapping;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkBankPaymentMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string BankPaymentMapping
        {
            get => bankPaymentMapping;
            set => SetClassConfig(ref bankPaymentMapping, value);
        }

        private string couponPaymentMapping;
        [ConfigurationMemberAttribute("", DbKey = "HotelLinkCouponPaymentMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string CouponPaymentMapping
        {
            get => couponPaymentMapping;
            set => SetClassConfig(ref couponPaymentMapping, value);
        }

        /// <summary>
        /// The four printing flags default to true and are read by GetEnabledPaymentTypes.
        /// </summary>
        private bool cashPaymentPrinting;
        [ConfigurationMemberAttribute("true", DbKey = "HotelLinkCashPaymentPrinting", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool CashPaymentPrinting
        {
            get => cashPaymentPrinting;
            set => SetValueConfig(ref cashPaymentPrinting, value);
        }

        private bool cardPaymentPrinting;
        [ConfigurationMemberAttribute("true", DbKey = "HotelLinkCardPaymentPrinting", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool CardPaymentPrinting
        {
            get => cardPaymentPrinting;
            set => SetValueConfig(ref cardPaymentPrinting, value);
        }

        private bool bankPaymentPrinting;
        [ConfigurationMemberAttribute("true", DbKey = "HotelLinkBankPaymentPrinting", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool BankPaymentPrinting
        {
            get => bankPaymentPrinting;
            set => SetValueConfig(ref bankPaymentPrinting, value);
        }

        private bool couponPaymentPrinting;
        [ConfigurationMemberAttribute("true", DbKey = "HotelLinkCouponPaymentPrinting", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public bool CouponPaymentPrinting
        {
            get => couponPaymentPrinting;
            set => SetValueConfig(ref couponPaymentPrinting, value);
        }

        /// <summary>
        /// Each VAT group mapping holds comma-separated codes for one local group letter. The
        /// defaults map "1" to A, "2" to B, "3" to C and "4" to D.
        /// </summary>
        private string vatGroupAMapping;
        [ConfigurationMemberAttribute("1", DbKey = "HotelLinkVATGroupAMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string VATGroupAMapping
        {
            get => vatGroupAMapping;
            set => SetClassConfig(ref vatGroupAMapping, value);
        }

        private string vatGroupBMapping;
        [ConfigurationMemberAttribute("2", DbKey = "HotelLinkVATGroupBMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string VATGroupBMapping
        {
            get => vatGroupBMapping;
            set => SetClassConfig(ref vatGroupBMapping, value);
        }

        private string vatGroupCMapping;
        [ConfigurationMemberAttribute("3", DbKey = "HotelLinkVATGroupCMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string VATGroupCMapping
        {
            get => vatGroupCMapping;
            set => SetClassConfig(ref vatGroupCMapping, value);
        }

        private string vatGroupDMapping;
        [ConfigurationMemberAttribute("4", DbKey = "HotelLinkVATGroupDMapping", PerWorkstation = true)]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        public string VATGroupDMapping
        {
            get => vatGroupDMapping;
            set => SetClassConfig(ref vatGroupDMapping, value);
        }

        /// <summary>
        /// Builds a name-to-payment-type table from the four mapping strings, processed as cash,
        /// card, bank, then coupon. Each entry is written by indexer, so a name listed under
        /// several types keeps the last one. For example, "Visa" in both card and coupon ends up as
        /// Coupon.
        /// </summary>
        public Dictionary<string, BasePaymentType> GetPaymentTypesMap()
        {
            // Key is lowercased
            Dictionary<string, BasePaymentType> map = new Dictionary<string, BasePaymentType>();

            if (!string.IsNullOrWhiteSpace(CashPaymentMapping))
            {
                // Segments are trimmed and lowercased with invariant culture, so callers must
                // lowercase their lookup key the same way. "Cash, EUR" yields the keys "cash" and
                // "eur". A doubled comma yields an empty-string key.
                foreach (string name in CashPaymentMapping.Split(',').Select(p => p.Trim().ToLowerInvariant()))
                    map[name] = BasePaymentType.Cash;
            }

            if (!string.IsNullOrWhiteSpace(CardPaymentMapping))
            {
                foreach (string name in CardPaymentMapping.Split(',').Select(p => p.Trim().ToLowerInvariant()))
                    map[name] = BasePaymentType.Card;
            }

            if (!string.IsNullOrWhiteSpace(BankPaymentMapping))
            {
                foreach (string name in BankPaymentMapping.Split(',').Select(p => p.Trim().ToLowerInvariant()))
                    map[name] = BasePaymentType.Bank;
            }

            if (!string.IsNullOrWhiteSpace(CouponPaymentMapping))
            {
                foreach (string name in CouponPaymentMapping.Split(',').Select(p => p.Trim().ToLowerInvariant()))
                    map[name] = BasePaymentType.Coupon;
            }

            return map;
        }

        /// <summary>
        /// Returns the types whose printing flag is on, always in the order cash, card, bank,
        /// coupon. With the defaults, all four are returned. With every flag off, the array is
        /// empty.
        /// </summary>
        public BasePaymentType[] GetEnabledPaymentTypes()
        {
            List<BasePaymentType> result = new List<BasePaymentType>();

            if (CashPaymentPrinting)
                result.Add(BasePaymentType.Cash);

            if (CardPaymentPrinting)
                result.Add(BasePaymentType.Card);

            if (BankPaymentPrinting)
                result.Add(BasePaymentType.Bank);

            if (CouponPaymentPrinting)
                result.Add(BasePaymentType.Coupon);

            return result.ToArray();
        }

        /// <summary>
        /// Builds a code-to-VATGroup table from the four mapping strings, processed A to D. Unlike
        /// the payment map, the codes are only trimmed, not lowercased, so lookups are
        /// case-sensitive. A code listed under two letters keeps the later group.
        /// </summary>
        public Dictionary<string, VATGroup> GetVATGroupsMap()
        {
            Dictionary<string, VATGroup> map = new Dictionary<string, VATGroup>();

            if (!string.IsNullOrWhiteSpace(VATGroupAMapping))
            {
                // If the cache has no group with this code, the whole A mapping is skipped, so its
                // codes are absent from the result rather than mapped to null.
                VATGroup group = VATGroup.Cache.GetByCode("A");
                if (group != null)
                {
                    foreach (string code in VATGroupAMapping.Split(',').Select(p => p.Trim()))
                        map[code] = group;
                }
            }

            if (!string.IsNullOrWhiteSpace(VATGroupBMapping))
            {
                // Same handling for group B: the mapping applies only when the cache has the
                // group.
                VATGroup group = VATGroup.Cache.GetByCode("B");
                if (group != null)
                {
                    foreach (string code in VATGroupBMapping.Split(',').Select(p => p.Trim()))
                        map[code] = group;
                }
            }

            if (!string.IsNullOrWhiteSpace(VATGroupCMapping))
            {
                // Same handling for group C.
                VATGroup group = VATGroup.Cache.GetByCode("C");
                if (group != null)
                {
                    foreach (string code in VATGroupCMapping.Split(',').Select(p => p.Trim()))
                        map[code] = group;
                }
            }

            if (!string.IsNullOrWhiteSpace(VATGroupDMapping))
            {
                // Same handling for group D. As the last group processed, it wins for any code
                // that is also listed under A, B or C.
                VATGroup group = VATGroup.Cache.GetByCode("D");
                if (group != null)
                {
                    foreach (string code in VATGroupDMapping.Split(',').Select(p => p.Trim()))
                        map[code] = group;
                }
            }

            return map;
        }
        #endregion
    }
}
