using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace RsGeServer
{
    /// <summary>
    /// The calls of WayBillService.asmx over an in-memory list of the waybills saved through it. Each reply is the
    /// content of the call's response element: its Result element, and for chek_service_user the out values.
    /// </summary>
    internal class WaybillService
    {
        private static readonly XNamespace service = "http://tempuri.org/";
        private const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

        private readonly List<string[]> configuredUsers;
        private readonly Dictionary<string, int> userIds = new Dictionary<string, int>();
        private readonly List<KeyValuePair<string, XElement>> waybills = new List<KeyValuePair<string, XElement>>();
        private int lastId;

        private static readonly string[][] errors =
            {
                new [] { "-1", "The waybill has no goods." },
                new [] { "-2", "There is no waybill with this id." },
                new [] { "-100", "The service user or password is wrong." }
            };

        public WaybillService(List<string[]> users)
        {
            configuredUsers = users;
        }

        public object Call(string operation, XElement call, IPEndPoint remote)
        {
            if (operation == "what_is_my_ip")
                return Result(operation, remote.Address.ToString());

            string su = Text(call, "su"), sp = Text(call, "sp");
            int userId = CheckUser(su, sp);
            switch (operation)
            {
                case "chek_service_user":
                    return new object[] { Result ( operation, userId > 0 ? "true" : "false" ),
                        new XElement ( service + "userId", Math.Max ( userId, 0 ) ), new XElement ( service + "sellerId", userId > 0 ? 1000 + userId : 0 ) };
                case "save_waybill":
                    return Result(operation, Save(su, userId, call));
                case "get_waybills":
                case "get_buyer_waybills":
                    return Result(operation, new XElement("ArrayOfWaybill", userId > 0 ? List(su, operation == "get_buyer_waybills", call) : null));
                case "get_waybill":
                case "get_waybill_by_number":
                    string key = operation == "get_waybill" ? "ID" : "WAYBILL_ID";
                    string value = Text(call, operation == "get_waybill" ? "waybillId" : "waybillNumber");
                    XElement found = userId > 0 ? waybills.Where(w => w.Key == su || w.Value.Element("BUYER_TIN")?.Value == Tin(su))
                        .Select(w => w.Value).FirstOrDefault(w => w.Element(key)?.Value == value) : null;
                    return Result(operation, found != null ? new XElement(found) : new XElement("RESULT", new XElement("STATUS", "-2")));
                case "get_name_from_tin":
                    string tin = Text(call, "tin");
                    return Result(operation, waybills.Select(w => w.Value).Where(w => w.Element("BUYER_TIN")?.Value == tin)
                        .Select(w => w.Element("B_C_NAME")?.Value).LastOrDefault() ?? string.Empty);
                case "get_waybill_types":
                    return Result(operation, CodeList("waybill_list", "waybill", "name", "1", "Internal transportation", "2", "With transportation",
                        "3", "Without transportation", "4", "Distribution", "5", "Return", "6", "Sub-waybill"));
                case "get_trans_types":
                    return Result(operation, CodeList("transportation_list", "transportation", "name", "1", "By road", "2", "By rail", "3", "By air", "4", "Other"));
                case "get_waybill_units":
                    return Result(operation, CodeList("unit_list", "unit", "name", "1", "pcs", "2", "kg", "3", "l", "99", "other"));
                case "get_error_codes":
                    return Result(operation, CodeList("error_list", "error", "error_en", errors.SelectMany(e => e).ToArray()));
            }

            throw new InvalidDataException("Unknown operation " + operation);
        }

        /// <summary>The id of the service user, or -1 when its password is wrong or it is not one of the configured users.</summary>
        private int CheckUser(string su, string sp)
        {
            if (string.IsNullOrEmpty(su) || configuredUsers.Count > 0 && !configuredUsers.Any(u => u[0] == su && u[1] == sp))
                return -1;

            int id;
            if (!userIds.TryGetValue(su, out id))
                userIds[su] = id = userIds.Count + 1;
            return id;
        }

        private string Tin(string su)
        {
            string[] user = configuredUsers.FirstOrDefault(u => u[0] == su);
            return user != null && user.Length > 2 && user[2].Length > 0 ? user[2] : null;
        }

        /// <summary>
        /// Keeps the waybill the request carries: a new one (ID 0) gets the next id, a number when it has none, and its
        /// creation time; one with the id of a kept waybill of the same user replaces it.
        /// </summary>
        private XElement Save(string su, int userId, XElement call)
        {
            if (userId <= 0)
                return new XElement("RESULT", new XElement("STATUS", "-100"));

            XElement parameter = Child(call, "waybill");
            XElement waybill = parameter?.Elements().FirstOrDefault(e => e.Name.LocalName == "Waybill") ?? parameter;
            waybill = StripNamespaces(waybill);
            if (waybill == null || !waybill.Descendants("WAYBILL_ITEM").Any())
                return new XElement("RESULT", new XElement("STATUS", "-1"));

            int id;
            int.TryParse(waybill.Element("ID")?.Value, out id);
            int index = waybills.FindIndex(w => w.Key == su && w.Value.Element("ID")?.Value == id.ToString(CultureInfo.InvariantCulture));
            if (id > 0 && index < 0)
                return new XElement("RESULT", new XElement("STATUS", "-2"));

            string created = index >= 0 ? waybills[index].Value.Element("CREATE_DATE").Value : DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
            if (id == 0)
                id = ++lastId;
            waybill.SetElementValue("ID", id);
            waybill.SetElementValue("CREATE_DATE", created);
            if (string.IsNullOrEmpty(waybill.Element("WAYBILL_ID")?.Value))
                waybill.SetElementValue("WAYBILL_ID", id.ToString("D10", CultureInfo.InvariantCulture));
            if (waybill.Element("STATUS")?.Value == "1")
                waybill.SetElementValue("ACTIV_DATE", DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
            int itemId = 0;
            foreach (XElement item in waybill.Descendants("WAYBILL_ITEM"))
                item.SetElementValue("ID", id * 1000 + ++itemId);

            var entry = new KeyValuePair<string, XElement>(su, waybill);
            if (index >= 0)
                waybills[index] = entry;
            else
                waybills.Add(entry);

            return new XElement("RESULT", new XElement("STATUS", "0"), new XElement("ID", id), new XElement("WAYBILL_NUMBER", waybill.Element("WAYBILL_ID").Value));
        }

        /// <summary>The user's sent (or, for the buyer list, received) waybills that pass the call's filters.</summary>
        private IEnumerable<XElement> List(string su, bool received, XElement call)
        {
            string tin = Tin(su);
            foreach (XElement waybill in waybills.Where(w => received ? tin != null && w.Value.Element("BUYER_TIN")?.Value == tin : w.Key == su).Select(w => w.Value))
            {
                if (!InList(waybill, "W_TYPE", Text(call, "types")) || !InList(waybill, "STATUS", Text(call, "statuses")) ||
                    !Equal(waybill, "BUYER_TIN", Text(call, "buyerTin")) || !Equal(waybill, "CAR_NUMBER", Text(call, "carNumber")) ||
                    !Equal(waybill, "DRIVER_TIN", Text(call, "driverTin")) || !Equal(waybill, "WAYBILL_ID", Text(call, "waybillNumber")) ||
                    !InRange(waybill, "CREATE_DATE", call, "createdFrom", "createdTo") || !InRange(waybill, "BEGIN_DATE", call, "beginDateFrom", "beginDateTo"))
                    continue;

                yield return new XElement(waybill);
            }
        }

        private static bool InList(XElement waybill, string field, string list)
        {
            return string.IsNullOrEmpty(list) || list.Split(',').Select(v => v.Trim()).Contains(waybill.Element(field)?.Value ?? string.Empty);
        }

        private static bool Equal(XElement waybill, string field, string value)
        {
            return string.IsNullOrEmpty(value) || (waybill.Element(field)?.Value ?? string.Empty) == value;
        }

        private static bool InRange(XElement waybill, string field, XElement call, string from, string to)
        {
            DateTime? start = Date(Text(call, from)), end = Date(Text(call, to));
            DateTime? value = Date(waybill.Element(field)?.Value);
            if (start == null && end == null)
                return true;

            return value != null && (start == null || value >= start) && (end == null || value <= end);
        }

        private static DateTime? Date(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            try
            {
                return XmlConvert.ToDateTime(text, text.Length <= 10 || text.Length == 19 ? XmlDateTimeSerializationMode.Unspecified : XmlDateTimeSerializationMode.Local);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static XElement CodeList(string list, string row, string nameField, params string[] idsAndNames)
        {
            var result = new XElement(list);
            for (int i = 0; i + 1 < idsAndNames.Length; i += 2)
                result.Add(new XElement(row, new XElement("ID", idsAndNames[i]), new XElement(nameField, idsAndNames[i + 1])));
            return result;
        }

        private static XElement Result(string operation, object content)
        {
            return new XElement(service + operation + "Result", content);
        }

        private static XElement Child(XElement call, string name)
        {
            return call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }

        /// <summary>The text of a parameter; null when it is missing or nil.</summary>
        private static string Text(XElement call, string name)
        {
            XElement element = Child(call, name);
            return element == null || element.Attributes().Any(a => a.Name.LocalName == "nil" && a.Value == "true") ? null : element.Value;
        }

        private static XElement StripNamespaces(XElement element)
        {
            return element == null ? null
                : new XElement(element.Name.LocalName, element.Elements().Any() ? (object)element.Elements().Select(StripNamespaces) : element.Value);
        }
    }
}
