// Stand-in devices: a console server on 127.0.0.1 with one TCP port per device kind. Each port
// accepts connections (several at a time), logs every byte it gets in hex to stdout (and to the
// log file when one is given) and answers as an idle device of its kind (see Devices.cs). No
// device is rebuilt: this is only enough for the driver code to run.
//
//   mono DeviceStandIn.exe [--escpos PORT] [--icl PORT] [--scale PORT] [--display PORT]
//                          [--weight KG] [--log FILE]
//
// A kind may be given more than once (two printers on two ports). PORT 0 takes a free port; the
// port in use is printed. --weight is what the scale reports (default 1.234). The server runs
// until it is stopped (Ctrl+C or kill).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
	static class Program
	{
		static readonly object logLock = new object ();
		static StreamWriter logFile;
		static int connectionCount;

		static int Main (string [] args)
		{
			double weight = 1.234;
			var ports = new List<KeyValuePair<string, int>> ();
			try {
				for (int i = 0; i < args.Length; i++) {
					string arg = args [i].TrimStart ('-').ToLowerInvariant ();
					string value = i + 1 < args.Length ? args [++i] : throw new ArgumentException ("--" + arg + " needs a value");
					switch (arg) {
					case "escpos":
					case "icl":
					case "scale":
					case "display":
						ports.Add (new KeyValuePair<string, int> (arg, int.Parse (value, CultureInfo.InvariantCulture)));
						break;
					case "weight":
						weight = double.Parse (value, CultureInfo.InvariantCulture);
						break;
					case "log":
						logFile = new StreamWriter (value, true, Encoding.UTF8) { AutoFlush = true };
						break;
					default:
						throw new ArgumentException ("unknown option --" + arg);
					}
				}
				if (ports.Count == 0)
					throw new ArgumentException ("no device port given");
			} catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException) {
				Console.Error.WriteLine (ex.Message);
				Console.Error.WriteLine ("usage: DeviceStandIn.exe [--escpos PORT] [--icl PORT] [--scale PORT] [--display PORT] [--weight KG] [--log FILE]");
				return 2;
			}

			var threads = new List<Thread> ();
			foreach (var pair in ports) {
				string kind = pair.Key;
				var listener = new TcpListener (IPAddress.Loopback, pair.Value);
				listener.Start ();
				int port = ((IPEndPoint) listener.LocalEndpoint).Port;
				Log (string.Format ("{0} listening on 127.0.0.1:{1}", kind, port));
				var thread = new Thread (() => AcceptLoop (listener, kind, port, weight)) { Name = kind + ":" + port };
				thread.Start ();
				threads.Add (thread);
			}
			foreach (var thread in threads)
				thread.Join ();
			return 0;
		}

		static void AcceptLoop (TcpListener listener, string kind, int port, double weight)
		{
			while (true) {
				TcpClient client = listener.AcceptTcpClient ();
				string name = string.Format ("{0}:{1}#{2}", kind, port, Interlocked.Increment (ref connectionCount));
				new Thread (() => Serve (client, name, StandInDevice.Create (kind, weight))) { IsBackground = true, Name = name }.Start ();
			}
		}

		static void Serve (TcpClient client, string name, StandInDevice device)
		{
			Log (name + " connected from " + client.Client.RemoteEndPoint);
			var buffer = new byte [4096];
			try {
				using (client)
				using (NetworkStream stream = client.GetStream ()) {
					client.NoDelay = true;
					int count;
					while ((count = stream.Read (buffer, 0, buffer.Length)) > 0) {
						Log (name + " << " + Dump (buffer, count));
						byte [] answer = device.Receive (buffer, count);
						if (answer.Length > 0) {
							stream.Write (answer, 0, answer.Length);
							Log (name + " >> " + Dump (answer, answer.Length));
						}
					}
				}
			} catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException) {
				Log (name + " " + ex.GetType ().Name + ": " + ex.Message);
			}
			Log (name + " closed");
		}

		/// <summary>The bytes in hex, then as text with the control bytes shown as dots.</summary>
		static string Dump (byte [] data, int count)
		{
			var hex = new StringBuilder ();
			var text = new StringBuilder ();
			for (int i = 0; i < count; i++) {
				hex.Append (data [i].ToString ("X2")).Append (' ');
				text.Append (data [i] >= 0x20 && data [i] < 0x7F ? (char) data [i] : '.');
			}
			return hex.ToString () + " |" + text + "|";
		}

		static void Log (string line)
		{
			line = DateTime.Now.ToString ("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + line;
			lock (logLock) {
				Console.WriteLine (line);
				Console.Out.Flush ();
				logFile?.WriteLine (line);
			}
		}
	}
}
