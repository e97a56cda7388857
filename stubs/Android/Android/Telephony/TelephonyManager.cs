// Stand-in for the Android host (Mono.Android): android.telephony.TelephonyManager on a phone without
// telephony: no device id or IMEI (null, as Android gives on such devices).
using Android.Runtime;

namespace Android.Telephony;

[Register ("android/telephony/TelephonyManager", DoNotGenerateAcw = true)]
public class TelephonyManager : Java.Lang.Object
{
	internal TelephonyManager ()
	{
	}

	public string? DeviceId => null;

	public string? Imei => null;
}
