// Stand-in for the Android host (Mono.Android): java.io.File, a path on this machine's file system.
using System.IO;
using Android.Runtime;

namespace Java.IO;

[Register ("java/io/File", DoNotGenerateAcw = true)]
public class File : Java.Lang.Object, ISerializable
{
	public File (string pathname)
	{
		Path = pathname;
	}

	public File (File? parent, string child)
	{
		Path = parent == null ? child : System.IO.Path.Combine (parent.Path, child);
	}

	public File (string? parent, string child)
	{
		Path = parent == null ? child : System.IO.Path.Combine (parent, child);
	}

	public string Path { get; }

	public string AbsolutePath => System.IO.Path.GetFullPath (Path);

	public string Name => System.IO.Path.GetFileName (Path);

	public string? Parent => System.IO.Path.GetDirectoryName (Path);

	public bool Exists () => System.IO.File.Exists (Path) || Directory.Exists (Path);

	public long Length () => System.IO.File.Exists (Path) ? new FileInfo (Path).Length : 0;

	public bool Mkdirs ()
	{
		if (Directory.Exists (Path))
			return false;
		// A plain file at Path makes this throw here; Java's mkdirs returns false instead.
		Directory.CreateDirectory (Path);
		return true;
	}

	public bool Delete ()
	{
		if (System.IO.File.Exists (Path)) {
			System.IO.File.Delete (Path);
			return true;
		}
		if (Directory.Exists (Path) && Directory.GetFileSystemEntries (Path).Length == 0) {
			Directory.Delete (Path);
			return true;
		}
		return false;
	}

	public string[]? List () => Directory.Exists (Path) ? System.Array.ConvertAll (Directory.GetFileSystemEntries (Path), System.IO.Path.GetFileName) : null;

	public override string ToString () => Path;
}
