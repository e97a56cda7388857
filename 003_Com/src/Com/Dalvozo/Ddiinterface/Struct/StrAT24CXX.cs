/*
 * Exposes a Java class that holds three int values, Addr, Le and Type, to .NET, and lets managed
 * subclasses override their accessors. Reads go through read-only properties, and writes go
 * through Set methods that return the Java method's int result. Each one forwards to Java through
 * the shared _members table, keyed by method name and JNI signature. Calls that start in Java run
 * through cached delegates made by the Get…Handler methods, whose n_ targets find the managed
 * wrapper and call the virtual member. All values are plain ints, so no arrays are copied and
 * nothing has to be released after a call.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Dalvozo.Ddiinterface.Struct;

/// <summary>
/// Binds this type to the Java class at the same path. DoNotGenerateAcw means no Java wrapper is
/// emitted for it, so the Java class must already exist.
/// </summary>
[Register("com/dalvozo/ddiinterface/struct/StrAT24CXX", DoNotGenerateAcw = true)]
public class StrAT24CXX : global::Java.Lang.Object
{
	/// <summary>
	/// Raw JNI class handle for the bound Java class, read from _members.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Six cached callback delegates, one per overridable Java method. Each stays null until its
	/// handler method first runs, and is then shared by all instances.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getAddr;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getLe;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getType;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setAddr_I;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setLe_I;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setType_I;
#pragma warning restore 0649
	
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Hands the base class this type's member table, so inherited invoke helpers resolve
		// methods on this Java class.
		get { return _members; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// The bound Java class handle, read from the same table as every method lookup.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		// Because this class has a member named Type, System.Type is written here with the
		// global:: prefix.
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// The Java path must match the Register attribute. All lookups below go through this one
	/// static table.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrAT24CXX", typeof (StrAT24CXX));

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "extern virtual methods require the sameness of all token arguments")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	protected StrAT24CXX (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	[Register (".ctor", "()V", "")]
	public unsafe StrAT24CXX () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
			return;

		// The runtime type is passed so that a managed subclass gets its own Java counterpart.
		// SetHandle must take ownership of the local reference before FinishCreateInstance
		// completes construction on this wrapper.
		JniObjectReference __ret = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
		SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

#pragma warning disable 0169
	/// <summary>
	/// Returns the delegate that Java uses to reach n_GetAddr, creating it only on the first call.
	/// The runtime finds this method by the name given in the Register attribute on Addr.
	/// </summary>
	static Delegate GetGetAddrHandler ()
	{
		if (cb_getAddr == null)
			cb_getAddr = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAddr);
		return cb_getAddr;
	}

	/// <summary>
	/// Runs when Java calls getAddr. It finds the existing managed wrapper without taking ownership
	/// of the reference, then reads the virtual property, so an override's value is returned to
	/// Java.
	/// </summary>
	static int n_GetAddr (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Addr;
	}
#pragma warning restore 0169

	/// <summary>
	/// Read-only in .NET, because the Java setter returns an int and is bound as SetAddr instead.
	/// </summary>
	public virtual unsafe int Addr {
		[Register ("getAddr", "()I", "GetGetAddrHandler")]
		get {
			const string __id = "getAddr.()I";
			var __rm = _members.   InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetGetLeHandler ()
	{
		if (cb_getLe == null)
			cb_getLe = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLe);
		return cb_getLe;
	}

	static int n_GetLe (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Le;
	}
#pragma warning restore 0169

	/// <summary>
	/// Read-only property forwarding to getLe; writes go through SetLe.
	/// </summary>
	public virtual unsafe int Le {
		[Register ("getLe", "()I", "GetGetLeHandler")]
		get {
			const string __id = "getLe.()I";
			var __rm = _members.   InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetGetTypeHandler ()
	{
		if (cb_getType == null)
			cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetType);
		return cb_getType;
	}

	static int n_GetType (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.Type;
	}
#pragma warning restore 0169

	/// <summary>
	/// Read-only property forwarding to getType; writes go through SetType.
	/// </summary>
	public virtual unsafe int Type {
		[Register ("getType", "()I", "GetGetTypeHandler")]
		get {
			const string __id = "getType.()I";
			var __rm = _members.   InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetAddr_IHandler ()
	{
		if (cb_setAddr_I == null)
			cb_setAddr_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAddr_I);
		return cb_setAddr_I;
	}

	/// <summary>
	/// Java-side entry for setAddr. It forwards the int to the virtual SetAddr, so a managed
	/// override handles the call.
	/// </summary>
	static int n_SetAddr_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetAddr (p0);
	}
#pragma warning restore 0169

	/// <summary>
	/// Passes p0 to setAddr and returns the Java method's int result unchanged.
	/// </summary>
	[Register ("setAddr", "(I)I", "GetSetAddr_IHandler")]
	public virtual unsafe int SetAddr (int p0)
	{
		const string __id = "setAddr.(I)I";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		// The int is wrapped in a single stack-allocated argument slot that only lives for this
		// call. Being a primitive, it needs no copy-back or release afterwards.
		__args [0] = new JniArgumentValue (p0);
		var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		return __rm;
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetLe_IHandler ()
	{
		if (cb_setLe_I == null)
			cb_setLe_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLe_I);
		return cb_setLe_I;
	}

	static int n_SetLe_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Forwards to the virtual SetLe so a managed override can handle the Java call.
		return __this.SetLe (p0);
	}
#pragma warning restore 0169

	/// <summary>
	/// Passes p0 to setLe and returns the Java method's int result unchanged.
	/// </summary>
	[Register ("setLe", "(I)I", "GetSetLe_IHandler")]
	public virtual unsafe int SetLe (int p0)
	{
		const string __id = "setLe.(I)I";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		return __rm;
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetType_IHandler ()
	{
		if (cb_setType_I == null)
			cb_setType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetType_I);
		return cb_setType_I;
	}

	static int n_SetType_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrAT24CXX> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Forwards to the virtual SetType so a managed override can handle the Java call.
		return __this.SetType (p0);
	}
#pragma warning restore 0169

	/// <summary>
	/// Passes p0 to setType and returns the Java method's int result unchanged.
	/// </summary>
	[Register ("setType", "(I)I", "GetSetType_IHandler")]
	public virtual unsafe int SetType (int p0)
	{
		const string __id = "setType.(I)I";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		return __rm;
	}
#pragma warning restore 0169

}
