// Stand-in for the Android host (Mono.Android): android.bluetooth.le.ScanResult, one device seen by a BLE scan.
using Android.Runtime;

namespace Android.Bluetooth.LE;

[Register ("android/bluetooth/le/ScanResult", DoNotGenerateAcw = true)]
public sealed class ScanResult : Java.Lang.Object
{
	public ScanResult (BluetoothDevice? device)
	{
		Device = device;
	}

	public BluetoothDevice? Device { get; }
}
