/*
 * Wraps a Java object of class com/dalvozo/ddiinterface/struct/StrMfAuth that holds two byte
 * values, Authmode and Block, and two byte arrays, Key and Uid. Managed calls forward to the Java
 * methods through the shared _members table. The static n_ methods carry calls from Java into a
 * managed subclass, using delegates cached in the cb_ fields. Arrays cross the boundary by
 * conversion between a managed byte[] and a Java byte[]. After SetKey or SetUid returns, the array
 * contents are written back toward the caller in whichever direction the call came from, so
 * changes made by the called side are not lost.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct;

[global::Android.Runtime.RegisterAttribute("com/dalvozo/ddiinterface/struct/StrMfAuth", DoNotGenerateAcw = true)]
public class StrMfAuth : global::Java.Lang.Object
{
	/// <summary>
	/// Binding table shared by every instance. All Invoke calls look up their Java method here by
	/// "name.signature".
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers("com/dalvozo/ddiinterface/struct/StrMfAuth", typeof(StrMfAuth));

	/// <summary>
	/// Lazily built callback delegates, each null until its Get...Handler first runs.
	/// </summary>
	static global::System.Delegate cb_getAuthmode;
	static global::System.Delegate cb_getBlock;
	static global::System.Delegate cb_getKey;
	static global::System.Delegate cb_getUid;
	static global::System.Delegate cb_setAuthmode_B;
	static global::System.Delegate cb_setBlock_B;
	static global::System.Delegate cb_setKey_arrayB;
	static global::System.Delegate cb_setUid_arrayB;
	internal static new global::System.IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get {
			return _members;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.IntPtr ThresholdClass {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get {
			return _members.ManagedPeerType;
		}
	}

	/// <summary>
	/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
	/// reference.
	/// </summary>
	protected StrMfAuth(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
	{
	}

	/// <summary>
	/// Creates a new Java instance, unless a Java object is already bound to this wrapper.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute(".ctor", "()V", "")]
	public unsafe StrMfAuth() : base(global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A handle already being set means Java created the object and this wrapper is its peer,
		// so no second Java object is made.
		if (((global::Java.Lang.Object)this).Handle != global::System.IntPtr.Zero)
			return;

		global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
		// The wrapper takes over the new local reference before FinishCreateInstance runs, which
		// needs the handle to be set.
		SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance("()V", this, null);
	}

	static global::System.Delegate GetGetAuthmodeHandler()
	{
		if (cb_getAuthmode is null)
			cb_getAuthmode = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_B)n_GetAuthmode);
		return cb_getAuthmode;
	}

	/// <summary>
	/// Java calls to getAuthmode arrive here. The peer is looked up without taking ownership of
	/// native__this, and the virtual Authmode answers.
	/// </summary>
	static sbyte n_GetAuthmode(nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Authmode;
	}

	/// <summary>
	/// Java byte values are signed, so a stored bit pattern of 0xA0 reads back as -96.
	/// </summary>
	public unsafe virtual sbyte Authmode {
		[global::Android.Runtime.RegisterAttribute("getAuthmode", "()B", "GetGetAuthmodeHandler")]
		get {
			const string __id = "getAuthmode.()B";

			sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod(__id, this, null);
			return __rm;
		}
	}

	static global::System.Delegate GetGetBlockHandler()
	{
		if (cb_getBlock is null)
			cb_getBlock = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_B)n_GetBlock);
		return cb_getBlock;
	}

	/// <summary>
	/// Java calls to getBlock arrive here and are answered by the virtual Block.
	/// </summary>
	static sbyte n_GetBlock(nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Block;
	}

	/// <summary>
	/// Read from Java's getBlock on every access, signed like Authmode.
	/// </summary>
	public unsafe virtual sbyte Block {
		[global::Android.Runtime.RegisterAttribute("getBlock", "()B", "GetGetBlockHandler")]
		get {
			const string __id = "getBlock.()B";

			sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod(__id, this, null);
			return __rm;
		}
	}

	static global::System.Delegate GetGetKeyHandler()
	{
		if (cb_getKey is null)
			cb_getKey = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetKey);
		return cb_getKey;
	}

	/// <summary>
	/// Java calls to getKey arrive here. The managed array from the virtual GetKey is turned into a
	/// new Java array, whose handle is returned to Java.
	/// </summary>
	static nint n_GetKey(nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return global::Android.Runtime.JNIEnv.NewArray(__this.GetKey());
	}

	/// <summary>
	/// Calls Java's getKey and converts the returned Java array into a managed byte[].
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("getKey", "()[B", "GetGetKeyHandler")]
	public unsafe virtual byte[] GetKey()
	{
		const string __id = "getKey.()[B";

		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
		// TransferLocalRef lets GetArray take over, and release, the local reference the invoke
		// produced, so nothing is left to free here.
		return (byte[])global::Android.Runtime.JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
	}

	static global::System.Delegate GetGetUidHandler()
	{
		if (cb_getUid is null)
			cb_getUid = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetUid);
		return cb_getUid;
	}

	/// <summary>
	/// Java calls to getUid arrive here and are converted the same way as n_GetKey.
	/// </summary>
	static nint n_GetUid(nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return global::Android.Runtime.JNIEnv.NewArray(__this.GetUid());
	}

	/// <summary>
	/// Calls Java's getUid and converts its Java array into a managed byte[], as GetKey does.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("getUid", "()[B", "GetGetUidHandler")]
	public unsafe virtual byte[] GetUid()
	{
		const string __id = "getUid.()[B";

		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
		return (byte[])global::Android.Runtime.JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
	}

	static global::System.Delegate GetSetAuthmode_BHandler()
	{
		if (cb_setAuthmode_B is null)
			cb_setAuthmode_B = JNINativeWrapper.CreateDelegate((_JniMarshal_PPB_I)n_SetAuthmode_B);
		return cb_setAuthmode_B;
	}

	/// <summary>
	/// Java calls to setAuthmode arrive here and get the int from SetAuthmode back.
	/// </summary>
	static int n_SetAuthmode_B(nint jnienv, nint native__this, sbyte p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetAuthmode(p0);
	}

	/// <summary>
	/// Sends one signed byte to Java's setAuthmode and returns its int result unchanged.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("setAuthmode", "(B)I", "GetSetAuthmode_BHandler")]
	public unsafe virtual int SetAuthmode(sbyte p0)
	{
		const string __id = "setAuthmode.(B)I";

		JniArgumentValue* __args = stackalloc JniArgumentValue[1];
		__args[0] = new JniArgumentValue(p0);
		int __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
		return __rm;
	}

	static global::System.Delegate GetSetBlock_BHandler()
	{
		if (cb_setBlock_B is null)
			cb_setBlock_B = JNINativeWrapper.CreateDelegate((_JniMarshal_PPB_I)n_SetBlock_B);
		return cb_setBlock_B;
	}

	/// <summary>
	/// Java calls to setBlock arrive here and get the int from SetBlock back.
	/// </summary>
	static int n_SetBlock_B(nint jnienv, nint native__this, sbyte p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetBlock(p0);
	}

	/// <summary>
	/// Sends one signed byte to Java's setBlock and returns its int result unchanged.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("setBlock", "(B)I", "GetSetBlock_BHandler")]
	public unsafe virtual int SetBlock(sbyte p0)
	{
		const string __id = "setBlock.(B)I";

		JniArgumentValue* __args = stackalloc JniArgumentValue[1];
		__args[0] = new JniArgumentValue(p0);
		int __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
		return __rm;
	}

	static global::System.Delegate GetSetKey_arrayBHandler()
	{
		if (cb_setKey_arrayB is null)
			cb_setKey_arrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_I)n_SetKey_arrayB);
		return cb_setKey_arrayB;
	}

	/// <summary>
	/// Java calls to setKey arrive here. The Java array is converted to a managed one, passed to
	/// the virtual SetKey, and then written back.
	/// </summary>
	static int n_SetKey_arrayB(nint jnienv, nint native__this, nint native_p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// DoNotTransfer leaves the Java caller's reference to the array alone, because Java still
		// owns it.
		byte[]? p0 = (byte[]?)global::Android.Runtime.JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
		int __ret = __this.SetKey(p0);
		// Writes the managed array into the Java array, so changes made by an override reach the
		// Java caller. This is skipped when the array is null.
		if (p0 is not null)
			global::Android.Runtime.JNIEnv.CopyArray(p0, native_p0);
		return __ret;
	}

	/// <summary>
	/// Passes p0 to Java's setKey as a new Java array and returns the int result. After the call,
	/// whatever Java left in that array is written back into p0.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("setKey", "([B)I", "GetSetKey_arrayBHandler")]
	public unsafe virtual int SetKey(byte[]? p0)
	{
		const string __id = "setKey.([B)I";
		// Made before the try, so the finally block can always copy from and release it.
		IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray(p0);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(native_p0);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
			return __rm;
		}
		finally
		{
			// Runs even when the invoke throws. With a null p0, both the copy-back and the release
			// are skipped.
			if (p0 is not null)
			{
				// The copy must come before DeleteLocalRef, because it reads through native_p0. If
				// Java set element 0 of a 4-element array to 16, p0[0] is 16 afterwards.
				global::Android.Runtime.JNIEnv.CopyArray(native_p0, p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p0);
			}
			// Keeps p0 reachable until the Java call and the copy-back have finished.
			global::System.GC.KeepAlive(p0);
		}
	}

	static global::System.Delegate GetSetUid_arrayBHandler()
	{
		if (cb_setUid_arrayB is null)
			cb_setUid_arrayB = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_I)n_SetUid_arrayB);
		return cb_setUid_arrayB;
	}

	/// <summary>
	/// Java calls to setUid arrive here, following the same path as n_SetKey_arrayB.
	/// </summary>
	static int n_SetUid_arrayB(nint jnienv, nint native__this, nint native_p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrMfAuth>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		byte[]? p0 = (byte[]?)global::Android.Runtime.JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
		int __ret = __this.SetUid(p0);
		// Writes any changes made by an override back into the Java caller's array, unless the
		// array is null.
		if (p0 is not null)
			global::Android.Runtime.JNIEnv.CopyArray(p0, native_p0);
		return __ret;
	}

	/// <summary>
	/// Same pattern as SetKey, but for Java's setUid: p0 is sent as a new Java array and the
	/// contents are copied back afterwards.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("setUid", "([B)I", "GetSetUid_arrayBHandler")]
	public unsafe virtual int SetUid(byte[]? p0)
	{
		const string __id = "setUid.([B)I";
		IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray(p0);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args[0] = new JniArgumentValue(native_p0);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, __args);
			return __rm;
		}
		finally
		{
			if (p0 is not null)
			{
				// Copies Java's version of the array into p0, then releases the local reference it
				// was read through.
				global::Android.Runtime.JNIEnv.CopyArray(native_p0, p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef(native_p0);
			}
			// Holds p0 alive until this point, so it cannot be collected during the call.
			global::System.GC.KeepAlive(p0);
		}
	}

}
