// Stand-in devices: the idle devices the server answers as, one per connection. Each takes the bytes
// a driver sent and returns its answer (often none). The formats are those the drivers of
// 001_Warehouse read:
//   escpos   ESC/POS receipt printer: DLE EOT n (10 04 n) is answered with one status byte of a
//            ready printer with paper (n=1: 16, n=2..4: 12); GS r 1/2 (1D 72 n) with 00. The rest
//            (text, cuts, images) is taken without answer.
//   icl      ICL fiscal printer (ConnectorHost framing): a frame 01 LEN SEQ CMD DATA 05 BCC 03 is
//            answered with 01 LEN SEQ CMD 04 S0..S5 05 BCC 03 (same SEQ and CMD, no data, the six
//            status bytes of an idle printer: 80 each, no error bit set). LEN is 0x20 plus the
//            count from LEN to 05; BCC is the sum of those bytes as four nibbles plus 0x30. A
//            frame with a wrong length, postamble, checksum or terminator is answered with NAK
//            (15). An idle device is never busy, so it sends no SYN (16); ACK is not part of this
//            protocol. A frame left incomplete for a second is dropped.
//   scale    electronic scale: 05 (SerialElectronicScale sends 05 0D 0A) is answered with
//            "S+01.234 kg" 03 04 (the driver drops the 'S' and the last three characters and
//            reads "+01.234"); AA (ElectronicScaleDriver, HSA) with BB, the weight in grams as
//            six BCD digits in three bytes, and 00.
//   display  customer display: takes everything, answers nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DeviceStandIn
{
	abstract class StandInDevice
	{
		public static StandInDevice Create (string kind, double weight)
		{
			switch (kind) {
			case "escpos":
				return new EscPosPrinter ();
			case "icl":
				return new IclFiscalPrinter ();
			case "scale":
				return new Scale (weight);
			default:
				return new Display ();
			}
		}

		/// <summary>Takes the bytes received and returns the answer (empty for none).</summary>
		public byte [] Receive (byte [] data, int count)
		{
			var answer = new List<byte> ();
			for (int i = 0; i < count; i++)
				Receive (data [i], answer);
			return answer.ToArray ();
		}

		protected abstract void Receive (byte b, List<byte> answer);
	}

	sealed class EscPosPrinter : StandInDevice
	{
		byte previous2, previous1;

		protected override void Receive (byte b, List<byte> answer)
		{
			if (previous2 == 0x10 && previous1 == 0x04) {
				// DLE EOT n: 1 printer (online, drawer pin low), 2 offline cause (none),
				// 3 error cause (none), 4 paper sensor (paper present). Bits 1 and 4 are always set.
				answer.Add (b == 1 ? (byte) 0x16 : (byte) 0x12);
				b = 0;
			} else if (previous2 == 0x1D && previous1 == 0x72) {
				// GS r n: paper sensor / drawer status, nothing to report.
				answer.Add (0x00);
				b = 0;
			}
			previous2 = previous1;
			previous1 = b;
		}
	}

	sealed class IclFiscalPrinter : StandInDevice
	{
		const byte PRE = 0x01, PST = 0x05, SEP = 0x04, EOT = 0x03, NAK = 0x15;
		static readonly byte [] idleStatus = { 0x80, 0x80, 0x80, 0x80, 0x80, 0x80 };

		readonly List<byte> frame = new List<byte> ();
		DateTime lastByte = DateTime.MinValue;

		protected override void Receive (byte b, List<byte> answer)
		{
			DateTime now = DateTime.UtcNow;
			if (frame.Count > 0 && (now - lastByte).TotalMilliseconds > 1000)
				frame.Clear ();
			lastByte = now;

			if (frame.Count == 0) {
				if (b == PRE)
					frame.Add (b);
				return;
			}
			frame.Add (b);
			if (frame.Count == 2 && b < 0x24) {
				// Shorter than LEN SEQ CMD 05.
				answer.Add (NAK);
				frame.Clear ();
				return;
			}
			// 01, then LEN - 0x20 bytes from LEN to 05, then four BCC bytes and 03.
			if (frame.Count < 2 || frame.Count < 1 + (frame [1] - 0x20) + 5)
				return;

			int bodyLength = frame [1] - 0x20;
			List<byte> body = frame.GetRange (1, bodyLength);
			byte [] checksum = GetChecksum (body);
			bool valid = body [bodyLength - 1] == PST && frame [frame.Count - 1] == EOT;
			for (int i = 0; i < 4; i++)
				valid &= frame [1 + bodyLength + i] == checksum [i];
			frame.Clear ();

			if (!valid) {
				answer.Add (NAK);
				return;
			}
			answer.AddRange (BuildReply (body [1], body [2]));
		}

		static byte [] BuildReply (byte sequence, byte command)
		{
			var body = new List<byte> { 0, sequence, command, SEP };
			body.AddRange (idleStatus);
			body.Add (PST);
			body [0] = (byte) (0x20 + body.Count);

			var reply = new List<byte> { PRE };
			reply.AddRange (body);
			reply.AddRange (GetChecksum (body));
			reply.Add (EOT);
			return reply.ToArray ();
		}

		static byte [] GetChecksum (List<byte> bytes)
		{
			int sum = 0;
			foreach (byte b in bytes)
				sum += b;
			return new [] {
				(byte) (((sum >> 12) & 0x0F) + 0x30),
				(byte) (((sum >> 8) & 0x0F) + 0x30),
				(byte) (((sum >> 4) & 0x0F) + 0x30),
				(byte) ((sum & 0x0F) + 0x30),
			};
		}
	}

	sealed class Scale : StandInDevice
	{
		readonly double weight;

		public Scale (double weight)
		{
			this.weight = weight;
		}

		protected override void Receive (byte b, List<byte> answer)
		{
			if (b == 0x05) {
				answer.AddRange (Encoding.ASCII.GetBytes ("S" + weight.ToString ("+00.000;-00.000", CultureInfo.InvariantCulture) + " kg"));
				answer.Add (0x03);
				answer.Add (0x04);
			} else if (b == 0xAA) {
				int grams = (int) Math.Max (0, Math.Min (999999, Math.Round (weight * 1000)));
				answer.Add (0xBB);
				for (int shift = 100000; shift >= 10; shift /= 100)
					answer.Add ((byte) ((grams / shift % 10) << 4 | (grams / (shift / 10) % 10)));
				answer.Add (0x00);
			}
		}
	}

	sealed class Display : StandInDevice
	{
		protected override void Receive (byte b, List<byte> answer)
		{
		}
	}
}
