/*
 * Wraps a Java object of class com/dalvozo/ddiinterface/struct/StrPiccBInfo. It exposes two
 * signed-byte lengths and two byte arrays as virtual C# members backed by JNI calls. Outgoing
 * calls go through the static _members, which resolves each Java method by a "name.signature" id
 * and dispatches it virtually. Incoming Java calls reach static n_ methods through lazily created,
 * cached delegates. Those methods forward to the same virtual members, so a managed subclass can
 * override either side. Arrays cross as separate Java and managed arrays, copied in before a call
 * and back after it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct
{

	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']"
	[global::Android.Runtime.Register("com/dalvozo/ddiinterface/struct/StrPiccBInfo", DoNotGenerateAcw = true)]
	public class StrPiccBInfo : global::Java.Lang.Object
	{


		/// <summary>
		/// Gives the Java class handle from the static _members, usable without an instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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
		/// Wraps a Java object that already exists, with transfer deciding who owns the passed
		/// reference.
		/// </summary>
		protected StrPiccBInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrPiccBInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already attached, so only one Java instance
			// backs each peer.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
				var __args = stackalloc Java.Interop.JniArgumentValue [0];
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			// The handle is set before FinishCreateInstance, which works on this object; the local
			// reference from StartCreateInstance passes to this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}

		/// <summary>
		/// Stays null until the first request for the getAtqb_len handler, then holds the delegate
		/// every later request returns.
		/// </summary>
		static Delegate? cb_getAtqb_len;
#pragma warning disable 0169
		static Delegate GetGetAtqb_lenHandler ()
		{
			if (cb_getAtqb_len == null)
				cb_getAtqb_len = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetAtqb_len);
			return cb_getAtqb_len;
		}

		/// <summary>
		/// Looks up the managed peer without taking ownership of native__this, then returns the
		/// virtual Atqb_len so an override answers the Java caller.
		/// </summary>
		static sbyte n_GetAtqb_len (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Atqb_len;
		}

		static Delegate? cb_setAtqb_len_B;
		static Delegate GetSetAtqb_len_BHandler ()
		{
			if (cb_setAtqb_len_B == null)
				cb_setAtqb_len_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_V) n_SetAtqb_len_B);
			return cb_setAtqb_len_B;
		}

		static void n_SetAtqb_len_B (nint jnienv, nint native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Atqb_len = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Java bytes are signed: a stored (byte)0x90 reads as -112, and (byte)Atqb_len turns it
		/// back into 144. The setter passes any sbyte through unchanged.
		/// </summary>
		public virtual unsafe sbyte Atqb_len {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='getAtqb_len' and count(parameter)=0]"
			[Register ("getAtqb_len", "()B", "GetGetAtqb_lenHandler")]
			get {
				const string __id = "getAtqb_len.()B";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='setAtqb_len' and count(parameter)=1 and parameter[1][@type='byte']]"
			[Register ("setAtqb_len", "(B)V", "GetSetAtqb_len_BHandler")]
			set {
				const string __id = "setAtqb_len.(B)V";
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAttr_rsp_len;
#pragma warning disable 0169
		static Delegate GetGetAttr_rsp_lenHandler ()
		{
			if (cb_getAttr_rsp_len == null)
				cb_getAttr_rsp_len = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetAttr_rsp_len);
			return cb_getAttr_rsp_len;
		}

		static sbyte n_GetAttr_rsp_len (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Attr_rsp_len;
		}

		static Delegate? cb_setAttr_rsp_len_B;
		static Delegate GetSetAttr_rsp_len_BHandler ()
		{
			if (cb_setAttr_rsp_len_B == null)
				cb_setAttr_rsp_len_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_V) n_SetAttr_rsp_len_B);
			return cb_setAttr_rsp_len_B;
		}

		static void n_SetAttr_rsp_len_B (nint jnienv, nint native__this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Attr_rsp_len = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same signed-byte mapping and virtual dispatch as Atqb_len, backed by getAttr_rsp_len and
		/// setAttr_rsp_len.
		/// </summary>
		public virtual unsafe sbyte Attr_rsp_len {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='getAttr_rsp_len' and count(parameter)=0]"
			[Register ("getAttr_rsp_len", "()B", "GetGetAttr_rsp_lenHandler")]
			get {
				const string __id = "getAttr_rsp_len.()B";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='setAttr_rsp_len' and count(parameter)=1 and parameter[1][@type='byte']]"
			[Register ("setAttr_rsp_len", "(B)V", "GetSetAttr_rsp_len_BHandler")]
			set {
				const string __id = "setAttr_rsp_len.(B)V";
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate? cb_getAtqb;
#pragma warning disable 0169
		static Delegate GetGetAtqbHandler ()
		{
			if (cb_getAtqb == null)
				cb_getAtqb = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAtqb);
			return cb_getAtqb;
		}

		/// <summary>
		/// Turns the managed array from the virtual GetAtqb into a new Java byte array and returns
		/// its reference to the Java caller.
		/// </summary>
		static IntPtr n_GetAtqb (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetAtqb ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='getAtqb' and count(parameter)=0]"
		[Register ("getAtqb", "()[B", "GetGetAtqbHandler")]
		public virtual unsafe byte[] GetAtqb ()
		{
			const string __id = "getAtqb.()[B";
			try {
				// The local reference from the Java call is handed to GetArray with
				// TransferLocalRef, which reads it into a managed byte[] and takes over releasing
				// it.
				return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate? cb_getAttr_rsp;
#pragma warning disable 0169
		static Delegate GetGetAttr_rspHandler ()
		{
			if (cb_getAttr_rsp == null)
				cb_getAttr_rsp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAttr_rsp);
			return cb_getAttr_rsp;
		}

		static IntPtr n_GetAttr_rsp (nint jnienv, nint native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same return path as n_GetAtqb, for GetAttr_rsp.
			return JNIEnv.NewArray (__this.GetAttr_rsp ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='getAttr_rsp' and count(parameter)=0]"
		[Register ("getAttr_rsp", "()[B", "GetGetAttr_rspHandler")]
		public virtual unsafe byte[] GetAttr_rsp ()
		{
			const string __id = "getAttr_rsp.()[B";
			try {
				return (byte[]?) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		static Delegate? cb_setAtqb_arrayB;
#pragma warning disable 0169
		static Delegate GetSetAtqb_arrayBHandler ()
		{
			if (cb_setAtqb_arrayB == null)
				cb_setAtqb_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAtqb_arrayB);
			return cb_setAtqb_arrayB;
		}

		static void n_SetAtqb_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the caller's Java array into a managed one while leaving the Java reference
			// with the caller.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetAtqb (p0);
			// Copies back after SetAtqb, so changes made by a managed override reach the Java
			// array; skipped for null.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='setAtqb' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setAtqb", "([B)V", "GetSetAtqb_arrayBHandler")]
		public virtual unsafe void SetAtqb (byte[]? p0)
		{
			const string __id = "setAtqb.([B)V";
			// Builds a Java copy of p0 before calling setAtqb; when p0 is null nothing is copied
			// back or deleted afterwards.
			var native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs even if the Java call throws: it copies the Java array back into p0, then
				// frees the local reference.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the call and copy-back finish.
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setAttr_rsp_arrayB;
#pragma warning disable 0169
		static Delegate GetSetAttr_rsp_arrayBHandler ()
		{
			if (cb_setAttr_rsp_arrayB == null)
				cb_setAttr_rsp_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAttr_rsp_arrayB);
			return cb_setAttr_rsp_arrayB;
		}

		static void n_SetAttr_rsp_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrPiccBInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetAttr_rsp (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrPiccBInfo']/method[@name='setAttr_rsp' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setAttr_rsp", "([B)V", "GetSetAttr_rsp_arrayBHandler")]
		public virtual unsafe void SetAttr_rsp (byte[]? p0)
		{
			const string __id = "setAttr_rsp.([B)V";
			// Same handling as SetAtqb: copy in, call setAttr_rsp, copy back, free the reference.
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
		/// Binds the JNI class name to this type; it must match the Register attribute on the
		/// class, and all method ids here resolve against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrPiccBInfo", typeof (StrPiccBInfo));
	}
}
