// Stand-in for the Android host (Mono.Android): Android.Runtime.AndroidEnvironment, whose UnhandledExceptionRaiser
// is raised for an exception that reaches the UI thread's loop; a handler that sets Handled keeps the app running.
using System;

namespace Android.Runtime;

public static class AndroidEnvironment
{
	public static event EventHandler<RaiseThrowableEventArgs>? UnhandledExceptionRaiser;

	internal static bool Raise (Exception exception)
	{
		var args = new RaiseThrowableEventArgs (exception);
		UnhandledExceptionRaiser?.Invoke (null, args);
		return args.Handled;
	}
}

public class RaiseThrowableEventArgs : EventArgs
{
	public RaiseThrowableEventArgs (Exception exception)
	{
		Exception = exception;
	}

	public Exception Exception { get; }

	public bool Handled { get; set; }
}
