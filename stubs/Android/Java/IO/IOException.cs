// Stand-in for the Android host (Mono.Android): java.io.IOException, an I/O failure of a Java stream
// or socket (a Bluetooth socket, a file descriptor).
namespace Java.IO;

public class IOException : Java.Lang.Exception
{
	public IOException ()
	{
	}

	public IOException (string? message) : base (message)
	{
	}

	public IOException (string? message, Java.Lang.Throwable? cause) : base (message, cause)
	{
	}
}

public class FileNotFoundException : IOException
{
	public FileNotFoundException ()
	{
	}

	public FileNotFoundException (string? message) : base (message)
	{
	}
}
