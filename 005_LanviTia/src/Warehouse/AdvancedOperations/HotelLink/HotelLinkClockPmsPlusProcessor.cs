/*
 * Links sales to a Clock PMS+ hotel system over its JSON HTTP APIs, so a sale can be charged to a
 * guest booking, a company folio or an event folio. Searches return entries whose Id starts with
 * "R:" for a booking or "F:" for a folio. TransferPaymentToReservationId reads that prefix to pick
 * the folio endpoint, maps each sale line's item group to a charge template through a
 * per-workstation JSON config entry, and posts all lines in one bulk request. Both request helpers
 * build every URL from the configured base_api address by swapping in the API name, and
 * ValidateConfiguration is what checks and trims that address. Request failures are logged and
 * come back as null, empty results or false instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Addins;
using Newtonsoft.Json;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Alert = Warehouse.AdvancedOperations.HotelLink.Model.ClockError;

namespace Warehouse.AdvancedOperations.HotelLink
{
    /// <summary>
    /// Mono.Addins registers the class under the payment processor extension path, which is how the
    /// add-in host finds it.
    /// </summary>
    [Extension("/Warehouse/Business/PaymentProcessor")]
    internal class HotelLinkClockPMSPlusProcessor : HotelLinkProcessorBase
    {
        public override string TypeName => TYPE_NAME;
        /// <summary>
        /// Also used as the Key of the config entry that stores the item group mapping, so changing
        /// it would stop saved mappings from being found.
        /// </summary>
        public const string TYPE_NAME = "ClockPMS+";

        public override string DisplayTypeName => "Clock PMS+";

        public override HotelLinkType HotelLinkType => HotelLinkType.ClockPMSPlus;
        public override bool UsesEndpointUrl => true;
        public override string EndpointUrlLabel => "Base API Url:".Translate();
        public override bool UsesItemGroupToAccountingGroupMapping => true;
        public override string ItemGroupToAccountingGroupMappingLabel => "Item group to charge template mapping".Translate();
        public override bool UsesCommunicationKey => true;
        /// <summary>
        /// AccessKey and AccessSecret become the user name and password of the NetworkCredential
        /// sent with every request.
        /// </summary>
        public override string CommunicationKeyLabel => "API user:";
        public override bool UsesCommunicationSecret => true;
        public override string CommunicationSecretLabel => "API key:";

        protected override HotelReservationSearchType[] AvailableSearchTypes => new[]
        {
            HotelReservationSearchType.Room,
            HotelReservationSearchType.Guest,
            HotelReservationSearchType.Key,
            HotelReservationSearchType.Company,
            HotelReservationSearchType.Event,
        };

        /// <summary>
        /// Each case makes one GET with the URL-encoded term; a failed request yields null, which
        /// becomes an empty array. Bookings get an "R:" Id prefix and folios an "F:" prefix, which
        /// the transfer method relies on.
        /// </summary>
        protected override HotelReservation[] SearchForReservations(string searchTerm, HotelReservationSearchType searchType)
        {
            switch (searchType)
            {
                // Room, guest and key searches all hit the same pms_api booking finder and differ
                // only in the query parameter.
                case HotelReservationSearchType.Room:
                    return ExecuteRequest<ClockReservation[]>("pms_api", $"/bookings/find_in_hotel?room_name={WebUtility.UrlEncode(searchTerm)}")?
                        .Select(res => new HotelReservation()
                        {
                            Id = $"R:{res.Id}",
                            Room = res.RoomNumber,
                            CanAcceptRoomCharge = res.AcceptCharges,
                            FirstName = res.FirstName,
                            LastName = res.LastName,
                        }).ToArray()
                        ?? Array.Empty<HotelReservation>();

                case HotelReservationSearchType.Guest:
                    return ExecuteRequest<ClockReservation[]>("pms_api", $"/bookings/find_in_hotel?main_guest_free_text_search={WebUtility.UrlEncode(searchTerm)}")?
                        .Select(res => new HotelReservation()
                        {
                            Id = $"R:{res.Id}",
                            Room = res.RoomNumber,
                            CanAcceptRoomCharge = res.AcceptCharges,
                            FirstName = res.FirstName,
                            LastName = res.LastName,
                        }).ToArray()
                        ?? Array.Empty<HotelReservation>();

                case HotelReservationSearchType.Key:
                    return ExecuteRequest<ClockReservation[]>("pms_api", $"/bookings/find_in_hotel?identity_tag={WebUtility.UrlEncode(searchTerm)}")?
                        .Select(res => new HotelReservation()
                        {
                            Id = $"R:{res.Id}",
                            Room = res.RoomNumber,
                            CanAcceptRoomCharge = res.AcceptCharges,
                            FirstName = res.FirstName,
                            LastName = res.LastName,
                        }).ToArray()
                        ?? Array.Empty<HotelReservation>();

                case HotelReservationSearchType.Company:
                    // Company folios come from base_api, are always marked chargeable, and their
                    // display text is the company object's ToString.
                    return ExecuteRequest<ClockCompany[]>("base_api", $"/companies/chargeable_folios?name={WebUtility.UrlEncode(searchTerm)}")?
                        .Select(c => new HotelReservation()
                        {
                            Id = $"F:{c.FolioId}",
                            Company = c.ToString(),
                            CanAcceptRoomCharge = true,
                        }).ToArray()
                        ?? Array.Empty<HotelReservation>();

                case HotelReservationSearchType.Event:
                    // Only events whose check-in status is checked_in are requested.
                    return ExecuteRequest<ClockEvent[]>("pms_api", $"/events/chargeable_folios?name={WebUtility.UrlEncode(searchTerm)}&checkin_status=checked_in")?
                        .Select(c => new HotelReservation()
                        {
                            Id = $"F:{c.FolioId}",
                            Event = c.ToString(),
                            CanAcceptRoomCharge = true,
                        }).ToArray()
                        ?? Array.Empty<HotelReservation>();

                // Any search type not handled above throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(searchType), searchType, null);
            }
        }

        /// <summary>
        /// Returns true only after the hotel system accepted the bulk charge and the payment was
        /// committed; every other path returns false.
        /// </summary>
        protected override bool TransferPaymentToReservationId(Payment payment, string reservationId, string locationId)
        {
            var sale = payment.ParentOperation as Sale;

            // When the payment holds no Sale object, Sale and InventoryExit payments reload it
            // from the database, but only for a positive OperationId.
            if (sale == null
                && (payment.OperationType == OperationType.Sale
                || payment.OperationType == OperationType.InventoryExit))
            {
                if (payment.OperationId > 0)
                {
                    sale = Sale.GetById(payment.OperationId);
                }
            }

            if (sale == null)
            {
                return false;
            }

            try
            {
                ClockFolio folio;

                // The prefix chooses the folio source: "R:123" fetches pms_api
                // /bookings/123/folios/default, while "F:45" fetches base_api /folios/45. The
                // prefix is stripped from reservationId, and any other prefix fails.
                if (reservationId.StartsWith("R:"))
                {
                    reservationId = reservationId.Substring(2);
                    folio = ExecuteRequest<ClockFolio>("pms_api", $"/bookings/{reservationId}/folios/default");

                    if (folio == null)
                    {
                        return false;
                    }
                }
                else if (reservationId.StartsWith("F:"))
                {
                    reservationId = reservationId.Substring(2);
                    folio = ExecuteRequest<ClockFolio>("base_api", $"/folios/{reservationId}");

                    if (folio == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // Templates and mapping are read once before the loop. If the template list could
                // not be fetched it is null, the lookup below throws, and the catch returns false.
                var chargeTemplates = GetAllClockAccountingCategories();
                var accountingCategoriesMap = GetAccountingCategoriesMap();
                // An unknown location leaves an empty name in the printed text.
                var locationName = Location.Cache.GetById(sale.LocationId)?.Name ?? string.Empty;

                var charges = new List<object>();

                // Lines whose item, item group or charge template cannot be found are skipped
                // silently, so the request may carry fewer charges than the sale has lines, even
                // none.
                foreach (var saleDetail in sale.Details)
                {
                    var item = Item.Cache.GetById(saleDetail.ItemId);

                    if (item == null)
                    {
                        continue;
                    }

                    var itemGroup = ItemsGroup.Cache.GetById(item.GroupId);

                    if (itemGroup == null)
                    {
                        continue;
                    }

                    var category = accountingCategoriesMap.GetUsedAccountingCategory(itemGroup.Code);
                    // The mapping stores the template Id as a string, so it is compared with the
                    // Id's string form.
                    var chargeTemplate = chargeTemplates.FirstOrDefault(c => c.Id.ToString() == category);

                    if (chargeTemplate == null)
                    {
                        continue;
                    }

                    // Price is the VAT-inclusive unit price. The tax rate is the line's VAT
                    // percentage divided by 100. The service date is the sale date formatted as
                    // yyyy-MM-dd.
                    charges.Add(new Dictionary<string, object>()
                    {
                        { "text", saleDetail.ItemName },
                        { "print_text", string.Format("Order #{0} from {1}".Translate(), sale.Id, locationName) },
                        { "service_date", sale.Date.ToString("yyyy-MM-dd") },

                        { "revenue_group", chargeTemplate.RevenueGroup },
                        { "revenue_category", chargeTemplate.RevenueCategory },
                        { "qty", saleDetail.Quantity },
                        { "price", saleDetail.PriceOutPlusVAT },
                        { "currency", Currency.Default.Name },
                        { "tax_rate", saleDetail.VatPercent / 100 },
                        { "tax_code", chargeTemplate.TaxCode },
                        { "custom_fields", chargeTemplate.CustomFields },
                    });
                }

                var request = new Dictionary<string, object>()
                {
                    { "charges", charges },
                };

                // Charges go to the folio Id returned by the lookup, not to the reservation or
                // folio Id typed in the search.
                if (!ExecutePostRequest("base_api", $"/folios/{folio.Id}/charges/bulk", request))
                {
                    return false;
                }

                // The stored transaction number uses the Id without its "R:" or "F:" prefix, and
                // it is committed only after the post succeeded.
                payment.TransactionNumber = COMPLETION_PREFIX + reservationId;
                payment.CommitChanges(true);

                // Attaches the loaded sale to the payment for code that reads it after this call.
                payment.ParentOperation = sale;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including from the charge building, is logged and reported as a
                // failed transfer.
                ErrorHandling.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Maps each template Id, formatted with the invariant culture, to its name; an empty
        /// dictionary is returned when the templates could not be fetched.
        /// </summary>
        public override Dictionary<string, string> GetAllAccountingCategories()
        {
            var allCategories = GetAllClockAccountingCategories();

            return allCategories?.ToDictionary(c => c.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), c => c.Name)
                ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns null when the request or the JSON parsing fails.
        /// </summary>
        private static ClockAccountingCategory[] GetAllClockAccountingCategories()
        {
            return ExecuteRequest<ClockAccountingCategory[]>("base_api", "/charge_templates");
        }

        /// <summary>
        /// Returns the stored mapping when an entry exists. Otherwise it returns an empty map and
        /// sets mapConfig to a new CustomConfig with the same category, key, subkey and workstation
        /// as the lookup, which is not stored here.
        /// </summary>
        public override AccountingCategoryItemMap GetAccountingCategoriesMap(out CustomConfig mapConfig)
        {
            mapConfig = GetAccountingCategoriesMapConfig();

            if (mapConfig != null)
            {
                return mapConfig.GetJsonData<AccountingCategoryItemMap>();
            }

            mapConfig = new CustomConfig
            {
                Category = "hotel_link",
                Profile = string.Empty,
                Key = TYPE_NAME,
                SubKey = "AccountingCategoryItemMap",
                WorkstationId = BusinessDomain.CurrentWorkstation.Id,
                Format = "json"
            };

            return new AccountingCategoryItemMap();
        }

        /// <summary>
        /// Returns an empty map when no config entry exists or its JSON yields null.
        /// </summary>
        private static AccountingCategoryItemMap GetAccountingCategoriesMap()
        {
            return GetAccountingCategoriesMapConfig()?.GetJsonData<AccountingCategoryItemMap>() ?? new AccountingCategoryItemMap();
        }

        /// <summary>
        /// The lookup is scoped to the current workstation, and the first matching entry wins.
        /// </summary>
        private static CustomConfig GetAccountingCategoriesMapConfig()
        {
            return CustomConfig.Get("hotel_link", string.Empty, TYPE_NAME, "AccountingCategoryItemMap", null, BusinessDomain.CurrentWorkstation.Id).FirstOrDefault();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each showing its own warning.
        /// </summary>
        public override bool ValidateConfiguration(bool savingSettings)
        {
            var url = string.IsNullOrWhiteSpace(HotelLinkConfig.Addin.Server) ? null : Regex.Match(HotelLinkConfig.Addin.Server, @"^(?<url>https:\/\/[^\/]+\/base_api\/\d+\/\d+)");

            if (url?.Success != true)
            {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "Please enter a valid Clock PMS+ Base API address!".Translate());
                return false;
            }

            // Save the cleaned-up URL
            HotelLinkConfig.Addin.Server = url.Groups["url"].Value;

            if (string.IsNullOrWhiteSpace(HotelLinkConfig.Addin.AccessKey))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "Please enter a valid API user!".Translate());
                return false;
            }

            if (string.IsNullOrWhiteSpace(HotelLinkConfig.Addin.AccessSecret))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "Please enter a valid API password!".Translate());
                return false;
            }

            // The mapping needs a default category only when settings are being saved.
            if (savingSettings && string.IsNullOrWhiteSpace(GetAccountingCategoriesMap().DefaultAccountingCategory))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "Please configure the item group to charge template mapping!".Translate());
                return false;
            }

            // A live request for the charge templates, so a wrong address or wrong credentials
            // fail here.
            if (GetAllClockAccountingCategories() == null) {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "The hotel system configuration could not be read!".Translate());
                return false;
            }

            // The default currency's name is sent as the currency of every charge.
            if (string.IsNullOrWhiteSpace(Currency.Default.Name)) {
                HotelLinkUIController.Controller.ShowWarningMessage(() => string.Format("The default currency in {0} does not have a name!".Translate(), DataHelper.ProductName));
                return false;
            }

            return true;
        }

        static T ExecuteRequest<T>(string api, string endpoint)
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            try
            {
                var addin = HotelLinkConfig.Addin;

                var webRequest = (HttpWebRequest)WebRequest.Create($"{addin.Server.Replace("base_api", api)}{endpoint}");
                webRequest.Credentials = new NetworkCredential(addin.AccessKey, addin.AccessSecret);

                using (var response = webRequest.GetResponse())
                using (var dataStream = response.GetResponseStream())
                using (var reader = new StreamReader(dataStream))
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return default(T);
            }
        }

        /// <summary>
        /// Serializes the dictionary as UTF-8 JSON and posts it with the same URL building and
        /// credentials as ExecuteRequest. Success means no exception was thrown, and the response
        /// body is read and discarded.
        /// </summary>
        static bool ExecutePostRequest(string api, string endpoint, Dictionary<string, object> request)
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            try
            {
                var addin = HotelLinkConfig.Addin;

                var webRequest = (HttpWebRequest)WebRequest.Create($"{addin.Server.Replace("base_api", api)}{endpoint}");
                webRequest.Credentials = new NetworkCredential(addin.AccessKey, addin.AccessSecret);

                webRequest.Accept = "application/json";
                webRequest.ContentType = "application/json";
                webRequest.Method = "POST";

                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));

                using (var stream = webRequest.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();
                }

                using (var response = webRequest.GetResponse())
                using (var dataStream = response.GetResponseStream())
                using (var reader = dataStream == null ? null : new StreamReader(dataStream))
                {
                    // Reads the body to the end without using it.
                    reader?.ReadToEnd();
                }

                return true;
            }
            catch (WebException whe)
            {
                {
                    ErrorHandling.LogException(whe);

                    Alert alert = null;

                    // For an HTTP error the response body is parsed as a ClockError, and its Error
                    // text, when present, is shown to the user.
                    using (var dataStream = whe.Response?.GetResponseStream())
                    using (var reader = dataStream == null ? null : new StreamReader(dataStream))
                    {
                        alert = reader == null ? null : JsonConvert.DeserializeObject<Alert>(reader.ReadToEnd());
                    }

                    if (alert?.Error != null)
                    {
                        HotelLinkUIController.Controller.ShowWarningMessage(() => "Error from the hotel system:".Translate() + "\n" + alert.Error);
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Other exceptions are only logged, and the user gets no message from here.
                ErrorHandling.LogException(ex);
                return false;
            }
        }
    }
}
