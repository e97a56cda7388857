// Stand-in for the Android host (Mono.Android): android.os.Environment, the shared ("external")
// storage: a folder on this machine set by LANVITIA_EXTERNAL_DIR (default <temp>/lanvitia/external).
using System.IO;

namespace Android.OS;

public static class Environment
{
	public const string DirectoryDocuments = "Documents";
	public const string DirectoryDownloads = "Download";

	/// <summary>The public folder of that type (Documents, Download …), made if missing.</summary>
	public static Java.IO.File GetExternalStoragePublicDirectory (string? type)
	{
		var path = Path.Combine (Android.Content.Context.DataRoot ("LANVITIA_EXTERNAL_DIR", "external"), type ?? string.Empty);
		Directory.CreateDirectory (path);
		return new Java.IO.File (path);
	}
}
