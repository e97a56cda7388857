// Stand-in for the Android host (Mono.Android): android.bluetooth.BluetoothDevice, a remote device,
// and BluetoothSocket, an RFCOMM connection to it. A socket connects through the hook
// BluetoothSocket.Connector (set by a device stand-in: it returns the stream to talk over, e.g. a
// loopback TCP stream, or null when nothing answers); without it Connect fails as with a device
// out of range.
using System;
using System.IO;
using Android.Runtime;

namespace Android.Bluetooth;

[Register ("android/bluetooth/BluetoothDevice", DoNotGenerateAcw = true)]
public class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
{
	public const string ActionFound = "android.bluetooth.device.action.FOUND";
	public const string ActionNameChanged = "android.bluetooth.device.action.NAME_CHANGED";
	public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
	public const string ExtraName = "android.bluetooth.device.extra.NAME";

	public BluetoothDevice (string address, string? name)
	{
		Address = address;
		Name = name;
	}

	public string Address { get; }

	public string? Name { get; set; }

	public Bond BondState { get; set; } = Bond.None;

	public BluetoothDeviceType Type { get; set; } = BluetoothDeviceType.Classic;

	public BluetoothSocket CreateRfcommSocketToServiceRecord (Java.Util.UUID? uuid) => new BluetoothSocket (this, uuid, true);

	public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord (Java.Util.UUID? uuid) => new BluetoothSocket (this, uuid, false);

	/// <summary>Stand-in: makes the GATT connection to a device (null: nothing answers there).</summary>
	public static Func<BluetoothDevice, BluetoothGattCallback?, BluetoothGatt?>? GattConnector { get; set; }

	/// <summary>
	/// A GATT client for the device, through GattConnector. Where nothing answers, no callbacks are
	/// raised and the connection never finds services.
	/// </summary>
	public virtual BluetoothGatt? ConnectGatt (Android.Content.Context? context, bool autoConnect, BluetoothGattCallback? callback)
	{
		return GattConnector?.Invoke (this, callback) ?? new BluetoothGatt (this, callback);
	}

	public override string ToString () => Address;
}

[Register ("android/bluetooth/BluetoothSocket", DoNotGenerateAcw = true)]
public sealed class BluetoothSocket : Java.Lang.Object
{
	Stream? stream;

	internal BluetoothSocket (BluetoothDevice device, Java.Util.UUID? uuid, bool secure)
	{
		RemoteDevice = device;
		Uuid = uuid;
		Secure = secure;
	}

	/// <summary>Stand-in: opens the stream to the device for a socket (null: no answer).</summary>
	public static Func<BluetoothSocket, Stream?>? Connector { get; set; }

	public BluetoothDevice RemoteDevice { get; }

	/// <summary>Stand-in: the service record UUID the socket was made for.</summary>
	public Java.Util.UUID? Uuid { get; }

	/// <summary>Stand-in: a secure (authenticated) socket.</summary>
	public bool Secure { get; }

	public bool IsConnected => stream != null;

	public Stream? InputStream => stream ?? throw new Java.IO.IOException ("socket not connected");

	public Stream? OutputStream => stream ?? throw new Java.IO.IOException ("socket not connected");

	public void Connect ()
	{
		if (stream != null)
			throw new Java.IO.IOException ("socket already connected");
		stream = Connector?.Invoke (this) ?? throw new Java.IO.IOException ("read failed, socket might closed or timeout, read ret: -1");
	}

	public void Close ()
	{
		stream?.Dispose ();
		stream = null;
	}

	protected override void Dispose (bool disposing)
	{
		if (disposing)
			Close ();
	}
}

public enum Bond
{
	None = 10,
	Bonding = 11,
	Bonded = 12,
}

public enum BluetoothDeviceType
{
	Unknown = 0,
	Classic = 1,
	Le = 2,
	Dual = 3,
}
