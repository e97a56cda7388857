// Stand-in for the Android host (Mono.Android): android.os.Build, what phone and Android version this
// is: an Android 10 (API 29) phone made by "LanviTia", model "Android host stand-in".
namespace Android.OS;

public static class Build
{
	public static string Manufacturer { get; set; } = "LanviTia";

	public static string Model { get; set; } = "Android host stand-in";





	public static class VERSION
	{
		public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;

		public static string Release { get; set; } = "10";
	}
}

public enum BuildVersionCodes
{
	Base = 1,
	Kitkat = 19,
	Lollipop = 21,
	LollipopMr1 = 22,
	M = 23,
	N = 24,
	NMr1 = 25,
	O = 26,
	OMr1 = 27,
	P = 28,
	Q = 29,
	R = 30,
	S = 31,
}
