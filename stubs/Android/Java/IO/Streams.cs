// Stand-in for the Android host (Mono.Android): java.io.FileDescriptor and the Java byte streams over
// files (FileInputStream/FileOutputStream), each backed by a managed FileStream. Read returns -1 at
// the end, as in Java.
using System;
using System.IO;
using Android.Runtime;

namespace Java.IO;

/// <summary>An open file: here, the path and the access it was opened for.</summary>
[Register ("java/io/FileDescriptor", DoNotGenerateAcw = true)]
public sealed class FileDescriptor : Java.Lang.Object
{
	internal FileDescriptor (string path, FileAccess access)
	{
		FilePath = path;
		Access = access;
	}

	internal string FilePath { get; }

	internal FileAccess Access { get; }

	/// <summary>
	/// Checks only that the path exists; Java's valid() tells whether the descriptor is still open.
	/// </summary>
	public bool Valid () => System.IO.File.Exists (FilePath);
}

[Register ("java/io/InputStream", DoNotGenerateAcw = true)]
public abstract class InputStream : Java.Lang.Object
{
	protected abstract Stream BaseStream { get; }

	public virtual int Read ()
	{
		return BaseStream.ReadByte ();
	}

	public virtual int Read (byte[] b) => Read (b, 0, b.Length);

	public virtual int Read (byte[] b, int off, int len)
	{
		if (len == 0)
			return 0;
		int n = BaseStream.Read (b, off, len);
		return n == 0 ? -1 : n;
	}

	public virtual int Available () => BaseStream.CanSeek ? (int) Math.Min (int.MaxValue, BaseStream.Length - BaseStream.Position) : 0;

	public virtual void Close () => BaseStream.Dispose ();

	protected override void Dispose (bool disposing)
	{
		if (disposing)
			Close ();
	}
}

[Register ("java/io/OutputStream", DoNotGenerateAcw = true)]
public abstract class OutputStream : Java.Lang.Object
{
	protected abstract Stream BaseStream { get; }

	public virtual void Write (int b) => BaseStream.WriteByte ((byte) b);

	public virtual void Write (byte[] b) => Write (b, 0, b.Length);

	public virtual void Write (byte[] b, int off, int len) => BaseStream.Write (b, off, len);

	public virtual void Flush () => BaseStream.Flush ();

	public virtual void Close () => BaseStream.Dispose ();

	protected override void Dispose (bool disposing)
	{
		if (disposing)
			Close ();
	}
}

[Register ("java/io/FileInputStream", DoNotGenerateAcw = true)]
public class FileInputStream : InputStream
{
	readonly FileStream stream;

	public FileInputStream (string name)
	{
		stream = Open (name);
	}

	public FileInputStream (File file)
	{
		stream = Open (file.Path);
	}

	public FileInputStream (FileDescriptor fdObj)
	{
		stream = Open (fdObj.FilePath);
	}

	static FileStream Open (string path)
	{
		try {
			return new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		} catch (System.IO.IOException e) {
			throw new FileNotFoundException (path + ": " + e.Message);
		} catch (UnauthorizedAccessException e) {
			throw new FileNotFoundException (path + ": " + e.Message);
		}
	}

	protected override Stream BaseStream => stream;
}

[Register ("java/io/FileOutputStream", DoNotGenerateAcw = true)]
public class FileOutputStream : OutputStream
{
	readonly FileStream stream;

	public FileOutputStream (string name) : this (name, false)
	{
	}

	public FileOutputStream (string name, bool append)
	{
		stream = Open (name, append);
	}

	public FileOutputStream (File file) : this (file.Path, false)
	{
	}

	public FileOutputStream (File file, bool append) : this (file.Path, append)
	{
	}

	public FileOutputStream (FileDescriptor fdObj)
	{
		// Opens the path anew and truncates it; in Java this writes through the same open
		// descriptor, without truncating.
		stream = Open (fdObj.FilePath, false);
	}

	static FileStream Open (string path, bool append)
	{
		try {
			return new FileStream (path, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read);
		} catch (System.IO.IOException e) {
			throw new FileNotFoundException (path + ": " + e.Message);
		} catch (UnauthorizedAccessException e) {
			throw new FileNotFoundException (path + ": " + e.Message);
		}
	}

	protected override Stream BaseStream => stream;
}
