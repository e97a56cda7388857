// Stand-in for the Android host (Mono.Android): android.content.ContentResolver, which opens the
// documents the user picks. On this host a picked document is a file:// URI (the host answers the
// document picker with a file on this machine), so the resolver opens it as that file and
// describes it with one row of OpenableColumns. Other schemes have no provider: FileNotFoundException.
using System.IO;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;

namespace Android.Content;

[Register ("android/content/ContentResolver", DoNotGenerateAcw = true)]
public class ContentResolver : Java.Lang.Object
{
	internal static readonly ContentResolver Instance = new ContentResolver ();

	ContentResolver ()
	{
	}

	static string FilePath (Android.Net.Uri? uri)
	{
		if (uri == null)
			throw new Java.Lang.NullPointerException ("uri");
		if (uri.Scheme != "file" || uri.Path == null)
			throw new Java.IO.FileNotFoundException ("No content provider: " + uri);
		return uri.Path;
	}

	static FileAccess Access (string? mode) => mode == null || mode == "r" ? FileAccess.Read : FileAccess.ReadWrite;

	public Stream? OpenOutputStream (Android.Net.Uri? uri) => OpenOutputStream (uri, "w");

	/// <summary>Mode "w"/"wt" truncates, "wa" appends, "rw"/"rwt" as "w"/"wt" but readable.</summary>
	public Stream? OpenOutputStream (Android.Net.Uri? uri, string? mode)
	{
		var path = FilePath (uri);
		var fileMode = mode != null && mode.Contains ("a") ? FileMode.Append : FileMode.Create;
		var access = fileMode == FileMode.Append ? FileAccess.Write : mode != null && mode.StartsWith ("rw") ? FileAccess.ReadWrite : FileAccess.Write;
		try {
			return new FileStream (path, fileMode, access, FileShare.Read);
		} catch (IOException e) {
			throw new Java.IO.FileNotFoundException (e.Message);
		}
	}

	public ParcelFileDescriptor? OpenFileDescriptor (Android.Net.Uri? uri, string? mode)
	{
		var path = FilePath (uri);
		if (Access (mode) == FileAccess.Read && !File.Exists (path))
			throw new Java.IO.FileNotFoundException (path);
		return new ParcelFileDescriptor (new Java.IO.FileDescriptor (path, Access (mode)));
	}

	/// <summary>The document's display name and size (OpenableColumns), as a documents provider gives them.</summary>
	public ICursor? Query (Android.Net.Uri? uri, string[]? projection, string? selection, string[]? selectionArgs, string? sortOrder)
	{
		var path = FilePath (uri);
		if (!File.Exists (path))
			return null;
		var cursor = new MatrixCursor (new[] { OpenableColumns.DisplayName, OpenableColumns.Size });
		cursor.AddRow (new object?[] { System.IO.Path.GetFileName (path), new FileInfo (path).Length });
		return cursor;
	}
}
