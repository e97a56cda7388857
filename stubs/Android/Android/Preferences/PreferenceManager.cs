// Stand-in for the Android host (Mono.Android): android.preference.PreferenceManager, which opens the
// app's default shared preferences ("<package>_preferences" in the context's shared_prefs folder).
using Android.Content;

namespace Android.Preferences;

public static class PreferenceManager
{
	public static ISharedPreferences? GetDefaultSharedPreferences (Context? context)
	{
		return context?.GetSharedPreferences (context.PackageName + "_preferences", FileCreationMode.Private);
	}
}
