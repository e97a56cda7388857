// Stand-in for the Android host (Mono.Android): passing a managed list where Java takes a
// java.util.ArrayList. The Java list is a copy of the items, as in Mono.Android.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime;

public static class JavaList<T>
{
	public static IntPtr ToLocalJniHandle (IList<T>? items)
	{
		return items == null ? IntPtr.Zero : JniHandles.NewRef (new List<T> (items));
	}
}
