// Generated binding classes of 002_Com that are missing from its sources:
// - Information (com.android.fiscal, com.android.pinpad): the bindings name them (as results of
//   getInformation) but their files are not here. Each has only what the bindings use: the class and
//   the constructor that wraps a Java object. Their Java members are not known, so none are bound;
// - com.belleto.device SDK, SerialPort and SerialPortConfiguration, used by 001_Warehouse's
//   BelletoSerialConnector (DeviceStackFactory.cs) and SdkCustomerDisplayDriver; CustomerDisplayInvoker,
//   the wrapper the runtime uses for the abstract CustomerDisplay that newInstance hands out; and
//   Printer.AlignMent (android.pt.printer; Printer.cs declares Printer partial for it), used by
//   ZCS520FP02Driver. Each has only the members the 001 callers use (the invoker, all of the
//   abstract CustomerDisplay), with the JNI signature inferred from the call: a result the caller
//   ignores is bound as void, and SerialPortConfiguration's values as bean properties (getX/setX)
//   since the caller assigns them. Every call goes through _members, so the host records it and a
//   device stand-in can answer it.
namespace Com.Android.Fiscal {
	/// <summary>
	/// DoNotGenerateAcw means no Java class is made for this type. It only wraps objects that
	/// already exist on the Java side, and the registered name must be the exact JNI class path.
	/// </summary>
	[global::Android.Runtime.Register ("com/android/fiscal/Information", DoNotGenerateAcw=true)]
	public class Information : global::Java.Lang.Object {
		/// <summary>
		/// The runtime calls this when it wraps a Java reference. The transfer argument says
		/// whether the wrapper takes over that reference.
		/// </summary>
		protected Information (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Android.Pinpad {
	/// <summary>
	/// The same managed name as the fiscal Information, in its own namespace, bound to a different
	/// Java class.
	/// </summary>
	[global::Android.Runtime.Register ("com/android/pinpad/Information", DoNotGenerateAcw=true)]
	public class Information : global::Java.Lang.Object {
		protected Information (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Belleto.Device {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belleto.device']/class[@name='SDK']"
	[global::Android.Runtime.Register ("com/belleto/device/SDK", DoNotGenerateAcw=true)]
	public class SDK : global::Java.Lang.Object {

		/// <summary>
		/// Every call of this class finds its Java method through _members by the __id strings. The
		/// class name here must equal the one in Register.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/belleto/device/SDK", typeof (SDK));

		/// <summary>
		/// The handle of the Java class. The new modifier hides the base member of the same name.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this class's members makes the base Java.Lang.Object calls use SDK's Java
			// class.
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
			// This marks where the binding ends. For a managed subclass the Invoke*Virtual calls
			// reach the Java method non-virtually, so an override that calls base does not loop
			// back into itself.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only the runtime creates SDK wrappers; Init is static and needs no instance.
		/// </summary>
		protected SDK (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SDK']/method[@name='init' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("init", "(Landroid/content/Context;)V", "")]
		public static unsafe void Init (global::Android.Content.Context? p0)
		{
			// The id is the Java name, a dot, then the JNI signature. It must match the Java
			// method exactly, or the lookup fails when the call is made.
			const string __id = "init.(Landroid/content/Context;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null context goes to Java as a null reference.
				__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Only the raw handle of p0 sits in __args, so KeepAlive holds p0 until the Java
				// call returns.
				global::System.GC.KeepAlive (p0);
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']"
	[global::Android.Runtime.Register ("com/belleto/device/SerialPortConfiguration", DoNotGenerateAcw=true)]
	public class SerialPortConfiguration : global::Java.Lang.Object {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/belleto/device/SerialPortConfiguration", typeof (SerialPortConfiguration));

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
		/// Used when the runtime wraps an existing Java SerialPortConfiguration.
		/// </summary>
		protected SerialPortConfiguration (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/constructor[@name='SerialPortConfiguration' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SerialPortConfiguration () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The no-argument Java constructor.
			const string __id = "()V";

			// When the runtime already created this peer for an existing Java object, no second
			// Java object is made.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;

			try {
				// The runtime type is passed so that a subclass gets its own Java class.
				// StartCreateInstance and FinishCreateInstance together run the ()V constructor.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The peer takes over the new local reference as its own handle.
				SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// The runtime finds this handler by the name in the Register attribute on the getter, so
		/// the two names must stay in step. It is used when Java calls into a managed override.
		/// </summary>
		static global::System.Delegate? cb_getBaudrate;
#pragma warning disable 0169
		static global::System.Delegate GetGetBaudrateHandler ()
		{
			// The delegate is created on first use and cached in the static field.
			if (cb_getBaudrate is null)
				cb_getBaudrate = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetBaudrate);
			return cb_getBaudrate;
		}

		static int n_GetBaudrate (nint jnienv, nint native__this)
		{
			// DoNotTransfer leaves the reference with the JNI caller, so the wrapper never deletes
			// it.
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// This reads the managed property, so an override in a subclass answers the Java call.
			return __this.Baudrate;
		}
#pragma warning restore 0169

		static global::System.Delegate? cb_setBaudrate_I;
#pragma warning disable 0169
		static global::System.Delegate GetSetBaudrate_IHandler ()
		{
			if (cb_setBaudrate_I is null)
				cb_setBaudrate_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetBaudrate_I);
			return cb_setBaudrate_I;
		}

		static void n_SetBaudrate_I (nint jnienv, nint native__this, int p0)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Baudrate = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter and setter are separate Java methods, getBaudrate and setBaudrate. The value
		/// is the Java int as is.
		/// </summary>
		public virtual unsafe int Baudrate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='getBaudrate' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getBaudrate", "()I", "GetGetBaudrateHandler")]
			get {
				const string __id = "getBaudrate.()I";
				try {
					// Null arguments mean the method takes none.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='setBaudrate' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setBaudrate", "(I)V", "GetSetBaudrate_IHandler")]
			set {
				const string __id = "setBaudrate.(I)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// An int goes to Java by value, so no reference has to be kept alive or freed.
					__args [0] = new global::Java.Interop.JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static global::System.Delegate? cb_getDatabits;
#pragma warning disable 0169
		static global::System.Delegate GetGetDatabitsHandler ()
		{
			if (cb_getDatabits is null)
				cb_getDatabits = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetDatabits);
			return cb_getDatabits;
		}

		static int n_GetDatabits (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Databits;
		}
#pragma warning restore 0169

		static global::System.Delegate? cb_setDatabits_I;
#pragma warning disable 0169
		static global::System.Delegate GetSetDatabits_IHandler ()
		{
			if (cb_setDatabits_I is null)
				cb_setDatabits_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetDatabits_I);
			return cb_setDatabits_I;
		}

		static void n_SetDatabits_I (nint jnienv, nint native__this, int p0)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Databits = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The same getter and setter pattern as Baudrate.
		/// </summary>
		public virtual unsafe int Databits {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='getDatabits' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getDatabits", "()I", "GetGetDatabitsHandler")]
			get {
				const string __id = "getDatabits.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='setDatabits' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setDatabits", "(I)V", "GetSetDatabits_IHandler")]
			set {
				const string __id = "setDatabits.(I)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static global::System.Delegate? cb_getFlowControl;
#pragma warning disable 0169
		static global::System.Delegate GetGetFlowControlHandler ()
		{
			if (cb_getFlowControl is null)
				cb_getFlowControl = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFlowControl);
			return cb_getFlowControl;
		}

		static int n_GetFlowControl (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.FlowControl;
		}
#pragma warning restore 0169

		static global::System.Delegate? cb_setFlowControl_I;
#pragma warning disable 0169
		static global::System.Delegate GetSetFlowControl_IHandler ()
		{
			if (cb_setFlowControl_I is null)
				cb_setFlowControl_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetFlowControl_I);
			return cb_setFlowControl_I;
		}

		static void n_SetFlowControl_I (nint jnienv, nint native__this, int p0)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.FlowControl = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A raw int whose meaning the Java side defines; nothing maps it to
		/// System.IO.Ports.Handshake.
		/// </summary>
		public virtual unsafe int FlowControl {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='getFlowControl' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getFlowControl", "()I", "GetGetFlowControlHandler")]
			get {
				const string __id = "getFlowControl.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='setFlowControl' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setFlowControl", "(I)V", "GetSetFlowControl_IHandler")]
			set {
				const string __id = "setFlowControl.(I)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static global::System.Delegate? cb_getParity;
#pragma warning disable 0169
		static global::System.Delegate GetGetParityHandler ()
		{
			if (cb_getParity is null)
				cb_getParity = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetParity);
			return cb_getParity;
		}

		static int n_GetParity (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Parity;
		}
#pragma warning restore 0169

		static global::System.Delegate? cb_setParity_I;
#pragma warning disable 0169
		static global::System.Delegate GetSetParity_IHandler ()
		{
			if (cb_setParity_I is null)
				cb_setParity_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetParity_I);
			return cb_setParity_I;
		}

		static void n_SetParity_I (nint jnienv, nint native__this, int p0)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Parity = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A raw int as Java defines it; nothing maps it to System.IO.Ports.Parity.
		/// </summary>
		public virtual unsafe int Parity {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='getParity' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getParity", "()I", "GetGetParityHandler")]
			get {
				const string __id = "getParity.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='setParity' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setParity", "(I)V", "GetSetParity_IHandler")]
			set {
				const string __id = "setParity.(I)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static global::System.Delegate? cb_getPort;
#pragma warning disable 0169
		static global::System.Delegate GetGetPortHandler ()
		{
			if (cb_getPort is null)
				cb_getPort = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPort);
			return cb_getPort;
		}

		static nint n_GetPort (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// NewString makes a local reference that Java receives as the return value.
			return global::Android.Runtime.JNIEnv.NewString (__this.Port);
		}
#pragma warning restore 0169

		static global::System.Delegate? cb_setPort_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPort_Ljava_lang_String_Handler ()
		{
			if (cb_setPort_Ljava_lang_String_ is null)
				cb_setPort_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPort_Ljava_lang_String_);
			return cb_setPort_Ljava_lang_String_;
		}

		static void n_SetPort_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The string is copied, and the argument reference stays with the JNI caller.
			var p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Port = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Port is a Java string, copied across on each get and set.
		/// </summary>
		public virtual unsafe string? Port {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='getPort' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getPort", "()Ljava/lang/String;", "GetGetPortHandler")]
			get {
				const string __id = "getPort.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef makes GetString delete the returned reference after copying
					// it. The result may be null, as the type allows.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='setPort' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("setPort", "(Ljava/lang/String;)V", "GetSetPort_Ljava_lang_String_Handler")]
			set {
				const string __id = "setPort.(Ljava/lang/String;)V";
				// The Java string is made before the try and deleted in finally, so it is released
				// even when the call throws.
				nint native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static global::System.Delegate? cb_getStopbits;
#pragma warning disable 0169
		static global::System.Delegate GetGetStopbitsHandler ()
		{
			if (cb_getStopbits is null)
				cb_getStopbits = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStopbits);
			return cb_getStopbits;
		}

		static int n_GetStopbits (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Stopbits;
		}
#pragma warning restore 0169

		static global::System.Delegate? cb_setStopbits_I;
#pragma warning disable 0169
		static global::System.Delegate GetSetStopbits_IHandler ()
		{
			if (cb_setStopbits_I is null)
				cb_setStopbits_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetStopbits_I);
			return cb_setStopbits_I;
		}

		static void n_SetStopbits_I (nint jnienv, nint native__this, int p0)
		{
			global::Com.Belleto.Device.SerialPortConfiguration __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPortConfiguration> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Stopbits = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A raw int as Java defines it; nothing maps it to System.IO.Ports.StopBits.
		/// </summary>
		public virtual unsafe int Stopbits {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='getStopbits' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getStopbits", "()I", "GetGetStopbitsHandler")]
			get {
				const string __id = "getStopbits.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPortConfiguration']/method[@name='setStopbits' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setStopbits", "(I)V", "GetSetStopbits_IHandler")]
			set {
				const string __id = "setStopbits.(I)V";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPort']"
	[global::Android.Runtime.Register ("com/belleto/device/SerialPort", DoNotGenerateAcw=true)]
	public class SerialPort : global::Java.Lang.Object {

		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/belleto/device/SerialPort", typeof (SerialPort));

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
		/// Instances come only from Open (or from the runtime wrapping a Java SerialPort).
		/// </summary>
		protected SerialPort (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static global::System.Delegate? cb_getReceiveLength;
#pragma warning disable 0169
		static global::System.Delegate GetGetReceiveLengthHandler ()
		{
			if (cb_getReceiveLength is null)
				cb_getReceiveLength = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetReceiveLength);
			return cb_getReceiveLength;
		}

		static int n_GetReceiveLength (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPort __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPort> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.ReceiveLength;
		}
#pragma warning restore 0169

		/// <summary>
		/// Number of received bytes waiting to be read.
		/// </summary>
		public virtual unsafe int ReceiveLength {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPort']/method[@name='getReceiveLength' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getReceiveLength", "()I", "GetGetReceiveLengthHandler")]
			get {
				const string __id = "getReceiveLength.()I";
				try {
					// Each read is a Java call, so the count is never cached and can change
					// between two reads.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static global::System.Delegate? cb_close;
#pragma warning disable 0169
		static global::System.Delegate GetCloseHandler ()
		{
			if (cb_close is null)
				cb_close = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		static void n_Close (nint jnienv, nint native__this)
		{
			global::Com.Belleto.Device.SerialPort __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPort> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Close ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPort']/method[@name='close' and count(parameter)=0]"
		[global::Android.Runtime.Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			const string __id = "close.()V";
			try {
				// Close is virtual, so a managed override is reached from Java through n_Close.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPort']/method[@name='open' and count(parameter)=2 and parameter[1][@type='com.belleto.device.SerialPortConfiguration'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("open", "(Lcom/belleto/device/SerialPortConfiguration;Z)Lcom/belleto/device/SerialPort;", "")]
		public static unsafe global::Com.Belleto.Device.SerialPort? Open (global::Com.Belleto.Device.SerialPortConfiguration? p0, bool p1)
		{
			// Open is static; both arguments go to Java as given.
			const string __id = "open.(Lcom/belleto/device/SerialPortConfiguration;Z)Lcom/belleto/device/SerialPort;";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// A null configuration goes to Java as a null reference.
				__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue (p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Null when the Java side returns null (the port could not be opened).
				return global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPort> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the configuration alive until Java has used its handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		static global::System.Delegate? cb_read_arrayB;
#pragma warning disable 0169
		static global::System.Delegate GetRead_arrayBHandler ()
		{
			if (cb_read_arrayB is null)
				cb_read_arrayB = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Read_arrayB);
			return cb_read_arrayB;
		}

		static void n_Read_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Belleto.Device.SerialPort __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPort> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Java's array is copied into a managed one for the override. It is copied back
			// afterwards so the override's writes reach the Java buffer.
			var p0 = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Read (p0);
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads received bytes into p0. The Java array is copied back into p0 after the call, so
		/// what the Java side wrote into it reaches the caller's buffer.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPort']/method[@name='read' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("read", "([B)V", "GetRead_arrayBHandler")]
		public virtual unsafe void Read (byte[]? p0)
		{
			const string __id = "read.([B)V";
			// NewArray copies p0 into a new Java array of the same length, so the length of p0
			// bounds what one Read can fill.
			nint native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					// The copy back must come before the reference is deleted; after
					// DeleteLocalRef there is no array left to copy from.
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}

		static global::System.Delegate? cb_write_arrayB;
#pragma warning disable 0169
		static global::System.Delegate GetWrite_arrayBHandler ()
		{
			if (cb_write_arrayB is null)
				cb_write_arrayB = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Write_arrayB);
			return cb_write_arrayB;
		}

		static void n_Write_arrayB (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Belleto.Device.SerialPort __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.SerialPort> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			var p0 = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Write (p0);
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='SerialPort']/method[@name='write' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[global::Android.Runtime.Register ("write", "([B)V", "GetWrite_arrayBHandler")]
		public virtual unsafe void Write (byte[]? p0)
		{
			const string __id = "write.([B)V";
			// The same copying as Read, so any change Java makes to the array also shows in p0
			// afterwards.
			nint native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
				global::System.GC.KeepAlive (p0);
			}
		}
	}

	/// <summary>
	/// Wraps a Java CustomerDisplay that has no managed subclass, such as the one newInstance hands
	/// out; the runtime picks it for the abstract CustomerDisplay. Every abstract member calls the
	/// Java method of the same name.
	/// </summary>
	[global::Android.Runtime.Register ("com/belleto/device/CustomerDisplay", DoNotGenerateAcw=true)]
	internal class CustomerDisplayInvoker : global::Com.Belleto.Device.CustomerDisplay {

		/// <summary>
		/// The same Java class as CustomerDisplay, with the invoker as the managed type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/belleto/device/CustomerDisplay", typeof (CustomerDisplayInvoker));

		/// <summary>
		/// This constructor is public so the runtime can build the invoker from a handle.
		/// </summary>
		public CustomerDisplayInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The lookup goes by the string getBlacklight, so it must stay spelled exactly as the Java
		/// method.
		/// </summary>
		public override unsafe bool Blacklight {
			[global::Android.Runtime.Register ("getBlacklight", "()Z", "GetGetBlacklightHandler")]
			get {
				const string __id = "getBlacklight.()Z";
				try {
					// InvokeAbstract calls always dispatch virtually, as an abstract Java method
					// has no body to call directly.
					var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public override unsafe int BlacklightTimeout {
			[global::Android.Runtime.Register ("getBlacklightTimeout", "()I", "GetGetBlacklightTimeoutHandler")]
			get {
				const string __id = "getBlacklightTimeout.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public override unsafe int CursorCol {
			[global::Android.Runtime.Register ("getCursorCol", "()I", "GetGetCursorColHandler")]
			get {
				const string __id = "getCursorCol.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public override unsafe int CursorRow {
			[global::Android.Runtime.Register ("getCursorRow", "()I", "GetGetCursorRowHandler")]
			get {
				const string __id = "getCursorRow.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public override unsafe string Error {
			[global::Android.Runtime.Register ("getError", "()Ljava/lang/String;", "GetGetErrorHandler")]
			get {
				const string __id = "getError.()Ljava/lang/String;";
				try {
					// The stand-in host has no separate abstract object call; for a Java object the
					// virtual call is the same dispatch.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		public override unsafe int NumCol {
			[global::Android.Runtime.Register ("getNumCol", "()I", "GetGetNumColHandler")]
			get {
				const string __id = "getNumCol.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public override unsafe int NumRow {
			[global::Android.Runtime.Register ("getNumRow", "()I", "GetGetNumRowHandler")]
			get {
				const string __id = "getNumRow.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		[global::Android.Runtime.Register ("clear", "()V", "GetClearHandler")]
		public override unsafe void Clear ()
		{
			const string __id = "clear.()V";
			try {
				// Clear takes no arguments and returns nothing to check.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("reset", "()V", "GetResetHandler")]
		public override unsafe void Reset ()
		{
			const string __id = "reset.()V";
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("setBacklight", "(Z)V", "GetSetBacklight_ZHandler")]
		public override unsafe void SetBacklight (bool p0)
		{
			const string __id = "setBacklight.(Z)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("setBacklightTimeout", "(I)V", "GetSetBacklightTimeout_IHandler")]
		public override unsafe void SetBacklightTimeout (int p0)
		{
			const string __id = "setBacklightTimeout.(I)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("setCursorPos", "(II)V", "GetSetCursorPos_IIHandler")]
		public override unsafe void SetCursorPos (int p0, int p1)
		{
			const string __id = "setCursorPos.(II)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				__args [1] = new global::Java.Interop.JniArgumentValue (p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("write", "(Ljava/lang/String;)I", "GetWrite_Ljava_lang_String_Handler")]
		public override unsafe int Write (string p0)
		{
			const string __id = "write.(Ljava/lang/String;)I";
			// The string is copied to Java before the call and freed in finally. The int result
			// comes back as Java gives it.
			nint native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	}
}

namespace Android.PT.Printer {

	public partial class Printer {

		// Metadata.xml XPath class reference: path="/api/package[@name='android.pt.printer']/class[@name='Printer.AlignMent']"
		/// <summary>
		/// The alignment codes Printer.setAlignment(int) takes. Being Java compile-time constants they
		/// are bound as C# constants, so they never reach the Java side. Their values are not in this
		/// part: 0/1/2 for left/center/right are assumed (the ESC a n convention of such printers).
		/// </summary>
		[global::Android.Runtime.Register ("android/pt/printer/Printer$AlignMent", DoNotGenerateAcw=true)]
		public partial class AlignMent : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='android.pt.printer']/class[@name='Printer.AlignMent']/field[@name='ALIGNLEFT']"
			[global::Android.Runtime.Register ("ALIGNLEFT")]
			public const int Alignleft = (int) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='android.pt.printer']/class[@name='Printer.AlignMent']/field[@name='ALIGNCENTER']"
			[global::Android.Runtime.Register ("ALIGNCENTER")]
			public const int Aligncenter = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='android.pt.printer']/class[@name='Printer.AlignMent']/field[@name='ALIGNRIGHT']"
			[global::Android.Runtime.Register ("ALIGNRIGHT")]
			public const int Alignright = (int) 2;

			/// <summary>
			/// The Alignleft, Aligncenter and Alignright values are compiled into each caller, so a
			/// changed value takes effect only once the callers are rebuilt.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("android/pt/printer/Printer$AlignMent", typeof (AlignMent));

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
			/// Used when the runtime wraps a Java Printer$AlignMent object.
			/// </summary>
			protected AlignMent (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
