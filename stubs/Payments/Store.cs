// Stand-in store of the payment stand-ins: what earlier requests left behind, kept in memory only.
//   Reservations: given by --reservation ROOM:FIRST:LAST[:cashlist] or by --reservations FILE, a JSON
//   array of {"Room":"101","FirstName":"Ana","LastName":"Petrova","Cashlist":false}. Each gets an id
//   (a GUID, as Mews uses) and a number (1, 2, ... in load order) when loaded. Hotel charges posted
//   against a reservation are kept with it; a cashlist (blocked) reservation takes none.
//   Card payments: each approved payment of a terminal is kept until that terminal's end-of-day
//   close, whose totals (count and sum in minor units) are computed from them.
// Card rule: an amount whose minor units end in 13 (12.13, 0.13, ...) is declined; any other positive
// amount is approved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

namespace PaymentStandIn
{
	sealed class Reservation
	{
		public string Id;
		public string Number;
		public string StayId;
		public string Room;
		public string FirstName;
		public string LastName;
		public bool Cashlist;
		public readonly List<Charge> Charges = new List<Charge> ();
		public string FullName => (FirstName + " " + LastName).Trim ();
	}

	sealed class Charge
	{
		public string Id;
		public string System;
		public decimal Amount;
		public string Description;
		public DateTime Time;
	}

	sealed class CardPayment
	{
		public string Terminal;
		public long AmountMinor;
		public string ApprovalCode;
		public string Reference;
		public DateTime Time;
	}

	sealed class Totals
	{
		public int Count;
		public long SumMinor;
		public int Period;
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "period {0}: {1} payment(s), {2}.{3:D2}", Period, Count, SumMinor / 100, SumMinor % 100);
	}

	static class Store
	{
		static readonly object sync = new object ();
		static readonly List<Reservation> reservations = new List<Reservation> ();
		static readonly List<CardPayment> payments = new List<CardPayment> ();
		static readonly Dictionary<string, int> periods = new Dictionary<string, int> ();
		static int approvalCounter, chargeCounter;

		public static bool IsDeclined (long amountMinor) => amountMinor <= 0 || amountMinor % 100 == 13;

		public static void AddReservation (string room, string first, string last, bool cashlist)
		{
			lock (sync) {
				reservations.Add (new Reservation {
					Id = Guid.NewGuid ().ToString (), StayId = Guid.NewGuid ().ToString (), Number = (reservations.Count + 1).ToString (CultureInfo.InvariantCulture),
					Room = room ?? "", FirstName = first ?? "", LastName = last ?? "", Cashlist = cashlist
				});
			}
		}

		public static void AddReservationArgument (string text)
		{
			var parts = text.Split (':');
			if (parts.Length < 2)
				throw new ArgumentException ("--reservation needs ROOM:FIRST[:LAST[:cashlist]]");
			AddReservation (parts [0], parts [1], parts.Length > 2 ? parts [2] : "", parts.Length > 3 && parts [3].Equals ("cashlist", StringComparison.OrdinalIgnoreCase));
		}

		public static void LoadReservations (string file)
		{
			var list = new JavaScriptSerializer ().Deserialize<List<Dictionary<string, object>>> (File.ReadAllText (file));
			foreach (var r in list) {
				string Get (string key) => r.TryGetValue (key, out var v) && v != null ? Convert.ToString (v, CultureInfo.InvariantCulture) : "";
				AddReservation (Get ("Room"), Get ("FirstName"), Get ("LastName"), Get ("Cashlist").Equals ("true", StringComparison.OrdinalIgnoreCase));
			}
		}

		public static List<Reservation> FindReservations (Func<Reservation, bool> match)
		{
			lock (sync)
				return reservations.Where (match).ToList ();
		}

		public static List<Reservation> AllReservations () => FindReservations (r => true);

		/// <summary>Keeps a charge on the reservation whose id, number or room is given; null when none is, or
		/// when it is a cashlist (blocked) one, which takes no room charges.</summary>
		public static Charge PostCharge (string system, string reservationKey, decimal amount, string description)
		{
			lock (sync) {
				var reservation = reservations.FirstOrDefault (r => r.Id.Equals (reservationKey, StringComparison.OrdinalIgnoreCase))
					?? reservations.FirstOrDefault (r => r.Number == reservationKey || r.Room == reservationKey);
				if (reservation == null || reservation.Cashlist) {
					Program.Log (system, $"charge of {amount.ToString ("F2", CultureInfo.InvariantCulture)} to '{reservationKey}' refused: " + (reservation == null ? "no such reservation" : "cashlist (blocked) reservation"));
					return null;
				}
				var charge = new Charge { Id = (++chargeCounter).ToString (CultureInfo.InvariantCulture), System = system, Amount = amount, Description = description, Time = DateTime.Now };
				reservation.Charges.Add (charge);
				Program.Log (system, $"charge {charge.Id} of {amount.ToString ("F2", CultureInfo.InvariantCulture)} on room {reservation.Room} ({reservation.FullName}), {reservation.Charges.Count} charge(s), total {reservation.Charges.Sum (c => c.Amount).ToString ("F2", CultureInfo.InvariantCulture)}");
				return charge;
			}
		}

		/// <summary>Approves or declines a card payment by the rule above and keeps an approved one.</summary>
		public static CardPayment Authorize (string terminal, long amountMinor)
		{
			lock (sync) {
				if (IsDeclined (amountMinor)) {
					Program.Log (terminal, $"payment of {amountMinor} minor units declined (rule: ends in 13)");
					return null;
				}
				int n = ++approvalCounter;
				var payment = new CardPayment {
					Terminal = terminal, AmountMinor = amountMinor, Time = DateTime.Now,
					ApprovalCode = "A" + n.ToString ("D5", CultureInfo.InvariantCulture),
					Reference = DateTime.Now.ToString ("yyMMdd", CultureInfo.InvariantCulture) + n.ToString ("D9", CultureInfo.InvariantCulture)
				};
				payments.Add (payment);
				Program.Log (terminal, $"payment of {amountMinor} minor units approved, code {payment.ApprovalCode}, reference {payment.Reference}");
				return payment;
			}
		}

		/// <summary>Removes the terminal's last approved payment of the open period; false when there is none.</summary>
		public static CardPayment VoidLast (string terminal)
		{
			lock (sync) {
				var last = payments.LastOrDefault (p => p.Terminal == terminal);
				if (last != null)
					payments.Remove (last);
				return last;
			}
		}

		public static int CurrentPeriod (string terminal)
		{
			lock (sync)
				return periods.TryGetValue (terminal, out var p) ? p : 1;
		}

		/// <summary>Closes the terminal's period: the totals of its approved payments, which are then cleared.</summary>
		public static Totals ClosePeriod (string terminal)
		{
			lock (sync) {
				var mine = payments.Where (p => p.Terminal == terminal).ToList ();
				var totals = new Totals { Count = mine.Count, SumMinor = mine.Sum (p => p.AmountMinor), Period = CurrentPeriod (terminal) };
				payments.RemoveAll (p => p.Terminal == terminal);
				periods [terminal] = totals.Period + 1;
				Program.Log (terminal, "end of day, " + totals);
				return totals;
			}
		}
	}
}
