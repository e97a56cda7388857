// Stand-in for the Android host (Mono.Android): the JNI reference table. There is no Java VM, so a
// JNI handle is just a number that names a managed object standing for the Java object: a string
// for java.lang.String, a managed array for a Java array, a List for java.util.ArrayList, a Stream
// for java.io.Input/OutputStream, and a JavaStandIn for any other Java object or class.
using System;
using System.Collections.Generic;

namespace Java.Interop;

internal static class JniHandles
{
	static readonly object gate = new object ();
	static readonly Dictionary<IntPtr, object> table = new Dictionary<IntPtr, object> ();
	static long last;

	/// <summary>A new reference to the value; null gives the null handle.</summary>
	internal static IntPtr NewRef (object? value)
	{
		if (value == null)
			return IntPtr.Zero;
		lock (gate) {
			var handle = new IntPtr (++last);
			table [handle] = value;
			return handle;
		}
	}

	/// <summary>The object behind the handle; null for the null handle.</summary>
	internal static object? Get (IntPtr handle)
	{
		if (handle == IntPtr.Zero)
			return null;
		lock (gate)
			return table [handle];
	}

	internal static void Delete (IntPtr handle)
	{
		lock (gate)
			table.Remove (handle);
	}

	/// <summary>Managed code sees a Java object through its managed peer when it has one.</summary>
	internal static object? ToManaged (object? java)
	{
		return java is JavaStandIn { Peer: { } peer } ? peer : java;
	}

	/// <summary>As ToManaged, but makes a peer of the wanted type for a Java object (array elements).</summary>
	internal static object? ToManaged (object? java, Type wanted)
	{
		if (java is JavaStandIn && typeof (Android.Runtime.IJavaObject).IsAssignableFrom (wanted))
			return Java.Lang.Object.GetObject (NewRef (java), Android.Runtime.JniHandleOwnership.TransferLocalRef, wanted);
		return ToManaged (java);
	}

	/// <summary>A managed peer goes to Java as the Java object it wraps; anything else as it is.</summary>
	internal static object? ToJava (object? managed)
	{
		return managed is Java.Lang.Object peer ? Get (peer.Handle) : managed;
	}

	/// <summary>A device's answer for a primitive result: null (no answer) is 0 or false.</summary>
	internal static T ToPrimitive<T> (object? answer)
	{
		return answer == null ? default! : (T) Convert.ChangeType (answer, typeof (T));
	}

	/// <summary>A device's answer for an object result, as a new local reference.</summary>
	internal static JniObjectReference ToLocalRef (object? answer)
	{
		return new JniObjectReference (NewRef (ToJava (answer)));
	}
}
