// Stand-in for the Android host (Mono.Android): Bluetooth devices reached over loopback TCP, set by
// the setting LANVITIA_BT_DEVICES, a list of MAC[/name]=host:port separated by ';', e.g.
//   LANVITIA_BT_DEVICES="00:11:22:33:44:55/Printer=127.0.0.1:9100"
// (the device server of stubs/Devices listens there). When the setting is given, the phone has
// Bluetooth (feature android.hardware.bluetooth; an adapter in BluetoothAdapter.StandIn unless one
// is set), each device is bonded and found by discovery, and an RFCOMM socket to it talks over a
// TCP stream to its port (BluetoothSocket.Connector; sockets to other addresses go to the connector
// set before, if any). A GATT connection to it (BluetoothDevice.GattConnector) is a LoopbackGatt over
// such a stream. A port nothing listens on fails as a device out of range. Read when the assembly
// loads.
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
		var previousGatt = BluetoothDevice.GattConnector;
		BluetoothDevice.GattConnector = (device, callback) => {
			if (!ports.TryGetValue (device.Address, out var target))
				return previousGatt?.Invoke (device, callback);
			var stream = LoopbackEndpoint.Open (target.host, target.port);
			return stream == null ? null : new LoopbackGatt (device, callback, stream);
		};
	}
}

/// <summary>
/// A GATT connection to a loopback device, as a serial-over-BLE printer offers it: discovery finds one
/// service with a write characteristic and a notify characteristic. A written value goes to the port;
/// bytes from the port come back as notifications once they are enabled. The callbacks are raised in
/// order on a thread of the connection, as Android raises them off the caller's thread: connected,
/// services discovered, characteristic written, characteristic changed, disconnected.
/// </summary>
sealed class LoopbackGatt : BluetoothGatt
{
	public static readonly Java.Util.UUID ServiceUuid = Java.Util.UUID.FromString ("49535343-fe7d-4ae5-8fa9-9fafd205e455");
	public static readonly Java.Util.UUID WriteUuid = Java.Util.UUID.FromString ("49535343-8841-43f4-a8d4-ecbe34729bb3");
	public static readonly Java.Util.UUID NotifyUuid = Java.Util.UUID.FromString ("49535343-1e4d-4bd7-ba61-43c4e3bb2a0b");

	readonly Stream stream;
	readonly BluetoothGattService service = new BluetoothGattService (ServiceUuid, GattServiceType.Primary);
	readonly BluetoothGattCharacteristic notify = new BluetoothGattCharacteristic (NotifyUuid, GattProperty.Notify, GattPermission.Read);
	readonly System.Collections.Concurrent.BlockingCollection<Action<BluetoothGattCallback>> events = new System.Collections.Concurrent.BlockingCollection<Action<BluetoothGattCallback>> ();

	public LoopbackGatt (BluetoothDevice device, BluetoothGattCallback? callback, Stream stream) : base (device, callback)
	{
		this.stream = stream;
		service.AddCharacteristic (new BluetoothGattCharacteristic (WriteUuid, GattProperty.Write | GattProperty.WriteNoResponse, GattPermission.Write));
		service.AddCharacteristic (notify);
		new System.Threading.Thread (Dispatch) { IsBackground = true, Name = "gatt " + device.Address }.Start ();
		new System.Threading.Thread (Read) { IsBackground = true, Name = "gatt read " + device.Address }.Start ();
		Raise (c => c.OnConnectionStateChange (this, GattStatus.Success, ProfileState.Connected));
	}

	public override bool DiscoverServices ()
	{
		if (IsClosed)
			return false;
		lock (service)
			if (Services.Count == 0)
				AddService (service);
		Raise (c => c.OnServicesDiscovered (this, GattStatus.Success));
		return true;
	}

	public override bool WriteCharacteristic (BluetoothGattCharacteristic? characteristic)
	{
		if (characteristic == null || IsClosed || characteristic.Service != service || characteristic == notify)
			return false;
		var value = characteristic.GetValue () ?? new byte [0];
		try {
			stream.Write (value, 0, value.Length);
		} catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException) {
			return false;
		}
		Raise (c => c.OnCharacteristicWrite (this, characteristic, GattStatus.Success));
		return true;
	}

	public override void Disconnect ()
	{
		stream.Dispose ();
	}

	public override void Close ()
	{
		base.Close ();
		stream.Dispose ();
		events.CompleteAdding ();
	}

	void Raise (Action<BluetoothGattCallback> callbackEvent)
	{
		if (Callback != null && !events.IsAddingCompleted)
			try {
				events.Add (callbackEvent);
			} catch (InvalidOperationException) {
			}
	}

	void Dispatch ()
	{
		foreach (var callbackEvent in events.GetConsumingEnumerable ())
			callbackEvent (Callback!);
	}

	void Read ()
	{
		var buffer = new byte [512];
		try {
			int count;
			while ((count = stream.Read (buffer, 0, buffer.Length)) > 0) {
				var value = new byte [count];
				Array.Copy (buffer, value, count);
				if (notify.Notifying)
					Raise (c => {
						notify.SetValue (value);
						c.OnCharacteristicChanged (this, notify);
					});
			}
		} catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException) {
		}
		Raise (c => c.OnConnectionStateChange (this, GattStatus.Success, ProfileState.Disconnected));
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
