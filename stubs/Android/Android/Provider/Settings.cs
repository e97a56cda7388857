// Stand-in for the Android host (Mono.Android): names from android.provider (Settings keys and
// actions, the columns of an openable document, DocumentsContract extras). Constants only.
namespace Android.Provider;

public sealed class Settings
{

	public sealed class Secure
	{
		public const string AndroidId = "android_id";
	}

	public sealed class Panel
	{
		public const string ActionWifi = "android.settings.panel.action.WIFI";
	}
}

public static class OpenableColumns
{
	public const string DisplayName = "_display_name";
	public const string Size = "_size";
}

public static class DocumentsContract
{
	public const string ExtraInitialUri = "android.provider.extra.INITIAL_URI";
}
