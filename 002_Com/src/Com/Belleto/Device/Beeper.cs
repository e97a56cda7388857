/*
 * Wraps a Java class with one abstract int-taking method so managed code can call it and also
 * subclass it. Calls from Java into a managed override arrive through n_Beep_I, which
 * GetBeep_IHandler hands out as a cached delegate. Calls from managed code on an object Java
 * created go through BeeperInvoker, which sends Beep over JNI. Both classes look up methods
 * through their own XAPeerMembers, keyed by the same JNI class name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Belleto.Device;

/// <summary>
/// DoNotGenerateAcw maps this type onto an existing Java class, so no Java wrapper class is
/// produced for Beeper itself.
/// </summary>
[Register ("com/belleto/device/Beeper", DoNotGenerateAcw = true)]
public abstract class Beeper
	: Java.Lang.Object
{
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/Beeper", typeof (Beeper));

	/// <summary>
	/// Holds the native callback for beep; it is built on the first request and then reused.
	/// </summary>
	static Delegate cb_beep_I;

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

	protected Beeper (IntPtr javaReference, JniHandleOwnership transfer)
		: base (javaReference, transfer)
	{
	}

	[Register (".ctor", "()V", "")]
	public unsafe Beeper ()
		: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A nonzero Handle means Java already made the object and is activating this managed peer,
		// so a second Java instance must not be created.
		if (Handle != IntPtr.Zero)
			return;

		// Allocates the Java object for the runtime type. SetHandle then takes over the local
		// reference before FinishCreateInstance runs the Java constructor, so callbacks made
		// during that constructor find this peer.
		var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	/// <summary>
	/// The third Register value names the connector the runtime calls to bind a managed override of
	/// Beep to the Java method.
	/// </summary>
	[Register ("beep", "(I)V", "GetBeep_IHandler")]
	public abstract void Beep (int p0);

	static Delegate GetBeep_IHandler ()
	{
		if (cb_beep_I == null)
			cb_beep_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_Beep_I));
		return cb_beep_I;
	}

	/// <summary>
	/// Runs when Java calls beep on a managed subclass. GetObject finds the existing peer without
	/// taking the caller's reference, and the virtual call reaches the override.
	/// </summary>
	static void n_Beep_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		var __this = Java.Lang.Object.GetObject<Beeper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Beep (p0);
	}

	[Register ("newInstance", "()Lcom/belleto/device/Beeper;", "")]
	public static unsafe Beeper NewInstance ()
	{
		var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.()Lcom/belleto/device/Beeper;", null);
		// GetObject takes ownership of the local reference returned by the factory.
		return Java.Lang.Object.GetObject<Beeper> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
	}
}

[Register ("com/belleto/device/Beeper", DoNotGenerateAcw = true)]
internal class BeeperInvoker
	: Beeper
{
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/Beeper", typeof (BeeperInvoker));

	public BeeperInvoker (IntPtr handle, JniHandleOwnership transfer)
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

	[Register ("beep", "(I)V", "GetBeep_IHandler")]
	public override unsafe void Beep (int p0)
	{
		// Packs the single int into a one-slot, stack-allocated JNI argument array.
		// InvokeAbstractVoidMethod makes a virtual JNI call, so the Java class's own
		// implementation runs.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		_members.InstanceMethods.InvokeAbstractVoidMethod ("beep.(I)V", this, __args);
	}
}
