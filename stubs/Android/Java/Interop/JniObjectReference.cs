// Stand-in for the Android host (Mono.Android): a JNI object reference, i.e. a handle in the
// stand-in's handle table.
using System;

namespace Java.Interop;

public struct JniObjectReference
{
	internal JniObjectReference (IntPtr handle)
	{
		Handle = handle;
	}

	public IntPtr Handle { get; }
}
