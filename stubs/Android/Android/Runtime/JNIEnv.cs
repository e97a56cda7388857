// Stand-in for the Android host (Mono.Android): the JNI functions the bindings call, over the
// stand-in's handle table. Strings and arrays round-trip for real: NewString/NewArray store the
// value (an array as a copy, as Java would), GetString/GetArray/CopyArray read it back. Method calls
// through GetMethodID/Call*Method are recorded and answered by JavaStandIn like JniPeerMembers calls,
// under the class the method ID was looked up on.
using System;
using Java.Interop;

namespace Android.Runtime;

public static class JNIEnv
{
	public static IntPtr NewString (string? text)
	{
		return JniHandles.NewRef (text);
	}

	public static string? GetString (IntPtr value, JniHandleOwnership transfer)
	{
		var text = (string?) JniHandles.Get (value);
		Release (value, transfer);
		return text;
	}

	public static IntPtr NewArray<T> (T[]? array)
	{
		return JniHandles.NewRef (array?.Clone ());
	}

	/// <summary>Copies the Java array into dest (the way back for output buffers).</summary>
	public static void CopyArray<T> (IntPtr src, T[] dest)
	{
		Array.Copy ((Array) JniHandles.Get (src)!, dest, dest.Length);
	}

	/// <summary>Copies src into the Java array (a managed override's output back to a Java caller).</summary>
	public static void CopyArray<T> (T[] src, IntPtr dest)
	{
		Array.Copy (src, (Array) JniHandles.Get (dest)!, src.Length);
	}

	/// <summary>A managed copy of the Java array; Java objects in it come back as their managed peers.</summary>
	public static Array? GetArray (IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
	{
		var source = (Array?) JniHandles.Get (array_ptr);
		Release (array_ptr, transfer);
		if (source == null)
			return null;
		var result = Array.CreateInstance (element_type, source.Length);
		for (int i = 0; i < source.Length; i++)
			result.SetValue (JniHandles.ToManaged (source.GetValue (i), element_type), i);
		return result;
	}

	public static void DeleteLocalRef (IntPtr handle)
	{
		JniHandles.Delete (handle);
	}

	public static IntPtr NewGlobalRef (IntPtr handle)
	{
		return JniHandles.NewRef (JniHandles.Get (handle));
	}

	public static void DeleteGlobalRef (IntPtr handle)
	{
		JniHandles.Delete (handle);
	}

	public static IntPtr GetObjectClass (IntPtr handle)
	{
		return JniHandles.NewRef (JavaStandIn.ClassOf (((JavaStandIn) JniHandles.Get (handle)!).JavaClass));
	}

	/// <summary>The stand-in knows no class hierarchy: an object is an instance of the class it was made as.</summary>
	public static bool IsInstanceOf (IntPtr obj, IntPtr clazz)
	{
		return ((JavaStandIn) JniHandles.Get (obj)!).JavaClass == ((JavaStandIn) JniHandles.Get (clazz)!).JavaClass;
	}

	public static string GetClassNameFromInstance (IntPtr handle)
	{
		return ((JavaStandIn) JniHandles.Get (handle)!).JavaClass.Replace ('/', '.');
	}

	public static IntPtr ToLocalJniHandle (IJavaObject? value)
	{
		return value == null ? IntPtr.Zero : NewGlobalRef (value.Handle);
	}

	/// <summary>Makes a Java object of the class (for a managed class with a Java counterpart).</summary>
	public static IntPtr StartCreateInstance (string jniClassName, string signature)
	{
		return JniHandles.NewRef (new JavaStandIn (jniClassName));
	}

	/// <summary>Runs its Java constructor: recorded as "&lt;init&gt;.(signature)".</summary>
	public static unsafe void FinishCreateInstance (IntPtr instance, string signature)
	{
		JavaStandIn.CallInstance (((JavaStandIn) JniHandles.Get (instance)!).JavaClass, instance, "<init>." + signature, null);
	}

	/// <summary>A method ID: a handle whose table entry is the pair (class name, member id "name.(signature)").</summary>
	public static IntPtr GetMethodID (IntPtr kls, string name, string signature)
	{
		return JniHandles.NewRef ((((JavaStandIn) JniHandles.Get (kls)!).JavaClass, name + "." + signature));
	}

	public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod)
	{
		Call (jobject, jmethod, null);
	}

	public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* parms)
	{
		Call (jobject, jmethod, parms);
	}

	public static unsafe int CallIntMethod (IntPtr jobject, IntPtr jmethod)
	{
		return JniHandles.ToPrimitive<int> (Call (jobject, jmethod, null));
	}

	public static unsafe int CallIntMethod (IntPtr jobject, IntPtr jmethod, JValue* parms)
	{
		return JniHandles.ToPrimitive<int> (Call (jobject, jmethod, parms));
	}

	static unsafe object? Call (IntPtr jobject, IntPtr jmethod, JValue* parms)
	{
		var (javaClass, memberId) = ((string, string)) JniHandles.Get (jmethod)!;
		return JavaStandIn.CallInstance (javaClass, jobject, memberId, (JniArgumentValue*) parms);
	}

	static void Release (IntPtr handle, JniHandleOwnership transfer)
	{
		if (transfer != JniHandleOwnership.DoNotTransfer)
			JniHandles.Delete (handle);
	}
}
