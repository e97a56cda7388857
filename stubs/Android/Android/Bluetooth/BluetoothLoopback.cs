// Stand-in for the Android host (Mono.Android): Bluetooth devices reached over loopback TCP, set by
// the setting LANVITIA_BT_DEVICES, a list of MAC[/name]=host:port separated by ';', e.g.
//   LANVITIA_BT_DEVICES="00:11:22:33:44:55/Printer=127.0.0.1:9100"
// (the device server of stubs/Devices listens there). When the setting is given, the phone has
// Bluetooth (feature android.hardware.bluetooth; an adapter in BluetoothAdapter.StandIn unless one
// is set), each device is bonded and found by discovery, and an RFCOMM socket to it talks over a
// TCP stream to its port (BluetoothSocket.Connector; sockets to other addresses go to the connector
// set before, if any). A port nothing listens on fails as a device out of range. Read when the
// assembly loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Android.Bluetooth;

static class BluetoothLoopback
{
	public const string Setting = "LANVITIA_BT_DEVICES";

	static readonly Dictionary<string, (string host, int port)> ports = new Dictionary<string, (string, int)> (StringComparer.OrdinalIgnoreCase);

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Initialize ()
	{
		var setting = System.Environment.GetEnvironmentVariable (Setting);
		if (string.IsNullOrWhiteSpace (setting))
			return;

		var adapter = BluetoothAdapter.StandIn ??= new BluetoothAdapter ("02:00:00:00:00:00", "LanviTia stand-in");
		foreach (var entry in setting.Split (new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
			var parts = entry.Trim ().Split ('=');
			var target = parts.Length == 2 ? LoopbackEndpoint.Parse (parts [1]) : null;
			if (target == null) {
				Console.Error.WriteLine ($"{Setting}: ignored '{entry}' (expected MAC[/name]=host:port)");
				continue;
			}
			var id = parts [0].Trim ().Split (new[] { '/' }, 2);
			var address = id [0].ToUpperInvariant ();
			adapter.AddDevice (new BluetoothDevice (address, id.Length > 1 ? id [1] : "Stand-in " + target.Value.port) { BondState = Bond.Bonded });
			ports [address] = target.Value;
		}
		lock (Android.Content.PM.PackageManager.Features)
			Android.Content.PM.PackageManager.Features.Add ("android.hardware.bluetooth");

		var previous = BluetoothSocket.Connector;
		BluetoothSocket.Connector = socket =>
			ports.TryGetValue (socket.RemoteDevice.Address, out var target) ? LoopbackEndpoint.Open (target.host, target.port) : previous?.Invoke (socket);
	}
}

/// <summary>A host:port of a loopback device stand-in.</summary>
static class LoopbackEndpoint
{
	public static (string host, int port)? Parse (string text)
	{
		var colon = text.LastIndexOf (':');
		if (colon <= 0 || !int.TryParse (text.Substring (colon + 1).Trim (), out var port) || port <= 0 || port > 65535)
			return null;
		return (text.Substring (0, colon).Trim (), port);
	}

	/// <summary>A TCP stream to the port (closing it closes the connection), or null when nothing answers there.</summary>
	public static Stream? Open (string host, int port)
	{
		var client = new TcpClient { NoDelay = true };
		try {
			client.Connect (host, port);
			return new NetworkStream (client.Client, true);
		} catch (SocketException) {
			client.Close ();
			return null;
		}
	}
}
