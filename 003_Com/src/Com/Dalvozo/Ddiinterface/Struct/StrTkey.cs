/*
 * Gives managed code access to a Java StrTkey object through JNI: an int through Len and SetLen,
 * and two byte arrays through GetIndata/SetIndata and GetOutdata/SetOutdata. Byte arrays cross the
 * boundary only as copies. A getter returns a new managed array filled from the Java array. A
 * setter hands Java a new Java copy and afterwards copies that copy's contents back into the
 * caller's array. Calls from Java go through the static n_ callbacks to the virtual managed
 * members, which do the same copying in the other direction. The static _members table and cached
 * delegates are shared by all instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace Com.Dalvozo.Ddiinterface.Struct {
	/// <summary>
	/// Managed peer of the Java class com/dalvozo/ddiinterface/struct/StrTkey. No Java wrapper is
	/// emitted for it, so the Java class must come from the device library.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrTkey", DoNotGenerateAcw=true)]
	public class StrTkey : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java StrTkey class from _members. It hides the inherited member of the
		/// same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Supplies this class's member table to the base Java.Lang.Object, so its lookups target
		/// StrTkey.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle that matches ThresholdType. Both are read from _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Always the managed StrTkey type held in _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an already existing Java StrTkey. The transfer argument decides whether this peer
		/// owns the given reference.
		/// </summary>
		protected StrTkey (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a Java StrTkey with its "()V" constructor and binds it to this peer.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrTkey () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the handle is already set, the Java object exists and only its managed peer is
			// being built, so nothing more is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
			
				// Using GetType() gives a managed subclass its own Java type. The object comes
				// back as a local reference that has not been constructed yet.
				JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// Ownership of that local reference moves to this peer before the constructor
				// runs.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the bound object.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			
			} finally {
			}
		}

		/// <summary>
		/// Delegate for the getLen callback, created on first request.
		/// </summary>
		static Delegate cb_getLen;
#pragma warning disable 0169
		static Delegate GetGetLenHandler ()
		{
			if (cb_getLen == null)
				cb_getLen = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLen);
			return cb_getLen;
		}

		/// <summary>
		/// Java calls to getLen are answered from the managed Len property, so an override supplies
		/// the value.
		/// </summary>
		static int n_GetLen (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrTkey __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrTkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Len;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read calls Java getLen, signature "()I", and returns its int.
		/// </summary>
		public virtual unsafe int Len {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrTkey']/method[@name='getLen' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getLen", "()I", "GetGetLenHandler")]
			get {
				const string __id = "getLen.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate for n_GetIndata. Its type _JniMarshal_PP_L matches a callback that returns an
		/// object reference.
		/// </summary>
		static Delegate cb_getIndata;
#pragma warning disable 0169
		static Delegate GetGetIndataHandler ()
		{
			if (cb_getIndata == null)
				cb_getIndata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIndata);
			return cb_getIndata;
		}

		/// <summary>
		/// Java-to-managed path for getIndata. NewArray builds a new Java byte array from the
		/// managed result and returns a reference to it to the Java caller.
		/// </summary>
		static IntPtr n_GetIndata (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrTkey __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrTkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] __ret = __this.GetIndata ();
			return JNIEnv.NewArray (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrTkey']/method[@name='getIndata' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getIndata", "()[B", "GetGetIndataHandler")]
		public virtual unsafe byte[] GetIndata ()
		{
			// Signature "()[B" means no parameters and a byte array result.
			const string __id = "getIndata.()[B";
		
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetArray copies the Java elements into a new managed byte[] and, with
			// TransferLocalRef, releases the local reference from the call. The result is
			// therefore a snapshot, and writing to it does not change the Java object's data.
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Delegate for the getOutdata callback, created lazily.
		/// </summary>
		static Delegate cb_getOutdata;
#pragma warning disable 0169
		static Delegate GetGetOutdataHandler ()
		{
			if (cb_getOutdata == null)
				cb_getOutdata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOutdata);
			return cb_getOutdata;
		}

		/// <summary>
		/// Answers Java getOutdata from the managed GetOutdata and passes back a new Java copy of
		/// the array.
		/// </summary>
		static IntPtr n_GetOutdata (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrTkey __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrTkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[] __ret = __this.GetOutdata ();
			return JNIEnv.NewArray (__ret);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrTkey']/method[@name='getOutdata' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getOutdata", "()[B", "GetGetOutdataHandler")]
		public virtual unsafe byte[] GetOutdata ()
		{
			const string __id = "getOutdata.()[B";
		
			// Same copying as GetIndata. The caller receives a managed snapshot, and the local
			// reference is released by GetArray.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Delegate for the setIndata callback. The _JniMarshal_PPL_V type matches a callback that
		/// takes a reference and returns nothing.
		/// </summary>
		static Delegate cb_setIndata_arrayB;
#pragma warning disable 0169
		static Delegate GetSetIndata_arrayBHandler ()
		{
			if (cb_setIndata_arrayB == null)
				cb_setIndata_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetIndata_arrayB);
			return cb_setIndata_arrayB;
		}

		/// <summary>
		/// Java-to-managed entry for setIndata.
		/// </summary>
		static void n_SetIndata_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrTkey __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrTkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java argument into a new managed array without taking ownership of
			// native_p0, which stays with the Java caller.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetIndata (p0);
			// After the managed SetIndata, which may be an override, writes the managed array back
			// into native_p0 so the Java caller sees any changes. This is skipped when p0 is null.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrTkey']/method[@name='setIndata' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("setIndata", "([B)V", "GetSetIndata_arrayBHandler")]
		public virtual unsafe void SetIndata (byte[]? p0)
		{
			// Signature "([B)V" means one byte array parameter and no result.
			const string __id = "setIndata.([B)V";
		
			// Java receives this new copy of p0, not p0 itself.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs in finally, so it happens even if the Java call throws. Copying back makes
				// any writes Java made to the array appear in p0. For example, if p0 is {1,2} and
				// Java sets element 0 to 9, p0 becomes {9,2}. With a null p0 nothing is copied or
				// deleted.
				if (p0 is not null) {
					JNIEnv.CopyArray (native_p0, p0);
					// Frees the local reference made by NewArray once the copy back is done, so
					// repeated calls do not pile references up.
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the call and the copy back have finished.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate for the setLen callback, built once.
		/// </summary>
		static Delegate cb_setLen_I;
#pragma warning disable 0169
		static Delegate GetSetLen_IHandler ()
		{
			if (cb_setLen_I == null)
				cb_setLen_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLen_I);
			return cb_setLen_I;
		}

		/// <summary>
		/// Sends Java setLen calls to the virtual SetLen and returns its int.
		/// </summary>
		static int n_SetLen_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrTkey __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrTkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetLen (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrTkey']/method[@name='setLen' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setLen", "(I)I", "GetSetLen_IHandler")]
		public virtual unsafe int SetLen (int p0)
		{
			// Signature "(I)I": SetLen(p0) calls Java setLen with p0 and returns the int that
			// method produces, unchanged.
			const string __id = "setLen.(I)I";
		
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate for the setOutdata callback, created on first use.
		/// </summary>
		static Delegate cb_setOutdata_arrayB;
#pragma warning disable 0169
		static Delegate GetSetOutdata_arrayBHandler ()
		{
			if (cb_setOutdata_arrayB == null)
				cb_setOutdata_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOutdata_arrayB);
			return cb_setOutdata_arrayB;
		}

		/// <summary>
		/// Java-to-managed entry for setOutdata.
		/// </summary>
		static void n_SetOutdata_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrTkey __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrTkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument becomes a managed copy, and native_p0 remains owned by the Java caller.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetOutdata (p0);
			// Copies changes made by the managed SetOutdata back into the Java array, unless p0 is
			// null.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrTkey']/method[@name='setOutdata' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("setOutdata", "([B)V", "GetSetOutdata_arrayBHandler")]
		public virtual unsafe void SetOutdata (byte[]? p0)
		{
			const string __id = "setOutdata.([B)V";
		
			// Java works on this new array, so p0 is only updated by the copy back in finally.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Even if the call fails, Java-side writes are copied into p0 and the temporary
				// reference is released. A null p0 skips both steps.
				if (p0 is not null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Holds p0 alive until the copy back has completed.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Member table shared by all StrTkey instances and members. It is created once from the
		/// JNI class name and managed type.
		/// </summary>
		private static  readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrTkey", typeof (StrTkey));
	}
}
