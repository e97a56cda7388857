/*
 * Wraps a waybill web service: each call builds a `WayBills` client from configuration, passes the
 * stored service user and password, and turns the returned `XmlNode` trees into
 * `RsGeWaybillDescription` objects or key/value lists. Reading goes through
 * `ConvertNodeToTrueWayBill`, which hands each item to `ConvertNodeToTrueWayBillDetail`. That
 * method resolves unit codes through the lazily loaded `Units` list, so the first item with a unit
 * code costs one extra service call. Sending goes the other way through
 * `ConvertTrueWaybillToNode`, and a nonzero `STATUS` reply is looked up in the service's error
 * list. The seller and user ids come from the constructor or the properties, are overwritten by
 * `CheckUserAndPassword`, and the user id is written into outgoing waybills as `SELLER_UN_ID`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Warehouse.Data;
using WarehouseBusiness.Models;
#pragma warning disable CS0618 
#pragma warning disable CS0169
#pragma warning disable CS0414
#pragma warning disable CS1591 
#pragma warning disable CS1998
#pragma warning disable XS0006
#pragma warning disable XS1030
#pragma warning disable XS0272
#pragma warning disable XS0071
#pragma warning disable XS2058
#pragma warning disable XS0029
#pragma warning disable XS0039
#pragma warning disable CS0067
#pragma warning disable XS1954

namespace Warehouse.Sync.Common.RsGe
{
    public partial class RsGeConnector
    {
        private readonly string _serviceUser;
        private readonly string _servicePassword;
        /// <summary>
        /// Not readonly because `CheckUserAndPassword` writes both ids back through `out`
        /// arguments.
        /// </summary>
        private int _sellerId;
        private int _userId;
        /// <summary>
        /// Unit code-to-name cache, null until `Units` is first read and never refreshed
        /// afterwards.
        /// </summary>
        private List<KeyValuePair<string, string>> _units;

        public RsGeConnector(string serviceUser, string servicePassword, int sellerId, int userId)
        {
            _serviceUser = serviceUser;
            _servicePassword = servicePassword;
            _sellerId = sellerId;
            _userId = userId;
        }

        public int SellerId
        {
            get
            {
                return _sellerId;
            }
            set
            {
                _sellerId = value;
            }
        }
        public int UserId
        {
            get
            {
                return _userId;
            }
            set
            {
                _userId = value;
            }
        }

        /// <summary>
        /// The first read calls `GetWaybillUnits`; an empty result is still a non-null list, so it
        /// is cached and not fetched again for this connector's lifetime.
        /// </summary>
        List<KeyValuePair<string, string>> Units { get { return _units ?? (_units = GetWaybillUnits()); } }

        /// <summary>
        /// Activation, delivery and total filters are always sent as null, and the remaining text
        /// filters as empty strings. Only the created, begin, car and driver filters come from the
        /// caller.
        /// </summary>
        public RsGeWaybillDescription[] GetAllReceivedWaybills(DateTime? createdFrom, DateTime? createdTo, DateTime? beginDateFrom, DateTime? beginDateTo, string carNumber,
            string driverTin, string types)
        {
            DateTime? activateDateFrom = null, activateDateTo = null, deliveryDateFrom = null, deliveryDateTo = null;
            decimal? total = null;
            // Clamps the creation window before the query. For example, if both bounds are null,
            // the query covers the end of today back to 00:00:01 thirty days earlier.
            CalculateMaxDateRange(ref createdFrom, ref createdTo);
            var node = GetService().get_buyer_waybills(_serviceUser, _servicePassword, types, string.Empty, string.Empty, carNumber, beginDateFrom, beginDateTo, createdFrom, createdTo, driverTin, activateDateFrom, activateDateTo, total, string.Empty, deliveryDateFrom, deliveryDateTo, string.Empty, string.Empty);
            // Any other root name, such as an error reply, yields an empty array rather than an
            // exception. Child nodes are converted without checking that each is a `Waybill`.
            if (node.Name == "ArrayOfWaybill")
            {
                return node.ChildNodes.Cast<XmlNode>().Select(ConvertNodeToTrueWayBill).ToArray();
            }
            return new RsGeWaybillDescription[0];
        }

        /// <summary>
        /// Same flow and defaults as `GetAllReceivedWaybills`, but it queries `get_waybills`
        /// instead of `get_buyer_waybills`.
        /// </summary>
        public RsGeWaybillDescription[] GetAllSentWaybills(DateTime? createdFrom, DateTime? createdTo, DateTime? beginDateFrom, DateTime? beginDateTo, string carNumber,
                        string driverTin, string types)
        {
            DateTime? activateDateFrom = null, activateDateTo = null, deliveryDateFrom = null, deliveryDateTo = null;
            decimal? total = null;
            CalculateMaxDateRange(ref createdFrom, ref createdTo);
            var node = GetService().get_waybills(_serviceUser, _servicePassword, types, string.Empty, string.Empty, carNumber, beginDateFrom, beginDateTo, createdFrom, createdTo, driverTin, activateDateFrom, activateDateTo, total, string.Empty, deliveryDateFrom, deliveryDateTo, string.Empty, string.Empty);
            if (node.Name == "ArrayOfWaybill")
            {
                return node.ChildNodes.Cast<XmlNode>().Select(ConvertNodeToTrueWayBill).ToArray();
            }
            return new RsGeWaybillDescription[0];
        }
        public RsGeWaybillDescription GetWaybillById(int waybillId)
        {
            var node = GetService().get_waybill(_serviceUser, _servicePassword, waybillId);
            if (node.Name == "Waybill")
            {
                return ConvertNodeToTrueWayBill(node);
            }

            // Callers get a default-constructed description, not null, when the reply is not a
            // `Waybill` node, so they must test its contents to detect "not found".
            return new RsGeWaybillDescription();
        }
        public RsGeWaybillDescription GetWaybillByNumber(string waybillNumber)
        {
            var node = GetService().get_waybill_by_number(_serviceUser, _servicePassword, waybillNumber);
            if (node.Name == "Waybill")
            {
                return ConvertNodeToTrueWayBill(node);
            }

            return new RsGeWaybillDescription();
        }
        /// <summary>
        /// Returns ID/name pairs. Rows missing either value are dropped by `ParseNodesIntotList`.
        /// </summary>
        public List<KeyValuePair<string, string>> GetWaybillTypes()
        {
            var node = GetService().get_waybill_types(_serviceUser, _servicePassword);
            return ParseNodesIntotList(node, "waybill_list", "waybill", "ID", "name");
        }

        public List<KeyValuePair<string, string>> GetTransportTypes()
        {
            var node = GetService().get_trans_types(_serviceUser, _servicePassword);
            return ParseNodesIntotList(node, "transportation_list", "transportation", "ID", "name");
        }

        /// <summary>
        /// Feeds the `Units` cache and uses the same ID/name parsing as the other lookup lists.
        /// </summary>
        List<KeyValuePair<string, string>> GetWaybillUnits()
        {
            var node = GetService().get_waybill_units(_serviceUser, _servicePassword);
            return ParseNodesIntotList(node, "unit_list", "unit", "ID", "name");
        }

        /// <summary>
        /// Returns true only when the reply's `STATUS` element is exactly "0". `error` is non-null
        /// only when a failing status code is found in the service's error list.
        /// </summary>
        public bool SendWaybill(RsGeWaybillDescription waybill, out string error)
        {
            // One client instance is reused for both the save call and the possible error-code
            // lookup.
            var service = GetService();
            var result = service.save_waybill(_serviceUser, _servicePassword, ConvertTrueWaybillToNode(waybill));
            error = null;
            var xx = result.GetXElement();
            var sav = xx?.Element("STATUS");
            // A reply with no `STATUS` element is treated as failure with no error text.
            if (sav == null)
            {
                return false;
            }
            var rowResult = sav.Value;
            if (rowResult == "0")
            {
                return true;
            }

            // A second round trip happens only on failure. It fetches the full error list and
            // matches the status text against its IDs as strings, taking the first match and its
            // English description.
            var error_nodes = service.get_error_codes(_serviceUser, _servicePassword);
            var errors = ParseNodesIntotList(error_nodes, "error_list", "error", "ID", "error_en");
            var errorIndex = errors.FindIndex(c => c.Key == rowResult);
            if (errorIndex < 0)
            {
                return false;
            }
            error = errors[errorIndex].Value;
            return false;
        }

        public bool CheckUserAndPassword()
        {
            // Because these are `out` arguments, the seller and user ids are overwritten whenever
            // the call returns normally, even if it reports invalid credentials.
            return GetService().chek_service_user(_serviceUser, _servicePassword, out _userId, out _sellerId);
        }
        public string GetNameFromUic(string uic)
        {
            return GetService().get_name_from_tin(_serviceUser, _servicePassword, uic);
        }

        /// <summary>
        /// Static and sends no credentials; it only needs the configured service URL.
        /// </summary>
        public static string GetMyIP()
        {
            return GetService().what_is_my_ip();
        }
        #region Converters 

        /// <summary>
        /// Element names are compared upper-cased, so matching ignores case, and unknown elements
        /// are skipped. Each element is parsed inside its own try block. A bad date or number
        /// leaves only that property at its default while the remaining elements still populate.
        /// </summary>
        RsGeWaybillDescription ConvertNodeToTrueWayBill(XmlNode node)
        {
            var nd = new RsGeWaybillDescription();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                try
                {
                    switch (childNode.Name.ToUpperInvariant())
                    {
                        case ("ID"):
                            {
                                nd.Id = Convert.ToInt32(childNode.InnerText);
                                break;
                            }
                        case ("WAYBILL_ID"):
                            {
                                nd.Number = childNode.InnerText;
                                break;
                            }
                        case ("W_TYPE"):
                            {
                                nd.Type = childNode.InnerText;
                                break;
                            }
                        case ("CREATE_DATE"):
                            {
                                // Dates and numbers are parsed with the invariant culture, so the
                                // result does not depend on the machine's regional settings.
                                nd.CreatedAt = Convert.ToDateTime(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                            case ("ACTIV_DATE"):
                            {
                                nd.ActivatedAt = Convert.ToDateTime(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("BEGIN_DATE"):
                            {
                                nd.BeganAt = Convert.ToDateTime(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("DELIVERY_DATE"):
                            {
                                nd.DeliveredAt = Convert.ToDateTime(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("CLOSE_DATE"):
                            {
                                nd.ClosedAt = Convert.ToDateTime(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("B_C_NAME"):
                            {
                                nd.BuyerName = childNode.InnerText;
                                break;
                            }
                        case ("BUYER_TIN"):
                            {
                                nd.BuyerTin = childNode.InnerText;
                                break;
                            }
                        case ("S_C_NAME"):
                            {
                                nd.SellerName = childNode.InnerText;
                                break;
                            }
                        case ("B_C_S_USER_ID"):
                            {
                                // The `B_C_S_USER_ID` element is stored in `SellerTin`; code
                                // reading `SellerTin` gets this element's text.
                                nd.SellerTin = childNode.InnerText;
                                break;
                            }

                        case ("DRIVER_NAME"):
                            {
                                nd.DriverName = childNode.InnerText;
                                break;
                            }
                        case ("DRIVER_TIN"):
                            {
                                nd.DriverTin = childNode.InnerText;
                                break;
                            }
                        case ("CAR_NUMBER"):
                            {
                                nd.DriverCarNumber = childNode.InnerText;
                                break;
                            }
                        case ("START_ADDRESS"):
                            {
                                nd.StartAddress = childNode.InnerText;
                                break;
                            }
                        case ("END_ADDRESS"):
                            {
                                nd.EndAddress = childNode.InnerText;
                                break;
                            }
                        case ("FULL_AMOUNT"):
                            {
                                nd.Total = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("WAYBILL_PARENT_ID"):
                            {
                                nd.ParentId = childNode.InnerText;
                                break;
                            }
                        case ("SELLER_UN_ID"):
                            {
                                nd.ServiceUserId = Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("CONFIRMATION_STATUS"):
                            {
                                nd.ConfirmationStatus = Convert.ToInt32(childNode.InnerText, CultureInfo.InvariantCulture);
                                break;
                            }
                        case ("STATUS"):
                            {
                                nd.Status = childNode.InnerText;
                                break;
                            }
                        case ("WAYBILL_ITEMS"):
                            {
                                // Non-item children come back null and are filtered out. An
                                // exception thrown while converting any item escapes to the catch
                                // below, so `Details` then stays unset for the whole waybill.
                                nd.Details = childNode.ChildNodes.Cast<XmlNode>().Select(ConvertNodeToTrueWayBillDetail).Where(c => c != null).ToArray();
                                break;
                            }
                    }
                }
                catch (System.Exception)
                {
                }
            }
            return nd;
        }
        /// <summary>
        /// Returns null for anything that is not a `WAYBILL_ITEM`, which the caller filters out.
        /// Unlike the waybill converter there is no per-element try block, so a malformed quantity,
        /// price or amount throws out of this method.
        /// </summary>
        RsGeWaybillDetailDescription ConvertNodeToTrueWayBillDetail(XmlNode node)
        {
            if (node.Name != "WAYBILL_ITEM")
            {
                return null;
            }
            var detail = new RsGeWaybillDetailDescription();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name.ToUpperInvariant())
                {
                    case ("W_NAME"):
                        {
                            detail.ItemName = childNode.InnerText;
                            break;
                        }

                    // When the code is "99" the lookup is skipped and the unit text comes only
                    // from `W_UNIT_TXT`. Otherwise the code is resolved through `Units`, and an
                    // unknown code leaves `ItemUnit` unchanged. If both elements set a value, the
                    // one appearing later in the item wins.
                    case ("W_UNIT"):
                        {
                            if (childNode.InnerText != "99")
                            {
                                // The first evaluation of `Units` here triggers the
                                // `get_waybill_units` service call.
                                var unitIndex = Units.IndexOf(c => c.Key == childNode.InnerText);
                                if (unitIndex < 0)
                                {
                                    break;
                                }
                                detail.ItemUnit = Units[unitIndex].Value;
                            }
                            break;
                        }
                    case ("W_UNIT_TXT"):
                        {
                            detail.ItemUnit = childNode.InnerText;
                            break;
                        }

                    case ("BAR_CODE"):
                        {
                            detail.ItemBarcode = childNode.InnerText;
                            break;
                        }

                    case ("QUANTITY"):
                        {
                            detail.Quantity = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        }
                    case ("PRICE"):
                        {
                            detail.Price = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        }
                    case ("AMOUNT"):
                        {
                            detail.Total = Convert.ToDecimal(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        }
                    case ("VAT_TYPE"):
                        {
                            detail.RsGeVatType = childNode.InnerText;
                            break;
                        }
                }
            }
            return detail;
        }

        /// <summary>
        /// Writes the record with `ID` "0" and each item with `ID` and `A_ID` "0". Items always
        /// carry `W_UNIT` "99" plus the text unit, the same pairing the reader treats as "use
        /// `W_UNIT_TXT`". `Details` must be non-null, because `Select` throws on a null source. The
        /// two confirmation flags become "true" or "0" depending on `IsUin` for the buyer and
        /// driver TINs. `BEGIN_DATE` falls back to today in yyyy-MM-dd form. `SELLER_UN_ID` takes
        /// the current `UserId`, so `CheckUserAndPassword` or the property must have set it first.
        /// Decimal values are written by `XElement` in invariant XML format.
        /// </summary>
        XmlNode ConvertTrueWaybillToNode(RsGeWaybillDescription description)
        {
            return new XElement("Waybill",
                        new XElement("WAYBILL_ITEMS", description.Details.Select(c => new XElement("WAYBILL_ITEM",
                            new XElement("ID", "0"),
                            new XElement("W_NAME", c.ItemName),
                            new XElement("W_UNIT", "99"),
                            new XElement("W_UNIT_TXT", c.ItemUnit),
                            new XElement("QUANTITY", c.Quantity),
                            new XElement("PRICE", c.Price),
                            new XElement("STATUS", "true"),
                            new XElement("AMOUNT", c.Total),
                            new XElement("BAR_CODE", c.ItemBarcode),
                            new XElement("A_ID", "0"),
                            new XElement("VAT_TYPE", c.RsGeVatType))
                            )
                        ),
                        new XElement("ID", "0"),
                        new XElement("W_TYPE", description.Type),
                        new XElement("BUYER_TIN", description.BuyerTin),
                        new XElement("IS_CONFIRMED", IsUin(description.BuyerTin) ? "true" : "0"),
                        new XElement("B_C_NAME", description.BuyerName),
                        new XElement("START_ADDRESS", description.StartAddress),
                        new XElement("END_ADDRESS", description.EndAddress),
                        new XElement("DRIVER_TIN", description.DriverTin),
                        new XElement("IS_DRIVER_CONFIRMED", IsUin(description.DriverTin) ? "true" : "0"),
                        new XElement("DRIVER_NAME", description.DriverName),
                        new XElement("TRANSPORTATION_TYPE", "0"),
                        new XElement("TRANSPORTATION_COST"),
                        new XElement("LOADING_TYPE"),
                        new XElement("DELIVERY_DATE"),
                        new XElement("STATUS", description.Status),
                        new XElement("SELLER_UN_ID", UserId),
                        new XElement("WAYBILL_PARENT_ID", description.ParentId),
                        new XElement("FULL_AMOUNT", description.Total),
                        new XElement("CAR_NUMBER", description.DriverCarNumber),
                        new XElement("WAYBILL_ID", description.Number),
                        new XElement("BEGIN_DATE", (description.BeganAt ?? DateTime.Today).ToString("yyyy-MM-dd")),
                        new XElement("CAR_TIME_OVERRIDE", "false"),
                        new XElement("DELIVERY_TYPE", description.DeliveryType),
                        new XElement("DRIVER_TYPE", "1"),
                        new XElement("COMMENT", description.Note)
                        ).GetXmlNode();
        }

        /// <summary>
        /// Returns an empty list when the root name differs from `collectionName`. Rows with
        /// another element name, or with a blank key or name, are skipped. If a row repeats a child
        /// element, the last occurrence wins. Duplicate keys are all kept, and lookups with
        /// `FindIndex` or `IndexOf` then see the first one.
        /// </summary>
        static List<KeyValuePair<string, string>> ParseNodesIntotList(XmlNode nodes, string collectionName, string rowName, string dataName, string descriptionName)
        {
            var result = new List<KeyValuePair<string, string>>();
            if (nodes.Name == collectionName)
            {
                foreach (XmlNode node in nodes.ChildNodes)
                {
                    if (node.Name != rowName)
                    {
                        continue;
                    }
                    string typeValue = null;
                    string typeName = null;
                    foreach (XmlNode cNode in node.ChildNodes)
                    {
                        if (cNode.Name == dataName)
                        {
                            typeValue = cNode.InnerText;
                        }
                        else if (cNode.Name == descriptionName)
                        {
                            typeName = cNode.InnerText;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(typeValue) && !string.IsNullOrWhiteSpace(typeName))
                    {
                        result.Add(new KeyValuePair<string, string>(typeValue, typeName));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Ensures the range has an end and spans at most 31 days. A missing end becomes 23:59:59
        /// today.
        /// </summary>
        static void CalculateMaxDateRange(ref DateTime? from, ref DateTime? to)
        {
            if (!to.HasValue)
            {
                to = DateTime.Today.AddDays(1).AddSeconds(-1);
            }
            // A missing start, or a span over 31 days, moves the start to 31 days before the end
            // plus 2 seconds. For example, an end of 23:59:59 gives a start of 00:00:01 thirty
            // days earlier. A span of exactly 31 days is kept, and a start later than the end
            // gives a negative span and is also left alone.
            if (!from.HasValue || (to.Value - from.Value).TotalDays > 31)
            {
                from = to.Value.AddDays(-31).AddSeconds(2);
            }
        }
        #endregion

        /// <summary>
        /// A new client is built on every call, and the URL is read from configuration each time,
        /// so a configuration change takes effect on the next call. The timeout of 60 * 1000 is in
        /// milliseconds, i.e. 60 seconds.
        /// </summary>
        static WayBills GetService()
        {
            return new WayBills
            {
                Url = RsGeConfiguration.Addin.RsGeServiceUrl,
                Timeout = 60 * 1000
            };
        }
    }
}
