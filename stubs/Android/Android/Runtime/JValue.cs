// Stand-in for the Android host (Mono.Android): one argument of a JNIEnv.Call*Method call. It has
// the layout of Java.Interop.JniArgumentValue, which decodes it for the call recorder.
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime;

[StructLayout (LayoutKind.Explicit)]
public struct JValue
{
	[FieldOffset (0)] bool z;
	[FieldOffset (0)] sbyte b;
	[FieldOffset (0)] int i;
	[FieldOffset (0)] IntPtr l;

	public JValue (bool value) { this = default; z = value; }
	public JValue (sbyte value) { this = default; b = value; }
	public JValue (int value) { this = default; i = value; }
	public JValue (IntPtr value) { this = default; l = value; }
	public JValue (IJavaObject? value) { this = default; l = value?.Handle ?? IntPtr.Zero; }
}
