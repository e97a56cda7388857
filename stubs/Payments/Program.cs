// Stand-in bank terminals, pinpad and hotel systems (none of the real ones can be had): a console
// server on 127.0.0.1 with one port per system, answering what the processors of 005_LanviTia send
// from what each request carries and what earlier requests stored (Store.cs). Nothing is checked
// against a real bank or hotel.
//
//   mono PaymentStandIn.exe [--borica PORT] [--bgbank PORT] [--sybedor PORT]
//                           [--mews PORT] [--clock PORT] [--protel PORT] [--fidelio PORT]
//                           [--currency CODE]
//                           [--reservation ROOM:FIRST:LAST[:cashlist]]... [--reservations FILE.json]
//                           [--log FILE]
//
//   --borica   Borica card terminal (CardTerminals.cs), the framed serial protocol over TCP
//   --bgbank   BGBank terminal (DSK Bank, FIBank), the framed serial protocol over TCP
//   --sybedor  Sybedor pinpad ('>' frames) over TCP
//   --mews, --clock  Mews connector API and Clock PMS+ API over plain HTTP (one listener serves both;
//              HotelSystems.cs); --currency adds a currency the Mews configuration reports
//   --protel   Protel interface (hand-written HTTP over TCP, HotelSystems.cs)
//   --fidelio  Fidelio/Opera TCP link (HotelSystems.cs)
// MineLor needs no stand-in: it reads the program's own database.
// The serial terminals are reached through the USB-serial loopback of stubs/Android, e.g.
//   LANVITIA_USB_DEVICES="0x0403:0x6001=127.0.0.1:4601;0x067b:0x2303=127.0.0.1:4602"
// and the processor's serial port set to the device name (/dev/bus/usb/001/002, 003, ...).
// Card rule: an amount whose minor units end in 13 is declined, any other is approved; end-of-day
// totals are counted from the approved payments kept since the last close. PORT 0 takes a free port;
// the port in use is printed. Runs until stopped (Ctrl+C or kill).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PaymentStandIn
{
	static class Program
	{
		static readonly object logLock = new object ();
		static StreamWriter logFile;

		static int Main (string [] args)
		{
			var listeners = new List<KeyValuePair<string, int>> ();
			try {
				for (int i = 0; i < args.Length; i++) {
					string arg = args [i].TrimStart ('-').ToLowerInvariant ();
					string value = i + 1 < args.Length ? args [++i] : throw new ArgumentException ("--" + arg + " needs a value");
					switch (arg) {
					case "borica":
					case "bgbank":
					case "sybedor":
					case "mews":
					case "clock":
					case "protel":
					case "fidelio":
						listeners.Add (new KeyValuePair<string, int> (arg, int.Parse (value, CultureInfo.InvariantCulture)));
						break;
					case "reservation":
						Store.AddReservationArgument (value);
						break;
					case "reservations":
						Store.LoadReservations (value);
						break;
					case "currency":
						HotelHttpServer.Currencies.Add (value.Trim ().ToUpperInvariant ());
						break;
					case "log":
						logFile = new StreamWriter (value, true) { AutoFlush = true };
						break;
					default:
						throw new ArgumentException ("unknown argument --" + arg);
					}
				}
				if (listeners.Count == 0)
					throw new ArgumentException ("give at least one of --borica, --bgbank, --sybedor, --mews, --clock, --protel, --fidelio");
			} catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IOException || ex is InvalidOperationException) {
				Console.Error.WriteLine (ex.Message);
				Console.Error.WriteLine ("usage: PaymentStandIn.exe [--borica PORT] [--bgbank PORT] [--sybedor PORT] [--mews PORT] [--clock PORT] [--protel PORT] [--fidelio PORT] [--currency CODE] [--reservation ROOM:FIRST:LAST[:cashlist]]... [--reservations FILE.json] [--log FILE]");
				return 2;
			}

			foreach (var r in Store.AllReservations ())
				Log ("store", $"reservation {r.Id} room {r.Room} {r.FullName}{(r.Cashlist ? " (cashlist)" : "")}");
			foreach (var entry in listeners) {
				switch (entry.Key) {
				case "mews":
				case "clock":
					HotelHttpServer.Start (entry.Value);
					break;
				default:
					StartTcp (entry.Key, entry.Value);
					break;
				}
			}
			Thread.Sleep (Timeout.Infinite);
			return 0;
		}

		static void StartTcp (string kind, int port)
		{
			var listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			Log (kind, "listening on 127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port);
			new Thread (() => {
				while (true) {
					var client = listener.AcceptTcpClient ();
					client.NoDelay = true;
					Log (kind, "connection from " + client.Client.RemoteEndPoint);
					new Thread (() => {
						try {
							using (client) {
								var link = new Link (client.GetStream (), kind);
								switch (kind) {
								case "borica": new BoricaTerminal (link).Run (); break;
								case "bgbank": new BGBankTerminal (link).Run (); break;
								case "sybedor": new SybedorPinpad (link).Run (); break;
								case "fidelio": new FidelioServer (link).Run (); break;
								case "protel": new ProtelServer (client.GetStream ()).Run (); break;
								}
							}
						} catch (EndOfStreamException) {
						} catch (IOException) {
						} catch (Exception ex) {
							Log (kind, "error: " + ex);
						}
						Log (kind, "connection closed");
					}) { IsBackground = true }.Start ();
				}
			}) { IsBackground = true }.Start ();
		}

		public static void Log (string kind, string text)
		{
			string line = $"{DateTime.Now:HH:mm:ss.fff} [{kind}] {text}";
			lock (logLock) {
				Console.WriteLine (line);
				logFile?.WriteLine (line);
			}
		}
	}

	/// <summary>One connection: reads single bytes (EndOfStreamException when it closes) and writes frames, logging both in hex.</summary>
	sealed class Link
	{
		readonly Stream stream;
		readonly string kind;

		public Link (Stream stream, string kind)
		{
			this.stream = stream;
			this.kind = kind;
		}

		public byte ReadByte ()
		{
			int b = stream.ReadByte ();
			if (b < 0)
				throw new EndOfStreamException ();
			return (byte) b;
		}

		public void Write (byte [] data, string what)
		{
			stream.Write (data, 0, data.Length);
			stream.Flush ();
			Program.Log (kind, "SND " + what + ": " + BitConverter.ToString (data));
		}

		public void Received (IList<byte> data, string what) =>
			Program.Log (kind, "RCV " + what + ": " + BitConverter.ToString (data is byte [] a ? a : new List<byte> (data).ToArray ()));
	}
}
