// Stand-in for the Android host (Mono.Android): java.lang.Boolean, a boxed bool (Xamarin converts a
// bool to it where a Java object is wanted, e.g. a view tag).
using Android.Runtime;

namespace Java.Lang;

[Register ("java/lang/Boolean", DoNotGenerateAcw = true)]
public sealed class Boolean : Object
{
	public Boolean (bool value)
	{
		Value = value;
	}

	public bool Value { get; }

	public override bool Equals (object? obj) => obj is Boolean other && other.Value == Value;

	public override int GetHashCode () => Value.GetHashCode ();

	public override string ToString () => Value ? "true" : "false";
}
