/*
 * Wraps a Java class for a text display that exposes cursor, size, backlight and error state, so
 * managed code can subclass it and Java code can call that subclass. Every getter and method is
 * abstract and carries a Register connector. The matching Get…Handler lazily builds one cached
 * marshal delegate, and the n_… method converts JNI values to managed ones before calling the
 * abstract member. Strings need explicit conversion each way: Error is turned into a new Java
 * string on return, and Write's argument is read into a managed string before the override sees
 * it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Belleto.Device;

/// <summary>
/// DoNotGenerateAcw ties this type to an existing Java class instead of producing a wrapper class.
/// </summary>
[Register ("com/belleto/device/CustomerDisplay", DoNotGenerateAcw = true)]
public abstract class CustomerDisplay
	: Java.Lang.Object
{
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/CustomerDisplay", typeof (CustomerDisplay));

	/// <summary>
	/// One cached delegate per Java method, each filled on first request by its Get…Handler and
	/// reused afterwards.
	/// </summary>
	static Delegate cb_getBlacklight;
	static Delegate cb_getBlacklightTimeout;
	static Delegate cb_getCursorCol;
	static Delegate cb_getCursorRow;
	static Delegate cb_getError;
	static Delegate cb_getNumCol;
	static Delegate cb_getNumRow;
	static Delegate cb_clear;
	static Delegate cb_reset;
	static Delegate cb_setBacklight_Z;
	static Delegate cb_setBacklightTimeout_I;
	static Delegate cb_setCursorPos_II;
	static Delegate cb_write_Ljava_lang_String_;

	/// <summary>
	/// JNI class handle taken from the shared peer-member cache.
	/// </summary>
	internal static IntPtr class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	public override JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	protected override Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	protected CustomerDisplay (IntPtr javaReference, JniHandleOwnership transfer)
		: base (javaReference, transfer)
	{
	}

	[Register (".ctor", "()V", "")]
	public unsafe CustomerDisplay ()
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// When Java created the object first, only the managed peer is attached and no Java
		// instance is allocated.
		if (Handle != IntPtr.Zero)
			return;

		// Allocation, taking over the reference, then the Java constructor, in that order, so
		// callbacks raised during construction find this peer.
		var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	/// <summary>
	/// Maps to getBlacklight; the getter name and the setter SetBacklight differ, so each binds to
	/// its own Java method.
	/// </summary>
	public abstract bool Blacklight {
		[Register ("getBlacklight", "()Z", "GetGetBlacklightHandler")]
		get;
	}

	public abstract int BlacklightTimeout {
		[Register ("getBlacklightTimeout", "()I", "GetGetBlacklightTimeoutHandler")]
		get;
	}

	public abstract int CursorCol {
		[Register ("getCursorCol", "()I", "GetGetCursorColHandler")]
		get;
	}

	public abstract int CursorRow {
		[Register ("getCursorRow", "()I", "GetGetCursorRowHandler")]
		get;
	}

	/// <summary>
	/// Java sees this as a java.lang.String; n_GetError does the conversion.
	/// </summary>
	public abstract string Error {
		[Register ("getError", "()Ljava/lang/String;", "GetGetErrorHandler")]
		get;
	}

	public abstract int NumCol {
		[Register ("getNumCol", "()I", "GetGetNumColHandler")]
		get;
	}

	public abstract int NumRow {
		[Register ("getNumRow", "()I", "GetGetNumRowHandler")]
		get;
	}

	[Register ("clear", "()V", "GetClearHandler")]
	public abstract void Clear ();

	[Register ("reset", "()V", "GetResetHandler")]
	public abstract void Reset ();

	[Register ("setBacklight", "(Z)V", "GetSetBacklight_ZHandler")]
	public abstract void SetBacklight (bool p0);

	[Register ("setBacklightTimeout", "(I)V", "GetSetBacklightTimeout_IHandler")]
	public abstract void SetBacklightTimeout (int p0);

	[Register ("setCursorPos", "(II)V", "GetSetCursorPos_IIHandler")]
	public abstract void SetCursorPos (int p0, int p1);

	/// <summary>
	/// Returns an int from Java's write, passed back unchanged by n_Write_Ljava_lang_String_.
	/// </summary>
	[Register ("write", "(Ljava/lang/String;)I", "GetWrite_Ljava_lang_String_Handler")]
	public abstract int Write (string p0);

	static Delegate GetGetBlacklightHandler ()
	{
		if (cb_getBlacklight == null)
			cb_getBlacklight = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_GetBlacklight));
		return cb_getBlacklight;
	}

	/// <summary>
	/// DoNotTransfer leaves the caller's this reference alone, since JNI still owns it.
	/// </summary>
	static bool n_GetBlacklight (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.Blacklight;
	}

	static Delegate GetGetBlacklightTimeoutHandler ()
	{
		if (cb_getBlacklightTimeout == null)
			cb_getBlacklightTimeout = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetBlacklightTimeout));
		return cb_getBlacklightTimeout;
	}

	static int n_GetBlacklightTimeout (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.BlacklightTimeout;
	}

	static Delegate GetGetCursorColHandler ()
	{
		if (cb_getCursorCol == null)
			cb_getCursorCol = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetCursorCol));
		return cb_getCursorCol;
	}

	static int n_GetCursorCol (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.CursorCol;
	}

	static Delegate GetGetCursorRowHandler ()
	{
		if (cb_getCursorRow == null)
			cb_getCursorRow = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetCursorRow));
		return cb_getCursorRow;
	}

	static int n_GetCursorRow (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.CursorRow;
	}

	static Delegate GetGetErrorHandler ()
	{
		if (cb_getError == null)
			cb_getError = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetError));
		return cb_getError;
	}

	static IntPtr n_GetError (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// NewString creates a Java string from the managed value, and its handle is returned to
		// the Java caller as the method result.
		return JNIEnv.NewString (__this.Error);
	}

	static Delegate GetGetNumColHandler ()
	{
		if (cb_getNumCol == null)
			cb_getNumCol = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetNumCol));
		return cb_getNumCol;
	}

	static int n_GetNumCol (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.NumCol;
	}

	static Delegate GetGetNumRowHandler ()
	{
		if (cb_getNumRow == null)
			cb_getNumRow = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetNumRow));
		return cb_getNumRow;
	}

	static int n_GetNumRow (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.NumRow;
	}

	static Delegate GetClearHandler ()
	{
		if (cb_clear == null)
			cb_clear = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Clear));
		return cb_clear;
	}

	static void n_Clear (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Clear ();
	}

	[Register ("newInstance", "()Lcom/belleto/device/CustomerDisplay;", "")]
	public static unsafe CustomerDisplay NewInstance ()
	{
		var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.()Lcom/belleto/device/CustomerDisplay;", null);
		return Java.Lang.Object.GetObject<CustomerDisplay> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
	}

	static Delegate GetResetHandler ()
	{
		if (cb_reset == null)
			cb_reset = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Reset));
		return cb_reset;
	}

	static void n_Reset (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Reset ();
	}

	static Delegate GetSetBacklight_ZHandler ()
	{
		if (cb_setBacklight_Z == null)
			cb_setBacklight_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetBacklight_Z));
		return cb_setBacklight_Z;
	}

	/// <summary>
	/// The JNI boolean arrives already converted to a managed bool through the PPZ_V delegate
	/// shape.
	/// </summary>
	static void n_SetBacklight_Z (IntPtr jnienv, IntPtr native__this, bool p0)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.SetBacklight (p0);
	}

	static Delegate GetSetBacklightTimeout_IHandler ()
	{
		if (cb_setBacklightTimeout_I == null)
			cb_setBacklightTimeout_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_SetBacklightTimeout_I));
		return cb_setBacklightTimeout_I;
	}

	static void n_SetBacklightTimeout_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.SetBacklightTimeout (p0);
	}

	static Delegate GetSetCursorPos_IIHandler ()
	{
		if (cb_setCursorPos_II == null)
			cb_setCursorPos_II = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPII_V (n_SetCursorPos_II));
		return cb_setCursorPos_II;
	}

	/// <summary>
	/// The two ints are forwarded in the same order Java passed them, p0 then p1.
	/// </summary>
	static void n_SetCursorPos_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.SetCursorPos (p0, p1);
	}

	static Delegate GetWrite_Ljava_lang_String_Handler ()
	{
		if (cb_write_Ljava_lang_String_ == null)
			cb_write_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_I (n_Write_Ljava_lang_String_));
		return cb_write_Ljava_lang_String_;
	}

	/// <summary>
	/// The string argument arrives as a raw JNI reference, unlike the int and bool parameters of
	/// the other callbacks.
	/// </summary>
	static int n_Write_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		var __this = Java.Lang.Object.GetObject<CustomerDisplay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// GetString reads the Java string with DoNotTransfer, so the caller's local reference is
		// not released here.
		var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
		// Whatever int the override returns goes straight back to Java as the write result.
		int __ret = __this.Write (p0);
		return __ret;
	}
}
