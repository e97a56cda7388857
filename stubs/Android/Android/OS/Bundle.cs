// Stand-in for the Android host (Mono.Android): android.os.Bundle, a map of typed values (intent extras,
// saved state). As on Android, a getter of a missing key or a value of another type gives the default.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS;

[Register ("android/os/Bundle", DoNotGenerateAcw = true)]
public sealed class Bundle : Java.Lang.Object, IParcelable
{
	readonly Dictionary<string, object?> values = new Dictionary<string, object?> ();

	public Bundle ()
	{
	}

	/// <summary>A copy of the other bundle's values.</summary>
	public Bundle (Bundle? b)
	{
		if (b != null)
			PutAll (b);
	}

	public int Size () => values.Count;

	public bool IsEmpty => values.Count == 0;

	public bool ContainsKey (string? key) => key != null && values.ContainsKey (key);

	public void Remove (string? key)
	{
		if (key != null)
			values.Remove (key);
	}

	public void Clear () => values.Clear ();

	public void PutAll (Bundle bundle)
	{
		foreach (var pair in bundle.values)
			values [pair.Key] = pair.Value;
	}

	/// <summary>The value stored under the key, whatever its type; null if none.</summary>
	public Java.Lang.Object? Get (string? key) => Value<object> (key) as Java.Lang.Object;

	internal void Put (string? key, object? value)
	{
		values [key ?? string.Empty] = value;
	}

	T? Value<T> (string? key)
	{
		return values.TryGetValue (key ?? string.Empty, out var value) && value is T typed ? typed : default;
	}

	T Value<T> (string? key, T defaultValue) where T : struct
	{
		return values.TryGetValue (key ?? string.Empty, out var value) && value is T typed ? typed : defaultValue;
	}

	public void PutBoolean (string? key, bool value) => Put (key, value);
	public void PutInt (string? key, int value) => Put (key, value);
	public void PutLong (string? key, long value) => Put (key, value);
	public void PutDouble (string? key, double value) => Put (key, value);
	public void PutString (string? key, string? value) => Put (key, value);

	public bool GetBoolean (string? key) => Value (key, false);
	public bool GetBoolean (string? key, bool defaultValue) => Value (key, defaultValue);
	public int GetInt (string? key) => Value (key, 0);
	public int GetInt (string? key, int defaultValue) => Value (key, defaultValue);
	public long GetLong (string? key) => Value (key, 0L);
	public long GetLong (string? key, long defaultValue) => Value (key, defaultValue);
	public double GetDouble (string? key) => Value (key, 0d);
	public double GetDouble (string? key, double defaultValue) => Value (key, defaultValue);
	public string? GetString (string? key) => Value<string> (key);
	public string? GetString (string? key, string? defaultValue) => Value<string> (key) ?? defaultValue;
	public Java.Lang.Object? GetParcelable (string? key) => Value<IParcelable> (key) as Java.Lang.Object;

	public override string ToString () => "Bundle[" + string.Join (", ", values.Keys) + "]";
}
