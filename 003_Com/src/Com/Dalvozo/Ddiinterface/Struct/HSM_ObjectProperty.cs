/*
 * Exposes a Java class with signed-byte and byte-array members to .NET, and lets managed
 * subclasses override its accessors when Java calls them. Every public getter and setter looks up
 * its Java method by the name-and-signature string in __id, through the shared static _members
 * table, and invokes it on the Java object this wrapper holds. Calls from Java take the reverse
 * path through the Get…Handler methods named in each Register attribute. The runtime calls one to
 * get a cached delegate, and that delegate's n_ method finds the managed wrapper for the Java
 * object and calls the virtual member, so an override runs. Byte arrays cross in both directions
 * as copies, not as shared memory.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Dalvozo.Ddiinterface.Struct;

/// <summary>
/// The Register name binds this type to the Java class at the same path. DoNotGenerateAcw stops the
/// build from emitting a Java wrapper for this type, so the Java class must already exist on the
/// Java side.
/// </summary>
[Register("com/dalvozo/ddiinterface/struct/HSM_ObjectProperty", DoNotGenerateAcw = true)]
public class HSM_ObjectProperty : global::Java.Lang.Object
{
	/// <summary>
	/// Raw JNI class handle for the bound Java class, taken from _members, for code in this
	/// assembly that needs the class reference itself.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Cached callback delegates, one per overridable Java method. Each stays null until its
	/// Get…Handler method first runs, and is then reused on every later request. The fields are
	/// static, so all instances share them.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getDataType;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getObjectType;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getCertName;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getDataLength;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getStrID;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_getStrLabel;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setCertName_arrayB;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setDataLength_arrayB;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setDataType_B;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setObjectType_B;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setStrID_arrayB;
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	static Delegate cb_setStrLabel_arrayB;
#pragma warning restore 0649
	
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// The Java class path must match the Register attribute above. Every method lookup and class
	/// handle in this type comes from this one static table.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/HSM_ObjectProperty", typeof (HSM_ObjectProperty));

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "extern virtual methods require the sameness of all token arguments")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "Some targets only use a subset of the members.")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java")]
	protected HSM_ObjectProperty (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	[Register (".ctor", "()V", "")]
	public unsafe HSM_ObjectProperty () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// If a Java object is already bound to this wrapper, returning here keeps a second Java
		// object from being made for the same managed instance.
		if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
			return;

		// The runtime type is passed rather than this class, so a managed subclass gets an
		// instance of its own Java counterpart. The order of the three steps matters: SetHandle
		// takes ownership of the returned local reference before FinishCreateInstance completes
		// construction on this wrapper.
		JniObjectReference __ret = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
		SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

#pragma warning disable 0169
	/// <summary>
	/// Returns the delegate that Java uses to reach n_GetDataType, creating it only on the first
	/// call. The runtime finds this method by the name given as the third argument of the Register
	/// attribute on DataType.
	/// </summary>
	static Delegate GetGetDataTypeHandler ()
	{
		if (cb_getDataType == null)
			cb_getDataType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetDataType);
		return cb_getDataType;
	}

	/// <summary>
	/// Runs when Java calls getDataType on an object backed by this wrapper. It looks up the
	/// existing managed wrapper without taking ownership of the Java reference, then reads the
	/// virtual property, so an overriding subclass supplies the value Java receives.
	/// </summary>
	static sbyte n_GetDataType (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.DataType;
	}
#pragma warning restore 0169

	/// <summary>
	/// Java's byte is signed, so the value arrives as an sbyte in the range -128 to 127. A byte
	/// whose bits are 0xFF reads as -1 here.
	/// </summary>
	public virtual unsafe sbyte DataType {
		[Register ("getDataType", "()B", "GetGetDataTypeHandler")]
		get {
			const string __id = "getDataType.()B";
			// No arguments are passed, so the args pointer is null. The key in __id pairs the Java
			// method name with its JNI signature, where ()B means no parameters and a byte result.
			var __rm = _members.   InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
			return __rm;
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	/// <summary>
	/// Same lazy delegate cache as GetGetDataTypeHandler, but for getObjectType.
	/// </summary>
	static Delegate GetGetObjectTypeHandler ()
	{
		if (cb_getObjectType == null)
			cb_getObjectType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_B) n_GetObjectType);
		return cb_getObjectType;
	}

	static sbyte n_GetObjectType (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.ObjectType;
	}
#pragma warning restore 0169

	/// <summary>
	/// This property is read-only in .NET. Writes go through SetObjectType, which returns an int
	/// and so cannot be a property setter.
	/// </summary>
	public virtual unsafe sbyte ObjectType {
		[Register ("getObjectType", "()B", "GetGetObjectTypeHandler")]
		get {
			const string __id = "getObjectType.()B";
			var __rm = _members.   InstanceMethods.InvokeVirtualSByteMethod (__id, this, null);
			return __rm;
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetGetCertNameHandler ()
	{
		if (cb_getCertName == null)
			cb_getCertName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCertName);
		return cb_getCertName;
	}

	/// <summary>
	/// Java-side entry for getCertName. The managed array from the virtual GetCertName is copied
	/// into a new Java byte array, and that array's reference is returned to the Java caller.
	/// </summary>
	static IntPtr n_GetCertName (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewArray (__this.GetCertName ());
	}
#pragma warning restore 0169

	/// <summary>
	/// Returns a copy, so changing the returned array does not change the Java object's data.
	/// </summary>
	[Register ("getCertName", "()[B", "GetGetCertNameHandler")]
	public virtual unsafe byte[] GetCertName ()
	{
		const string __id = "getCertName.()[B";
		// Java arrays are objects, so the call returns an object reference. GetArray copies its
		// elements into a managed byte[], and TransferLocalRef releases the local reference once
		// the copy is made.
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetGetDataLengthHandler ()
	{
		if (cb_getDataLength == null)
			cb_getDataLength = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDataLength);
		return cb_getDataLength;
	}

	static IntPtr n_GetDataLength (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewArray (__this.GetDataLength ());
	}
#pragma warning restore 0169

	/// <summary>
	/// Follows the same copy pattern as GetCertName. Despite the name, the Java method's signature
	/// ()[B returns a byte array, not a number.
	/// </summary>
	[Register ("getDataLength", "()[B", "GetGetDataLengthHandler")]
	public virtual unsafe byte[] GetDataLength ()
	{
		const string __id = "getDataLength.()[B";
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetGetStrIDHandler ()
	{
		if (cb_getStrID == null)
			cb_getStrID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStrID);
		return cb_getStrID;
	}

	/// <summary>
	/// Java-side entry for getStrID; the managed result is copied into a new Java array.
	/// </summary>
	static IntPtr n_GetStrID (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewArray (__this.GetStrID ());
	}
#pragma warning restore 0169

	/// <summary>
	/// Returns a managed copy of the Java byte array, as GetCertName does.
	/// </summary>
	[Register ("getStrID", "()[B", "GetGetStrIDHandler")]
	public virtual unsafe byte[] GetStrID ()
	{
		const string __id = "getStrID.()[B";
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetGetStrLabelHandler ()
	{
		if (cb_getStrLabel == null)
			cb_getStrLabel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetStrLabel);
		return cb_getStrLabel;
	}

	/// <summary>
	/// Java-side entry for getStrLabel; it marshals its result the same way as n_GetStrID.
	/// </summary>
	static IntPtr n_GetStrLabel (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewArray (__this.GetStrLabel ());
	}
#pragma warning restore 0169

	/// <summary>
	/// Returns a managed copy of the Java byte array, as GetCertName does.
	/// </summary>
	[Register ("getStrLabel", "()[B", "GetGetStrLabelHandler")]
	public virtual unsafe byte[] GetStrLabel ()
	{
		const string __id = "getStrLabel.()[B";
		var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
		return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
	}
#pragma warning restore 0169

#pragma warning disable 0169
	/// <summary>
	/// The delegate shape takes one reference argument and returns an int, matching setCertName's
	/// signature ([B)I.
	/// </summary>
	static Delegate GetSetCertName_arrayBHandler ()
	{
		if (cb_setCertName_arrayB == null)
			cb_setCertName_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetCertName_arrayB);
		return cb_setCertName_arrayB;
	}

	/// <summary>
	/// Java-side entry for setCertName. The Java array is copied into a managed array and the
	/// virtual SetCertName runs on it. Any changes the override made are then copied back into the
	/// Java array, so the Java caller sees them. When p0 is null, the copy-back is skipped.
	/// </summary>
	static int n_SetCertName_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
		int __result = __this.SetCertName (p0);
		if (p0 != null)
			JNIEnv.CopyArray (p0, native_p0);
		return __result;
	}
#pragma warning restore 0169

	/// <summary>
	/// Copies p0 into a new Java array, calls setCertName with it, and returns the Java method's
	/// int result unchanged.
	/// </summary>
	[Register ("setCertName", "([B)I", "GetSetCertName_arrayBHandler")]
	public virtual unsafe int SetCertName (byte[]? p0)
	{
		IntPtr native_p0 = JNIEnv.NewArray (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			const string __id = "setCertName.([B)I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			// Keeps p0 reachable until the Java call and the copy-back have both finished.
			GC.KeepAlive (p0);
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetDataLength_arrayBHandler ()
	{
		if (cb_setDataLength_arrayB == null)
			cb_setDataLength_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetDataLength_arrayB);
		return cb_setDataLength_arrayB;
	}

	/// <summary>
	/// Java-side entry for setDataLength, using the same copy-in, call, copy-back sequence as
	/// n_SetCertName_arrayB.
	/// </summary>
	static int n_SetDataLength_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
		int __result = __this.SetDataLength (p0);
		if (p0 != null)
			JNIEnv.CopyArray (p0, native_p0);
		return __result;
	}
#pragma warning restore 0169

	/// <summary>
	/// Uses the same array round trip as SetCertName: p0 goes in as a fresh Java array, and any
	/// Java-side edits are copied back into p0 in the finally block.
	/// </summary>
	[Register ("setDataLength", "([B)I", "GetSetDataLength_arrayBHandler")]
	public virtual unsafe int SetDataLength (byte[]? p0)
	{
		IntPtr native_p0 = JNIEnv.NewArray (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			const string __id = "setDataLength.([B)I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			GC.KeepAlive (p0);
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetDataType_BHandler ()
	{
		if (cb_setDataType_B == null)
			cb_setDataType_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetDataType_B);
		return cb_setDataType_B;
	}

	/// <summary>
	/// Java-side entry for setDataType. The byte argument arrives by value, so no array needs to be
	/// converted.
	/// </summary>
	static int n_SetDataType_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetDataType (p0);
	}
#pragma warning restore 0169

	/// <summary>
	/// A primitive argument is passed by value, so unlike the array setters there is nothing to
	/// copy back or release afterwards.
	/// </summary>
	[Register ("setDataType", "(B)I", "GetSetDataType_BHandler")]
	public virtual unsafe int SetDataType (sbyte p0)
	{
		const string __id = "setDataType.(B)I";
		// A single stack-allocated argument slot is used; it only has to live for the duration of
		// the JNI call below.
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		return __rm;
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetObjectType_BHandler ()
	{
		if (cb_setObjectType_B == null)
			cb_setObjectType_B = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPB_I) n_SetObjectType_B);
		return cb_setObjectType_B;
	}

	/// <summary>
	/// Java-side entry for setObjectType; it forwards the byte to the virtual SetObjectType.
	/// </summary>
	static int n_SetObjectType_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.SetObjectType (p0);
	}
#pragma warning restore 0169

	/// <summary>
	/// Passes the signed byte straight to setObjectType and returns the Java method's int result.
	/// </summary>
	[Register ("setObjectType", "(B)I", "GetSetObjectType_BHandler")]
	public virtual unsafe int SetObjectType (sbyte p0)
	{
		const string __id = "setObjectType.(B)I";
		JniArgumentValue* __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue (p0);
		var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		return __rm;
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetStrID_arrayBHandler ()
	{
		if (cb_setStrID_arrayB == null)
			cb_setStrID_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetStrID_arrayB);
		return cb_setStrID_arrayB;
	}

	/// <summary>
	/// Java-side entry for setStrID, using the same copy-in, call, copy-back sequence as
	/// n_SetCertName_arrayB.
	/// </summary>
	static int n_SetStrID_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
		int __result = __this.SetStrID (p0);
		if (p0 != null)
			JNIEnv.CopyArray (p0, native_p0);
		return __result;
	}
#pragma warning restore 0169

	/// <summary>
	/// Uses the same array round trip as SetCertName, with the copy-back and local-reference
	/// release in the finally block.
	/// </summary>
	[Register ("setStrID", "([B)I", "GetSetStrID_arrayBHandler")]
	public virtual unsafe int SetStrID (byte[]? p0)
	{
		IntPtr native_p0 = JNIEnv.NewArray (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			const string __id = "setStrID.([B)I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			GC.KeepAlive (p0);
		}
	}
#pragma warning restore 0169

#pragma warning disable 0169
	static Delegate GetSetStrLabel_arrayBHandler ()
	{
		if (cb_setStrLabel_arrayB == null)
			cb_setStrLabel_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetStrLabel_arrayB);
		return cb_setStrLabel_arrayB;
	}

	/// <summary>
	/// Java-side entry for setStrLabel, using the same copy-in, call, copy-back sequence as
	/// n_SetCertName_arrayB.
	/// </summary>
	static int n_SetStrLabel_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.HSM_ObjectProperty> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
		int __result = __this.SetStrLabel (p0);
		if (p0 != null)
			JNIEnv.CopyArray (p0, native_p0);
		return __result;
	}
#pragma warning restore 0169

	/// <summary>
	/// Uses the same array round trip as SetCertName; the finally block copies Java-side edits back
	/// into p0 and deletes the temporary Java array reference.
	/// </summary>
	[Register ("setStrLabel", "([B)I", "GetSetStrLabel_arrayBHandler")]
	public virtual unsafe int SetStrLabel (byte[]? p0)
	{
		IntPtr native_p0 = JNIEnv.NewArray (p0);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_p0);
			const string __id = "setStrLabel.([B)I";
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		} finally {
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			GC.KeepAlive (p0);
		}
	}
#pragma warning restore 0169

}
