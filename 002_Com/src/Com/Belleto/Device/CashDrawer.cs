/*
 * Wraps a Java class that reports a bool state and takes two int-argument commands, so it can be
 * used and subclassed from managed code. Each Java method has a matching static pair. A
 * Get…Handler builds a cached delegate once, and an n_… method turns the JNI this pointer back
 * into the managed peer and calls the abstract member. CashDrawerInvoker covers the other
 * direction: for Java-created objects with no managed subclass, its overrides send each call to
 * Java through JNI.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Belleto.Device;

/// <summary>
/// DoNotGenerateAcw binds to an existing Java class instead of producing a new one.
/// </summary>
[Register ("com/belleto/device/CashDrawer", DoNotGenerateAcw = true)]
public abstract class CashDrawer
	: Java.Lang.Object
{
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/CashDrawer", typeof (CashDrawer));

	/// <summary>
	/// Each field caches the delegate for one Java method. It stays null until the runtime asks for
	/// it, and is then reused for every later registration.
	/// </summary>
	static Delegate cb_isOpened;
	static Delegate cb_kickOutPin2_I;
	static Delegate cb_kickOutPin5_I;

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

	protected CashDrawer (IntPtr javaReference, JniHandleOwnership transfer)
		: base (javaReference, transfer)
	{
	}

	[Register (".ctor", "()V", "")]
	public unsafe CashDrawer ()
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Skips creation when Java has already made the object and is only attaching this managed
		// peer.
		if (Handle != IntPtr.Zero)
			return;

		// The Java object is allocated, its local reference is taken over, and only then is the
		// Java constructor run, so callbacks during construction resolve to this instance.
		var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	/// <summary>
	/// A subclass overrides this getter. The connector named in Register lets Java's isOpened reach
	/// that override.
	/// </summary>
	public abstract bool IsOpened {
		[Register ("isOpened", "()Z", "GetIsOpenedHandler")]
		get;
	}

	[Register ("kickOutPin2", "(I)V", "GetKickOutPin2_IHandler")]
	public abstract void KickOutPin2 (int p0);

	[Register ("kickOutPin5", "(I)V", "GetKickOutPin5_IHandler")]
	public abstract void KickOutPin5 (int p0);

	/// <summary>
	/// The marshal delegate's name reads as JNIEnv and this pointers followed by the return type
	/// after the underscore, here Z for a JNI boolean.
	/// </summary>
	static Delegate GetIsOpenedHandler ()
	{
		if (cb_isOpened == null)
			cb_isOpened = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsOpened));
		return cb_isOpened;
	}

	/// <summary>
	/// GetObject uses DoNotTransfer because the this reference belongs to the JNI caller and must
	/// not be released here.
	/// </summary>
	static bool n_IsOpened (IntPtr jnienv, IntPtr native__this)
	{
		var __this = Java.Lang.Object.GetObject<CashDrawer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.IsOpened;
	}

	static Delegate GetKickOutPin2_IHandler ()
	{
		if (cb_kickOutPin2_I == null)
			cb_kickOutPin2_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_KickOutPin2_I));
		return cb_kickOutPin2_I;
	}

	/// <summary>
	/// Passes the int straight through unchanged; any range checks belong to the override.
	/// </summary>
	static void n_KickOutPin2_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		var __this = Java.Lang.Object.GetObject<CashDrawer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.KickOutPin2 (p0);
	}

	static Delegate GetKickOutPin5_IHandler ()
	{
		if (cb_kickOutPin5_I == null)
			cb_kickOutPin5_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_KickOutPin5_I));
		return cb_kickOutPin5_I;
	}

	static void n_KickOutPin5_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		var __this = Java.Lang.Object.GetObject<CashDrawer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.KickOutPin5 (p0);
	}

	/// <summary>
	/// Static Java factory; the wrapper takes ownership of the local reference returned by the
	/// call.
	/// </summary>
	[Register ("newInstance", "()Lcom/belleto/device/CashDrawer;", "")]
	public static unsafe CashDrawer NewInstance ()
	{
		var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.()Lcom/belleto/device/CashDrawer;", null);
		return Java.Lang.Object.GetObject<CashDrawer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
	}
}

[Register ("com/belleto/device/CashDrawer", DoNotGenerateAcw = true)]
internal class CashDrawerInvoker
	: CashDrawer
{
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/CashDrawer", typeof (CashDrawerInvoker));

	public CashDrawerInvoker (IntPtr handle, JniHandleOwnership transfer)
		: base (handle, transfer)
	{
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	public override JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	protected override Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	public override unsafe bool IsOpened {
		[Register ("isOpened", "()Z", "GetIsOpenedHandler")]
		get {
			// Passes null arguments because isOpened takes no parameters. The abstract-method call
			// dispatches virtually on the Java object.
			bool __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("isOpened.()Z", this, null);
			return __rm;
		}
	}

	[Register ("kickOutPin2", "(I)V", "GetKickOutPin2_IHandler")]
	public override unsafe void KickOutPin2 (int p0)
	{
		// One stack slot holds the int for the call.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		_members.InstanceMethods.InvokeAbstractVoidMethod ("kickOutPin2.(I)V", this, __args);
	}

	[Register ("kickOutPin5", "(I)V", "GetKickOutPin5_IHandler")]
	public override unsafe void KickOutPin5 (int p0)
	{
		// Built the same way as KickOutPin2; only the JNI method name and signature differ.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		_members.InstanceMethods.InvokeAbstractVoidMethod ("kickOutPin5.(I)V", this, __args);
	}
}
