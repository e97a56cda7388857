// Generated pieces of 003_Com that are missing from its sources, so that the part compiles
// unchanged:
// - binding classes the bindings name but whose files are not here (LineOptionEntity, DeviceInfo,
//   DecodeResult), each with only what the bindings use: the class and the constructor that wraps
//   a Java object. Their Java members are not known, so none are bound;
// - binding classes 001_Warehouse's DalvalinPrinterDriver uses but whose files are not here:
//   APIProxy (getDeviceEngine), LineOptionEntity.Builder (constructor, setZoomX, setZoomY, build),
//   and IDeviceEngineInvoker, which IDeviceEngine's Register attribute names and the runtime uses to
//   wrap the engine getDeviceEngine returns. Each has only the members the callers use (the invoker,
//   all of IDeviceEngine), with the JNI signature inferred from the call; every call goes through
//   _members, so the host records it and a device stand-in can answer it;
// - the _JniMarshal_* delegates that the bindings use but JniMarshalDelegates.cs lacks (same form);
// - IJavaPeerable for PrinterImplementor.cs, which names it without "using Java.Interop;".
global using IJavaPeerable = global::Java.Interop.IJavaPeerable;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	/// <summary>
	/// DoNotGenerateAcw=true: no Java wrapper class is emitted for this type, because the Java
	/// class already exists and this type only wraps instances of it.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/LineOptionEntity", DoNotGenerateAcw=true)]
	public class LineOptionEntity : global::Java.Lang.Object {
		/// <summary>
		/// The runtime calls this constructor to wrap a Java LineOptionEntity, such as the one
		/// Build returns. The transfer value says whether this object takes over the reference.
		/// </summary>
		protected LineOptionEntity (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='LineOptionEntity.Builder']"
		/// <summary>
		/// Builds a LineOptionEntity on the Java side; each setter returns the builder the Java method
		/// returns (the same one on a device), wrapped anew.
		/// </summary>
		[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/LineOptionEntity$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Every method id below is resolved on this Java class name, so the name must match
			/// exactly, with $ separating the nested class.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/LineOptionEntity$Builder", typeof (Builder));

			/// <summary>
			/// This hides Java.Lang.Object's class_ref. Reading it resolves the Java class through
			/// _members.
			/// </summary>
			internal new static nint class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Overridden so that calls made by the base class go through this class's members
				// rather than Java.Lang.Object's.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override nint ThresholdClass {
				// ThresholdClass and ThresholdType are the class and managed type the runtime
				// compares against when a managed subclass overrides a bound method.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// The runtime uses this constructor when it wraps a Java builder, such as one a setter
			/// returns, that has no managed object mapped to it yet.
			/// </summary>
			protected Builder (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='LineOptionEntity.Builder']/constructor[@name='LineOptionEntity.Builder' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Builder () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
			{
				// The JNI signature picks the no-argument Java constructor on the class held by
				// _members.
				const string __id = "()V";

				// When Java creates the object and activates this managed peer, Handle is already
				// set. Creating a second Java instance here would leave two objects.
				if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
					return;

				try {
					// Passing GetType() rather than typeof(Builder) lets a managed subclass be
					// created as its own Java class.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
					// The new reference is local. TransferLocalRef makes this object take it over,
					// so the local reference is not leaked.
					SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
					// This must follow SetHandle: construction finishes on the handle that is now
					// registered.
					_members.InstanceMethods.FinishCreateInstance (__id, this, null);
				} finally {
				}
			}

			/// <summary>
			/// Cached so that every registration gets the same delegate.
			/// </summary>
			static global::System.Delegate? cb_build;
#pragma warning disable 0169
			static global::System.Delegate GetBuildHandler ()
			{
				if (cb_build is null)
					cb_build = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// This is the entry point from Java. native__this is borrowed (DoNotTransfer), and the
			/// result goes back as a new local reference for Java.
			/// </summary>
			static nint n_Build (nint jnienv, nint native__this)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='LineOptionEntity.Builder']/method[@name='build' and count(parameter)=0]"
			[global::Android.Runtime.Register ("build", "()Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;", "GetBuildHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? Build ()
			{
				// The id is name.signature. A mismatch with the Java method shows up only at call
				// time, as a missing-method error.
				const string __id = "build.()Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;";
				try {
					// A virtual call, so a Java subclass's override of build runs.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// A null Java result gives null. Otherwise the wrapper takes over the local
					// reference.
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			static global::System.Delegate? cb_setZoomX_Z;
#pragma warning disable 0169
			static global::System.Delegate GetSetZoomX_ZHandler ()
			{
				if (cb_setZoomX_Z is null)
					cb_setZoomX_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetZoomX_Z);
				return cb_setZoomX_Z;
			}

			static nint n_SetZoomX_Z (nint jnienv, nint native__this, bool p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetZoomX (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='LineOptionEntity.Builder']/method[@name='setZoomX' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setZoomX", "(Z)Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity$Builder;", "GetSetZoomX_ZHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder? SetZoomX (bool p0)
			{
				const string __id = "setZoomX.(Z)Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity$Builder;";
				try {
					// The argument array only has to live for the duration of this call, so stack
					// memory is enough.
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// The bool is passed as a JNI boolean, matching the Z in the signature.
					__args [0] = new global::Java.Interop.JniArgumentValue (p0);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			static global::System.Delegate? cb_setZoomY_Z;
#pragma warning disable 0169
			static global::System.Delegate GetSetZoomY_ZHandler ()
			{
				if (cb_setZoomY_Z is null)
					cb_setZoomY_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_SetZoomY_Z);
				return cb_setZoomY_Z;
			}

			static nint n_SetZoomY_Z (nint jnienv, nint native__this, bool p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.SetZoomY (p0));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='LineOptionEntity.Builder']/method[@name='setZoomY' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setZoomY", "(Z)Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity$Builder;", "GetSetZoomY_ZHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder? SetZoomY (bool p0)
			{
				// Same shape as SetZoomX; only the Java method differs.
				const string __id = "setZoomY.(Z)Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity$Builder;";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (p0);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity.Builder> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}

namespace Com.Dalvalin.Oaf.Apiv3 {
	/// <summary>
	/// This type has only the wrapper constructor, so the runtime can wrap what getDeviceInfo
	/// returns. None of its Java members are bound.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/DeviceInfo", DoNotGenerateAcw=true)]
	public class DeviceInfo : global::Java.Lang.Object {
		protected DeviceInfo (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='APIProxy']"
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/APIProxy", DoNotGenerateAcw=true)]
	public class APIProxy : global::Java.Lang.Object {

		/// <summary>
		/// Static methods are looked up on this class name, so it must match the Java class
		/// exactly.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/dalvalin/oaf/apiv3/APIProxy", typeof (APIProxy));

		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used only by the runtime when wrapping a Java APIProxy.
		/// </summary>
		protected APIProxy (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='APIProxy']/method[@name='getDeviceEngine' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("getDeviceEngine", "(Landroid/content/Context;)Lcom/dalvalin/oaf/apiv3/DeviceEngine;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine? GetDeviceEngine (global::Android.Content.Context? p0)
		{
			const string __id = "getDeviceEngine.(Landroid/content/Context;)Lcom/dalvalin/oaf/apiv3/DeviceEngine;";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null context is passed as a null reference, and the Java method decides what
				// to do with it.
				__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// A static call: there is no instance, and the class comes from _members.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The engine is a Java interface, so it comes back wrapped in IDeviceEngineInvoker.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps p0 reachable until the call returns, so the raw handle Java is using is
				// not released by finalization mid-call.
				global::System.GC.KeepAlive (p0);
			}
		}
	}

	/// <summary>
	/// Wraps a Java DeviceEngine (such as the one getDeviceEngine returns); IDeviceEngine's Register
	/// attribute names it.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/DeviceEngine", DoNotGenerateAcw=true)]
	internal class IDeviceEngineInvoker : global::Java.Lang.Object, global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine {

		/// <summary>
		/// Registered under the interface name, so method ids are resolved on the DeviceEngine
		/// interface.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/dalvalin/oaf/apiv3/DeviceEngine", typeof (IDeviceEngineInvoker));

		/// <summary>
		/// This is the interface class, used by Validate. It differs from class_ref, which is the
		/// concrete class of the wrapped object.
		/// </summary>
		static nint java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			// Uses the wrapped object's concrete class rather than the interface.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// A global reference owned by this invoker. It is set in the constructor and released in
		/// Dispose.
		/// </summary>
		nint class_ref;

		/// <summary>
		/// Hides Object.GetObject so that callers get the interface type.
		/// </summary>
		public static new global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine? GetObject (nint handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine> (handle, transfer);
		}

		/// <summary>
		/// An object that is not a DeviceEngine throws InvalidCastException instead of being
		/// wrapped.
		/// </summary>
		static nint Validate (nint handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.dalvalin.oaf.apiv3.DeviceEngine"));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference before the base disposes the object. Zeroing it makes a
		/// repeated Dispose skip the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != global::System.IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = global::System.IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs inside the base initializer, so the type check happens before this object
		/// takes over the handle.
		/// </summary>
		public IDeviceEngineInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference. It is promoted to a global one so it
			// outlives this JNI frame, and the local one is then freed.
			nint local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static global::System.Delegate? cb_getDeviceInfo;
#pragma warning disable 0169
		static global::System.Delegate GetGetDeviceInfoHandler ()
		{
			if (cb_getDeviceInfo is null)
				cb_getDeviceInfo = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDeviceInfo);
			return cb_getDeviceInfo;
		}

		static nint n_GetDeviceInfo (nint jnienv, nint native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The result goes back to Java as a new local reference; a null DeviceInfo becomes a
			// null reference.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.DeviceInfo);
		}
#pragma warning restore 0169

		// The stand-in host's calls through _members are recorded under com/dalvalin/oaf/apiv3/DeviceEngine;
		// it has no separate abstract object call, and for a Java object the virtual call is the same
		// dispatch.
		public unsafe global::Com.Dalvalin.Oaf.Apiv3.DeviceInfo? DeviceInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/interface[@name='DeviceEngine']/method[@name='getDeviceInfo' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getDeviceInfo", "()Lcom/dalvalin/oaf/apiv3/DeviceInfo;", "GetGetDeviceInfoHandler")]
			get {
				// This must match getDeviceInfo's Java signature exactly; it is resolved on the
				// DeviceEngine interface.
				const string __id = "getDeviceInfo.()Lcom/dalvalin/oaf/apiv3/DeviceInfo;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Null when the engine returns no device info.
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.DeviceInfo> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static global::System.Delegate? cb_getPrinter;
#pragma warning disable 0169
		static global::System.Delegate GetGetPrinterHandler ()
		{
			if (cb_getPrinter is null)
				cb_getPrinter = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrinter);
			return cb_getPrinter;
		}

		static nint n_GetPrinter (nint jnienv, nint native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.IDeviceEngine> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Same as n_GetDeviceInfo, for the printer.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Printer);
		}
#pragma warning restore 0169

		public unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter? Printer {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/interface[@name='DeviceEngine']/method[@name='getPrinter' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getPrinter", "()Lcom/dalvalin/oaf/apiv3/device/printer/Printer;", "GetGetPrinterHandler")]
			get {
				// Same call shape as DeviceInfo, but the result type is the Printer interface.
				const string __id = "getPrinter.()Lcom/dalvalin/oaf/apiv3/device/printer/Printer;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The printer is a Java interface too, so it comes back wrapped in IPrinterInvoker.
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}

namespace Com.Bradeto.Decoder {
	/// <summary>
	/// This type has only the wrapper constructor, so a returned DecodeResult can be wrapped. None
	/// of its Java members are bound.
	/// </summary>
	[global::Android.Runtime.Register ("com/bradeto/decoder/DecodeResult", DoNotGenerateAcw=true)]
	public class DecodeResult : global::Java.Lang.Object {
		protected DecodeResult (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

internal delegate sbyte _JniMarshal_PPB_B (nint jnienv, nint klass, sbyte p0);
internal delegate int _JniMarshal_PPB_I (nint jnienv, nint klass, sbyte p0);
internal delegate void _JniMarshal_PPB_V (nint jnienv, nint klass, sbyte p0);
internal delegate int _JniMarshal_PPII_I (nint jnienv, nint klass, int p0, int p1);
internal delegate int _JniMarshal_PPIL_I (nint jnienv, nint klass, int p0, nint p1);
internal delegate sbyte _JniMarshal_PPI_B (nint jnienv, nint klass, int p0);
internal delegate int _JniMarshal_PPI_I (nint jnienv, nint klass, int p0);
internal delegate void _JniMarshal_PPI_V (nint jnienv, nint klass, int p0);
/// <summary>
/// For example, PPLILZ_I takes an object, an int, an object and a boolean, and returns an int.
/// </summary>
internal delegate int _JniMarshal_PPLILZ_I (nint jnienv, nint klass, nint p0, int p1, nint p2, bool p3);
