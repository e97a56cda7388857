// Stand-in for the Android host (Mono.Android): android.content.res.AssetManager, the files packed
// with the app (Assets/). They are read from the folder in the setting LANVITIA_ASSETS_DIR; without
// it the app has no assets and Open throws FileNotFoundException.
using System.IO;
using Android.Runtime;

namespace Android.Content.Res;

[Register ("android/content/res/AssetManager", DoNotGenerateAcw = true)]
public sealed class AssetManager : Java.Lang.Object
{
	internal static readonly AssetManager Instance = new AssetManager ();

	AssetManager ()
	{
	}

	public Stream Open (string fileName)
	{
		var root = System.Environment.GetEnvironmentVariable ("LANVITIA_ASSETS_DIR");
		var path = string.IsNullOrEmpty (root) ? null : Path.Combine (root, fileName);
		if (path == null || !File.Exists (path))
			throw new Java.IO.FileNotFoundException (fileName);
		return File.OpenRead (path);
	}

	public string[] List (string path)
	{
		var root = System.Environment.GetEnvironmentVariable ("LANVITIA_ASSETS_DIR");
		var folder = string.IsNullOrEmpty (root) ? null : Path.Combine (root, path);
		return folder != null && Directory.Exists (folder) ? System.Array.ConvertAll (Directory.GetFileSystemEntries (folder), Path.GetFileName) : new string[0];
	}
}
