/*
 * Wraps a Java object of class com/dalvozo/ddiinterface/struct/StrPiccAInfo so managed code can
 * read and write three signed-byte lengths and three byte-array fields through JNI. Calls from C#
 * go through the shared static _members, which looks up each Java method by a "name.signature" id
 * and invokes it virtually on this object's handle. Calls from Java travel the other way. The
 * Register attribute on each member names a handler getter. That getter's cached delegate points
 * at a static n_ method, which finds the managed peer and forwards to the virtual C# member. Array
 * values cross the boundary as separate Java and managed arrays and are copied between them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct
{

	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']"
	[global::Android.Runtime.Register("com/dalvozo/ddiinterface/struct/StrPiccAInfo", DoNotGenerateAcw = true)]
	public class StrPiccAInfo : global::Java.Lang.Object
	{


		/// <summary>
		/// Reads the static _members, so it gives the JNI class handle without needing an instance;
		/// ThresholdClass returns the same handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Every instance returns the one static _members, so all instances share the same method
		/// lookup for this Java class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members: the Java class handle and the
		/// managed type it was registered with.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this peer takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		protected StrPiccAInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrPiccAInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this peer, and making
			// another here would give one peer two Java objects.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
				// The buffer has zero length because the "()V" constructor takes no arguments.
				var __args = stackalloc Java.Interop.JniArgumentValue [0];
			// Passes the runtime type of this object, which can be a managed subclass, rather than
			// StrPiccAInfo itself.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// SetHandle has to sit between the two calls: FinishCreateInstance works on this
			// object and needs its handle. TransferLocalRef hands the local reference from
			// StartCreateInstance to this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Cached delegate for Java calls to getAts_len; it stays null until GetGetAts_lenHandler
		/// first runs.
		/// </summary>
		static Delegate? cb_getAts_len;
#pragma warning disable 0169
		/// <summary>
		/// The getter of Ats_len names this method in its Register attribute. The first call
		/// creates the delegate, and later calls return the same one.
		/// </summary>
		static Delegate GetGetAts_lenHandler ()
		{
			if (cb_getAts_len == null)
				cb_getAts_len = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetAts_len);
			return cb_getAts_len;
		}

		/// <summary>
		/// Runs when Java calls getAts_len through the native registration. It finds the managed
		/// peer for native__this without taking ownership of that reference and returns the virtual
		/// Ats_len, so a managed override supplies the answer.
		/// </summary>
		static sbyte n_GetAts_len (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Ats_len;
		}

		static Delegate? cb_setAts_len_B;
		static Delegate GetSetAts_len_BHandler ()
		{
			if (cb_setAts_len_B == null)
				cb_setAts_len_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_V) n_SetAts_len_B);
			return cb_setAts_len_B;
		}

		/// <summary>
		/// Setter counterpart: it passes the Java byte unchanged to the virtual Ats_len setter.
		/// </summary>
		static void n_SetAts_len_B (nint jnienv, nint native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Ats_len = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A Java byte is signed, so values above 127 come back negative. A Java value of
		/// (byte)0xC8 reads here as -56, and casting it with (byte)Ats_len gives 200 again.
		/// </summary>
		public virtual unsafe sbyte Ats_len {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='getAts_len' and count(parameter)=0]"
			[Register ("getAts_len", "()B", "GetGetAts_lenHandler")]
			get {
				const string __id = "getAts_len.()B";
				try {
					// The call is virtual, so if the Java object is a subclass that overrides
					// getAts_len, that override answers.
					var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='setAts_len' and count(parameter)=1 and parameter[1][@type='byte']]"
			[Register ("setAts_len", "(B)V", "GetSetAts_len_BHandler")]
			set {
				const string __id = "setAts_len.(B)V";
				try {
					var __args = stackalloc JniArgumentValue [1];
					// The value goes across as a JNI byte argument with no range check, so any
					// sbyte from -128 to 127 passes through as it is.
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getSak;
#pragma warning disable 0169
		static Delegate GetGetSakHandler ()
		{
			if (cb_getSak == null)
				cb_getSak = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetSak);
			return cb_getSak;
		}

		static sbyte n_GetSak (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Sak;
		}

		static Delegate? cb_setSak_B;
		static Delegate GetSetSak_BHandler ()
		{
			if (cb_setSak_B == null)
				cb_setSak_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_V) n_SetSak_B);
			return cb_setSak_B;
		}

		static void n_SetSak_B (nint jnienv, nint native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Sak = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Works like Ats_len: get and set reach getSak and setSak on the Java object, with the
		/// same signed-byte mapping.
		/// </summary>
		public virtual unsafe sbyte Sak {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='getSak' and count(parameter)=0]"
			[Register ("getSak", "()B", "GetGetSakHandler")]
			get {
				const string __id = "getSak.()B";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='setSak' and count(parameter)=1 and parameter[1][@type='byte']]"
			[Register ("setSak", "(B)V", "GetSetSak_BHandler")]
			set {
				const string __id = "setSak.(B)V";
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getUid_len;
#pragma warning disable 0169
		static Delegate GetGetUid_lenHandler ()
		{
			if (cb_getUid_len == null)
				cb_getUid_len = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetUid_len);
			return cb_getUid_len;
		}

		static sbyte n_GetUid_len (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Uid_len;
		}

		static Delegate? cb_setUid_len_B;
		static Delegate GetSetUid_len_BHandler ()
		{
			if (cb_setUid_len_B == null)
				cb_setUid_len_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_V) n_SetUid_len_B);
			return cb_setUid_len_B;
		}

		static void n_SetUid_len_B (nint jnienv, nint native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Uid_len = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Works like Ats_len: get and set reach getUid_len and setUid_len, and the same sign rule
		/// applies to the value.
		/// </summary>
		public virtual unsafe sbyte Uid_len {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='getUid_len' and count(parameter)=0]"
			[Register ("getUid_len", "()B", "GetGetUid_lenHandler")]
			get {
				const string __id = "getUid_len.()B";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='setUid_len' and count(parameter)=1 and parameter[1][@type='byte']]"
			[Register ("setUid_len", "(B)V", "GetSetUid_len_BHandler")]
			set {
				const string __id = "setUid_len.(B)V";
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAtqa;
#pragma warning disable 0169
		static Delegate GetGetAtqaHandler ()
		{
			if (cb_getAtqa == null)
				cb_getAtqa = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAtqa);
			return cb_getAtqa;
		}

		/// <summary>
		/// Calls the virtual GetAtqa and turns the managed array it returns into a new Java byte
		/// array, whose reference goes back to the Java caller.
		/// </summary>
		static IntPtr n_GetAtqa (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetAtqa ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='getAtqa' and count(parameter)=0]"
		[Register ("getAtqa", "()[B", "GetGetAtqaHandler")]
		public virtual unsafe byte[] GetAtqa ()
		{
			const string __id = "getAtqa.()[B";
			try {
				// InvokeVirtualObjectMethod returns a local reference. Passing TransferLocalRef
				// lets GetArray read it into a managed byte[] and take over releasing that
				// reference.
				return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate? cb_getAts;
#pragma warning disable 0169
		static Delegate GetGetAtsHandler ()
		{
			if (cb_getAts == null)
				cb_getAts = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAts);
			return cb_getAts;
		}

		static IntPtr n_GetAts (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetAts ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='getAts' and count(parameter)=0]"
		[Register ("getAts", "()[B", "GetGetAtsHandler")]
		public virtual unsafe byte[] GetAts ()
		{
			const string __id = "getAts.()[B";
			try {
				// Same path as GetAtqa, for the Java method getAts.
				return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate? cb_getUid;
#pragma warning disable 0169
		static Delegate GetGetUidHandler ()
		{
			if (cb_getUid == null)
				cb_getUid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUid);
			return cb_getUid;
		}

		static IntPtr n_GetUid (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetUid ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='getUid' and count(parameter)=0]"
		[Register ("getUid", "()[B", "GetGetUidHandler")]
		public virtual unsafe byte[] GetUid ()
		{
			const string __id = "getUid.()[B";
			try {
				// Same path as GetAtqa, for the Java method getUid.
				return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate? cb_setAtqa_arrayB;
#pragma warning disable 0169
		static Delegate GetSetAtqa_arrayBHandler ()
		{
			if (cb_setAtqa_arrayB == null)
				cb_setAtqa_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAtqa_arrayB);
			return cb_setAtqa_arrayB;
		}

		/// <summary>
		/// Java-to-managed path for setAtqa. It reads the Java array into a managed array and
		/// leaves the Java reference with the caller.
		/// </summary>
		static void n_SetAtqa_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// Calls the virtual SetAtqa, then copies the managed array back into the caller's Java
			// array, so any change the managed setter made shows up there.
			__this.SetAtqa (p0);
			// When Java passed null there is no array to copy back into.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='setAtqa' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setAtqa", "([B)V", "GetSetAtqa_arrayBHandler")]
		public virtual unsafe void SetAtqa (byte[]? p0)
		{
			const string __id = "setAtqa.([B)V";
			// Builds a Java byte array from p0 before the call. The finally block below runs
			// whether the Java call returns or throws.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Copies the Java array back into p0, so any change Java made during setAtqa
				// reaches the caller's array, then deletes the local reference. Both steps are
				// skipped when p0 is null.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the Java call and the copy-back have finished.
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setAts_arrayB;
#pragma warning disable 0169
		static Delegate GetSetAts_arrayBHandler ()
		{
			if (cb_setAts_arrayB == null)
				cb_setAts_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAts_arrayB);
			return cb_setAts_arrayB;
		}

		/// <summary>
		/// Same copy-in, call, copy-back path as n_SetAtqa_arrayB, for setAts.
		/// </summary>
		static void n_SetAts_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetAts (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='setAts' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setAts", "([B)V", "GetSetAts_arrayBHandler")]
		public virtual unsafe void SetAts (byte[]? p0)
		{
			const string __id = "setAts.([B)V";
			// Handles p0 the same way as SetAtqa: it is copied into a Java array, copied back
			// after the call, and the local reference is freed only when p0 is non-null.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setUid_arrayB;
#pragma warning disable 0169
		static Delegate GetSetUid_arrayBHandler ()
		{
			if (cb_setUid_arrayB == null)
				cb_setUid_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUid_arrayB);
			return cb_setUid_arrayB;
		}

		static void n_SetUid_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccAInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same copy-in, call, copy-back path as n_SetAtqa_arrayB, for setUid.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetUid (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccAInfo']/method[@name='setUid' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setUid", "([B)V", "GetSetUid_arrayBHandler")]
		public virtual unsafe void SetUid (byte[]? p0)
		{
			const string __id = "setUid.([B)V";
			// Handles p0 the same way as SetAtqa, with the copy-back and reference cleanup in the
			// finally block.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Ties the JNI class name to this managed type; every "name.signature" id above is
		/// resolved against this class. The string must match the class's Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrPiccAInfo", typeof (StrPiccAInfo));
	}
}
