// Stand-in for the Android host (Mono.Android): android.util.TypedValue (a resource value holder) and
// the units of a dimension (ComplexUnitType).
using Android.Runtime;

namespace Android.Util;

[Register ("android/util/TypedValue", DoNotGenerateAcw = true)]
public class TypedValue : Java.Lang.Object
{
	public int Data;
}

public enum ComplexUnitType
{
	Px = 0,
	Dip = 1,
	Sp = 2,
	Pt = 3,
	In = 4,
	Mm = 5,
}
