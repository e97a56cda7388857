// Stand-in for the Android host (Mono.Android): java.lang.Throwable and the Java exceptions the
// stand-in throws or the code catches. As in Xamarin, a Java exception is a managed exception.
using System;
using Android.Runtime;

namespace Java.Lang;

public class Throwable : System.Exception, IJavaObject
{
	public Throwable ()
	{
	}

	public Throwable (string? message) : base (message)
	{
	}

	public Throwable (string? message, Throwable? cause) : base (message, cause)
	{
	}

	/// <summary>
	/// Always zero, because no Java object stands behind this exception, unlike Xamarin's.
	/// </summary>
	public IntPtr Handle => IntPtr.Zero;

	public void Dispose ()
	{
	}
}

public class Exception : Throwable
{
	public Exception ()
	{
	}

	public Exception (string? message) : base (message)
	{
	}

	public Exception (string? message, Throwable? cause) : base (message, cause)
	{
	}
}

public class RuntimeException : Exception
{
	public RuntimeException ()
	{
	}

	public RuntimeException (string? message) : base (message)
	{
	}
}

public class IllegalArgumentException : RuntimeException
{
	public IllegalArgumentException ()
	{
	}

	public IllegalArgumentException (string? message) : base (message)
	{
	}
}

public class IllegalStateException : RuntimeException
{
	public IllegalStateException ()
	{
	}

	public IllegalStateException (string? message) : base (message)
	{
	}
}

public class ClassCastException : RuntimeException
{
	public ClassCastException ()
	{
	}

	public ClassCastException (string? message) : base (message)
	{
	}
}

public class NoSuchMethodException : Exception
{
	public NoSuchMethodException ()
	{
	}

	public NoSuchMethodException (string? message) : base (message)
	{
	}
}

public class NullPointerException : RuntimeException
{
	public NullPointerException ()
	{
	}

	public NullPointerException (string? message) : base (message)
	{
	}
}
