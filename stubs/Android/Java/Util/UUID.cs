// Stand-in for the Android host (Mono.Android): java.util.UUID, made from two longs or parsed from its
// text form (8-4-4-4-12 hex digits).
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Util;

[Register ("java/util/UUID", DoNotGenerateAcw = true)]
public sealed class UUID : Java.Lang.Object
{
	public UUID (long mostSigBits, long leastSigBits)
	{
		MostSignificantBits = mostSigBits;
		LeastSignificantBits = leastSigBits;
	}

	public long MostSignificantBits { get; }

	public long LeastSignificantBits { get; }

	public static UUID FromString (string name)
	{
		var parts = name?.Split ('-');
		if (parts == null || parts.Length != 5)
			throw new Java.Lang.IllegalArgumentException ("Invalid UUID string: " + name);
		try {
			long Hex (string s) => long.Parse (s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			long most = (Hex (parts [0]) << 32) | (Hex (parts [1]) << 16) | Hex (parts [2]);
			long least = (Hex (parts [3]) << 48) | Hex (parts [4]);
			return new UUID (most, least);
		} catch (FormatException) {
			throw new Java.Lang.IllegalArgumentException ("Invalid UUID string: " + name);
		} catch (OverflowException) {
			throw new Java.Lang.IllegalArgumentException ("Invalid UUID string: " + name);
		}
	}

	public override string ToString ()
	{
		string Hex (long value, int digits) => (value & (digits == 16 ? -1L : (1L << (digits * 4)) - 1)).ToString ("x" + digits, CultureInfo.InvariantCulture);
		return Hex (MostSignificantBits >> 32, 8) + "-" + Hex (MostSignificantBits >> 16, 4) + "-" + Hex (MostSignificantBits, 4) + "-"
			+ Hex (LeastSignificantBits >> 48, 4) + "-" + Hex (LeastSignificantBits, 12);
	}

	public override bool Equals (object? obj) => obj is UUID o && o.MostSignificantBits == MostSignificantBits && o.LeastSignificantBits == LeastSignificantBits;

	public override int GetHashCode () => (MostSignificantBits ^ LeastSignificantBits).GetHashCode ();
}
