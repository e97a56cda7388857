// Stand-in for the Android host (Mono.Android): android.content.SharedPreferences and its Editor,
// the app's key/value settings. The stand-in (SharedPreferences) keeps them in an XML file.
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content;

public interface ISharedPreferences : IJavaObject
{
	IDictionary<string, object?> All { get; }
	bool Contains (string? key);
	ISharedPreferencesEditor? Edit ();
	bool GetBoolean (string? key, bool defValue);
	float GetFloat (string? key, float defValue);
	int GetInt (string? key, int defValue);
	long GetLong (string? key, long defValue);
	string? GetString (string? key, string? defValue);
}

public interface ISharedPreferencesEditor : IJavaObject
{
	void Apply ();
	ISharedPreferencesEditor? Clear ();
	bool Commit ();
	ISharedPreferencesEditor? PutBoolean (string? key, bool value);
	ISharedPreferencesEditor? PutInt (string? key, int value);
	ISharedPreferencesEditor? PutLong (string? key, long value);
	ISharedPreferencesEditor? PutString (string? key, string? value);
	ISharedPreferencesEditor? Remove (string? key);
}
