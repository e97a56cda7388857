/*
 * Wraps a Java object of class com/dalvozo/ddiinterface/struct/StrLedGleamPara so managed code can
 * read and write its four int values: Duration, Led, Offtime and Ontime. Calls run in two
 * directions. Managed getters and setters forward to the Java methods through the shared _members
 * table, keyed by name plus JNI signature. The static n_ methods let Java calls reach a managed
 * subclass that overrides those members. Each n_ method is reached through a delegate that its
 * Get...Handler builds on first use and caches in a cb_ field.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct;

[global::Android.Runtime.RegisterAttribute("com/dalvozo/ddiinterface/struct/StrLedGleamPara", DoNotGenerateAcw = true)]
public class StrLedGleamPara : global::Java.Lang.Object
{
	/// <summary>
	/// One binding table shared by all instances. Every Invoke call below looks up its Java method
	/// here by a "name.signature" id, and class_ref, ThresholdClass and ThresholdType all read from
	/// it.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrLedGleamPara", typeof (StrLedGleamPara));

	/// <summary>
	/// Cached callback delegates, one per Java-callable member. Each stays null until its
	/// Get...Handler first runs and is then reused.
	/// </summary>
	static global::System.Delegate? cb_getDuration;
	static global::System.Delegate cb_getLed;
	static global::System.Delegate cb_getOfftime;
	static global::System.Delegate cb_getOntime;
	static global::System.Delegate cb_setDuration_I;
	static global::System.Delegate cb_setLed_I;
	static global::System.Delegate cb_setOfftime_I;
	static global::System.Delegate cb_setOntime_I;
	/// <summary>
	/// Handle of the Java class itself, not of any instance.
	/// </summary>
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
	/// Wraps a Java object that already exists; transfer says whether this wrapper takes over the
	/// given reference or leaves it with the caller.
	/// </summary>
	protected StrLedGleamPara (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

	/// <summary>
	/// Creates a fresh Java instance through its no-argument constructor and binds this wrapper to
	/// it.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
	public unsafe StrLedGleamPara () : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A non-zero handle means a Java object is already bound, for example when Java created it
		// and asked for a managed peer. Returning here avoids making a second Java object.
		if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
			return;

		// The runtime type is passed, not StrLedGleamPara, so a subclass being constructed is
		// recognised as such.
		global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
		// TransferLocalRef hands the new local reference over to this wrapper, which keeps its own
		// reference from then on.
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		// Completes construction and relies on SetHandle having already run, so these three steps
		// keep this order.
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	/// <summary>
	/// Supplies the delegate named in the RegisterAttribute on Duration. It builds the delegate
	/// once and returns the cached one after that.
	/// </summary>
	static global::System.Delegate GetGetDurationHandler ()
	{
		if (cb_getDuration is null)
			cb_getDuration = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDuration);
		return cb_getDuration;
	}

	/// <summary>
	/// Java calls to getDuration arrive here. It finds the managed wrapper for native__this without
	/// taking ownership of that reference, then reads the virtual Duration so a subclass override
	/// provides the value.
	/// </summary>
	static int n_GetDuration (nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Duration;
	}

	/// <summary>
	/// Nothing is stored on the managed side; every read calls Java's getDuration afresh.
	/// </summary>
	public unsafe virtual int Duration {
		[global::Android.Runtime.RegisterAttribute ("getDuration", "()I", "GetGetDurationHandler")]
		get {
			const string __id = "getDuration.()I";
			
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}

	static global::System.Delegate GetGetLedHandler ()
	{
		if (cb_getLed is null)
			cb_getLed = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLed);
		return cb_getLed;
	}

	/// <summary>
	/// Same route as n_GetDuration, but for getLed.
	/// </summary>
	static int n_GetLed (nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Led;
	}

	/// <summary>
	/// Read from Java's getLed on each access, like Duration.
	/// </summary>
	public unsafe virtual int Led {
		[global::Android.Runtime.RegisterAttribute ("getLed", "()I", "GetGetLedHandler")]
		get {
			const string __id = "getLed.()I";
			
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}

	static global::System.Delegate GetGetOfftimeHandler ()
	{
		if (cb_getOfftime is null)
			cb_getOfftime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOfftime);
		return cb_getOfftime;
	}

	/// <summary>
	/// Java calls to getOfftime arrive here and are answered by the virtual Offtime.
	/// </summary>
	static int n_GetOfftime (nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Offtime;
	}

	/// <summary>
	/// Read from Java's getOfftime on each access.
	/// </summary>
	public unsafe virtual int Offtime {
		[global::Android.Runtime.RegisterAttribute ("getOfftime", "()I", "GetGetOfftimeHandler")]
		get {
			const string __id = "getOfftime.()I";
			
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}

	static global::System.Delegate GetGetOntimeHandler ()
	{
		if (cb_getOntime is null)
			cb_getOntime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOntime);
		return cb_getOntime;
	}

	/// <summary>
	/// Java calls to getOntime arrive here and are answered by the virtual Ontime.
	/// </summary>
	static int n_GetOntime (nint jnienv, nint native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Ontime;
	}

	/// <summary>
	/// Read from Java's getOntime on each access.
	/// </summary>
	public unsafe virtual int Ontime {
		[global::Android.Runtime.RegisterAttribute ("getOntime", "()I", "GetGetOntimeHandler")]
		get {
			const string __id = "getOntime.()I";
			
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}

	static global::System.Delegate GetSetDuration_IHandler ()
	{
		if (cb_setDuration_I is null)
			cb_setDuration_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_B) n_SetDuration_I);
		return cb_setDuration_I;
	}

	/// <summary>
	/// Java calls to setDuration arrive here; the sbyte from SetDuration goes back to Java as its
	/// byte result.
	/// </summary>
	static sbyte n_SetDuration_I (nint jnienv, nint native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetDuration (p0);
	}

	/// <summary>
	/// Sends p0 to Java's setDuration and returns the Java byte result unchanged, so it always
	/// falls in -128 to 127.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("setDuration", "(I)B", "GetSetDuration_IHandler")]
	public unsafe virtual sbyte SetDuration (int p0)
	{
		const string __id = "setDuration.(I)B";

		// One argument slot on the stack holds p0 as a JNI int; it lives only for this call.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
		return __rm;
	}

	static global::System.Delegate GetSetLed_IHandler ()
	{
		if (cb_setLed_I is null)
			cb_setLed_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLed_I);
		return cb_setLed_I;
	}

	/// <summary>
	/// Java calls to setLed arrive here and get the int from SetLed back.
	/// </summary>
	static int n_SetLed_I (nint jnienv, nint native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetLed (p0);
	}

	/// <summary>
	/// Unlike the other three setters, setLed returns a Java int, so this uses the Int32 invoke
	/// path instead of the SByte one.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("setLed", "(I)I", "GetSetLed_IHandler")]
	public unsafe virtual int SetLed (int p0)
	{
		const string __id = "setLed.(I)I";

		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		return __rm;
	}

	static global::System.Delegate GetSetOfftime_IHandler ()
	{
		if (cb_setOfftime_I is null)
			cb_setOfftime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_B) n_SetOfftime_I);
		return cb_setOfftime_I;
	}

	/// <summary>
	/// Java calls to setOfftime arrive here and get the byte from SetOfftime back.
	/// </summary>
	static sbyte n_SetOfftime_I (nint jnienv, nint native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetOfftime (p0);
	}

	/// <summary>
	/// Sends p0 to Java's setOfftime and passes its byte result back unchanged.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("setOfftime", "(I)B", "GetSetOfftime_IHandler")]
	public unsafe virtual sbyte SetOfftime (int p0)
	{
		const string __id = "setOfftime.(I)B";

		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
		return __rm;
	}

	static global::System.Delegate GetSetOntime_IHandler ()
	{
		if (cb_setOntime_I is null)
			cb_setOntime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_B) n_SetOntime_I);
		return cb_setOntime_I;
	}

	/// <summary>
	/// Java calls to setOntime arrive here and get the byte from SetOntime back.
	/// </summary>
	static sbyte n_SetOntime_I (nint jnienv, nint native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetOntime (p0);
	}

	/// <summary>
	/// Sends p0 to Java's setOntime and passes its byte result back unchanged, the same way as
	/// SetDuration.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("setOntime", "(I)B", "GetSetOntime_IHandler")]
	public unsafe virtual sbyte SetOntime (int p0)
	{
		const string __id = "setOntime.(I)B";

		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
		return __rm;
	}

}
