/*
 * Exposes a Java class to managed code as a bound peer type: each getter and setter forwards
 * through the cached JNI member table in _members to the Java method named in its Register
 * attribute, and each Java byte maps to a managed sbyte. For calls in the other direction, each
 * registered member names a handler method that lazily builds and caches a delegate around an n_
 * static method. That n_ method finds the managed peer of the Java receiver and calls the virtual
 * member, so a managed override runs. Byte arrays are copied across the boundary, and changes are
 * copied back after the call. The default constructor sets the handle before finishing creation so
 * the new Java object and its managed peer are linked.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct
{
	[Register ("com/dalvozo/ddiinterface/struct/CL_PARAM", DoNotGenerateAcw=true)]
	public partial class CL_PARAM : global::Java.Lang.Object {
		/// <summary>
		/// Returns the JNI handle of the Java class that _members resolved; ThresholdClass hands it
		/// to the base class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and
		/// managed type this binding level stands for, so calls on an instance of a managed
		/// subclass can be told apart from calls on this exact type.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return typeof (CL_PARAM); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer states whether this peer takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected CL_PARAM (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Starts with no handle and DoNotTransfer, so the base constructor allocates nothing on
		/// the Java side.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe CL_PARAM () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero handle here means a Java object is already attached to this peer, so
			// creating a second Java object must be skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Passing the runtime type rather than CL_PARAM lets a managed subclass get an
				// instance of its own Java class; "()V" selects the no-argument Java constructor.
				JniObjectReference __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The handle must be attached before FinishCreateInstance runs the Java
				// constructor, because that constructor may call overridden members that need this
				// peer to be found; TransferLocalRef makes the peer own the returned local
				// reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getModGsP path, built on the first handler
		/// request and reused afterwards.
		/// </summary>
		static Delegate cb_getModGsP;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on ModGsP and reached only by that name, which is why
		/// the unused-member warning is suppressed around it.
		/// </summary>
		static Delegate GetGetModGsPHandler ()
		{
			if (cb_getModGsP == null)
				cb_getModGsP = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetModGsP);
			return cb_getModGsP;
		}

		/// <summary>
		/// Java calls this with its JNIEnv and receiver; DoNotTransfer fetches the existing managed
		/// peer without taking over the reference Java lent for the call, and reading the virtual
		/// property lets a subclass override supply the value.
		/// </summary>
		static sbyte n_GetModGsP (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.ModGsP;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same lazy cache as the getModGsP delegate, used for getRFCfg_A.
		/// </summary>
		static Delegate cb_getRFCfg_A;
#pragma warning disable 0169
		static Delegate GetGetRFCfg_AHandler ()
		{
			if (cb_getRFCfg_A == null)
				cb_getRFCfg_A = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetRFCfg_A);
			return cb_getRFCfg_A;
		}

		/// <summary>
		/// Forwards to the virtual RFCfg_A property of the peer, so an override answers the Java
		/// caller.
		/// </summary>
		static sbyte n_GetRFCfg_A (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.RFCfg_A;
		}
#pragma warning restore 0169

		static Delegate cb_getRFCfg_B;
#pragma warning disable 0169
		static Delegate GetGetRFCfg_BHandler ()
		{
			if (cb_getRFCfg_B == null)
				cb_getRFCfg_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetRFCfg_B);
			return cb_getRFCfg_B;
		}

		/// <summary>
		/// Forwards to the virtual RFCfg_B property of the peer found for the Java receiver.
		/// </summary>
		static sbyte n_GetRFCfg_B (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.RFCfg_B;
		}
#pragma warning restore 0169

		static Delegate cb_getRFOLevel;
#pragma warning disable 0169
		static Delegate GetGetRFOLevelHandler ()
		{
			if (cb_getRFOLevel == null)
				cb_getRFOLevel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetRFOLevel);
			return cb_getRFOLevel;
		}

		/// <summary>
		/// Forwards to the virtual RFOLevel property of the peer found for the Java receiver.
		/// </summary>
		static sbyte n_GetRFOLevel (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.RFOLevel;
		}
#pragma warning restore 0169

		static Delegate cb_getRxTreshold_A;
#pragma warning disable 0169
		static Delegate GetGetRxTreshold_AHandler ()
		{
			if (cb_getRxTreshold_A == null)
				cb_getRxTreshold_A = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetRxTreshold_A);
			return cb_getRxTreshold_A;
		}

		/// <summary>
		/// Forwards to the virtual RxTreshold_A property of the peer found for the Java receiver.
		/// </summary>
		static sbyte n_GetRxTreshold_A (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.RxTreshold_A;
		}
#pragma warning restore 0169

		static Delegate cb_getRxTreshold_B;
#pragma warning disable 0169
		static Delegate GetGetRxTreshold_BHandler ()
		{
			if (cb_getRxTreshold_B == null)
				cb_getRxTreshold_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetRxTreshold_B);
			return cb_getRxTreshold_B;
		}

		/// <summary>
		/// Forwards to the virtual RxTreshold_B property of the peer found for the Java receiver.
		/// </summary>
		static sbyte n_GetRxTreshold_B (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.RxTreshold_B;
		}
#pragma warning restore 0169

		static Delegate cb_getRFU;
#pragma warning disable 0169
		static Delegate GetGetRFUHandler ()
		{
			if (cb_getRFU == null)
				cb_getRFU = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRFU);
			return cb_getRFU;
		}

		/// <summary>
		/// NewArray copies the managed result into a fresh Java byte array and returns its local
		/// reference to the Java caller.
		/// </summary>
		static IntPtr n_GetRFU (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__obj.GetRFU ());
		}
#pragma warning restore 0169

		static Delegate cb_getcrc;
#pragma warning disable 0169
		static Delegate GetGetcrcHandler ()
		{
			if (cb_getcrc == null)
				cb_getcrc = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_Getcrc);
			return cb_getcrc;
		}

		/// <summary>
		/// Returns the result of the virtual Getcrc method of the peer as the Java byte.
		/// </summary>
		static sbyte n_Getcrc (IntPtr jnienv, IntPtr __this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.Getcrc ();
		}
#pragma warning restore 0169

		static Delegate cb_setModGsP_B;
#pragma warning disable 0169
		static Delegate GetSetModGsP_BHandler ()
		{
			if (cb_setModGsP_B == null)
				cb_setModGsP_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetModGsP_B);
			return cb_setModGsP_B;
		}

		/// <summary>
		/// Receives the Java byte as sbyte p0 and returns the int result of the managed setter
		/// unchanged to Java.
		/// </summary>
		static int n_SetModGsP_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.SetModGsP (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setRFCfg_A_B;
#pragma warning disable 0169
		static Delegate GetSetRFCfg_A_BHandler ()
		{
			if (cb_setRFCfg_A_B == null)
				cb_setRFCfg_A_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetRFCfg_A_B);
			return cb_setRFCfg_A_B;
		}

		/// <summary>
		/// Same forwarding as the setModGsP handler, here to the virtual SetRFCfg_A.
		/// </summary>
		static int n_SetRFCfg_A_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.SetRFCfg_A (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setRFCfg_B_B;
#pragma warning disable 0169
		static Delegate GetSetRFCfg_B_BHandler ()
		{
			if (cb_setRFCfg_B_B == null)
				cb_setRFCfg_B_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetRFCfg_B_B);
			return cb_setRFCfg_B_B;
		}

		/// <summary>
		/// Same forwarding as the setModGsP handler, here to the virtual SetRFCfg_B.
		/// </summary>
		static int n_SetRFCfg_B_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.SetRFCfg_B (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setRFOLevel_B;
#pragma warning disable 0169
		static Delegate GetSetRFOLevel_BHandler ()
		{
			if (cb_setRFOLevel_B == null)
				cb_setRFOLevel_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetRFOLevel_B);
			return cb_setRFOLevel_B;
		}

		/// <summary>
		/// Same forwarding as the setModGsP handler, here to the virtual SetRFOLevel.
		/// </summary>
		static int n_SetRFOLevel_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.SetRFOLevel (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setRFU_arrayB;
#pragma warning disable 0169
		static Delegate GetSetRFU_arrayBHandler ()
		{
			if (cb_setRFU_arrayB == null)
				cb_setRFU_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetRFU_arrayB);
			return cb_setRFU_arrayB;
		}

		/// <summary>
		/// Java passes an array reference; GetArray copies its contents into a new managed byte[]
		/// so the managed method can work on it.
		/// </summary>
		static int n_SetRFU_arrayB (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __obj.SetRFU (p0);
			// Copies the managed array back after the call so element changes made by the override
			// reach the Java array; a null Java array leaves nothing to copy.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		static Delegate cb_setRxTreshold_A_B;
#pragma warning disable 0169
		static Delegate GetSetRxTreshold_A_BHandler ()
		{
			if (cb_setRxTreshold_A_B == null)
				cb_setRxTreshold_A_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetRxTreshold_A_B);
			return cb_setRxTreshold_A_B;
		}

		/// <summary>
		/// Same forwarding as the setModGsP handler, here to the virtual SetRxTreshold_A.
		/// </summary>
		static int n_SetRxTreshold_A_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.SetRxTreshold_A (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setRxTreshold_B_B;
#pragma warning disable 0169
		static Delegate GetSetRxTreshold_B_BHandler ()
		{
			if (cb_setRxTreshold_B_B == null)
				cb_setRxTreshold_B_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetRxTreshold_B_B);
			return cb_setRxTreshold_B_B;
		}

		/// <summary>
		/// Same forwarding as the setModGsP handler, here to the virtual SetRxTreshold_B.
		/// </summary>
		static int n_SetRxTreshold_B_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.SetRxTreshold_B (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setcrc_B;
#pragma warning disable 0169
		static Delegate GetSetcrc_BHandler ()
		{
			if (cb_setcrc_B == null)
				cb_setcrc_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_Setcrc_B);
			return cb_setcrc_B;
		}

		/// <summary>
		/// Same forwarding as the setModGsP handler, here to the virtual Setcrc.
		/// </summary>
		static int n_Setcrc_B (IntPtr jnienv, IntPtr __this, sbyte p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM __obj = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.CL_PARAM> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.Setcrc (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolves the Java class by its JNI name and caches method IDs under keys of the form
		/// name.signature, such as "getModGsP.()B", which each wrapper below passes as __id.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/CL_PARAM", typeof (CL_PARAM));

		/// <summary>
		/// Gives the base class the same member table, so its lookups and the wrappers in this
		/// class share one cache.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Calls Java getModGsP virtually, so a Java subclass override is honoured; Java bytes are
		/// signed, so a Java value of -1 reads as -1 here, not 255.
		/// </summary>
		public virtual unsafe sbyte ModGsP {
			[Register ("getModGsP", "()B", "GetGetModGsPHandler")]
			get {
				const string __id = "getModGsP.()B";
				try {
					sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Virtual byte call to getRFCfg_A; results range from -128 to 127.
		/// </summary>
		public virtual unsafe sbyte RFCfg_A {
			[Register ("getRFCfg_A", "()B", "GetGetRFCfg_AHandler")]
			get {
				const string __id = "getRFCfg_A.()B";
				try {
					sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Virtual byte call to getRFCfg_B, signature ()B.
		/// </summary>
		public virtual unsafe sbyte RFCfg_B {
			[Register ("getRFCfg_B", "()B", "GetGetRFCfg_BHandler")]
			get {
				const string __id = "getRFCfg_B.()B";
				try {
					sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Virtual byte call to getRFOLevel, signature ()B.
		/// </summary>
		public virtual unsafe sbyte RFOLevel {
			[Register ("getRFOLevel", "()B", "GetGetRFOLevelHandler")]
			get {
				const string __id = "getRFOLevel.()B";
				try {
					sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Virtual byte call to getRxTreshold_A, signature ()B.
		/// </summary>
		public virtual unsafe sbyte RxTreshold_A {
			[Register ("getRxTreshold_A", "()B", "GetGetRxTreshold_AHandler")]
			get {
				const string __id = "getRxTreshold_A.()B";
				try {
					sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// Virtual byte call to getRxTreshold_B, signature ()B.
		/// </summary>
		public virtual unsafe sbyte RxTreshold_B {
			[Register ("getRxTreshold_B", "()B", "GetGetRxTreshold_BHandler")]
			get {
				const string __id = "getRxTreshold_B.()B";
				try {
					sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
					return __ret;
				} finally {
				}
			}
		}

		/// <summary>
		/// The Java call returns a local reference to a byte array; GetArray copies it into a new
		/// managed byte[] and, through TransferLocalRef, releases that reference, so later writes
		/// to the returned array do not reach the Java object.
		/// </summary>
		[Register ("getRFU", "()[B", "GetGetRFUHandler")]
		public virtual unsafe byte[] GetRFU ()
		{
			const string __id = "getRFU.()[B";
			try {
				JniObjectReference __rsp = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return (byte[]) JNIEnv.GetArray (__rsp.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		/// <summary>
		/// Virtual call to Java getcrc, returned as sbyte.
		/// </summary>
		[Register ("getcrc", "()B", "GetGetcrcHandler")]
		public virtual unsafe sbyte Getcrc ()
		{
			const string __id = "getcrc.()B";
			try {
				sbyte __ret = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Passes p0 as the single JNI argument in one stackalloc slot that lives only for this
		/// call, and returns the Java int result as is.
		/// </summary>
		[Register ("setModGsP", "(B)I", "GetSetModGsP_BHandler")]
		public virtual unsafe int SetModGsP (sbyte p0)
		{
			const string __id = "setModGsP.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Same one-byte-argument call pattern as SetModGsP, here for setRFCfg_A.
		/// </summary>
		[Register ("setRFCfg_A", "(B)I", "GetSetRFCfg_A_BHandler")]
		public virtual unsafe int SetRFCfg_A (sbyte p0)
		{
			const string __id = "setRFCfg_A.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Same one-byte-argument call pattern as SetModGsP, here for setRFCfg_B.
		/// </summary>
		[Register ("setRFCfg_B", "(B)I", "GetSetRFCfg_B_BHandler")]
		public virtual unsafe int SetRFCfg_B (sbyte p0)
		{
			const string __id = "setRFCfg_B.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Same one-byte-argument call pattern as SetModGsP, here for setRFOLevel.
		/// </summary>
		[Register ("setRFOLevel", "(B)I", "GetSetRFOLevel_BHandler")]
		public virtual unsafe int SetRFOLevel (sbyte p0)
		{
			const string __id = "setRFOLevel.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}

		[Register ("setRFU", "([B)I", "GetSetRFU_arrayBHandler")]
		public virtual unsafe int SetRFU (byte[] p0)
		{
			const string __id = "setRFU.([B)I";
			// Copies p0 into a new Java byte array before the call, so the Java method works on
			// that copy rather than on the managed memory.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
				// After the call, copies the Java array back into p0 so element changes made on
				// the Java side reach the caller's array, then frees the local reference; if Java
				// sets element 0 to 5, p0[0] is 5 on return.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the copy back has finished.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Same one-byte-argument call pattern as SetModGsP, here for setRxTreshold_A.
		/// </summary>
		[Register ("setRxTreshold_A", "(B)I", "GetSetRxTreshold_A_BHandler")]
		public virtual unsafe int SetRxTreshold_A (sbyte p0)
		{
			const string __id = "setRxTreshold_A.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Same one-byte-argument call pattern as SetModGsP, here for setRxTreshold_B.
		/// </summary>
		[Register ("setRxTreshold_B", "(B)I", "GetSetRxTreshold_B_BHandler")]
		public virtual unsafe int SetRxTreshold_B (sbyte p0)
		{
			const string __id = "setRxTreshold_B.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Virtual call to Java setcrc with one byte argument, returning the Java int result.
		/// </summary>
		[Register ("setcrc", "(B)I", "GetSetcrc_BHandler")]
		public virtual unsafe int Setcrc (sbyte p0)
		{
			const string __id = "setcrc.(B)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				int __ret = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __ret;
			} finally {
			}
		}
	}
}
