// Stand-in for the Android host (Mono.Android): java.lang.Integer, a boxed int (Xamarin converts an
// int to it where a Java object is wanted); Integer.Type is the class of the primitive int.
using Android.Runtime;

namespace Java.Lang;

[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
public sealed class Integer : Object
{
	public Integer (int value)
	{
		Value = value;
	}

	/// <summary>The class of the primitive type int (Integer.TYPE).</summary>
	public static Class Type { get; } = new Class ("int", typeof (int));

	public int Value { get; }

	public int IntValue () => Value;

	public override string ToString () => Value.ToString (System.Globalization.CultureInfo.InvariantCulture);
}
