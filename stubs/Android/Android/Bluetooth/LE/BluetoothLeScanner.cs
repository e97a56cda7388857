// Stand-in for the Android host (Mono.Android): android.bluetooth.le.BluetoothLeScanner, the adapter's BLE scanner.
// A scan reports each device the adapter knows (one OnScanResult per device, AllMatches) and keeps no state after.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Bluetooth.LE;

[Register ("android/bluetooth/le/BluetoothLeScanner", DoNotGenerateAcw = true)]
public sealed class BluetoothLeScanner : Java.Lang.Object
{
	readonly IEnumerable<BluetoothDevice> devices;
	readonly HashSet<ScanCallback> running = new HashSet<ScanCallback> ();

	internal BluetoothLeScanner (IEnumerable<BluetoothDevice> devices)
	{
		this.devices = devices;
	}

	public void StartScan (ScanCallback callback)
	{
		lock (running)
			running.Add (callback);
		foreach (var device in devices) {
			lock (running)
				if (!running.Contains (callback))
					return;
			callback.OnScanResult (ScanCallbackType.AllMatches, new ScanResult (device));
		}
	}

	public void StopScan (ScanCallback callback)
	{
		lock (running)
			running.Remove (callback);
	}
}
