/*
 * Posts point-of-sale sales as room charges to a hotel system over a persistent TCP connection,
 * using control-character frames with a hex checksum. SearchForReservations sends a room number
 * and turns the field-separated reply into reservations. TransferPaymentToReservationId sends back
 * the last search term with per-category totals built from the item-group mapping, stores the
 * returned transaction number on the payment, then sends a 32-column receipt. Both begin with
 * Connect, and all sends share one lock and a frame counter, while a timer pings the host every
 * five minutes after the last framed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware;

namespace Warehouse.AdvancedOperations.HotelLink
{
	/// <summary>
	/// Registers the class at the payment processor extension point so the add-in system can load
	/// it.
	/// </summary>
	[Mono.Addins.Extension("/Warehouse/Business/PaymentProcessor")]
	internal class HotelLinkFidelioOperaM87Processor : HotelLinkProcessorBase
	{
		/// <summary>
		/// SOH opens a frame, STX and ETX enclose the body, EOT closes it, and FS separates fields
		/// inside the body.
		/// </summary>
		private const char SOH = (char) 1;
		private const char STX = (char) 2;
		private const char ETX = (char) 3;
		private const char EOT = (char) 4;
		private const char ACK = (char) 6;
		private const char NACK = (char) 21;
		private const char FS = (char) 28;
		
		/// <summary>
		/// Written into every framed header by SendMessage; zero-padding turns TERMINAL_ID into
		/// 000000099.
		/// </summary>
		private const string TERMINAL_ID = "99";
		private const string SYSTEM_ID = "Fidelio";

		/// <summary>
		/// The socket stays open between calls; each read or write gives up after one second, and
		/// ReceiveMessage retries around those timeouts.
		/// </summary>
		private readonly EthernetDeviceConnector connector;
		private readonly Encoding encoding;
		/// <summary>
		/// Incremented once per framed message and never reset, even on reconnect.
		/// </summary>
		private int frame;

		/// <summary>
		/// TransferPaymentToReservationId sends this value back in the posting header, so a search
		/// must run on the same instance before a transfer.
		/// </summary>
		private string lastSearchTerm;

		public HotelLinkFidelioOperaM87Processor()
		{
			connector = new EthernetDeviceConnector { AutoDisconnect = false, ReadTimeout = 1000, WriteTimeout = 1000 };
			encoding = Encoding.GetEncoding(1251); //Russian - as specified in the messaging interface
			messageSendLock = new object();
		}

		public override string TypeName => "FidelioOperaM87";
		public override string DisplayTypeName => "Fidelio / Opera M87";
		public override HotelLinkType HotelLinkType => HotelLinkType.FidelioOperaM87;
		public override bool UsesItemGroupToAccountingGroupMapping => true;
		public override string ItemGroupToAccountingGroupMappingLabel => "Item group to sales itemizers mapping";
		public override bool UsesEndpointUrl => true;
		public override bool UsesEndpointPort => true;
		public override int DefaultEndpointPort => 5009;
		
		#region SearchForReservations

		/// <summary>
		/// Only room-number searches are offered.
		/// </summary>
		protected override HotelReservationSearchType[] AvailableSearchTypes => new[] { HotelReservationSearchType.Room };

		/// <summary>
		/// Returns null when sending fails and an empty array when the reply does not have the
		/// expected shape.
		/// </summary>
		protected override HotelReservation[] SearchForReservations(string searchTerm, HotelReservationSearchType searchType)
		{
			Connect();
			lastSearchTerm = searchTerm;
			string response;
			try
			{
				response = SendMessage(string.Format("IFC_CHG_PST{0}{1}{2}302", FS, searchTerm, FS));
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return null;
			}

			List<HotelReservation> reservations = new List<HotelReservation>();
			// Group 1 captures every FS-prefixed field after the echoed posting keyword and its
			// numeric field, up to ETX.
			Match match = Regex.Match(response, @"^\x01\d{9}.{16}\x02\x1C\d{2}\sIFC_GST_SEL\x1C.*\x1CIFC_CHG_PST\x1C\d+(\x1C.*)\x03");
			if (match.Success)
			{
				MatchCollection resMatch = Regex.Matches(match.Groups[1].Value, @"\x1C([^\x1C]*)");
				foreach (Match m in resMatch)
				{
					string id = m.Groups[1].Value;
					// The greedy first group splits at the last slash, so "101/Guest" gives Room
					// 101 and FirstName Guest; entries without a slash keep the whole text as the
					// name and leave Room unset.
					Match roomGuest = Regex.Match(id, @"(.+)\/(.+)");
					if (roomGuest.Success)
					{
						reservations.Add(new HotelReservation
										 {
											 Id = id,
											 Room = roomGuest.Groups[1].Value,
											 FirstName = roomGuest.Groups[2].Value.Trim(),
											 CanAcceptRoomCharge = true
										 });
					}
					else
					{
						reservations.Add(new HotelReservation
										 {
											 Id = id,
											 FirstName = id.Trim(),
											 CanAcceptRoomCharge = true
										 });
					}

				}
			}
			return reservations.ToArray();
		}

		#endregion

		#region TransferPaymentToReservationId
		
		/// <summary>
		/// Returns false when no sale is found, when the host rejects the posting, or on any
		/// exception before the receipt step; receipt failures are only logged.
		/// </summary>
		protected override bool TransferPaymentToReservationId(Payment payment, string reservationId, string locationId)
		{
			Connect();

			Sale sale = payment.ParentOperation as Sale;
			if (sale == null)
			{
				// Sometimes the parent operation isn't coming through in the Payment returned by the ws-api so
				// we look up the operation ourselves when we think that this is the case. It could be unnecessary.
				if (payment.OperationType == OperationType.Sales || payment.OperationType == OperationType.AcceptedCredits)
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
			}

			try
			{
				var accountingCategoriesMap = GetAccountingCategoriesMap();
				// Eight slots for the category codes "1" to "8"; a mapped code n adds to slot n-1,
				// so a group mapped to "3" with a 12.50 line adds 12.50 to acCategories[2].
				var acCategories = new double[8];
				foreach (var saleDetail in sale.Details)
				{
					// Lines whose item or group is missing from the cache are skipped, so the
					// category sums can be lower than the sale total.
					var item = Item.Cache.GetById(saleDetail.ItemId);
					if (item == null)
					{
						continue;
					}

					var itemsGroup = ItemsGroup.Cache.GetById(item.GroupId);
					if (itemsGroup == null)
					{
						continue;
					}

					var code = accountingCategoriesMap.GetUsedAccountingCategory(itemsGroup.Code);
					int index;
					try
					{
						index = Convert.ToInt32(code) - 1;
					}
					catch (FormatException)
					{
						// Fall back to the 1st category if we can't match it for some reason.
						index = 0;
					}
					acCategories[index] += saleDetail.TotalPlusVAT;
				}
				var now = BusinessDomain.Now;

				// Guest count comes from the sale property, or 0 when it is absent.
				var numberOfPeople = sale.Properties.FirstOrDefault(p => p.Key == "NumberOfPeople")?.IntValue ?? 0;
				
				// The header repeats the last search term and adds the reservation id and the sale
				// total. The eight category amounts, zeroed tender and category segments, check
				// data, date/time and revenue center follow, all FS-separated.
				string response = SendMessage(
					string.Format(
						"IFC_CHG_PST{0}{1}{2}{3}{4}S1{5}302{6}{7:F2}",
						FS, lastSearchTerm, FS, reservationId, FS, FS, FS, sale.TotalPlusVAT)
								// Data segment 1: Activate an interface which load billing data into the issuing system 
								+ string.Format( //StatusSegementTypesType: Update (8)
									"{0}8{1}{2}",
									FS, FS, string.Join(FS.ToString(), acCategories.Select(i => i.ToString("F2"))))
								+ string.Format( //Tendering (3.2.3 StatusTypeType)
									"{0}1{1}0.00",
									FS, FS)
								+ string.Format( //Sales category and amounts
									"{0}2{1}0.00{2}0.00",
									FS, FS, FS)
								+ string.Format( //Update all other segment entry types
									"{0}8{1}{2:F2}{3}0.00{4}0.00{5}0.00{6}0.00{7}0.00{8}0.00{9}0.00",
									FS, FS, sale.TotalPlusVAT, FS, FS, FS, FS, FS, FS, FS)
								// Data segment 2: Check information.
								+ string.Format(
									"{0}{1}{2}{3}{4}0{5}1{6}{7}",
									FS, sale.Id, FS, sale.LoggedInUserId, FS, FS, FS, numberOfPeople)
								// Data segment 3: Date time group.
								+ string.Format(
									"{0}{1:yyyyMMdd}{2}{3:HH:mm:ss}",
									FS, now, FS, now)
								// Data segment 4: Revenue center.
								+ string.Format(
									"{0}0.00",
									FS));

				// A rejection reply returns false before the payment is modified.
				if (Regex.IsMatch(response, @"\x01\d{9}.{16}\x02\x1C\d{2}\sIFC_CHG_PST\x1C.*Unprocessible request.*\x03"))
				{
					return false;
				}
				// The last numeric field before ETX is taken as the host transaction id; "?" is
				// used when none is found, so the payment still gets a number.
				Match match = Regex.Match(response, @"\x01\d{9}.{16}\x02\x1C\d{2}\sIFC_CHG_PST\x1C.*\x1C(\d+)\x03");
				string transactionId = match.Success ? match.Groups[1].Value : "?";

				// Committed before the receipt is sent, so a receipt failure cannot lose the
				// transaction number.
				payment.TransactionNumber = COMPLETION_PREFIX + transactionId;
				payment.CommitChanges(true);

				try
				{
				var user = User.Cache.GetById(sale.LoggedInUserId);
				// Table label from the child location name, or "1" when the location is missing,
				// for example "Tbl 5/1".
				string table = "Tbl " + (Location.Cache.GetById(sale.ChildLocationId ?? 0)?.Name ?? "1") + "/1";
				string guests = string.Format("Gst {0}", numberOfPeople);
				// The check label is centered in the width the other two leave: "Tbl 5/1" (7) and
				// "Gst 2" (5) leave 20 of the 32 columns.
				string check = Str.AlignCenter(string.Format("Chk {0}", sale.Id), 32 - table.Length - guests.Length, ' ');
				string roomCharge = "     Room charge";
				string total = sale.TotalPlusVAT.ToString("F2");

				// The receipt goes as a separate message, with date, time, 1 and the sale id,
				// followed by 32-column text lines separated by newlines.
				SendMessage(string.Format("FO_FI_FINAL_TENDER{0}{1:yyyyMMdd}{2}{3:HH:mm:ss}{4}1{5}{6}", FS, now, FS, now, FS, FS, sale.Id) +
				            string.Format("{0}{1}\n\n", FS, Str.AlignCenter(BusinessDomain.CurrentWorkstation.Name, 32))
				            + user.Code + " " + user.Name + "\n"
				            + new string('-', 32) + "\n"
				            // This is the top of the SIM printout
				            + table
				            + check
				            + guests + "\n"
				            + Str.AlignCenter(now.ToString("MM/dd/yy HH:mm:ss"), 32) + "\n"
				            + new string('-', 32) + "\n"
				            + string.Join("\n", sale.Details.Select(d => {
					            // A 4-column quantity prefix and an amount suffix such as " 12.50"
					            // (6) leave 32-4-6-3 = 19 columns for the item name, which is
					            // padded or trimmed to fit.
					            string prefix = d.Quantity.ToString().PadLeft(3) + " ";
					            string suffix = " " + d.TotalPlusVAT.ToString("F2");
					            return prefix + Str.PadOrTrimRight(d.ItemName, 32 - prefix.Length - suffix.Length - 3, ' ') + suffix;
				            })) + "\n"
				            + "    " + Str.PadOrTrimRight(transactionId, 19, ' ') + "\n"
				            + "    " + reservationId + "\n"
				            + roomCharge + total.PadLeft(32 - roomCharge.Length - 3) + "\n"
				            // This is the footer
				            + Str.AlignCenter(string.Format("{0} Check Closed", user.Code), 32, '-') + "\n"
				            + Str.AlignCenter(now.ToString("MM/dd/yy HH:mm:ss"), 32, '-') + "\n");
				}
				catch (Exception receiptEx)
				{
					ErrorHandling.LogException(receiptEx);
				}

				// Reattaches the sale so callers see the parent operation even when it was loaded
				// by id.
				payment.ParentOperation = sale;
				return true;
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
				return false;
			}
		}
		#endregion

		#region GetAllAccountingCategories

		/// <summary>
		/// The keys match the eight slots filled during transfer, and each label is the same as its
		/// key.
		/// </summary>
		public override Dictionary<string, string> GetAllAccountingCategories()
		{
			return new Dictionary<string, string>
			{
				{ "1", "1" },
				{ "2", "2" },
				{ "3", "3" },
				{ "4", "4" },
				{ "5", "5" },
				{ "6", "6" },
				{ "7", "7" },
				{ "8", "8" },
			};
		}

		#endregion

		#region GetAccountingCategoriesMap

		/// <summary>
		/// When no stored map exists, returns an empty map with an unsaved config. That config uses
		/// the same keys as the lookup, so an edited map saved through it is found again.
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
				Key = TypeName,
				SubKey = "SalesItemizersItemMap",
				WorkstationId = BusinessDomain.CurrentWorkstation.Id,
				Format = "json"
			};

			return new AccountingCategoryItemMap();
		}

		/// <summary>
		/// Used during transfer; falls back to an empty map when nothing is stored for this
		/// workstation.
		/// </summary>
		private static AccountingCategoryItemMap GetAccountingCategoriesMap()
		{
			return GetAccountingCategoriesMapConfig()?.GetJsonData<AccountingCategoryItemMap>()
				?? new AccountingCategoryItemMap();
		}

		/// <summary>
		/// Takes the first config stored for the current workstation under these keys.
		/// </summary>
		private static CustomConfig GetAccountingCategoriesMapConfig()
		{
			return CustomConfig.Get(
				category: "hotel_link",
				profile: string.Empty,
				key: "FidelioOperaM87",
				subKey: "SalesItemizersItemMap",
				workstationId: BusinessDomain.CurrentWorkstation.Id)
				.FirstOrDefault();
		}

		public override string EditAccountingCategoryMapDialogTitle => "Item Group to Sales Itemizers Mapping";

		#endregion

		#region Connection, low level open/close/send/receive

		/// <summary>
		/// An open socket is checked with a ping, which throws if no reply arrives. Otherwise the
		/// server and port are read from the add-in config, and a ping and a version message follow
		/// the connect.
		/// </summary>
		private void Connect()
		{
			if (connector.IsSocketConnected)
			{
				SendPingMessage();
				return;
			}

			var cfg = HotelLinkConfig.Addin;
			var con = new ConnectParametersCollection
			{
				{ ConnectParameters.NetworkAddress, cfg.Server },
				{ ConnectParameters.NetworkPort, cfg.Port }
			};
			connector.SetNetworkAddress(con);
			connector.SetNetworkPort(con);
			connector.Connect();
			SendPingMessage();
			SendMessage(string.Format("FO_FI_VERSION{0}FOUX2 3.16{1}16.06.11{2}(c) Micros Systems Inc.", FS, FS, FS));
		}

		private const int PING_TIMEOUT = 5 * 60 * 1000; // 5 minutes
		private readonly object messageSendLock;
		private Timer autoPingTimer;

		/// <summary>
		/// Does nothing while disconnected. Creates the timer on first use; otherwise moves the
		/// next tick five minutes out.
		/// </summary>
		private void RestartAutoPing()
		{
			lock (messageSendLock)
			{
				if (!connector.IsSocketConnected)
				{
					return;
				}
				if (autoPingTimer == null)
				{
					autoPingTimer = new Timer(AutoPingCallback, null, PING_TIMEOUT, PING_TIMEOUT);
				}
				else
				{
					autoPingTimer.Change(PING_TIMEOUT, PING_TIMEOUT);
				}
			}
		}

		/// <summary>
		/// Suspends pings while a framed message is sent; SendMessage resumes them after the
		/// response arrives.
		/// </summary>
		private void StopAutoPing()
		{
			lock (messageSendLock)
			{
				autoPingTimer?.Change(Timeout.Infinite, Timeout.Infinite);
			}
		}

		/// <summary>
		/// Runs on a timer thread; the catch keeps a failed ping from escaping that thread.
		/// </summary>
		private void AutoPingCallback(object state)
		{
			if (!connector.IsSocketConnected)
			{
				return;
			}
			try
			{
				SendPingMessage();
			}
			catch (Exception ex)
			{
				ErrorHandling.LogException(ex);
			}
		}

		public override void Disconnect()
		{
			connector.Disconnect();
		}

		/// <summary>
		/// The ping frame is SOH, a space-padded terminal id, 16 spaces, STX, ETX and EOT, with no
		/// checksum; its reply is read and discarded.
		/// </summary>
		private void SendPingMessage()
		{
			string terminalId = "0".PadLeft(9, ' ');
			string apdIdentifier = "".PadRight(16);
			lock (messageSendLock)
			{
				connector.SendMessage(encoding.GetBytes(
						string.Format("{0}{1}{2}{3}{4}{5}", SOH, terminalId, apdIdentifier, STX, ETX, EOT)));
				ReceiveMessage();
			}
		}

		private string SendMessage(string message)
		{
			StopAutoPing();
			// Frame layout: terminal id padded to 9 with zeros, system id padded to 16, STX, FS, a
			// two-digit frame counter, a space, the body, then ETX. The response regexes expect
			// this same 9-digit plus 16-character header. The frame counter wraps after 99, so
			// it always stays two digits.
			message = string.Format("{0}{1}{2}{3}{4} {5}{6}", TERMINAL_ID.PadLeft(9, '0'), SYSTEM_ID.PadRight(16), STX, FS, (frame++ % 100).ToString().PadLeft(2, '0'), message, ETX);
			List<byte> messageBytes = encoding.GetBytes(message).ToList();
			// Sums the encoded bytes from the terminal id through ETX modulo 65536, before SOH is
			// inserted, so SOH is excluded; a sum of 1000 is sent as "03E8".
			int checkSum = messageBytes.Sum(b => (int)b) % 65536;
			messageBytes.Insert(0, (byte)SOH);
			messageBytes.AddRange(encoding.GetBytes(checkSum.ToString("X").PadLeft(4, '0')));
			messageBytes.Add((byte)EOT);
			// Send and receive happen under one lock so a timer ping cannot consume this message's
			// reply.
			lock (messageSendLock)
			{
				connector.SendMessage(messageBytes.ToArray());
				string response = ReceiveMessage();
				RestartAutoPing();
				return response;
			}
		}

		/// <summary>
		/// Drops bytes until SOH arrives, then keeps everything through EOT, checksum included.
		/// Each timeout, access or socket error sleeps 100 ms, and a received byte resets the
		/// count. Ten errors in a row disconnect and rethrow the last one.
		/// </summary>
		private string ReceiveMessage()
		{
			Exception exc = null;
			List<byte> messageBytes = new List<byte>();

			// Checked after every byte or error; once 15 seconds pass, the connection is dropped
			// and a TimeoutException is thrown.
			DateTime timeOut = DateTime.Now.AddSeconds(15);
			int nErrors = 0;
			while (nErrors < 10)
			{
				try
				{
					byte b = connector.ReceiveByte();
					exc = null;
					nErrors = 0; // Good to reset this.
					
					if(messageBytes.Count > 0 || b == SOH)
					{
						messageBytes.Add(b);
					}
					if(b == EOT)
					{
						break;
					}
				}
				catch (TimeoutException ex)
				{
					exc = ex;
					Thread.Sleep(100);
					++nErrors;
				}
				catch (UnauthorizedAccessException ex)
				{
					exc = ex;
					Thread.Sleep(100);
					++nErrors;
				}
				catch (SocketException ex)
				{
					exc = ex;
					Thread.Sleep(100);
					++nErrors;
				}

				if (DateTime.Now > timeOut)
				{
					connector.Disconnect();
					throw new TimeoutException("Timeout while waiting for response");
				}
			}

			if (exc != null)
			{
				connector.Disconnect();
				throw exc;
			}

			return encoding.GetString(messageBytes.ToArray());
		}
		#endregion
	}
}
