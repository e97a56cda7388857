// Stand-in for the Android host (Mono.Android): android.net.wifi.WifiManager. Only a phone with the
// Wi-Fi feature has one (see PackageManager.Features); the stand-in radio is on and connected, and
// Reconnect/SetWifiEnabled are recorded in its state.
using Android.Runtime;

namespace Android.Net.Wifi;

[Register ("android/net/wifi/WifiManager", DoNotGenerateAcw = true)]
public class WifiManager : Java.Lang.Object
{
	static bool enabled = true;

	internal WifiManager ()
	{
	}

	public bool IsWifiEnabled => enabled;

	public bool SetWifiEnabled (bool value)
	{
		enabled = value;
		return true;
	}

	public bool Reconnect () => enabled;

	public bool Disconnect () => true;
}
