/*
 * Exposes three methods of the Java class com/dalvozo/ddiinterface/Ddi to C# by calling them
 * through JNI. Each method packs its arguments into a stack-allocated JniArgumentValue array,
 * calls the Java method named by a name-and-signature string through the shared _members table,
 * and returns Java's int result unchanged. Byte arrays are copied into new Java arrays before the
 * call and copied back into the caller's arrays afterwards, so changes Java makes to them reach
 * the caller. The finally blocks do this copy-back and release the Java references even when the
 * call throws.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface
{
	public sealed partial class Ddi : global::Java.Lang.Object {
		/// <summary>
		/// Binds this type to its Java class by its JNI name. Every method below looks up its Java
		/// method through this one table, so the class name must match the Java side exactly.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/Ddi", typeof (Ddi));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='Ddi']/method[@name='spi_ddi_certmodule_save' and count(parameter)=3 and parameter[1][@type='com.dalvozo.ddiinterface.struct.HSM_ObjectProperty'] and parameter[2][@type='byte[]'] and parameter[3][@type='int']]"
		[Register ("spi_ddi_certmodule_save", "(Lcom/dalvozo/ddiinterface/struct/HSM_ObjectProperty;[BI)I", "")]
		public unsafe int Spi_ddi_certmodule_save (global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty p0, byte[] p1, int p2)
		{
			// The Java method name plus its JNI signature: an HSM_ObjectProperty object, a byte
			// array and an int, returning an int. If this does not match the Java method, the
			// lookup fails when the method is called.
			const string __id = "spi_ddi_certmodule_save.(Lcom/dalvozo/ddiinterface/struct/HSM_ObjectProperty;[BI)I";
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null p0 is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Copy-back runs in finally, so Java's writes into the array reach p1 even if the
				// call throws. The local reference is then deleted so that repeated calls do not
				// fill the JNI local reference table.
				if (p1 != null) {
					if (p1 != null)
						global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				// Keeps the arguments reachable until the Java call has finished.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='Ddi']/method[@name='spi_ddi_certmodule_save_sub' and count(parameter)=8 and parameter[1][@type='byte[]'] and parameter[2][@type='byte[]'] and parameter[3][@type='byte[]'] and parameter[4][@type='byte'] and parameter[5][@type='byte'] and parameter[6][@type='byte[]'] and parameter[7][@type='byte[]'] and parameter[8][@type='int']]"
		[Register ("spi_ddi_certmodule_save_sub", "([B[B[BBB[B[BI)I", "")]
		public static unsafe int Spi_ddi_certmodule_save_sub (byte[] p0, byte[] p1, byte[] p2, sbyte p3, sbyte p4, byte[] p5, byte[] p6, int p7)
		{
			const string __id = "spi_ddi_certmodule_save_sub.([B[B[BBB[B[BI)I";
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
			IntPtr native_p5 = global::Android.Runtime.JNIEnv.NewArray (p5);
			IntPtr native_p6 = global::Android.Runtime.JNIEnv.NewArray (p6);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				// Java's byte type is signed, so p3 and p4 arrive as sbyte; an unsigned byte value
				// of 200 must be passed as -56.
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (native_p5);
				__args [6] = new JniArgumentValue (native_p6);
				__args [7] = new JniArgumentValue (p7);
				// A static call, so no instance handle is passed.
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
				return __rm;
			} finally {
				// Each of the five arrays gets the same copy-back and release; the scalar
				// arguments p3, p4 and p7 need none.
				if (p0 != null) {
					if (p0 != null)
						global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					if (p1 != null)
						global::Android.Runtime.JNIEnv.CopyArray (native_p1, p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				if (p2 != null) {
					if (p2 != null)
						global::Android.Runtime.JNIEnv.CopyArray (native_p2, p2);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				}
				if (p5 != null) {
					if (p5 != null)
						global::Android.Runtime.JNIEnv.CopyArray (native_p5, p5);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p5);
				}
				if (p6 != null) {
					if (p6 != null)
						global::Android.Runtime.JNIEnv.CopyArray (native_p6, p6);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p6);
				}
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p2);
				global::System.GC.KeepAlive (p5);
				global::System.GC.KeepAlive (p6);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='Ddi']/method[@name='test' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("test", "(II)I", "")]
		public static unsafe int Test (int p0, int p1)
		{
			const string __id = "test.(II)I";
			// Only int arguments are passed, so nothing needs copying back or releasing
			// afterwards.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, __args);
			return __rm;
		}
	}
}
