// Stand-in for the Android host (Mono.Android): android.content.res.Configuration, the device
// configuration (a portrait phone here).
using Android.Runtime;

namespace Android.Content.Res;

[Register ("android/content/res/Configuration", DoNotGenerateAcw = true)]
public sealed class Configuration : Java.Lang.Object
{
	public Orientation Orientation { get; set; } = Orientation.Portrait;
}

public enum Orientation
{
	Undefined = 0,
	Portrait = 1,
	Landscape = 2,
}
