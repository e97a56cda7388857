// Stand-in for the Android host (Mono.Android): android.bluetooth.le.ScanCallback, the BLE scan result listener.
using Android.Runtime;

namespace Android.Bluetooth.LE;

[Register ("android/bluetooth/le/ScanCallback", DoNotGenerateAcw = true)]
public abstract class ScanCallback : Java.Lang.Object
{
	protected ScanCallback ()
	{
	}

	public virtual void OnScanResult ([GeneratedEnum] ScanCallbackType callbackType, ScanResult? result)
	{
	}

	public virtual void OnScanFailed ([GeneratedEnum] ScanFailure errorCode)
	{
	}
}
