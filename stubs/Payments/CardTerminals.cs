// Stand-in card terminals and pinpad: each reads the frames the processors of 005_LanviTia build and
// answers as a terminal that approves by the rule of Store.cs (minor units ending in 13: declined).
//   Borica (Payments/Processors/Borica): frame 02 DATA 03 XOR (XOR of everything after 02 up to and
//     including 03). Every good frame is answered with ACK 06 (a bad check with NACK 15), then:
//       31 RequestApproval ECR   -> 33 AskAmount ECR (the terminal is ready)
//       34 SendAmount ECR F AMOUNT12 CUR3 OPER4 -> 35 Authorization ECR F TERMINAL8 PERIOD6 AUTH6
//          REF15 AMOUNT12 LEN2 CARDHOLDER, or 32 Abort ECR "08" (RejectedByBorica) when declined
//       49 ClosePeriod ECR C OPER4 -> 4A ClosePeriodResponse ECR C TERMINAL8 PERIOD6 AUTH6 REF15 (the
//          period closed; its totals are logged and the next period starts)
//     ACK/NACK bytes from the register are taken (a NACK makes the last frame go again).
//   BGBank (Payments/Processors/BGBank, DSK Bank and FIBank): frame 02 HEADER12 (FS TAG DATA)* 03 XOR,
//     header = version 3, class 1, type 2, error 3, transmission number 3 digits. A good request is
//     acknowledged with 06, then a Hold (type 01) frame and the response (class 1, same type, version
//     and number) are sent: Sale 10 / Cashback 11 -> error 000 with ApprovalCode (tag 70), TerminalId
//     (81), PanStart (113) and the amount (66), or 003 TransactionDeclined; Handshake 00 -> 000;
//     VoidLast 20 -> 000 (the last approved payment is removed) or 005 UnableToVoid; GetLoyaltyId 30
//     -> 120 NoLoyaltyId. There is no end-of-day message in this protocol.
//   Sybedor pinpad (Payments/Processors/Sybedor/Pinpad.cs): frame '>' CODE STATUS LEN16BE PAYLOAD
//     XOR. 01 (device info) -> the application firmware record; 36/01 -> the clock; 3B/01 with TLV
//     DF10 (type) and 81 (amount) -> EMV events (code 0B: 15 present card, 1B online authorization)
//     then the record: DF10, 81, DF05 result (0 approved / 1 declined), DF06 0, DF09 host error (0, or
//     05 when declined), DF02 code, DF01 reference, DF0A masked PAN, 9F1C terminal, DF61 batch;
//     END_OF_DAY (DF10=10) -> DF05 0, 81 = the period's total, DF61 the batch closed. Other commands:
//     status 0, no data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PaymentStandIn
{
	static class Xor
	{
		public static byte Of (IList<byte> data, int from, int to)
		{
			byte x = 0;
			for (int i = from; i <= to; i++)
				x ^= data [i];
			return x;
		}
	}

	sealed class BoricaTerminal
	{
		const string TerminalId = "12345678";
		readonly Link link;
		byte [] lastSent;

		public BoricaTerminal (Link link) { this.link = link; }

		public void Run ()
		{
			while (true) {
				byte b = link.ReadByte ();
				if (b == 0x06)
					continue;
				if (b == 0x15) {
					if (lastSent != null)
						link.Write (lastSent, "again after NACK");
					continue;
				}
				if (b != 0x02)
					continue;
				var frame = new List<byte> { b };
				do frame.Add (link.ReadByte ()); while (frame [frame.Count - 1] != 0x03);
				frame.Add (link.ReadByte ());
				link.Received (frame, "frame");
				if (frame.Count < 5 || Xor.Of (frame, 1, frame.Count - 2) != frame [frame.Count - 1]) {
					link.Write (new byte [] { 0x15 }, "NACK");
					continue;
				}
				link.Write (new byte [] { 0x06 }, "ACK");
				var data = frame.ToArray ();
				string ecr = Encoding.ASCII.GetString (data, 2, 2);
				switch (data [1]) {
				case 0x31:
					Send ("AskAmount", "\x33" + ecr);
					break;
				case 0x34: {
					char function = (char) data [4];
					long amount = long.Parse (Encoding.ASCII.GetString (data, 5, 12), CultureInfo.InvariantCulture);
					var payment = Store.Authorize ("borica", amount);
					if (payment == null) {
						Send ("Abort (rejected)", "\x32" + ecr + "08");
						break;
					}
					string cardholder = "4111110000001111";
					Send ("Authorization", "\x35" + ecr + function + TerminalId + Store.CurrentPeriod ("borica").ToString ("D6", CultureInfo.InvariantCulture)
						+ payment.ApprovalCode.PadLeft (6) + payment.Reference.PadLeft (15) + amount.ToString ("D12", CultureInfo.InvariantCulture)
						+ cardholder.Length.ToString ("D2", CultureInfo.InvariantCulture) + cardholder);
					break;
				}
				case 0x49: {
					char function = (char) data [4];
					var totals = Store.ClosePeriod ("borica");
					Send ("ClosePeriodResponse", "\x4A" + ecr + function + TerminalId + totals.Period.ToString ("D6", CultureInfo.InvariantCulture)
						+ "CLOSE".PadLeft (6) + ("P" + totals.Period.ToString ("D6", CultureInfo.InvariantCulture)).PadLeft (15));
					break;
				}
				case 0x32:
					Program.Log ("borica", "the register aborted");
					break;
				}
			}
		}

		void Send (string what, string data)
		{
			var frame = new List<byte> { 0x02 };
			frame.AddRange (Encoding.ASCII.GetBytes (data));
			frame.Add (0x03);
			frame.Add (Xor.Of (frame, 1, frame.Count - 1));
			lastSent = frame.ToArray ();
			link.Write (lastSent, what);
		}
	}

	sealed class BGBankTerminal
	{
		const byte FS = 28;
		readonly Link link;

		public BGBankTerminal (Link link) { this.link = link; }

		public void Run ()
		{
			while (true) {
				byte b = link.ReadByte ();
				if (b != 0x02)
					continue;
				var frame = new List<byte> { b };
				for (int i = 0; i < 12; i++)
					frame.Add (link.ReadByte ());
				do frame.Add (link.ReadByte ()); while (frame [frame.Count - 1] != 0x03);
				frame.Add (link.ReadByte ());
				link.Received (frame, "frame");
				if (Xor.Of (frame, 1, frame.Count - 2) != frame [frame.Count - 1]) {
					link.Write (new byte [] { 0x15 }, "NACK");
					continue;
				}
				link.Write (new byte [] { 0x06 }, "ACK");
				string header = Encoding.ASCII.GetString (frame.ToArray (), 1, 12);
				string version = header.Substring (0, 3), number = header.Substring (9, 3);
				int type = int.Parse (header.Substring (4, 2), CultureInfo.InvariantCulture);
				var fields = ParseFields (frame.Skip (13).Take (frame.Count - 15).ToList ());
				Program.Log ("bgbank", $"request type {type:D2}, number {number}, fields " + string.Join (", ", fields.Select (f => f.Key + "=" + f.Value)));

				var answer = new List<KeyValuePair<int, string>> ();
				int error;
				switch (type) {
				case 10:
				case 11: {
					Send (version, 1, 0, number, null, "Hold");
					fields.TryGetValue (66, out var amountText);
					long.TryParse (amountText, NumberStyles.Integer, CultureInfo.InvariantCulture, out long amount);
					var payment = Store.Authorize ("bgbank", amount);
					error = payment == null ? 3 : 0;
					if (payment != null) {
						answer.Add (new KeyValuePair<int, string> (66, amount.ToString (CultureInfo.InvariantCulture)));
						answer.Add (new KeyValuePair<int, string> (70, payment.ApprovalCode));
						answer.Add (new KeyValuePair<int, string> (81, "ST000001"));
						answer.Add (new KeyValuePair<int, string> (113, "411111"));
					}
					break;
				}
				case 0:
					error = 0;
					answer.Add (new KeyValuePair<int, string> (81, "ST000001"));
					break;
				case 20:
					var voided = Store.VoidLast ("bgbank");
					error = voided == null ? 5 : 0;
					if (voided != null)
						answer.Add (new KeyValuePair<int, string> (70, voided.ApprovalCode));
					break;
				case 30:
					error = 120;
					break;
				default:
					error = 2;
					break;
				}
				Send (version, type, error, number, answer, "response");
			}
		}

		static Dictionary<int, string> ParseFields (List<byte> body)
		{
			var fields = new Dictionary<int, string> ();
			int i = 0;
			while (i < body.Count) {
				if (body [i] != FS || i + 1 >= body.Count) {
					i++;
					continue;
				}
				int tag = body [i + 1];
				int end = i + 2;
				while (end < body.Count && body [end] != FS)
					end++;
				fields [tag] = Encoding.ASCII.GetString (body.GetRange (i + 2, end - i - 2).ToArray ());
				i = end;
			}
			return fields;
		}

		void Send (string version, int type, int error, string number, List<KeyValuePair<int, string>> fields, string what)
		{
			var frame = new List<byte> { 0x02 };
			frame.AddRange (Encoding.ASCII.GetBytes (version + "1" + type.ToString ("D2", CultureInfo.InvariantCulture) + error.ToString ("D3", CultureInfo.InvariantCulture) + number));
			foreach (var f in fields ?? new List<KeyValuePair<int, string>> ()) {
				frame.Add (FS);
				frame.Add ((byte) f.Key);
				frame.AddRange (Encoding.ASCII.GetBytes (f.Value));
			}
			frame.Add (0x03);
			frame.Add (Xor.Of (frame, 1, frame.Count - 1));
			link.Write (frame.ToArray (), what);
		}
	}

	sealed class SybedorPinpad
	{
		readonly Link link;

		public SybedorPinpad (Link link) { this.link = link; }

		public void Run ()
		{
			while (true) {
				byte b = link.ReadByte ();
				if (b != (byte) '>')
					continue;
				var frame = new List<byte> { b };
				for (int i = 0; i < 4; i++)
					frame.Add (link.ReadByte ());
				int length = (frame [3] << 8) | frame [4];
				for (int i = 0; i <= length; i++)
					frame.Add (link.ReadByte ());
				link.Received (frame, "command");
				int command = frame [1];
				byte [] payload = frame.Skip (5).Take (length).ToArray ();
				if (Xor.Of (frame, 0, frame.Count - 2) != frame [frame.Count - 1]) {
					Reply (0, 17, null, "DT_PPAD_EINVALID_CRC");
					continue;
				}
				switch (command) {
				case 0x01:
					Reply (0, 0, DeviceInfo (), "device info");
					break;
				case 0x36 when payload.Length > 0 && payload [0] == 1:
					var now = DateTime.Now;
					Reply (0, 0, new [] { (byte) (now.Year - 2000), (byte) now.Month, (byte) now.Day, (byte) now.Hour, (byte) now.Minute, (byte) now.Second }, "clock");
					break;
				case 0x3B when payload.Length > 0 && payload [0] == 0x01:
					RunTransaction (payload.Skip (1).ToArray ());
					break;
				default:
					Reply (0, 0, null, "done");
					break;
				}
			}
		}

		void RunTransaction (byte [] request)
		{
			var tags = DecodeTlv (request);
			int type = tags.TryGetValue (0xDF10, out var t) ? (int) ToInt (t) : 1;
			long amount = tags.TryGetValue (0x81, out var a) ? (long) ToInt (a) : 0;
			Program.Log ("sybedor", $"transaction type {type}, amount {amount}");
			var record = new List<byte> ();
			if (type == 10) {
				var totals = Store.ClosePeriod ("sybedor");
				record.AddRange (Tlv (0xDF10, Int (10, 1)));
				record.AddRange (Tlv (0x81, Int ((ulong) totals.SumMinor, 4)));
				record.AddRange (Tlv (0xDF05, Int (0, 1)));
				record.AddRange (Tlv (0xDF06, Int (0, 2)));
				record.AddRange (Tlv (0xDF09, Int (0, 2)));
				record.AddRange (Tlv (0xDF61, Int ((ulong) totals.Period, 2)));
				record.AddRange (Tlv (0x9F1C, Encoding.ASCII.GetBytes ("SB000001")));
				Reply (0, 0, record.ToArray (), "end-of-day record");
				return;
			}
			Reply (11, 0, new byte [] { 0x15 }, "EMV event: present card");
			Reply (11, 0, new byte [] { 0x1B }, "EMV event: online authorization");
			var payment = Store.Authorize ("sybedor", amount);
			record.AddRange (Tlv (0xDF10, Int ((ulong) type, 1)));
			record.AddRange (Tlv (0x81, Int ((ulong) amount, 4)));
			record.AddRange (Tlv (0xDF05, Int (payment == null ? 1UL : 0UL, 1)));
			record.AddRange (Tlv (0xDF06, Int (0, 2)));
			record.AddRange (Tlv (0xDF09, Int (payment == null ? 5UL : 0UL, 2)));
			if (payment != null) {
				record.AddRange (Tlv (0xDF02, Encoding.ASCII.GetBytes (payment.ApprovalCode)));
				record.AddRange (Tlv (0xDF01, Encoding.ASCII.GetBytes (payment.Reference)));
				record.AddRange (Tlv (0xDF0A, Encoding.ASCII.GetBytes ("411111******1111")));
			}
			record.AddRange (Tlv (0x9F1C, Encoding.ASCII.GetBytes ("SB000001")));
			record.AddRange (Tlv (0xDF61, Int ((ulong) Store.CurrentPeriod ("sybedor"), 2)));
			Reply (0, 0, record.ToArray (), payment == null ? "record (declined)" : "record (approved)");
		}

		static byte [] DeviceInfo ()
		{
			var info = new List<byte> { 18 };                      // application firmware
			info.AddRange (new byte [] { 1, 0, 2, 1 });            // version 01.02.00.01, little-endian
			info.AddRange (Fixed ("SybedorPay", 16));
			info.AddRange (Enumerable.Range (1, 16).Select (i => (byte) i)); // CPU serial
			info.AddRange (BitConverter.GetBytes (123456u));      // pinpad serial (LE)
			info.AddRange (BitConverter.GetBytes (1u));           // key version (LE)
			info.AddRange (Fixed ("BlueCash-50", 16));
			return info.ToArray ();
		}

		static byte [] Fixed (string text, int size)
		{
			var bytes = new byte [size];
			Encoding.ASCII.GetBytes (text, 0, Math.Min (text.Length, size), bytes, 0);
			return bytes;
		}

		static byte [] Int (ulong value, int size)
		{
			var bytes = new byte [size];
			for (int i = size - 1; i >= 0; i--, value >>= 8)
				bytes [i] = (byte) value;
			return bytes;
		}

		static ulong ToInt (byte [] data) => data.Aggregate (0UL, (v, b) => (v << 8) | b);

		static byte [] Tlv (uint tag, byte [] data)
		{
			var bytes = new List<byte> ();
			if (tag > 0xFFFF) bytes.Add ((byte) (tag >> 16));
			if (tag > 0xFF) bytes.Add ((byte) (tag >> 8));
			bytes.Add ((byte) tag);
			if (data.Length > 127) {
				bytes.Add (0x82);
				bytes.Add ((byte) (data.Length >> 8));
			}
			bytes.Add ((byte) data.Length);
			bytes.AddRange (data);
			return bytes.ToArray ();
		}

		/// <summary>The tag rules of Tlv.DecodeTags: a first byte with low bits 1F takes more bytes while bit 8 is set.</summary>
		static Dictionary<uint, byte []> DecodeTlv (byte [] data)
		{
			var tags = new Dictionary<uint, byte []> ();
			int i = 0;
			try {
				while (i < data.Length) {
					uint tag = data [i++];
					if (tag == 0)
						continue;
					if ((tag & 0x1F) == 0x1F) {
						tag = (tag << 8) | data [i++];
						while ((data [i - 1] & 0x80) != 0)
							tag = (tag << 8) | data [i++];
					}
					int size = data [i++];
					if ((size & 0x80) != 0) {
						int n = size & 0x7F;
						size = 0;
						while (n-- > 0)
							size = (size << 8) | data [i++];
					}
					tags [tag] = data.Skip (i).Take (size).ToArray ();
					i += size;
				}
			} catch (IndexOutOfRangeException) {
			}
			return tags;
		}

		void Reply (int code, int status, byte [] payload, string what)
		{
			payload = payload ?? new byte [0];
			var frame = new List<byte> { (byte) '>', (byte) code, (byte) status, (byte) (payload.Length >> 8), (byte) payload.Length };
			frame.AddRange (payload);
			frame.Add (Xor.Of (frame, 0, frame.Count - 1));
			link.Write (frame.ToArray (), what);
		}
	}
}
