// Stand-in for the Android host (Mono.Android): android.util.DisplayMetrics, the screen's density: an
// mdpi phone (density 1).
using Android.Runtime;

namespace Android.Util;

[Register ("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
public class DisplayMetrics : Java.Lang.Object
{
	public float Density { get; set; } = 1f;
}
