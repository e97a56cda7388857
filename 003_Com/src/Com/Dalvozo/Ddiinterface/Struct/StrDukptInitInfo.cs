/*
 * Exposes a Java object holding five signed-byte values (Groupindex, Keyindex, Keylen, Ksnindex,
 * Ksnlen) and two byte arrays (Initkey, Initksn), and keeps no copy of them itself. Every getter
 * and setter calls the matching Java method through method IDs cached in the shared _members
 * table. Scalars cross JNI as signed bytes, setters return an int, and each byte array is copied
 * between a managed byte[] and a Java byte[] on every call, in both directions for the setters.
 * Each Register attribute names a handler returning a cached delegate, so a Java call can reach
 * the matching virtual C# member and a managed subclass can override it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct {
	/// <summary>
	/// Bound to a Java class that already exists, so no Java callable wrapper is made for this
	/// type.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrDukptInitInfo", DoNotGenerateAcw=true)]
	public class StrDukptInitInfo : global::Java.Lang.Object {
		/// <summary>
		/// Shared by all instances and callbacks of this class: holds the Java class reference and
		/// method IDs looked up by keys such as "getKeylen.()B".
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrDukptInitInfo", typeof (StrDukptInitInfo));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the inherited Java.Lang.Object code resolve members against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reported to the runtime, which compares them with the instance's real type, such as a
		/// managed subclass, when dispatching calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer decides whether this wrapper owns the
		/// passed reference.
		/// </summary>
		protected StrDukptInitInfo (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/constructor[@name='StrDukptInitInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrDukptInitInfo () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A handle set during base construction means a Java object is already attached;
			// returning avoids creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
			// GetType() lets a managed subclass create its own Java class; Start, SetHandle and
			// Finish must run in this order with the same "()V" signature.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
			// This wrapper takes over the local reference from StartCreateInstance.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Created on the first request from GetGetGroupindexHandler and reused afterwards.
		/// </summary>
		static Delegate cb_getGroupindex;
#pragma warning disable 0169
		static Delegate GetGetGroupindexHandler ()
		{
			if (cb_getGroupindex == null)
				cb_getGroupindex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetGroupindex);
			return cb_getGroupindex;
		}

		/// <summary>
		/// Java-to-managed entry for getGroupindex: finds the managed peer without taking the
		/// caller's reference and returns the virtual Groupindex, so an override's value goes back
		/// to Java.
		/// </summary>
		static sbyte n_GetGroupindex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Groupindex;
		}
#pragma warning restore 0169

		/// <summary>
		/// Keyindex, Keylen, Ksnindex and Ksnlen follow the same pattern, each returning a signed
		/// byte to Java.
		/// </summary>
		static Delegate cb_getKeyindex;
#pragma warning disable 0169
		static Delegate GetGetKeyindexHandler ()
		{
			if (cb_getKeyindex == null)
				cb_getKeyindex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetKeyindex);
			return cb_getKeyindex;
		}

		static sbyte n_GetKeyindex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Keyindex;
		}
#pragma warning restore 0169

		static Delegate cb_getKeylen;
#pragma warning disable 0169
		static Delegate GetGetKeylenHandler ()
		{
			if (cb_getKeylen == null)
				cb_getKeylen = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetKeylen);
			return cb_getKeylen;
		}

		static sbyte n_GetKeylen (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Keylen;
		}
#pragma warning restore 0169

		static Delegate cb_getKsnindex;
#pragma warning disable 0169
		static Delegate GetGetKsnindexHandler ()
		{
			if (cb_getKsnindex == null)
				cb_getKsnindex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetKsnindex);
			return cb_getKsnindex;
		}

		static sbyte n_GetKsnindex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Ksnindex;
		}
#pragma warning restore 0169

		static Delegate cb_getKsnlen;
#pragma warning disable 0169
		static Delegate GetGetKsnlenHandler ()
		{
			if (cb_getKsnlen == null)
				cb_getKsnlen = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetKsnlen);
			return cb_getKsnlen;
		}

		static sbyte n_GetKsnlen (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Ksnlen;
		}
#pragma warning restore 0169

		static Delegate cb_getInitkey;
#pragma warning disable 0169
		static Delegate GetGetInitkeyHandler ()
		{
			if (cb_getInitkey == null)
				cb_getInitkey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInitkey);
			return cb_getInitkey;
		}

		/// <summary>
		/// Builds a new Java array from the managed GetInitkey result and returns it to the Java
		/// caller, so the two sides hold separate arrays and later edits to one do not reach the
		/// other.
		/// </summary>
		static IntPtr n_GetInitkey (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewArray (__this.GetInitkey ());
		}
#pragma warning restore 0169

		static Delegate cb_getInitksn;
#pragma warning disable 0169
		static Delegate GetGetInitksnHandler ()
		{
			if (cb_getInitksn == null)
				cb_getInitksn = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInitksn);
			return cb_getInitksn;
		}

		static IntPtr n_GetInitksn (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewArray (__this.GetInitksn ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Read from Java getGroupindex on every access. Java byte is signed, so a stored 0x80
		/// arrives as -128; unchecked((byte)Groupindex) gives 128 when an unsigned value is needed.
		/// </summary>
		public virtual unsafe sbyte Groupindex {
			[Register ("getGroupindex", "()B", "GetGetGroupindexHandler")] get {
				const string __id = "getGroupindex.()B";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe sbyte Keyindex {
			[Register ("getKeyindex", "()B", "GetGetKeyindexHandler")] get {
				const string __id = "getKeyindex.()B";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Also a signed byte, so values 128 to 255 on the Java side read back negative: 144 reads
		/// as -112 (144 - 256).
		/// </summary>
		public virtual unsafe sbyte Keylen {
			[Register ("getKeylen", "()B", "GetGetKeylenHandler")] get {
				const string __id = "getKeylen.()B";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe sbyte Ksnindex {
			[Register ("getKsnindex", "()B", "GetGetKsnindexHandler")] get {
				const string __id = "getKsnindex.()B";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe sbyte Ksnlen {
			[Register ("getKsnlen", "()B", "GetGetKsnlenHandler")] get {
				const string __id = "getKsnlen.()B";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='getInitkey' and count(parameter)=0]"
		[Register ("getInitkey", "()[B", "GetGetInitkeyHandler")]
		public virtual unsafe byte[] GetInitkey ()
		{
			const string __id = "getInitkey.()[B";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
				// The Java call returns a local reference to a Java byte[], which may be a null
				// reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// GetArray copies the Java array into a new managed byte[] and, with
				// TransferLocalRef, takes over and releases the local reference; editing the
				// returned array does not change the array held by the Java object.
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='getInitksn' and count(parameter)=0]"
		[Register ("getInitksn", "()[B", "GetGetInitksnHandler")]
		public virtual unsafe byte[] GetInitksn ()
		{
			// Same copy-out path as GetInitkey, for the Java getInitksn array.
			const string __id = "getInitksn.()[B";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate cb_setGroupindex_B;
#pragma warning disable 0169
		static Delegate GetSetGroupindex_BHandler ()
		{
			if (cb_setGroupindex_B == null)
				cb_setGroupindex_B = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte, int>) n_SetGroupindex_B);
			return cb_setGroupindex_B;
		}

		/// <summary>
		/// Java-to-managed entry for setGroupindex: the Java byte arrives as sbyte and the int
		/// result of the virtual SetGroupindex goes back to Java.
		/// </summary>
		static int n_SetGroupindex_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetGroupindex (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setGroupindex' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("setGroupindex", "(B)I", "GetSetGroupindex_BHandler")]
		public virtual unsafe int SetGroupindex (sbyte p0)
		{
			// Java byte is signed, so a caller holding 200 must pass unchecked((sbyte)200), which
			// is -56; Java receives the same bit pattern 0xC8.
			const string __id = "setGroupindex.(B)I";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls of setInitkey routed to managed code; its third argument is the
		/// Java array reference.
		/// </summary>
		static Delegate cb_setInitkey_arrayB;
#pragma warning disable 0169
		static Delegate GetSetInitkey_arrayBHandler ()
		{
			if (cb_setInitkey_arrayB == null)
				cb_setInitkey_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_SetInitkey_arrayB);
			return cb_setInitkey_arrayB;
		}

		static int n_SetInitkey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Copies the caller's Java byte[] into a managed array; DoNotTransfer because the
			// reference stays with the JNI caller, and p0 may be null, as the check below allows.
			byte[]? p0 = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (byte));
			// Virtual call, so an override in a managed subclass receives the managed copy.
			int __ret = __this.SetInitkey (p0);
			// Writes the managed array back into the Java array after the call, so changes the
			// managed code made to p0's elements reach the Java caller's array; skipped when p0 is
			// null.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setInitkey' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setInitkey", "([B)I", "GetSetInitkey_arrayBHandler")]
		public virtual unsafe int SetInitkey (byte[]? p0)
		{
			const string __id = "setInitkey.([B)I";
			// Copies p0 into a new Java byte[], since the Java method cannot read the managed
			// array directly.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
				// During this call Java sees only the copy in native_p0.
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Cleanup is in finally, so it runs even if the Java call throws; copy-back and
				// delete happen only for a non-null p0.
				if (p0 != null) {
					// Copies the Java array's contents back into p0, so writes the Java method
					// made to its argument are visible to the managed caller: if Java sets element
					// 0 to 7, p0[0] is 7 after return.
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					// Deletes the local reference from NewArray so references do not pile up
					// across repeated calls.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the Java call and the copy-back have finished.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_setInitksn_arrayB;
#pragma warning disable 0169
		static Delegate GetSetInitksn_arrayBHandler ()
		{
			if (cb_setInitksn_arrayB == null)
				cb_setInitksn_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_SetInitksn_arrayB);
			return cb_setInitksn_arrayB;
		}

		/// <summary>
		/// Same two-way copy as n_SetInitkey_arrayB, for setInitksn.
		/// </summary>
		static int n_SetInitksn_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.SetInitksn (p0);
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setInitksn' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setInitksn", "([B)I", "GetSetInitksn_arrayBHandler")]
		public virtual unsafe int SetInitksn (byte[]? p0)
		{
			const string __id = "setInitksn.([B)I";
			// Same copy-in, call, copy-back and delete sequence as SetInitkey, applied to the
			// Initksn array.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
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
		/// The scalar setters below mirror SetGroupindex: one signed byte argument and an int
		/// result from Java.
		/// </summary>
		static Delegate cb_setKeyindex_B;
#pragma warning disable 0169
		static Delegate GetSetKeyindex_BHandler ()
		{
			if (cb_setKeyindex_B == null)
				cb_setKeyindex_B = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte, int>) n_SetKeyindex_B);
			return cb_setKeyindex_B;
		}

		static int n_SetKeyindex_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetKeyindex (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setKeyindex' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("setKeyindex", "(B)I", "GetSetKeyindex_BHandler")]
		public virtual unsafe int SetKeyindex (sbyte p0)
		{
			const string __id = "setKeyindex.(B)I";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setKeylen_B;
#pragma warning disable 0169
		static Delegate GetSetKeylen_BHandler ()
		{
			if (cb_setKeylen_B == null)
				cb_setKeylen_B = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte, int>) n_SetKeylen_B);
			return cb_setKeylen_B;
		}

		static int n_SetKeylen_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetKeylen (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setKeylen' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("setKeylen", "(B)I", "GetSetKeylen_BHandler")]
		public virtual unsafe int SetKeylen (sbyte p0)
		{
			// Lengths above 127 must be passed as negative sbyte values; for example, 144 is
			// passed as -112.
			const string __id = "setKeylen.(B)I";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setKsnindex_B;
#pragma warning disable 0169
		static Delegate GetSetKsnindex_BHandler ()
		{
			if (cb_setKsnindex_B == null)
				cb_setKsnindex_B = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte, int>) n_SetKsnindex_B);
			return cb_setKsnindex_B;
		}

		static int n_SetKsnindex_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetKsnindex (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setKsnindex' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("setKsnindex", "(B)I", "GetSetKsnindex_BHandler")]
		public virtual unsafe int SetKsnindex (sbyte p0)
		{
			const string __id = "setKsnindex.(B)I";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setKsnlen_B;
#pragma warning disable 0169
		static Delegate GetSetKsnlen_BHandler ()
		{
			if (cb_setKsnlen_B == null)
				cb_setKsnlen_B = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte, int>) n_SetKsnlen_B);
			return cb_setKsnlen_B;
		}

		static int n_SetKsnlen_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrDukptInitInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetKsnlen (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrDukptInitInfo']/method[@name='setKsnlen' and count(parameter)=1 and parameter[1][@type='byte']]"
		[Register ("setKsnlen", "(B)I", "GetSetKsnlen_BHandler")]
		public virtual unsafe int SetKsnlen (sbyte p0)
		{
			const string __id = "setKsnlen.(B)I";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

	}
}
