// Stand-in for the Android host (Mono.Android): android.bluetooth.BluetoothAdapter. This phone has no
// Bluetooth: DefaultAdapter is null. A Bluetooth device stand-in sets BluetoothAdapter.StandIn (the
// hook) to an adapter that knows its remote devices (AddDevice): discovery reports them, and sockets
// connect through BluetoothSocket.Connector.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Bluetooth;

[Register ("android/bluetooth/BluetoothAdapter", DoNotGenerateAcw = true)]
public class BluetoothAdapter : Java.Lang.Object
{
	public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
	public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

	readonly Dictionary<string, BluetoothDevice> devices = new Dictionary<string, BluetoothDevice> (StringComparer.OrdinalIgnoreCase);

	/// <summary>Stand-in: the phone's adapter; null (no Bluetooth) unless a device stand-in sets one.</summary>
	public static BluetoothAdapter? StandIn { get; set; }

	public static BluetoothAdapter? DefaultAdapter => StandIn;

	public BluetoothAdapter (string address, string name)
	{
		Address = address;
		Name = name;
	}

	public string Address { get; }

	public string Name { get; }

	public bool IsEnabled { get; private set; } = true;

	public bool IsDiscovering { get; private set; }

	/// <summary>Stand-in: a remote device the adapter knows (bonded devices are listed in BondedDevices).</summary>
	public void AddDevice (BluetoothDevice device)
	{
		lock (devices)
			devices [device.Address] = device;
	}

	public ICollection<BluetoothDevice> BondedDevices {
		get {
			lock (devices)
				return new List<BluetoothDevice> (devices.Values).FindAll (d => d.BondState == Bond.Bonded);
		}
	}

	public bool Enable ()
	{
		IsEnabled = true;
		return true;
	}

	public bool Disable ()
	{
		IsEnabled = false;
		return true;
	}

	/// <summary>
	/// Discovers the known devices: broadcasts ActionFound for each (with ExtraDevice and
	/// ExtraName), then ActionDiscoveryFinished, to the registered receivers on this thread.
	/// </summary>
	public bool StartDiscovery ()
	{
		if (!IsEnabled)
			return false;
		IsDiscovering = true;
		var context = Android.Content.Context.HostApplication ?? new Android.Content.ContextWrapper ();
		List<BluetoothDevice> found;
		lock (devices)
			found = new List<BluetoothDevice> (devices.Values);
		foreach (var device in found) {
			if (!IsDiscovering)
				break;
			var intent = new Android.Content.Intent (BluetoothDevice.ActionFound);
			intent.PutExtra (BluetoothDevice.ExtraDevice, device);
			intent.PutExtra (BluetoothDevice.ExtraName, device.Name);
			context.SendBroadcast (intent);
		}
		IsDiscovering = false;
		context.SendBroadcast (new Android.Content.Intent (ActionDiscoveryFinished));
		return true;
	}

	/// <summary>The BLE scanner over the devices this adapter knows (a phone without Bluetooth has no adapter).</summary>
	public Android.Bluetooth.LE.BluetoothLeScanner? BluetoothLeScanner {
		get {
			List<BluetoothDevice> known;
			lock (devices)
				known = new List<BluetoothDevice> (devices.Values);
			return IsEnabled ? new Android.Bluetooth.LE.BluetoothLeScanner (known) : null;
		}
	}

	public bool CancelDiscovery ()
	{
		IsDiscovering = false;
		return IsEnabled;
	}

	static bool CheckBluetoothAddress (string? address)
	{
		if (address == null || address.Length != 17)
			return false;
		for (int i = 0; i < 17; i++) {
			var c = address [i];
			if (i % 3 == 2 ? c != ':' : !Uri.IsHexDigit (c) || char.IsLower (c))
				return false;
		}
		return true;
	}

	/// <summary>The device at the address: a known one, else a new unbonded device that nothing answers at.</summary>
	public BluetoothDevice GetRemoteDevice (string address)
	{
		if (!CheckBluetoothAddress (address))
			throw new Java.Lang.IllegalArgumentException (address + " is not a valid Bluetooth address");
		lock (devices)
			return devices.TryGetValue (address, out var device) ? device : new BluetoothDevice (address, null);
	}
}
