/*
 * Links the hotel-link payment processor to a Mews server through its connector JSON endpoints.
 * Room and guest searches call the customer search endpoint and turn each customer that has a
 * reservation into a HotelReservation. A payment charged to a reservation becomes an order built
 * from the sale's lines. TransferSalesToOutlet sends sales without a hotel-link payment as one
 * batch of outlet bills. Both builders map each line's VAT group to an accounting category through
 * a map stored in CustomConfig per workstation. Every call goes through ExecuteRequest, which adds
 * both tokens, posts JSON and returns default on failure, so callers read null as "no data".
 */
using Mono.Addins;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Net;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.HotelLink
{
    /// <summary>
    /// The Mono.Addins extension attribute registers this class under the payment-processor
    /// extension path, so the add-in host loads it with the other payment processors.
    /// </summary>
    [Extension("/Warehouse/Business/PaymentProcessor")]
    internal class HotelLinkMewsSystemsProcessor : HotelLinkProcessorBase
    {
        #region Constants

        /// <summary>
        /// ExecuteRequest sends this as ClientToken with every request, next to the access token
        /// taken from configuration.
        /// </summary>
        private const string CLIENT_TOKEN = "YOUR_MEWS_CLIENT_TOKEN";
        /// <summary>
        /// GetServerUrl falls back to this address when no Mews server URL is configured.
        /// </summary>
        private const string DEFAULT_SERVER_URL = "https://www.mews.li";

        /// <summary>
        /// Also used as the Key under which the accounting category map is stored and looked up in
        /// CustomConfig.
        /// </summary>
        public const string TYPE_NAME = "MewsSystemsConnectorApi";

        #endregion

        public override string TypeName => TYPE_NAME;
        public override string DisplayTypeName => "Mews Systems";
        public override HotelLinkType HotelLinkType => HotelLinkType.MewsSystemsConnectorApi;

        /// <summary>
        /// These flags and labels choose which settings are offered for this link. The service
        /// setting feeds ServiceId in orders, the outlet setting feeds OutletId in outlet bills,
        /// and the access token setting is AccessSecret.
        /// </summary>
        public override bool UsesServices => true;
        public override string ServicesLabel => "Hotel system service used for sales".Translate();

        public override bool UsesOutlets => true;
        public override string OutletsLabel => "Hotel system outlet used for external sales";

        public override bool UsesItemGroupToAccountingGroupMapping => true;
        public override string ItemGroupToAccountingGroupMappingLabel => "Item group to accounting categories mapping".Translate();

        public override bool UsesCommunicationSecret => true;
        public override string CommunicationSecretLabel => "Access token:";

        #region Reservation Integration

        /// <summary>
        /// Only these two search types are offered; any other type reaching SearchForReservations
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected override HotelReservationSearchType[] AvailableSearchTypes => new[]
        {
            HotelReservationSearchType.Room,
            HotelReservationSearchType.Guest
        };

        protected override HotelReservation[] SearchForReservations(string searchTerm, HotelReservationSearchType searchType)
        {
            switch (searchType)
            {
                case HotelReservationSearchType.Room:
                    return FindByRoom(searchTerm);

                case HotelReservationSearchType.Guest:
                    return FindByName(searchTerm);

                default:
                    throw new ArgumentOutOfRangeException(nameof(searchType), searchType, null);
            }
        }

        /// <summary>
        /// Posts the customer search without any filter and then filters locally. It keeps
        /// customers whose RoomNumber equals the search term exactly, by ordinal string comparison,
        /// and who have a reservation. A failed or unauthenticated request returns an empty array
        /// instead of null.
        /// </summary>
        private static HotelReservation[] FindByRoom(string searchTerm)
        {
            // Find Customer ID
            var customers = ExecuteRequest<MewsCustomersCollection>("/api/connector/v1/customers/search");
            if (customers == null)
            {
                return new HotelReservation[0];
            }

            var reservations = new List<HotelReservation>();
            foreach (var customer in customers.Customers.Where(c => c.RoomNumber == searchTerm && c.Reservation != null))
            {
                var reservation = new HotelReservation();
                reservations.Add(reservation);

                // The customer Id becomes the reservation Id, so TransferPaymentToReservationId
                // later sends it back as CustomerId.
                reservation.Id = customer.Id.ToString();
                reservation.Room = customer.RoomNumber;
                // A customer classified "Cashlist" cannot take room charges; missing
                // classifications count as allowed, so ["Cashlist"] gives false and null gives
                // true.
                reservation.CanAcceptRoomCharge = customer.Customer.Classifications == null || !customer.Customer.Classifications.Contains("Cashlist");
                reservation.FirstName = customer.FirstName;
                reservation.LastName = customer.LastName;
            }

            return reservations.ToArray();
        }

        /// <summary>
        /// Unlike FindByRoom, the term is sent as Name so the server does the filtering; locally
        /// only customers without a reservation are dropped.
        /// </summary>
        private static HotelReservation[] FindByName(string searchTerm)
        {
            var customers = ExecuteRequest<MewsCustomersCollection>(
                "/api/connector/v1/customers/search",
                new Dictionary<string, object>
                {
                    {"Name", searchTerm}
                });
            if (customers == null)
            {
                return new HotelReservation[0];
            }

            var reservations = new List<HotelReservation>();
            foreach (var customer in customers.Customers.Where(c => c.Reservation != null))
            {
                var reservation = new HotelReservation();
                reservations.Add(reservation);

                reservation.Id = customer.Id.ToString();
                reservation.Room = customer.RoomNumber;
                reservation.CanAcceptRoomCharge = customer.Customer.Classifications == null || !customer.Customer.Classifications.Contains("Cashlist");
                reservation.FirstName = customer.FirstName;
                reservation.LastName = customer.LastName;
            }

            return reservations.ToArray();
        }

        /// <summary>
        /// Resolves the sale, builds an order of the sale's lines for the customer and posts it. On
        /// success it stores COMPLETION_PREFIX plus the returned order id as the payment's
        /// TransactionNumber and commits it. It returns false when no sale is found, no OrderId
        /// comes back, or any exception is thrown and logged.
        /// </summary>
        protected override bool TransferPaymentToReservationId(Payment payment, string reservationId, string locationId)
        {
            var sale = payment.ParentOperation as Sale;
            if (sale == null)
            {
                // Outlet payments may not carry the sale as ParentOperation, so it is loaded by
                // OperationId, and only when that id is positive.
                if (payment.OperationType == OperationType.Outlet || payment.OperationType == OperationType.OutletPayment)
                {
                    // Pre-paid outlet payment
                    if (payment.OperationId > 0)
                    {
                        sale = Sale.GetById(payment.OperationId);
                    }
                }

                if (sale == null)
                {
                    return false;
                }
            }

            // The map is read once, so every line of this order is categorized from the same
            // stored settings.
            var categoriesMap = GetAccountingCategoriesMap();

            try
            {
                // Add in one session, do not use outlet
                var orderRequest = new Dictionary<string, object>
                {
                    {"CustomerId", reservationId},
                    {"ServiceId", HotelLinkConfig.Addin.ServiceId},
                    {"ConsumptionUtc", sale.Date},
                    {"Notes", "null"}
                };

                var details = new List<object>();
                foreach (SaleDetail saleDetail in sale.Details)
                {
                    // Whole quantities go out as that many units at the unit price. A fractional
                    // quantity becomes one unit at the line total: 3 × 4.00 gives UnitCount 3 and
                    // Amount 4.00, while 2.5 × 4.00 gives UnitCount 1 and Amount 10.00. Tax
                    // carries VatPercent divided by 100.
                    var detail = new Dictionary<string, object>
                    {
                        {"Name", saleDetail.ItemName},
                        {"UnitCount", saleDetail.Quantity % 1 == 0 ? (int)saleDetail.Quantity : 1},
                        {
                            "UnitCost", new Dictionary<string, object>
                            {
                                {"Amount", saleDetail.Quantity % 1 == 0 ? saleDetail.PriceOutPlusVAT : saleDetail.PriceOutPlusVAT * saleDetail.Quantity},
                                {"Currency", Currency.Default.Name},
                                {"Tax", saleDetail.VatPercent / 100},
                            }
                        }
                    };

                    var category = categoriesMap.GetUsedAccountingCategory(saleDetail.VatGroupCode);
                    // A category containing "|" is split at its first "|" into Code and Name, so
                    // "F01|Food" gives Code "F01" and Name "Food". Any other value is sent whole
                    // as AccountingCategoryId.
                    var separator = category.IndexOf("|");
                    if (separator >= 0)
                    {
                        detail.Add("Category", new Dictionary<string, object>
                        {
                            {"Code", category.Substring(0, separator)},
                            {"Name", category.Substring(separator + 1)}
                        });
                    }
                    else
                    {
                        detail.Add("AccountingCategoryId", category);
                    }

                    details.Add(detail);
                }

                orderRequest.Add("Items", details);

                // The reply is read as a string dictionary; a null reply, which includes any
                // request failure, or a missing OrderId key makes the transfer fail without
                // changing the payment.
                var response = ExecuteRequest<Dictionary<string, string>>("/api/connector/v1/orders/add", orderRequest);
                string orderId;
                if (response == null || !response.TryGetValue("OrderId", out orderId))
                {
                    return false;
                }

                // COMPLETION_PREFIX plus the order id becomes the payment's stored
                // TransactionNumber.
                payment.TransactionNumber = COMPLETION_PREFIX + orderId;
                payment.CommitChanges();
                // Reattaches the resolved sale, so a sale loaded through OperationId stays linked
                // to the payment for the caller.
                payment.ParentOperation = sale;

                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex, null, ErrorSeverity.Warning);
                return false;
            }
        }

        /// <summary>
        /// Builds one outlet bill per sale and sends all bills in a single request. Each bill holds
        /// one Payment item per payment fetched with PaymentMode.Cash, followed by one Revenue item
        /// per sale line. The reply is ignored, and exceptions are logged rather than thrown, so
        /// callers get no result.
        /// </summary>
        public static void TransferSalesToOutlet(IEnumerable<Sale> sales)
        {
            var categoriesMap = GetAccountingCategoriesMap();

            try
            {
                var outletBillsBatch = new List<object>();
                foreach (var sale in sales)
                {
                    var payments = Payment.GetForOperation(sale, PaymentMode.Cash);
                    // A sale with any payment whose type is among the configured hotel-link
                    // payment types is left out of the batch entirely.
                    if (payments.Any(p => HotelLinkConfig.Addin.PaymentTypeIds.Any(id => id == p.TypeId)))
                    {
                        continue;
                    }

                    // Create Outlet Bill
                    var outletBillItems = payments.Select(p => new Dictionary<string, object>
                            {
                                {"Type", "Payment"},
                                {"Name", p.Type.Name},
                                {"UnitCount", 1},
                                {"UnitCost", new Dictionary<string, object>
                                {
                                    {"Amount", p.Quantity},
                                    {"Currency", Currency.Default.Name},
                                    {"Tax", 0d}
                                }},
                                {"ConsumedUtc", p.CreatedAt.ToUniversalTime()}
                            })
                        .Cast<object>()
                        .ToList();

                    // Details are loaded explicitly before iterating, since only the sale header
                    // is guaranteed to be present here.
                    sale.LoadDetails(false);
                    foreach (SaleDetail saleDetail in sale.Details)
                    {
                        // A fractional quantity is sent as one unit costing the whole line total.
                        var item = new Dictionary<string, object>
                        {
                            {"Type", "Revenue"},
                            {"Name", saleDetail.ItemName},
                            {"UnitCount", saleDetail.Quantity % 1 == 0 ? (int)saleDetail.Quantity : 1},
                            {
                                "UnitCost", new Dictionary<string, object>
                                {
                                    {"Amount", saleDetail.Quantity % 1 == 0 ? saleDetail.PriceOutPlusVAT : saleDetail.PriceOutPlusVAT * saleDetail.Quantity},
                                    {"Currency", Currency.Default.Name},
                                    {"Tax", saleDetail.VatPercent / 100},
                                }
                            },
                            {"ConsumedUtc", saleDetail.CreatedAt.ToUniversalTime()}
                        };

                        // Same category rule as in TransferPaymentToReservationId: "Code|Name"
                        // becomes a Category object, anything else becomes AccountingCategoryId.
                        var category = categoriesMap.GetUsedAccountingCategory(saleDetail.VatGroupCode);
                        var separator = category.IndexOf("|");
                        if (separator >= 0)
                        {
                            item.Add("Category", new Dictionary<string, object>
                            {
                                {"Code", category.Substring(0, separator)},
                                {"Name", category.Substring(separator + 1)}
                            });
                        }
                        else
                        {
                            item.Add("AccountingCategoryId", category);
                        }

                        outletBillItems.Add(item);
                    }

                    // Each bill is numbered with the sale Id, closed at the sale date, and posted
                    // to the single configured outlet.
                    var request = new Dictionary<string, object>
                    {
                        {"OutletId", HotelLinkConfig.Addin.OutletId},
                        {"Number", sale.Id},
                        {"ClosedUtc", sale.Date},
                        {"Items", outletBillItems}
                    };

                    outletBillsBatch.Add(request);
                }

                // Skips the request when every sale was excluded or the input was empty.
                if (outletBillsBatch.Count == 0)
                {
                    return;
                }

                var batchRequest = new Dictionary<string, object>
                {
                    {"Bills", outletBillsBatch}
                };
                // The reply is discarded; failures surface only as the warning ExecuteRequest
                // logs.
                ExecuteRequest<Dictionary<string, string>>("/api/connector/v1/outletBills/add", batchRequest);
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex, null, ErrorSeverity.Warning);
            }
        }

        #endregion

        #region Additional settings

        /// <summary>
        /// Lists active services as Id to Name. A null reply or missing list gives an empty
        /// dictionary instead of null.
        /// </summary>
        public override Dictionary<string, string> GetAllServices()
        {
            return ExecuteRequest<MewsServicesCollection>("/api/connector/v1/services/getAll")?.
                Services?.Where(c => c.IsActive).ToDictionary(c => c.Id, c => c.Name) ?? new Dictionary<string, string>();
        }

        public override Dictionary<string, string> GetAllOutlets()
        {
            return ExecuteRequest<MewsOutletsCollection>("/api/connector/v1/outlets/getAll")?.
                Outlets?.Where(c => c.IsActive).ToDictionary(c => c.Id, c => c.Name) ?? new Dictionary<string, string>();
        }

        public override Dictionary<string, string> GetAllAccountingCategories()
        {
            return ExecuteRequest<MewsAccountingCategoriesCollection>("/api/connector/v1/accountingCategories/getAll")?.
                AccountingCategories?.Where(c => c.IsActive).ToDictionary(c => c.Id, c => c.Name) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Returns the stored map together with its config row. When no row exists, it prepares an
        /// unsaved CustomConfig with the same category, profile, key, subkey and workstation that
        /// GetAccountingCategoriesMapConfig searches for. Saving it creates the row later lookups
        /// find, and an empty map is returned meanwhile.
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
                SubKey = nameof(AccountingCategoryItemMap),
                WorkstationId = BusinessDomain.CurrentWorkstation.Id,
                Format = "json"
            };

            return new AccountingCategoryItemMap();
        }

        /// <summary>
        /// Static form for code that needs only the map; with no stored row it yields an empty map,
        /// whose DefaultAccountingCategory ValidateConfiguration treats as unset.
        /// </summary>
        private static AccountingCategoryItemMap GetAccountingCategoriesMap()
        {
            return GetAccountingCategoriesMapConfig()?.GetJsonData<AccountingCategoryItemMap>()
                   ?? new AccountingCategoryItemMap();
        }

        /// <summary>
        /// Only the first matching row for the current workstation is used.
        /// </summary>
        private static CustomConfig GetAccountingCategoriesMapConfig()
        {
            return CustomConfig.Get("hotel_link", string.Empty, TYPE_NAME,
                nameof(AccountingCategoryItemMap), null, BusinessDomain.CurrentWorkstation.Id).FirstOrDefault();
        }

        #endregion

        /// <summary>
        /// Checks run in order and stop at the first failure, showing one warning and returning
        /// false. The first two conditions group as (savingSettings &amp;&amp; id == null) || id
        /// does not parse, so a ServiceId or OutletId that is not a GUID fails even when not
        /// saving. The last two checks call the server.
        /// </summary>
        public override bool ValidateConfiguration(bool savingSettings)
        {
            if (savingSettings && HotelLinkConfig.Addin.ServiceId == null || !Guid.TryParse(HotelLinkConfig.Addin.ServiceId, out _))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(
                    () => "Please configure the hotel system service to use for sales".Translate());
                return false;
            }

            if (savingSettings && HotelLinkConfig.Addin.OutletId == null || !Guid.TryParse(HotelLinkConfig.Addin.OutletId, out _))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "Please configure the hotel system outlet to use for sales");
                return false;
            }

            if (savingSettings && string.IsNullOrWhiteSpace(GetAccountingCategoriesMap().DefaultAccountingCategory))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(() => "Please configure the item group to accounting categories mapping".Translate());
                return false;
            }

            // A null here covers a missing access token, a network or HTTP error, and unreadable
            // JSON, because ExecuteRequest returns default in all of them.
            var configuration = ExecuteRequest<MewsConfigurationWrapper>("/api/connector/v1/configuration/get");
            if (configuration?.Enterprise?.Currencies == null)
            {
                HotelLinkUIController.Controller.ShowWarningMessage(
                    () => "The hotel system configuration could not be read!".Translate());
                return false;
            }

            // Items are priced in Currency.Default.Name, so that exact name must be among the
            // enabled currencies the server reports.
            if (configuration.Enterprise.Currencies.All(c => !c.IsEnabled || c.Name != Currency.Default.Name))
            {
                HotelLinkUIController.Controller.ShowWarningMessage(
                    () => string.Format(
                        "The default currency in {0} is not defined in the hotel system!".Translate(),
                        DataHelper.ProductName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The configured Mews address without a trailing slash; the public server when none is
        /// set.
        /// </summary>
        private static string GetServerUrl()
        {
            var url = HotelLinkConfig.Addin.MewsServerUrl;
            // Surrounding spaces and trailing slashes are removed because every endpoint path
            // begins with "/"; "host/" plus "/api/..." would otherwise produce a double slash.
            return (string.IsNullOrWhiteSpace(url) ? DEFAULT_SERVER_URL : url.Trim()).TrimEnd('/');
        }

        /// <summary>
        /// Serializes the request to JSON, posts it to the server URL plus endpoint, and
        /// deserializes the reply as T. Without an access secret it returns default and makes no
        /// call. Any exception is logged as a warning and also yields default. The caller's
        /// dictionary gets ClientToken and AccessToken written into it.
        /// </summary>
        private static T ExecuteRequest<T>(string endpoint, Dictionary<string, object> request = null)
        {
            if (request == null)
            {
                request = new Dictionary<string, object>();
            }

            var secret = HotelLinkConfig.Addin.AccessSecret;
            if (string.IsNullOrWhiteSpace(secret))
            {
                return default;
            }

            // ServicePointManager settings are process-wide; the |= adds TLS 1.2 while keeping the
            // protocols already enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    request["ClientToken"] = CLIENT_TOKEN;
                    request["AccessToken"] = secret;
                    // WebClient.UploadString posts the body by default, with UTF-8 encoding set
                    // just above.
                    var response = client.UploadString($"{GetServerUrl()}{endpoint}", JsonConvert.SerializeObject(request));
                    return JsonConvert.DeserializeObject<T>(response);
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex, null, ErrorSeverity.Warning);
                return default;
            }
        }
    }
}
