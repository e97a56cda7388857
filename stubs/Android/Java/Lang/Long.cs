// Stand-in for the Android host (Mono.Android): java.lang.Long, a boxed long (Xamarin converts a
// long to it where a Java object is wanted, e.g. a view tag).
using Android.Runtime;

namespace Java.Lang;

[Register ("java/lang/Long", DoNotGenerateAcw = true)]
public sealed class Long : Object
{
	public Long (long value)
	{
		Value = value;
	}

	public long Value { get; }

	public long LongValue () => Value;

	public override bool Equals (object? obj) => obj is Long other && other.Value == Value;

	public override int GetHashCode () => Value.GetHashCode ();

	public override string ToString () => Value.ToString (System.Globalization.CultureInfo.InvariantCulture);
}
