// Stand-in for the Android host (Mono.Android): streams between Java and managed code. The Java
// java.io.InputStream/OutputStream behind a handle is the managed Stream itself, so a device handler
// hands out a Stream (e.g. a MemoryStream) and the binding gets that same Stream back.
using System;
using System.IO;
using Java.Interop;

namespace Android.Runtime;

public static class InputStreamAdapter
{
	public static IntPtr ToLocalJniHandle (Stream? stream)
	{
		return JniHandles.NewRef (stream);
	}
}

public static class OutputStreamAdapter
{
	public static IntPtr ToLocalJniHandle (Stream? stream)
	{
		return JniHandles.NewRef (stream);
	}
}

public static class InputStreamInvoker
{
	public static Stream? FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
	{
		return StreamFrom (handle, transfer);
	}

	internal static Stream? StreamFrom (IntPtr handle, JniHandleOwnership transfer)
	{
		var stream = (Stream?) JniHandles.Get (handle);
		if (transfer != JniHandleOwnership.DoNotTransfer)
			JniHandles.Delete (handle);
		return stream;
	}
}

public static class OutputStreamInvoker
{
	public static Stream? FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
	{
		return InputStreamInvoker.StreamFrom (handle, transfer);
	}
}
