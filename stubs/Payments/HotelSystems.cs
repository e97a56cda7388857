// Stand-in hotel systems: plain servers on 127.0.0.1 that answer the hotel links of 005_LanviTia
// (AdvancedOperations/HotelLink) from the reservations of Store.cs and keep the charges posted.
//   HTTP (--mews PORT or --clock PORT; one listener serves both):
//     Mews connector API, POST JSON (any non-empty AccessToken is taken):
//       /api/connector/v1/customers/search       {"Name":...} optional -> {"Customers":[{Id, FirstName,
//           LastName, RoomNumber, Customer:{Classifications}, Reservation:{Id, Number}}]}; a cashlist
//           reservation has the classification "Cashlist"
//       /api/connector/v1/orders/add             {CustomerId, Items:[{UnitCount, UnitCost:{Amount}}]}
//           -> {"OrderId":...}, the sum kept as a charge; an unknown customer gets 400
//       /api/connector/v1/outletBills/add        -> {} (logged)
//       /api/connector/v1/services/getAll, outlets/getAll, accountingCategories/getAll -> one active
//           entry each; /api/connector/v1/configuration/get -> the currencies (BGN EUR USD GBP RUB GEL
//           TZS, plus --currency CODE)
//     Clock PMS+ (Server setting http://127.0.0.1:PORT/base_api/1/1; pms_api is the same path):
//       GET  pms_api/../bookings/find_in_hotel?room_name=|main_guest_free_text_search=|identity_tag=
//            -> [{id, number, accept_charges, guest_first_name, guest_last_name, room_number}]
//       GET  pms_api/../bookings/{id}/folios/default, base_api/../folios/{id} -> {id, currency}
//            (folio id = 1000 + booking id)
//       POST base_api/../folios/{id}/charges/bulk {"charges":[{qty, price}]} -> 201, kept as a charge
//       GET  base_api/../charge_templates -> one template; companies and events chargeable_folios -> []
//     Any system: GET /charges -> every reservation with the charges posted so far (JSON).
//   Protel (--protel PORT), HTTP written by hand as the link does: POST /FindReservationByRoom,
//     /FindReservationByName, /FindReservationByKey (the key as hex of its ASCII) with <Body> ->
//     <Body><Reservation><ResNo/><Room/><FirstName/><LastName/><Blocked/></Reservation>...</Body>;
//     "POST CloseInvoice" -> "Success: 0" (the Payment items with a known ResNo are kept as charges;
//     an unknown ResNo gets "Success: 1").
//   Fidelio/Opera (--fidelio PORT): frames SOH TERMINAL9 SYSTEM16 STX FS NN ' ' MESSAGE ETX CHECK4 EOT,
//     CHECK4 the byte sum of TERMINAL9 through ETX mod 65536 in uppercase hex (a frame whose CHECK4 is
//     wrong is logged as a checksum mismatch and not answered);
//     a ping (SOH ... STX ETX EOT) is answered with a ping; IFC_CHG_PST FS term FS 302 (a search) ->
//     IFC_GST_SEL FS term FS IFC_CHG_PST FS 302 (FS room/guest)*; IFC_CHG_PST FS term FS room/guest FS
//     S1 FS 302 FS total ... (a charge) -> IFC_CHG_PST FS ... FS transaction id, or "Unprocessible
//     request" when no reservation matches; anything else (FO_FI_VERSION, FO_FI_FINAL_TENDER) is
//     answered with its own name.
// HTTPS is not served: point the settings at http:// (Mews: HotelLinkConfig.MewsServerUrl).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace PaymentStandIn
{
	static class HotelHttpServer
	{
		public static readonly List<string> Currencies = new List<string> { "BGN", "EUR", "USD", "GBP", "RUB", "GEL", "TZS" };
		static readonly JavaScriptSerializer json = new JavaScriptSerializer ();
		static readonly string ServiceId = "6b6a3c2e-0000-4000-8000-000000000001";

		public static void Start (int port)
		{
			if (port == 0) {
				var probe = new System.Net.Sockets.TcpListener (IPAddress.Loopback, 0);
				probe.Start ();
				port = ((IPEndPoint) probe.LocalEndpoint).Port;
				probe.Stop ();
			}
			var listener = new HttpListener ();
			listener.Prefixes.Add ($"http://127.0.0.1:{port}/");
			listener.Start ();
			Program.Log ("http", $"listening on http://127.0.0.1:{port}/ (Mews: MewsServerUrl=http://127.0.0.1:{port}; Clock: Server=http://127.0.0.1:{port}/base_api/1/1)");
			new Thread (() => {
				while (true) {
					var context = listener.GetContext ();
					ThreadPool.QueueUserWorkItem (_ => Handle (context));
				}
			}) { IsBackground = true }.Start ();
		}

		static void Handle (HttpListenerContext context)
		{
			var request = context.Request;
			string body;
			using (var reader = new StreamReader (request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd ();
			string path = request.Url.AbsolutePath;
			Program.Log ("http", $"{request.HttpMethod} {request.Url.PathAndQuery} {body}");
			int status = 200;
			object answer;
			try {
				if (path.StartsWith ("/api/connector/v1/", StringComparison.Ordinal))
					answer = Mews (path.Substring ("/api/connector/v1/".Length), body, ref status);
				else if (path.Contains ("/base_api/") || path.Contains ("/pms_api/"))
					answer = Clock (path, request, body, ref status);
				else if (path == "/charges")
					answer = Store.AllReservations ().Select (r => new Dictionary<string, object> {
						{ "Id", r.Id }, { "Number", r.Number }, { "Room", r.Room }, { "FirstName", r.FirstName }, { "LastName", r.LastName },
						{ "Total", r.Charges.Sum (c => c.Amount) },
						{ "Charges", r.Charges.Select (c => new Dictionary<string, object> { { "Id", c.Id }, { "System", c.System }, { "Amount", c.Amount }, { "Description", c.Description } }).ToList () }
					}).ToList ();
				else {
					status = 404;
					answer = new Dictionary<string, object> { { "Message", "unknown path" } };
				}
			} catch (Exception ex) {
				status = 400;
				answer = new Dictionary<string, object> { { "Message", ex.Message } };
			}
			string text = answer as string ?? json.Serialize (answer);
			var bytes = Encoding.UTF8.GetBytes (text);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write (bytes, 0, bytes.Length);
			context.Response.Close ();
			Program.Log ("http", $"-> {status} {text}");
		}

		static object Mews (string endpoint, string body, ref int status)
		{
			var request = string.IsNullOrWhiteSpace (body) ? new Dictionary<string, object> () : json.Deserialize<Dictionary<string, object>> (body);
			// Any non-empty AccessToken passes here, and ClientToken and Client are never read.
			// The Mews Connector API requires a ClientToken and a valid AccessToken on every
			// request and rejects requests without them.
			if (!request.TryGetValue ("AccessToken", out var token) || string.IsNullOrWhiteSpace (token as string)) {
				status = 401;
				return new Dictionary<string, object> { { "Message", "Invalid AccessToken" } };
			}
			switch (endpoint) {
			case "customers/search": {
				string name = request.TryGetValue ("Name", out var n) ? n as string : null;
				var found = Store.FindReservations (r => string.IsNullOrWhiteSpace (name) || r.FullName.IndexOf (name, StringComparison.OrdinalIgnoreCase) >= 0
					|| (r.LastName + " " + r.FirstName).IndexOf (name, StringComparison.OrdinalIgnoreCase) >= 0);
				return new Dictionary<string, object> {
					{ "Customers", found.Select (r => new Dictionary<string, object> {
						{ "Id", r.Id }, { "FirstName", r.FirstName }, { "LastName", r.LastName }, { "RoomNumber", r.Room },
						{ "Customer", new Dictionary<string, object> { { "Classifications", r.Cashlist ? new [] { "Cashlist" } : new string [0] } } },
						{ "Reservation", new Dictionary<string, object> { { "Id", r.StayId }, { "Number", r.Number } } }
					}).ToList () }
				};
			}
			case "orders/add": {
				string customer = Convert.ToString (request.TryGetValue ("CustomerId", out var c) ? c : null, CultureInfo.InvariantCulture);
				decimal total = 0;
				var names = new List<string> ();
				if (request.TryGetValue ("Items", out var items) && items is System.Collections.IEnumerable list)
					foreach (Dictionary<string, object> item in list) {
						decimal count = Convert.ToDecimal (item.TryGetValue ("UnitCount", out var u) ? u : 1, CultureInfo.InvariantCulture);
						decimal amount = item.TryGetValue ("UnitCost", out var cost) && cost is Dictionary<string, object> costs && costs.TryGetValue ("Amount", out var a)
							? Convert.ToDecimal (a, CultureInfo.InvariantCulture) : 0;
						total += count * amount;
						names.Add (item.TryGetValue ("Name", out var nm) ? nm as string : "");
					}
				var charge = Store.PostCharge ("mews", customer ?? "", total, string.Join (", ", names));
				if (charge == null) {
					status = 400;
					return new Dictionary<string, object> { { "Message", "Customer not found" } };
				}
				// The OrderId is a new GUID that is not stored with the charge, so no later call
				// here can find the order by it. In Mews, the id names the order that was created.
				return new Dictionary<string, object> { { "OrderId", Guid.NewGuid ().ToString () } };
			}
			// The outlet bills in the body are not read or kept; the answer is always an empty
			// object. Mews records the bills it is sent.
			case "outletBills/add":
				return new Dictionary<string, object> ();
			case "services/getAll":
				return new Dictionary<string, object> { { "Services", new [] { Entry (ServiceId, "Restaurant") } } };
			case "outlets/getAll":
				return new Dictionary<string, object> { { "Outlets", new [] { Entry ("6b6a3c2e-0000-4000-8000-000000000002", "Bar") } } };
			case "accountingCategories/getAll":
				return new Dictionary<string, object> { { "AccountingCategories", new [] { Entry ("6b6a3c2e-0000-4000-8000-000000000003", "Food and beverage") } } };
			case "configuration/get":
				return new Dictionary<string, object> {
					{ "Enterprise", new Dictionary<string, object> {
						{ "Currencies", Currencies.Select ((code, i) => new Dictionary<string, object> { { "Currency", code }, { "IsDefault", i == 0 }, { "IsEnabled", true } }).ToList () }
					} }
				};
			default:
				status = 404;
				return new Dictionary<string, object> { { "Message", "unknown operation" } };
			}
		}

		static Dictionary<string, object> Entry (string id, string name) =>
			new Dictionary<string, object> { { "Id", id }, { "Name", name }, { "IsActive", true } };

		/// <summary>
		/// No credentials are checked on any Clock path, while the Clock PMS+ API requires
		/// authentication. The two numbers after base_api or pms_api are matched by the pattern but
		/// never read, so any values reach the same reservations.
		/// </summary>
		static object Clock (string path, HttpListenerRequest request, string body, ref int status)
		{
			var m = Regex.Match (path, @"/(base_api|pms_api)/\d+/\d+(?<rest>/.*)$");
			string rest = m.Success ? m.Groups ["rest"].Value : path;
			Match id;
			if (rest == "/bookings/find_in_hotel") {
				string room = request.QueryString ["room_name"], text = request.QueryString ["main_guest_free_text_search"], tag = request.QueryString ["identity_tag"];
				return Store.FindReservations (r => (room != null && r.Room == room)
						|| (text != null && r.FullName.IndexOf (text, StringComparison.OrdinalIgnoreCase) >= 0)
						|| (tag != null && r.Number == tag))
					.Select (r => new Dictionary<string, object> {
						{ "id", long.Parse (r.Number, CultureInfo.InvariantCulture) }, { "number", r.Number }, { "accept_charges", !r.Cashlist },
						{ "guest_first_name", r.FirstName }, { "guest_last_name", r.LastName }, { "room_number", r.Room }
					}).ToList ();
			}
			if (rest.EndsWith ("/chargeable_folios", StringComparison.Ordinal))
				return new object [0];
			if (rest == "/charge_templates")
				return new [] { new Dictionary<string, object> {
					{ "id", 1 }, { "text", "Restaurant" }, { "tax_rate", 0.2 }, { "currency", Currencies [0] }, { "revenue_group", "F&B" },
					{ "revenue_category", "Restaurant" }, { "tax_code", "A" }, { "custom_fields", new Dictionary<string, object> () } } };
			if ((id = Regex.Match (rest, @"^/bookings/(\d+)/folios/default$")).Success || (id = Regex.Match (rest, @"^/folios/(\d+)$")).Success) {
				long n = long.Parse (id.Groups [1].Value, CultureInfo.InvariantCulture);
				string number = (rest.StartsWith ("/folios/", StringComparison.Ordinal) ? n - 1000 : n).ToString (CultureInfo.InvariantCulture);
				var r = Store.FindReservations (x => x.Number == number).FirstOrDefault ();
				if (r == null) {
					status = 404;
					return new Dictionary<string, object> { { "error", "not found" } };
				}
				return new Dictionary<string, object> { { "id", 1000 + long.Parse (r.Number, CultureInfo.InvariantCulture) }, { "currency", Currencies [0] } };
			}
			if ((id = Regex.Match (rest, @"^/folios/(\d+)/charges/bulk$")).Success && request.HttpMethod == "POST") {
				string number = (long.Parse (id.Groups [1].Value, CultureInfo.InvariantCulture) - 1000).ToString (CultureInfo.InvariantCulture);
				var charges = json.Deserialize<Dictionary<string, object>> (body);
				decimal total = 0;
				var texts = new List<string> ();
				if (charges.TryGetValue ("charges", out var list) && list is System.Collections.IEnumerable items)
					foreach (Dictionary<string, object> c in items) {
						total += Convert.ToDecimal (c ["qty"], CultureInfo.InvariantCulture) * Convert.ToDecimal (c ["price"], CultureInfo.InvariantCulture);
						texts.Add (c.TryGetValue ("text", out var t) ? t as string : "");
					}
				if (Store.PostCharge ("clock", number, total, string.Join (", ", texts)) == null) {
					status = 404;
					return new Dictionary<string, object> { { "error", "folio not found" } };
				}
				status = 201;
				return new Dictionary<string, object> ();
			}
			status = 404;
			return new Dictionary<string, object> { { "error", "unknown path" } };
		}
	}

	sealed class ProtelServer
	{
		static readonly Encoding encoding = Encoding.GetEncoding (1251);
		readonly System.Net.Sockets.NetworkStream stream;

		public ProtelServer (System.Net.Sockets.NetworkStream stream) { this.stream = stream; }

		public void Run ()
		{
			// Request line and headers up to an empty line, then Content-Length bytes.
			var head = new List<byte> ();
			while (head.Count < 4 || !(head [head.Count - 4] == 13 && head [head.Count - 3] == 10 && head [head.Count - 2] == 13 && head [head.Count - 1] == 10)) {
				int b = stream.ReadByte ();
				if (b < 0)
					return;
				head.Add ((byte) b);
			}
			string headText = encoding.GetString (head.ToArray ());
			if (Regex.IsMatch (headText, @"Expect:\s*100-continue", RegexOptions.IgnoreCase)) {
				var go = encoding.GetBytes ("HTTP/1.1 100 Continue\r\n\r\n");
				stream.Write (go, 0, go.Length);
			}
			var lengthMatch = Regex.Match (headText, @"Content-Length:\s*(\d+)", RegexOptions.IgnoreCase);
			int length = lengthMatch.Success ? int.Parse (lengthMatch.Groups [1].Value, CultureInfo.InvariantCulture) : 0;
			var body = new byte [length];
			for (int read = 0; read < length;) {
				int n = stream.Read (body, read, length - read);
				if (n <= 0)
					break;
				read += n;
			}
			string bodyText = encoding.GetString (body);
			string requestLine = headText.Split ('\n') [0].Trim ();
			Program.Log ("protel", requestLine + " " + bodyText.Replace ("\r", "").Replace ("\n", ""));
			string target = requestLine.Split (' ').Length > 1 ? requestLine.Split (' ') [1].TrimStart ('/') : "";
			string answer;
			var extra = "";
			try {
				var xml = XElement.Parse (bodyText);
				switch (target) {
				case "FindReservationByRoom":
				case "FindReservationByName":
				case "FindReservationByKey": {
					string room = xml.Element ("Room")?.Value, search = xml.Element ("Search")?.Value, key = xml.Element ("Key")?.Value;
					if (key != null)
						key = Encoding.ASCII.GetString (Enumerable.Range (0, key.Length / 2).Select (i => Convert.ToByte (key.Substring (i * 2, 2), 16)).ToArray ());
					var found = Store.FindReservations (r => (room != null && r.Room == room)
						|| (search != null && r.FullName.IndexOf (search, StringComparison.OrdinalIgnoreCase) >= 0)
						|| (key != null && (r.Number == key || r.Room == key)));
					answer = new XElement ("Body", found.Select (r => new XElement ("Reservation",
						new XElement ("ResNo", r.Number), new XElement ("Room", r.Room), new XElement ("FirstName", r.FirstName),
						new XElement ("LastName", r.LastName), new XElement ("Blocked", r.Cashlist ? "1" : "0")))).ToString ();
					break;
				}
				case "CloseInvoice": {
					bool ok = true;
					foreach (var item in xml.Elements ("Item").Where (i => i.Element ("Type")?.Value == "Payment" && i.Element ("ResNo") != null)) {
						decimal amount = decimal.Parse (item.Element ("TotalAmount")?.Value ?? "0", CultureInfo.InvariantCulture);
						ok &= Store.PostCharge ("protel", item.Element ("ResNo").Value, amount, "invoice " + xml.Element ("Invoice")?.Value) != null;
					}
					extra = "Success: " + (ok ? "0" : "1") + "\r\n";
					answer = "<Body><Success>" + (ok ? "0" : "1") + "</Success></Body>";
					break;
				}
				default:
					answer = "<Body><Error>unknown request</Error></Body>";
					break;
				}
			} catch (Exception ex) {
				answer = "<Body><Error>" + ex.Message + "</Error></Body>";
			}
			var bytes = encoding.GetBytes (answer);
			var response = encoding.GetBytes ("HTTP/1.1 200 OK\r\n" + extra + "Content-Type: text/xml; charset=windows-1251\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n")
				.Concat (bytes).ToArray ();
			stream.Write (response, 0, response.Length);
			stream.Flush ();
			Program.Log ("protel", "-> " + (extra.Length > 0 ? extra.Trim () + " " : "") + answer);
		}
	}

	sealed class FidelioServer
	{
		const char SOH = (char) 1, STX = (char) 2, ETX = (char) 3, EOT = (char) 4, FS = (char) 28;
		static readonly Encoding encoding = Encoding.GetEncoding (1251);
		readonly Link link;
		int frameNumber;

		public FidelioServer (Link link) { this.link = link; }

		public void Run ()
		{
			while (true) {
				byte b = link.ReadByte ();
				if (b != 1)
					continue;
				var frame = new List<byte> { b };
				do frame.Add (link.ReadByte ()); while (frame [frame.Count - 1] != 4);
				link.Received (frame, "frame");
				string text = encoding.GetString (frame.ToArray ());
				int stx = text.IndexOf (STX), etx = text.LastIndexOf (ETX);
				if (stx < 0 || etx < 0 || etx == stx + 1) {
					link.Write (encoding.GetBytes (SOH + "0".PadLeft (9, ' ') + "".PadRight (16) + STX + ETX + EOT), "ping");
					continue;
				}
				string check = text.Substring (etx + 1, text.Length - etx - 2);
				string expected = (frame.Skip (1).Take (etx).Sum (x => (int) x) % 65536).ToString ("X").PadLeft (4, '0');
				if (check != expected) {
					Program.Log ("fidelio", "checksum mismatch: " + check + " sent, " + expected + " expected");
					continue;
				}
				// STX FS NN ' ' MESSAGE ETX
				string message = text.Substring (stx + 1, etx - stx - 1).TrimStart (FS);
				message = message.Length > 3 ? message.Substring (3) : message;
				var fields = message.Split (FS);
				Program.Log ("fidelio", "message " + string.Join (" | ", fields));
				string answer;
				if (fields [0] == "IFC_CHG_PST" && fields.Length >= 3 && fields [2] == "302") {
					string term = fields [1];
					var found = Store.FindReservations (r => r.Room == term || r.FullName.IndexOf (term, StringComparison.OrdinalIgnoreCase) >= 0
						|| r.LastName.Equals (term, StringComparison.OrdinalIgnoreCase));
					answer = "IFC_GST_SEL" + FS + term + FS + "IFC_CHG_PST" + FS + "302" + string.Concat (found.Select (r => FS + r.Room + "/" + r.FullName));
				} else if (fields [0] == "IFC_CHG_PST" && fields.Length >= 6) {
					string id = fields [2];
					var slash = id.IndexOf ('/');
					string room = slash > 0 ? id.Substring (0, slash) : id;
					decimal.TryParse (fields [5].Replace (',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal total);
					var charge = Store.PostCharge ("fidelio", room, total, "room charge " + id);
					answer = charge == null
						? "IFC_CHG_PST" + FS + "Unprocessible request"
						: "IFC_CHG_PST" + FS + id + FS + charge.Id;
				} else
					answer = fields [0];
				string body = "000000099" + "Fidelio".PadRight (16) + STX + FS + (frameNumber++ % 100).ToString ("D2", CultureInfo.InvariantCulture) + " " + answer + ETX;
				int sum = encoding.GetBytes (body).Sum (x => (int) x) % 65536;
				link.Write (encoding.GetBytes (SOH + body + sum.ToString ("X").PadLeft (4, '0') + EOT), "answer");
			}
		}
	}
}
