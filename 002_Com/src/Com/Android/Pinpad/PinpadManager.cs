/*
 * Wraps the Java class com/android/pinpad/PinpadManager through JNI. GetInstance takes a Context
 * and returns a wrapper for the Java instance. Status, Information, TurnOn and OpenPinpad each
 * forward to the matching Java method, and OpenPinpad yields a PinpadSocket. Constants beside it
 * give the status codes 0, 1 and -1 and the intent action and extra-key strings. This class only
 * declares them and does not use them itself. Every call looks up its method by a "name.signature"
 * id in the shared _members table. The n_ callbacks, reached through the lazily built delegates of
 * the Get...Handler connectors, let Java call a managed subclass's overrides.
 */
using System;

namespace Com.Android.Pinpad {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']"
	[global::Android.Runtime.Register ("com/android/pinpad/PinpadManager", DoNotGenerateAcw=true)]
	public class PinpadManager : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='ACTION_LED_STATE_CHANGED']"
		[global::Android.Runtime.Register ("ACTION_LED_STATE_CHANGED")]
		public const string ActionLedStateChanged = (string) "android.intent.action.LED_STATE_CHANGED";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='ACTION_PINPAD_STATUS_CHANGED']"
		[global::Android.Runtime.Register ("ACTION_PINPAD_STATUS_CHANGED")]
		public const string ActionPinpadStatusChanged = (string) "android.intent.action.PINPAD_STATUS_CHANGED";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='EXTRA_STATE']"
		[global::Android.Runtime.Register ("EXTRA_STATE")]
		public const string ExtraState = (string) "state";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='EXTRA_STATUS']"
		[global::Android.Runtime.Register ("EXTRA_STATUS")]
		public const string ExtraStatus = (string) "status";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='STATUS_OFF']"
		[global::Android.Runtime.Register ("STATUS_OFF")]
		public const int StatusOff = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='STATUS_ON']"
		[global::Android.Runtime.Register ("STATUS_ON")]
		public const int StatusOn = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/field[@name='STATUS_UNKNOWN']"
		[global::Android.Runtime.Register ("STATUS_UNKNOWN")]
		public const int StatusUnknown = (int) -1;

		/// <summary>
		/// Shared JNI lookup table for this class. It resolves the Java class once and caches
		/// method ids for all calls below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/android/pinpad/PinpadManager", typeof (PinpadManager));

		/// <summary>
		/// JNI handle of the resolved Java class. `new` hides the base member of the same name.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives inherited base-class code this class's table, so its operations target the Java
		/// class named above.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the declared Java class and managed type. For a
		/// managed subclass instance, the runtime makes the call non-virtually against this class,
		/// so a base call from an override reaches Java and does not recurse.
		/// </summary>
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
		/// Runtime constructor that wraps an already existing Java reference. transfer controls
		/// whether this wrapper takes ownership of it.
		/// </summary>
		protected PinpadManager (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Delegate for getInformation, created on the first request by GetGetInformationHandler
		/// and reused afterward.
		/// </summary>
		static Delegate? cb_getInformation;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on Information. The runtime calls it when it
		/// registers a native method for a managed override.
		/// </summary>
		static Delegate GetGetInformationHandler ()
		{
			if (cb_getInformation is null)
				cb_getInformation = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInformation);
			return cb_getInformation;
		}

		/// <summary>
		/// Java calls this to reach a managed override. DoNotTransfer borrows the caller's
		/// reference, and ToLocalJniHandle returns a new local reference to the managed Information
		/// result.
		/// </summary>
		static nint n_GetInformation (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Pinpad.PinpadManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.PinpadManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Information);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/method[@name='getInformation' and count(parameter)=0]"
		public virtual unsafe global::Com.Android.Pinpad.Information Information {
			[global::Android.Runtime.Register ("getInformation", "()Lcom/android/pinpad/Information;", "GetGetInformationHandler")]
			get {
				// The id has the form "name.signature": no arguments and a
				// com/android/pinpad/Information result.
				const string __id = "getInformation.()Lcom/android/pinpad/Information;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The wrapper takes ownership of the returned local reference through
				// TransferLocalRef and releases it. The raw handle must not be reused afterward.
				return global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.Information> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate? cb_getStatus;
#pragma warning disable 0169
		static Delegate GetGetStatusHandler ()
		{
			if (cb_getStatus is null)
				cb_getStatus = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStatus);
			return cb_getStatus;
		}

		/// <summary>
		/// Same path as n_GetInformation. The int passes back to Java directly.
		/// </summary>
		static int n_GetStatus (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Pinpad.PinpadManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.PinpadManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Status;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/method[@name='getStatus' and count(parameter)=0]"
		public virtual unsafe int Status {
			[global::Android.Runtime.Register ("getStatus", "()I", "GetGetStatusHandler")]
			get {
				const string __id = "getStatus.()I";
				try {
					// The Java int is returned as-is. Nothing here checks or maps it against
					// StatusOff, StatusOn or StatusUnknown.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_openPinpad;
#pragma warning disable 0169
		static Delegate GetOpenPinpadHandler ()
		{
			if (cb_openPinpad is null)
				cb_openPinpad = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_OpenPinpad);
			return cb_openPinpad;
		}

		/// <summary>
		/// Java-to-managed path for openPinpad. A null PinpadSocket from the override becomes a
		/// null handle for Java.
		/// </summary>
		static nint n_OpenPinpad (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Pinpad.PinpadManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.PinpadManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.OpenPinpad ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/method[@name='openPinpad' and count(parameter)=0]"
		[global::Android.Runtime.Register ("openPinpad", "()Lcom/android/pinpad/PinpadSocket;", "GetOpenPinpadHandler")]
		public virtual unsafe global::Com.Android.Pinpad.PinpadSocket? OpenPinpad ()
		{
			const string __id = "openPinpad.()Lcom/android/pinpad/PinpadSocket;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// This result is nullable: a null Java result comes back as null, unlike the
			// Information getter, which uses the null-forgiving operator.
			return global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.PinpadSocket> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		static Delegate? cb_turnOn;
#pragma warning disable 0169
		static Delegate GetTurnOnHandler ()
		{
			if (cb_turnOn is null)
				cb_turnOn = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_TurnOn);
			return cb_turnOn;
		}

		/// <summary>
		/// Lets a Java call of turnOn run the managed TurnOn, which may be a subclass override.
		/// </summary>
		static void n_TurnOn (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Pinpad.PinpadManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.PinpadManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.TurnOn ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/method[@name='turnOn' and count(parameter)=0]"
		[global::Android.Runtime.Register ("turnOn", "()V", "GetTurnOnHandler")]
		public virtual unsafe void TurnOn ()
		{
			const string __id = "turnOn.()V";
			// No-argument void call, so the argument pointer is null.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.pinpad']/class[@name='PinpadManager']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("getInstance", "(Landroid/content/Context;)Lcom/android/pinpad/PinpadManager;", "")]
		public static unsafe global::Com.Android.Pinpad.PinpadManager GetInstance (global::Android.Content.Context? p0)
		{
			// The try/finally keeps the Context alive until the static call returns, even if the
			// call throws.
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// One stack-allocated argument slot. A null Context is sent as a null Java
				// reference (IntPtr.Zero), and any other Context as its JNI handle.
				__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getInstance.(Landroid/content/Context;)Lcom/android/pinpad/PinpadManager;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Android.Pinpad.PinpadManager> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Stops p0's wrapper from being collected, which would free its handle, while the
				// JNI call is still using that handle.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
