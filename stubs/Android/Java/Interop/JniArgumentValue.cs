// Stand-in for the Android host (Mono.Android): one JNI call argument (a jvalue union), and the
// decoding of an argument list by the JNI signature in the member id, for the call recorder.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Java.Interop;

[StructLayout (LayoutKind.Explicit)]
public struct JniArgumentValue
{
	[FieldOffset (0)] bool z;
	[FieldOffset (0)] sbyte b;
	[FieldOffset (0)] char c;
	[FieldOffset (0)] short s;
	[FieldOffset (0)] int i;
	[FieldOffset (0)] IntPtr l;

	public JniArgumentValue (bool value) { this = default; z = value; }
	public JniArgumentValue (sbyte value) { this = default; b = value; }
	public JniArgumentValue (char value) { this = default; c = value; }
	public JniArgumentValue (short value) { this = default; s = value; }
	public JniArgumentValue (int value) { this = default; i = value; }
	public JniArgumentValue (IntPtr value) { this = default; l = value; }

	/// <summary>
	/// The arguments as managed values, read by the parameter types of memberId
	/// ("name.(IB[BLjava/lang/String;)I" or "(I)V"); objects and arrays come from the handle table.
	/// </summary>
	internal static unsafe object?[] Decode (string memberId, JniArgumentValue* args)
	{
		var values = new List<object?> ();
		int open = memberId.IndexOf ('(');
		if (open < 0)
			return values.ToArray ();
		for (int pos = open + 1; memberId [pos] != ')'; pos++) {
			var arg = args [values.Count];
			switch (memberId [pos]) {
			case 'Z': values.Add (arg.z); break;
			case 'B': values.Add (arg.b); break;
			case 'C': values.Add (arg.c); break;
			case 'S': values.Add (arg.s); break;
			case 'I': values.Add (arg.i); break;
			case 'L':
			case '[':
				while (memberId [pos] == '[')
					pos++;
				if (memberId [pos] == 'L')
					pos = memberId.IndexOf (';', pos);
				values.Add (JniHandles.ToManaged (JniHandles.Get (arg.l)));
				break;
			default:
				throw new NotSupportedException ($"JNI type '{memberId [pos]}' in {memberId}");
			}
		}
		return values.ToArray ();
	}
}
