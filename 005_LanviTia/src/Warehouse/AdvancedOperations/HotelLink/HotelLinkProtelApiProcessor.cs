/*
 * Connects the till to a Protel hotel server. Reservation searches are XML bodies posted with
 * WebClient to one endpoint per search type, and the Reservation elements in the reply become
 * HotelReservation objects. A sale is posted as a CloseInvoice request that lists revenue and
 * payment items. That request is hand-built as HTTP, encoded with code page 1251, sent over a raw
 * TCP socket and judged by whether the reply contains "Success: 0". Server and port are read from
 * HotelLinkConfig.Addin on each call. After a successful reply, payments posted against a
 * reservation are switched to the completion prefix and committed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Mono.Addins;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Globalization;
using System.Threading;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.HotelLink
{
	/// <summary>
	/// The Mono.Addins extension path registers this class as a payment processor.
	/// </summary>
	[Extension("/Warehouse/Business/PaymentProcessor")]
	internal class HotelLinkProtelApiProcessor : HotelLinkProcessorBase
	{
		public const string TYPE_NAME = "ProtelAPI";

		public override string TypeName
		{
			get { return TYPE_NAME; }
		}

		public override string DisplayTypeName
		{
			get { return "Protel"; }
		}

		public override HotelLinkType HotelLinkType
		{
			get { return HotelLinkType.ProtelApi; }
		}

		public override bool UsesEndpointUrl
		{
			get { return true; }
		}

		public override bool UsesEndpointPort
		{
			get { return true; }
		}

		public override bool CanPrintCashReceipts
		{
			get { return BusinessDomain.WorkflowManager.AllowCashReceiptWithoutSale; }
		}

		public override string XMLInvoicesFolderLabel
		{
			get { return Translator.GetString("XML invoices folder:"); }
		}

		public override string XMLInvoicesFolderChooseTitle
		{
			get { return Translator.GetString("Choose XML Invoices Folder"); }
		}

		public override string SoftwareBaseFolderLabel
		{
			get { return Translator.GetString("Protel folder:"); }
		}

		public override string SoftwareBaseFolderChooseTitle
		{
			get { return Translator.GetString("Choose Protel Installation Folder"); }
		}

		protected override HotelReservationSearchType[] AvailableSearchTypes
		{
			get
			{
				return new[]
				{
					HotelReservationSearchType.Room,
					HotelReservationSearchType.Guest,
					HotelReservationSearchType.Key
				};
			}
		}

		/// <summary>
		/// Room and guest searches send the term as typed. A key search sends the term's ASCII
		/// bytes as hex with no separators, so "AB" becomes "4142".
		/// </summary>
		protected override HotelReservation[] SearchForReservations(string searchTerm, HotelReservationSearchType searchType)
		{
			switch (searchType)
			{
				case HotelReservationSearchType.Room:
					return FindReservations("FindReservationByRoom", new XElement("Body", new XElement("Room", searchTerm)));
				case HotelReservationSearchType.Guest:
					return FindReservations("FindReservationByName", new XElement("Body", new XElement("Search", searchTerm)));
				case HotelReservationSearchType.Key:
					return FindReservations("FindReservationByKey",
						new XElement("Body", new XElement("Key", BitConverter.ToString(Encoding.ASCII.GetBytes(searchTerm)).Replace("-", ""))));
				default:
					throw new ArgumentOutOfRangeException("searchType");
			}
		}

		/// <summary>
		/// Any failure, whether connection, XML parsing or number conversion, is logged and returns
		/// an empty array, so the picker shows no matches instead of an error.
		/// </summary>
		private static HotelReservation[] FindReservations(string endpoint, XElement request)
		{
			try
			{
				using (var client = new WebClient())
				{
					client.Headers["Transaction"] = "1";
					client.Headers["Outlet"] = "1";

					var serverIp = HotelLinkConfig.Addin.Server;
					var port = HotelLinkConfig.Addin.Port;

					var response = client.UploadString(string.Format("http://{0}:{1}/{2}", serverIp, port, endpoint), request.ToString());

					var doc = XDocument.Parse(response);
					var reservations = doc.XPathSelectElements("/Body/Reservation");

					var result = new List<HotelReservation>();

					// Every Reservation element becomes an entry even when its children are
					// missing; missing fields keep their defaults.
					foreach (var r in reservations)
					{
						var hotelReservation = new HotelReservation();
						result.Add(hotelReservation);

						var number = r.XPathSelectElement(".//ResNo");

						if (number != null)
							hotelReservation.Id = number.Value;

						var room = r.XPathSelectElement(".//Room");

						if (room != null)
							hotelReservation.Room = room.Value;

						var blocked = r.XPathSelectElement(".//Blocked");

						// Only a Blocked value of "0" allows room charges; any other value blocks
						// them, and a missing element allows them.
						if (blocked != null)
							hotelReservation.CanAcceptRoomCharge = blocked.Value == "0";
						else
							hotelReservation.CanAcceptRoomCharge = true;

						var firstName = r.XPathSelectElement(".//FirstName");

						if (firstName != null)
							hotelReservation.FirstName = firstName.Value;

						var lastName = r.XPathSelectElement(".//LastName");

						if (lastName != null)
							hotelReservation.LastName = lastName.Value;

						var creditLimit = r.XPathSelectElement(".//CreditLimit");

						if (creditLimit != null)
						{
							// Parsed with the invariant culture, so "150.50" is read as 150.5;
							// only positive limits are stored, and zero or a negative value leaves
							// CreditLimit unset.
							var limit = Convert.ToDouble(creditLimit.Value, CultureInfo.InvariantCulture);

							if (limit > 0)
								hotelReservation.CreditLimit = limit;
						}
					}

					return result.ToArray();
				}
			}
			catch (Exception e)
			{
				e.LogException();
				return new HotelReservation[0];
			}
		}

		/// <summary>
		/// Uses the payment's parent sale, or loads the sale by OperationId for sale and POS
		/// payments; without a sale it returns false. Items are sent one per detail, without
		/// grouping.
		/// </summary>
		protected override bool TransferPaymentToReservationId(Payment payment, string reservationId, string locationId)
		{
			var sale = payment.ParentOperation as Sale;

			if (sale == null)
			{
				if (payment.OperationType == Data.OperationType.Sale || payment.OperationType == Data.OperationType.POS)
				{
					if (payment.OperationId > 0)
						sale = Sale.GetById(payment.OperationId);
				}

				if (sale == null)
					return false;
			}

			return SendSaleToProtel(sale, reservationId, false);
		}

		/// <summary>
		/// A null reservationId posts the sale to the outlet with no reservation; groupItems merges
		/// details that share an item group and VAT group.
		/// </summary>
		private static bool SendSaleToProtel(Sale sale, string reservationId, bool groupItems)
		{
			var serverAddress = HotelLinkConfig.Addin.Server;
			var port = HotelLinkConfig.Addin.Port;

			var request = new XElement("Body",
			  new XElement("Creation", BusinessDomain.Now.ToString("yyyyMMddHHmmss")),
			  new XElement("Outlet", "1"),
			  new XElement("User", sale.UserId),
			  new XElement("Invoice", sale.Id)
			);

			if (!string.IsNullOrWhiteSpace(sale.ChildLocation))
				request.Add(new XElement("Table", sale.ChildLocation));

			if (groupItems)
			{
				// The key joins the item group id and the VAT group id with '_'. For example, two
				// details in item group 3 with VAT group 2 both get key "3_2" and are sent as one
				// item with their summed TotalPlusVAT.
				foreach (var group in sale.Details.GroupBy(
					d => d.ItemGroupId.ToString() + '_' + d.VatGroup.Id))
				{
					request.Add(new XElement("Item",
							new XElement("TotalAmount", group.Sum(d => d.TotalPlusVAT).ToString(CultureInfo.InvariantCulture)),
							new XElement("Type", "Revenue"),
							new XElement("Text", "Restaurant " + ItemsGroup.Cache.GetById(group.First().ItemGroupId).Name),
							new XElement("Productgroup", group.First().ItemGroupId),
							new XElement("TaxClassification", group.First().VatGroup.Id.ToString(CultureInfo.InvariantCulture))));
				}
			}
			else
			{
				foreach (var detail in sale.Details)
				{
					request.Add(new XElement("Item",
						  new XElement("TotalAmount", detail.TotalPlusVAT.ToString(CultureInfo.InvariantCulture)),
						  new XElement("Type", "Revenue"),
						  new XElement("Text", detail.ItemName),
						  new XElement("Productgroup", detail.ItemGroupId),
						  new XElement("TaxClassification", detail.VatGroup.Id.ToString(CultureInfo.InvariantCulture))));
				}
			}

			var completedPayments = new List<Payment>();

			foreach (var payment in sale.Payments)
			{
				// Only saved credit payments are listed; each gets its parent set to this sale.
				if (payment.Id <= 0 || payment.Mode != PaymentMode.Credit)
					continue;

				payment.ParentOperation = sale;

				// A payment without a transaction number, or any payment when there is no
				// reservation, is sent as a payment of its type id. An authorized payment is sent
				// against the reservation. Credit payments with any other transaction number, such
				// as completed ones, are left out of the request.
				if (string.IsNullOrWhiteSpace(payment.TransactionNumber) ||
					reservationId == null)
				{
					request.Add(new XElement("Item",
							new XElement("TotalAmount", payment.Quantity.ToString(CultureInfo.InvariantCulture)),
							new XElement("Type", "Payment"),
							new XElement("Payment", payment.TypeId)));
				}
				else
				{
					if (payment.TransactionNumber.StartsWith(AUTHORIZATION_PREFIX))
					{
						request.Add(new XElement("Item",
							new XElement("TotalAmount", payment.Quantity.ToString(CultureInfo.InvariantCulture)),
							new XElement("Type", "Payment"),
							new XElement("ResNo", reservationId)));

						// Marked completed only after the server confirms the posting.
						completedPayments.Add(payment);
					}
				}
			}

			var requestString = request.ToString();

			// Content-Length is the body's byte count in this encoding, so the body and the header
			// text must be encoded with the same encoding.
			var encoding = Encoding.GetEncoding(1251);
			var length = encoding.GetByteCount(requestString);

			// The Transaction header carries the sale id.
			var rq = string.Format(
				"POST CloseInvoice HTTP/1.1\r\n" +
				"Transaction: {2}\r\n" +
				"Outlet: 1\r\n" +
				"Host: {0}:{1}\r\n" +
				"Content-Length: {3}\r\n" +
				"\r\n" +
				"{4}",
	serverAddress,
	port,
	sale.Id.ToString(CultureInfo.InvariantCulture),
	length,
	requestString);

			var requestData = encoding.GetBytes(rq);

			try
			{
				string response;

				using (var orderSocket = GetSocket())
				{
					orderSocket.Send(requestData);

					var bytesResponse = new byte[10000];
					// Only the bytes returned by this single Receive call, at most 10000, are
					// decoded and checked.
					var count = orderSocket.Receive(bytesResponse, bytesResponse.Length, SocketFlags.Partial);
					response = encoding.GetString(bytesResponse, 0, count);
				}

				// Success means the text "Success: 0" appears anywhere in the reply.
				var result = response.Contains("Success: 0");

				if (result)
				{
					foreach (var completed in completedPayments)
					{
						// The completion prefix makes PaymentCommitted skip these payments later,
						// because it handles only the authorization prefix.
						completed.TransactionNumber = COMPLETION_PREFIX + reservationId;
						completed.CommitChanges(true);
					}
				}

				return result;
			}
			catch (Exception e)
			{
				// DNS, connection and send errors, including the SocketException from GetSocket,
				// are logged and give false.
				e.LogException();
				return false;
			}
		}

		/// <summary>
		/// Uses the address itself if it parses as IP, otherwise every DNS result. Each address
		/// gets up to 5 seconds to connect; the first connected socket is returned, failed sockets
		/// are closed, and it throws if none connects.
		/// </summary>
		private static Socket GetSocket()
		{
			var serverAddress = HotelLinkConfig.Addin.Server;
			var port = HotelLinkConfig.Addin.Port;

			var addresses = IPAddress.TryParse(serverAddress, out IPAddress single) ?
				new[] { single } :
				Dns.GetHostEntry(serverAddress).AddressList;

			var connectEvent = new AutoResetEvent(false);
			Socket result = null;

			foreach (var address in addresses)
			{
				var endpoint = new IPEndPoint(address, port);
				var socket = new Socket(endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

				// The reset makes each wait refer to the current attempt only.
				connectEvent.Reset();
				socket.BeginConnect(endpoint, ar => connectEvent.Set(), null);

				connectEvent.WaitOne(5000, false);

				if (socket.Connected)
				{
					result = socket;
					break;
				}

				socket.Close();
				socket.Dispose();
			}

			if (result == null)
				throw new SocketException();

			return result;
		}

		/// <summary>
		/// Reloads each sale's credit payments and skips any sale that used a hotel payment type.
		/// The others are sent grouped with no reservation. An exception is logged and stops the
		/// sales that remain.
		/// </summary>
		public static void TransferSalesToOutlet(IEnumerable<Sale> sales)
		{
			var hotelPaymentTypeIds = new HashSet<long>(HotelLinkConfig.Addin.PaymentTypeIds);

			try
			{
				foreach (var sale in sales)
				{
					// Clearing first keeps reloaded payments from being added twice.
					sale.Payments.Clear();
					sale.Payments.AddRange(Payment.GetForOperation(sale, PaymentMode.Credit));

					if (sale.Payments.Any(p => hotelPaymentTypeIds.Contains(p.TypeId)))
						continue;

					sale.LoadDetails(false);
					SendSaleToProtel(sale, null, true);
				}
			}
			catch (Exception e)
			{
				e.LogException();
			}
		}
	}
}
