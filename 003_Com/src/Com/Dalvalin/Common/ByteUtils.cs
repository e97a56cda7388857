/*
 * Makes the static methods of the Java class com/dalvalin/common/ByteUtils callable from C# by
 * forwarding each call through JNI. Every wrapper follows one path: turn managed arguments into
 * Java values or local references, pack them in argument order into a stack buffer of
 * JniArgumentValue, invoke the Java static method named by an encoded "name.(descriptor)" string
 * through the shared _members table, and turn the Java result into a managed byte[], short[],
 * string or primitive. Array arguments are copied back into the caller's array and their local
 * references released in finally blocks, so this cleanup runs even when the Java call throws. The
 * class handle, the peer properties and both constructors all draw on the one static _members
 * instance.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Common
{
    /// <summary>
    /// Binds this managed type to the Java class at the given JNI path. DoNotGenerateAcw marks the
    /// Java side as an existing class rather than one to be produced from this C# type, so the Java
    /// method bodies are not part of this code.
    /// </summary>
    [global::Android.Runtime.Register ("com/dalvalin/common/ByteUtils", DoNotGenerateAcw=true)]
    public class ByteUtils : global::Java.Lang.Object {

        /// <summary>
        /// Returns the JNI handle of the Java class object held by _members. The "new" modifier
        /// hides the inherited member of the same name, so code using ByteUtils.class_ref gets this
        /// class and not java.lang.Object.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the runtime the same _members table, so the base Java.Lang.Object resolves methods
        /// and constructors against ByteUtils's Java class. Hidden from the debugger and editor
        /// because callers never use it directly.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Returns the same Java class handle as class_ref. It and ThresholdType are both read from
        /// _members, so all of this class's type information comes from one place.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Reports the managed type registered in _members, which is typeof(ByteUtils) as passed at
        /// its construction.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists instead of creating one. The transfer argument
        /// says whether this peer takes over the given reference or leaves it with the caller.
        /// </summary>
        protected ByteUtils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Created once for the type, pairing the JNI class path with the managed type. Every
        /// Invoke call below looks up its encoded member through this table, so the path here has
        /// to be the same one written in the Register attribute above.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members =
            new XAPeerMembers ("com/dalvalin/common/ByteUtils", typeof (ByteUtils));

        /// <summary>
        /// ".ctor" with descriptor "()V" names the Java no-argument constructor, which takes
        /// nothing and returns void.
        /// </summary>
        [global::Android.Runtime.Register(".ctor",  "()V", "")]
        public unsafe ByteUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The base call starts with a zero handle; if one is already set by the time control
            // gets here, the peer is already tied to a Java object, and going on would create a
            // second Java instance for the same C# object.
            if (Handle != IntPtr.Zero)
                return;

            // Starts building the Java object through the "()V" constructor; passing GetType()
            // rather than typeof(ByteUtils) lets a subclass be the type recorded for the new
            // instance.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // Attaches the new Java reference to this peer; TransferLocalRef means the peer takes
            // ownership of the local reference from here on.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Completes construction only after SetHandle has run; calling it before the handle is
            // attached would leave it with no Java object to finish.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }


        // Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("ByteArrayList2ByteArray", "(Ljava/util/List;)[B", "")]
		public static unsafe byte[] ByteArrayList2ByteArray (global::System.Collections.Generic.IList<byte[]> p0)
		{
			// Converts the managed list into a local JNI handle for a Java list, matching the
			// java.util.List parameter in the descriptor. Unlike the array wrappers below, the
			// finally has no copy-back step, only the release of this reference.
			IntPtr native_p0 = global::Android.Runtime.JavaList<byte[]>.ToLocalJniHandle (p0);
			try {
				// The buffer holds exactly as many slots as the descriptor has parameters, here
				// one; slot order must follow the descriptor's parameter order.
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				// The encoded member is the Java method name, a dot, then the JNI descriptor:
				// "(Ljava/util/List;)[B" means one java.util.List in and a byte array out. The
				// descriptor must match the Java method exactly, or the lookup fails at call time.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("ByteArrayList2ByteArray.(Ljava/util/List;)[B", __p);
				// GetArray takes ownership of the returned local reference (TransferLocalRef),
				// builds a managed array with element type byte and releases the reference; the
				// cast is needed because GetArray is typed to return Array.
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				// Releases the argument's local reference whether the call returned or threw, so
				// repeated calls don't pile up local references.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				// Keeps p0 reachable until the call and cleanup are done, so the collector cannot
				// reclaim it while its Java counterpart is in use.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("Bytes2ShortArray", "([B)[S", "")]
		public static unsafe short[] Bytes2ShortArray (byte[] p0)
		{
			// NewArray builds a new Java byte array holding p0's values; the descriptor "([B)[S"
			// takes a byte array and returns a short array.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("Bytes2ShortArray.([B)[S", __p);
				// The returned Java short array becomes a managed short[]; Java short and C# short
				// are both signed 16-bit, so values carry over unchanged.
				return (short[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (short));
			} finally {
				// Copy-back and release run only for a non-null p0, so a null argument never
				// reaches CopyArray.
				if (p0 != null) {
					// Copies the Java array's current contents back into p0, so any write the Java
					// method made to its argument shows up in the caller's array; with no such
					// write, p0 keeps its values.
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("DoubleList2ByteArray", "(Ljava/util/ArrayList;)[B", "")]
		public static unsafe byte[] DoubleList2ByteArray (global::System.Collections.Generic.IList<global::Java.Lang.Double> p0)
		{
			// The descriptor here asks for java.util.ArrayList, a narrower type than the
			// java.util.List in ByteArrayList2ByteArray above; the list handle is built the same
			// way, with element type Java.Lang.Double.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Java.Lang.Double>.ToLocalJniHandle (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				// Like ByteArrayList2ByteArray, only the list's local reference is released in the
				// finally; no contents are copied back into p0.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("DoubleList2ByteArray.(Ljava/util/ArrayList;)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("StringAndShorttoShortArray", "([SLjava/lang/String;)[S", "")]
		public static unsafe short[] StringAndShorttoShortArray (short[] p0, string p1)
		{
			// Two arguments are converted before the try: p0 becomes a Java short array and p1 a
			// Java string, in the order the descriptor "([SLjava/lang/String;)[S" lists them.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				// Slot 1 holds the string reference; swapping slots 0 and 1 would pass a string
				// where the Java method expects a short array.
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("StringAndShorttoShortArray.([SLjava/lang/String;)[S", __p);
				return (short[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (short));
			} finally {
				// Only the array is copied back; a Java string cannot be changed in place, so
				// there is nothing to copy back from native_p1.
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				// The string reference is released outside the null check, unlike the array
				// reference above it.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("addLL2ByteArr", "([B)[B", "")]
		public static unsafe byte[] AddLL2ByteArr (byte[] p0)
		{
			// Same shape as the other "([B)[B" wrappers: one byte array in, a new managed byte
			// array out, with p0 refreshed from the Java copy before returning.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("addLL2ByteArr.([B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("ascii2Str", "([B)Ljava/lang/String;", "")]
		public static unsafe string Ascii2Str (byte[] p0)
		{
			// Converts p0 to a Java byte array for "([B)Ljava/lang/String;", the descriptor for
			// byte array in and Java string out.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("ascii2Str.([B)Ljava/lang/String;", __p);
				// GetString takes ownership of the returned Java string reference, copies its
				// characters into a .NET string and releases the reference.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("asciiByteArray2BcdArray", "([B)[B", "")]
		public static unsafe byte[] AsciiByteArray2BcdArray (byte[] p0)
		{
			// One byte array in and one out, with the same marshaling and copy-back as
			// Bytes2ShortArray but a byte element type on return.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("asciiByteArray2BcdArray.([B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("asciiByteArray2String", "([B)Ljava/lang/String;", "")]
		public static unsafe string AsciiByteArray2String (byte[] p0)
		{
			// AsciiByteArray2String and AsciiByteArray2String1 share the descriptor
			// "([B)Ljava/lang/String;"; only the name part of the encoded member chooses which
			// Java method runs.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("asciiByteArray2String.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("asciiByteArray2String1", "([B)Ljava/lang/String;", "")]
		public static unsafe string AsciiByteArray2String1 (byte[] p0)
		{
			// Differs from AsciiByteArray2String only in the Java method name inside the encoded
			// member; the marshaling is identical.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("asciiByteArray2String1.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("bcd2AscStr", "([B)Ljava/lang/String;", "")]
		public static unsafe string Bcd2AscStr (byte[] p0)
		{
			// Byte array in, Java string out; the result comes back through GetString and p0 is
			// refreshed from the Java array in the finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("bcd2AscStr.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("bcd2Ascii", "([B)[B", "")]
		public static unsafe byte[] Bcd2Ascii (byte[] p0)
		{
			// Byte array in, byte array out; the managed result is a new array built by GetArray,
			// separate from p0.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("bcd2Ascii.([B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// "(BB)I" takes two Java bytes and returns an int. Java bytes are signed, so the
		/// parameters are sbyte: to pass 0x99 from a C# byte, cast it unchecked to sbyte, giving
		/// 153 - 256 = -103. Arguments go by value, so no local references are made and no finally
		/// is needed.
		/// </summary>
		[global::Android.Runtime.Register ("bcdByteArray2Int", "(BB)I", "")]
		public static unsafe int BcdByteArray2Int (sbyte p0, sbyte p1)
		{
			var __p = stackalloc Java.Interop.JniArgumentValue [2];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			__p [1] = new Java.Interop.JniArgumentValue (p1);
			// InvokeInt32Method returns the Java int as a C# int, with no reference to convert or
			// release.
			var __rm = _members.StaticMethods.InvokeInt32Method ("bcdByteArray2Int.(BB)I", __p);
			return __rm;
		}

		/// <summary>
		/// Overload of BcdByteArray2Int: the descriptor "([B)I" selects the Java overload taking a
		/// byte array, since Java picks among same-named methods by descriptor.
		/// </summary>
		[global::Android.Runtime.Register ("bcdByteArray2Int", "([B)I", "")]
		public static unsafe int BcdByteArray2Int (byte[] p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeInt32Method ("bcdByteArray2Int.([B)I", __p);
				// The value is returned from inside the try, so the finally still copies p0 back
				// and releases the reference before the caller gets the int.
				return __rm;
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("binaryString2hexString", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string BinaryString2hexString (string p0)
		{
			// NewString makes a Java string local reference from p0; the descriptor takes one
			// string and returns one.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("binaryString2hexString.(Ljava/lang/String;)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The only cleanup is releasing the string reference; there is no copy-back step
				// and no KeepAlive for string arguments in these wrappers.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byte2BinaryString", "(B)Ljava/lang/String;", "")]
		public static unsafe string Byte2BinaryString (sbyte p0)
		{
			// The sbyte goes to Java by value as a Java byte, so only the returned string
			// reference needs handling, and GetString releases that itself.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("byte2BinaryString.(B)Ljava/lang/String;", __p);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Two Java bytes by value in, one int out; the same signed-byte rule as BcdByteArray2Int
		/// applies to each argument.
		/// </summary>
		[global::Android.Runtime.Register ("byte2int", "(BB)I", "")]
		public static unsafe int Byte2int (sbyte p0, sbyte p1)
		{
			var __p = stackalloc Java.Interop.JniArgumentValue [2];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			__p [1] = new Java.Interop.JniArgumentValue (p1);
			var __rm = _members.StaticMethods.InvokeInt32Method ("byte2int.(BB)I", __p);
			return __rm;
		}

		/// <summary>
		/// Overload of Byte2int with descriptor "([BII)I": the array sits in slot 0 and the two
		/// ints go by value in slots 1 and 2, in that order.
		/// </summary>
		[global::Android.Runtime.Register ("byte2int", "([BII)I", "")]
		public static unsafe int Byte2int (byte[] p0, int p1, int p2)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [3];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				__p [2] = new Java.Interop.JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeInt32Method ("byte2int.([BII)I", __p);
				return __rm;
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byteAppendOne", "([BB)[B", "")]
		public static unsafe byte[] ByteAppendOne (byte[] p0, sbyte p1)
		{
			// An array and a single Java byte; the sbyte goes by value in slot 1, so only the
			// array needs a local reference and cleanup.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("byteAppendOne.([BB)[B", __p);
				// The returned array is a new managed array built from the Java result; p0 itself
				// is not resized, and at most its contents are refreshed in the finally.
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byteArray2HexString", "([B)Ljava/lang/String;", "")]
		public static unsafe string ByteArray2HexString (byte[] p0)
		{
			// Byte array in, Java string out. The next two wrappers share this descriptor and
			// differ only in the Java method name they call.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("byteArray2HexString.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byteArray2HexStringNotAppendZero", "([B)Ljava/lang/String;", "")]
		public static unsafe string ByteArray2HexStringNotAppendZero (byte[] p0)
		{
			// Same descriptor as ByteArray2HexString; the name part of the encoded member is all
			// that sends this call to a different Java method.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("byteArray2HexStringNotAppendZero.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byteArray2HexStringWithSpace", "([B)Ljava/lang/String;", "")]
		public static unsafe string ByteArray2HexStringWithSpace (byte[] p0)
		{
			// Same marshaling as ByteArray2HexString, calling a third Java method that has the
			// same descriptor.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("byteArray2HexStringWithSpace.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byteArrayBase64Decode", "([B)[B", "")]
		public static unsafe byte[] ByteArrayBase64Decode (byte[] p0)
		{
			// Byte array in and out under "([B)[B"; the result is a new managed array and p0 is
			// refreshed from its Java copy.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("byteArrayBase64Decode.([B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("byteArrayBase64Encode", "([B)[B", "")]
		public static unsafe byte[] ByteArrayBase64Encode (byte[] p0)
		{
			// Mirrors ByteArrayBase64Decode apart from the Java method name in the encoded member.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("byteArrayBase64Encode.([B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// "([BI)I": a byte array in slot 0 and an int by value in slot 1, returning an int.
		/// </summary>
		[global::Android.Runtime.Register ("bytesToInt", "([BI)I", "")]
		public static unsafe int BytesToInt (byte[] p0, int p1)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				// The int comes back directly from InvokeInt32Method; the finally still runs
				// before the method returns it.
				var __rm = _members.StaticMethods.InvokeInt32Method ("bytesToInt.([BI)I", __p);
				return __rm;
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Shares the descriptor "([BI)I" with BytesToInt; only the Java method name differs, and
		/// the marshaling is the same.
		/// </summary>
		[global::Android.Runtime.Register ("bytesToInt2", "([BI)I", "")]
		public static unsafe int BytesToInt2 (byte[] p0, int p1)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				var __rm = _members.StaticMethods.InvokeInt32Method ("bytesToInt2.([BI)I", __p);
				return __rm;
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("combineBytes", "([B[B)[B", "")]
		public static unsafe byte[] CombineBytes (byte[] p0, byte[] p1)
		{
			// Both arrays are converted before the try, and the Java call needs both. Each one is
			// later copied back and released under its own null check, so a null p1 doesn't stop
			// p0's cleanup.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("combineBytes.([B[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				global::System.GC.KeepAlive (p0);
				// Both arguments stay reachable until every copy-back above has finished.
				global::System.GC.KeepAlive (p1);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("commonString2Bcd", "(Ljava/lang/String;)[B", "")]
		public static unsafe byte[] CommonString2Bcd (string p0)
		{
			// String in, byte array out; the string reference is released in the finally and the
			// result comes from GetArray.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("commonString2Bcd.(Ljava/lang/String;)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("decodingTLV", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string DecodingTLV (string p0, string p1)
		{
			// Two Java strings are made in argument order and both are released, even if the call
			// throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("decodingTLV.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// "([B)Z" returns a Java boolean, which InvokeBooleanMethod turns into a C# bool.
		/// </summary>
		[global::Android.Runtime.Register ("endOfBytesIsOneGBK", "([B)Z", "")]
		public static unsafe bool EndOfBytesIsOneGBK (byte[] p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeBooleanMethod ("endOfBytesIsOneGBK.([B)Z", __p);
				return __rm;
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getBCDString", "([BII)Ljava/lang/String;", "")]
		public static unsafe string GetBCDString (byte[] p0, int p1, int p2)
		{
			// Descriptor "([BII)Ljava/lang/String;": the array in slot 0 and two ints by value in
			// slots 1 and 2, returning a string.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [3];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				__p [2] = new Java.Interop.JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getBCDString.([BII)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getBCDString", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string GetBCDString (string p0)
		{
			// Overload of GetBCDString taking a string; its descriptor
			// "(Ljava/lang/String;)Ljava/lang/String;" keeps it apart from the array version
			// above.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getBCDString.(Ljava/lang/String;)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// "([BII)B" returns a Java byte as sbyte. To read it as 0 to 255, cast it unchecked to
		/// byte: a result of -1 becomes 255, and -128 becomes 128.
		/// </summary>
		[global::Android.Runtime.Register ("getCrc", "([BII)B", "")]
		public static unsafe sbyte GetCrc (byte[] p0, int p1, int p2)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [3];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				__p [2] = new Java.Interop.JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeSByteMethod ("getCrc.([BII)B", __p);
				return __rm;
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getHexString", "([BII)Ljava/lang/String;", "")]
		public static unsafe string GetHexString (byte[] p0, int p1, int p2)
		{
			// Same argument layout as GetBCDString(byte[], int, int) (array, then two ints by
			// value) but calls a different Java method.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [3];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				__p [2] = new Java.Interop.JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getHexString.([BII)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getSubByteArray", "([BII)[B", "")]
		public static unsafe byte[] GetSubByteArray (byte[] p0, int p1, int p2)
		{
			// Array plus two ints by value, returning a new managed byte array; p0 is refreshed
			// from the Java copy in the finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [3];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				__p [2] = new Java.Interop.JniArgumentValue (p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getSubByteArray.([BII)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getTLVData", "(Ljava/lang/String;[B)[B", "")]
		public static unsafe byte[] GetTLVData (string p0, byte[] p1)
		{
			// The string goes first and the array second, matching "(Ljava/lang/String;[B)[B".
			// Only the array reference gets a null check before cleanup.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getTLVData.(Ljava/lang/String;[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				if (p1 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				// Only the array argument is kept alive here; the string argument has no
				// KeepAlive.
				global::System.GC.KeepAlive (p1);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getTLVData", "(Ljava/lang/String;I[B)[B", "")]
		public static unsafe byte[] GetTLVData (string p0, int p1, byte[] p2)
		{
			// Overload with an int between the string and the array: the int goes by value in slot
			// 1 and the array reference in slot 2, matching "(Ljava/lang/String;I[B)[B".
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [3];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (p1);
				__p [2] = new Java.Interop.JniArgumentValue (native_p2);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getTLVData.(Ljava/lang/String;I[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				if (p2 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p2, p2);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				}
				global::System.GC.KeepAlive (p2);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("getTLVData", "(Ljava/lang/String;Ljava/lang/String;)[B", "")]
		public static unsafe byte[] GetTLVData (string p0, string p1)
		{
			// Third GetTLVData overload, taking two strings; both references are released
			// unconditionally and nothing is copied back.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getTLVData.(Ljava/lang/String;Ljava/lang/String;)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("hexByteArray2BinaryStr", "([B)Ljava/lang/String;", "")]
		public static unsafe string HexByteArray2BinaryStr (byte[] p0)
		{
			// Byte array in, Java string out, using the same copy-back pattern as the other
			// single-array wrappers.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("hexByteArray2BinaryStr.([B)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// "(C)B": the char goes by value as a Java char, which like a C# char is an unsigned
		/// 16-bit UTF-16 code unit, and the Java byte comes back as sbyte.
		/// </summary>
		[global::Android.Runtime.Register ("hexChar2Byte", "(C)B", "")]
		public static unsafe sbyte HexChar2Byte (char p0)
		{
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeSByteMethod ("hexChar2Byte.(C)B", __p);
			return __rm;
		}

		/// <summary>
		/// String in, Java byte out; InvokeSByteMethod gives the signed value, and the string
		/// reference is released in the finally.
		/// </summary>
		[global::Android.Runtime.Register ("hexString2Byte", "(Ljava/lang/String;)B", "")]
		public static unsafe sbyte HexString2Byte (string p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeSByteMethod ("hexString2Byte.(Ljava/lang/String;)B", __p);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("hexString2ByteArray", "(Ljava/lang/String;)[B", "")]
		public static unsafe byte[] HexString2ByteArray (string p0)
		{
			// String in, byte array out through GetArray, with the same cleanup as
			// CommonString2Bcd.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("hexString2ByteArray.(Ljava/lang/String;)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("hexStringXOR", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string HexStringXOR (string p0)
		{
			// String in, string out; the argument reference is released and the result reference
			// is released by GetString.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("hexStringXOR.(Ljava/lang/String;)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("int2BCDByteArray", "(I)[B", "")]
		public static unsafe byte[] Int2BCDByteArray (int p0)
		{
			// The int goes by value, so no local reference is made for the argument and no
			// try/finally is needed; only the returned array is converted.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("int2BCDByteArray.(I)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("int2ByteArray", "(I)[B", "")]
		public static unsafe byte[] Int2ByteArray (int p0)
		{
			// Same "(I)[B" shape as Int2BCDByteArray; only the Java method name differs.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("int2ByteArray.(I)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("intToBytes", "(I)[B", "")]
		public static unsafe byte[] IntToBytes (int p0)
		{
			// A third int-to-byte-array wrapper with the descriptor "(I)[B".
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("intToBytes.(I)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("intToBytes2", "(I)[B", "")]
		public static unsafe byte[] IntToBytes2 (int p0)
		{
			// Shares "(I)[B" with IntToBytes; only the Java method name in the encoded member
			// differs.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("intToBytes2.(I)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Calls the Java class's static main method with descriptor "([Ljava/lang/String;)V", an
		/// array of Java strings in and no return value.
		/// </summary>
		[global::Android.Runtime.Register ("main", "([Ljava/lang/String;)V", "")]
		public static unsafe void Main (string[] p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				// InvokeVoidMethod is used because the descriptor returns void, so there is no
				// result to convert.
				_members.StaticMethods.InvokeVoidMethod ("main.([Ljava/lang/String;)V", __p);
			} finally {
				if (p0 != null) {
					// Copies the Java string array's elements back into p0, so any element the
					// Java method replaced shows up in the caller's array.
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("mergeByteArray", "([B[B)[B", "")]
		public static unsafe byte[] MergeByteArray (byte[] p0, byte[] p1)
		{
			// Overload of MergeByteArray for two separate arrays, marshaled and cleaned up like
			// CombineBytes.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("mergeByteArray.([B[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("mergeByteArray", "([[B)[B", "")]
		public static unsafe byte[] MergeByteArray (byte[][] p0)
		{
			// Builds a Java array of byte arrays ("[[B") from the jagged array, where each inner
			// byte[] becomes a Java byte array.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray<byte[]> (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("mergeByteArray.([[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					// The generic CopyArray<byte[]> copies the outer Java array back into p0
					// element by element, following the nested type.
					global::Android.Runtime.JNIEnv.CopyArray<byte[]> (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("short2BcdByteArray", "(S)[B", "")]
		public static unsafe byte[] Short2BcdByteArray (short p0)
		{
			// A Java short by value in, byte array out; no argument references are made.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("short2BcdByteArray.(S)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("short2ByteArrayHigh", "(S)[B", "")]
		public static unsafe byte[] Short2ByteArrayHigh (short p0)
		{
			// Same "(S)[B" shape as Short2BcdByteArray, calling a different Java method.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("short2ByteArrayHigh.(S)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("short2ByteArrayLow", "(S)[B", "")]
		public static unsafe byte[] Short2ByteArrayLow (short p0)
		{
			// Pairs with Short2ByteArrayHigh: same descriptor, different Java method name.
			var __p = stackalloc Java.Interop.JniArgumentValue [1];

			__p [0] = new Java.Interop.JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("short2ByteArrayLow.(S)[B", __p);
			return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("shortArray2HexStringWithSpace", "([S)Ljava/lang/String;", "")]
		public static unsafe string ShortArray2HexStringWithSpace (short[] p0)
		{
			// A Java short array in, a string out; p0 is refreshed from the Java array in the
			// finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("shortArray2HexStringWithSpace.([S)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("shortArray2bytes", "([S)[B", "")]
		public static unsafe byte[] ShortArray2bytes (short[] p0)
		{
			// Short array in, byte array out; the two element types differ, so the result uses
			// typeof(byte) while p0 is copied back as shorts.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("shortArray2bytes.([S)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("shortArray2bytes2", "([S)[B", "")]
		public static unsafe byte[] ShortArray2bytes2 (short[] p0)
		{
			// Same descriptor "([S)[B" as ShortArray2bytes; only the Java method name differs.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("shortArray2bytes2.([S)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("str2Bcd", "(Ljava/lang/String;)[B", "")]
		public static unsafe byte[] Str2Bcd (string p0)
		{
			// String in, byte array out, with the same cleanup as HexString2ByteArray.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("str2Bcd.(Ljava/lang/String;)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("string2ASCIIByteArray", "(Ljava/lang/String;)[B", "")]
		public static unsafe byte[] String2ASCIIByteArray (string p0)
		{
			// String in, byte array out; the result array length is whatever the Java method
			// returns.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("string2ASCIIByteArray.(Ljava/lang/String;)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("toStringHex", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string ToStringHex (string p0)
		{
			// String in, string out; both references are released, one in the finally and one by
			// GetString.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [1];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("toStringHex.(Ljava/lang/String;)Ljava/lang/String;", __p);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("xor16", "([B[B)[B", "")]
		public static unsafe byte[] Xor16 (byte[] p0, byte[] p1)
		{
			// Two byte arrays in, one new byte array out; each argument is copied back and
			// released under its own null check.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("xor16.([B[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				// Both arguments stay reachable until the copy-backs for both have finished.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Java.Interop.JniObjectReference _members.StaticMethods.InvokeObjectMethod (string encodedMember, Java.Interop.JniArgumentValue* parameters)
		[global::Android.Runtime.Register ("xor8", "([B[B)[B", "")]
		public static unsafe byte[] Xor8 (byte[] p0, byte[] p1)
		{
			// Same two-array descriptor "([B[B)[B" as Xor16; only the Java method name in the
			// encoded member differs.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			try {
				var __p = stackalloc Java.Interop.JniArgumentValue [2];

				__p [0] = new Java.Interop.JniArgumentValue (native_p0);
				__p [1] = new Java.Interop.JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("xor8.([B[B)[B", __p);
				return (byte[])global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				// As in Xor16, both arrays are kept alive through the whole finally block.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

	}
}
