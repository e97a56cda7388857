/*
 * Wraps the Java class com/android/fiscal/FiscalManager so managed code can call it through JNI.
 * The static GetInstance takes an Android Context and returns a wrapper for the Java-side
 * instance. Status, Information, TurnOn and OpenDevice each forward one call to the Java method of
 * the same name. Every call finds its Java method by a "name.signature" id in the shared _members
 * table, and a returned local reference is given to a managed wrapper that takes ownership of it.
 * The n_ callbacks work in the other direction: Java uses them to reach a managed subclass's
 * override, and their delegates are created lazily by the Get...Handler connectors named in the
 * Register attributes.
 */
using System;

namespace Com.Android.Fiscal {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']"
	[global::Android.Runtime.Register ("com/android/fiscal/FiscalManager", DoNotGenerateAcw=true)]
	public class FiscalManager : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/field[@name='STATUS_OFF']"
		[global::Android.Runtime.Register ("STATUS_OFF")]
		public const int StatusOff = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/field[@name='STATUS_ON']"
		[global::Android.Runtime.Register ("STATUS_ON")]
		public const int StatusOn = (int) 1;

		/// <summary>
		/// Shared per-class JNI lookup table that resolves the Java class and caches the method ids
		/// for all instance and static calls below. The class path given here must match the Java
		/// class exactly, or every lookup fails.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/android/fiscal/FiscalManager", typeof (FiscalManager));

		/// <summary>
		/// Returns the JNI handle of the Java class that _members resolved. The `new` keyword hides
		/// the base member of the same name, so code in this assembly gets this class and not the
		/// base class.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives base-class code the shared table, so inherited operations run against this Java
		/// class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and managed type this wrapper
		/// declares. When the instance is a managed subclass, the runtime calls this class's method
		/// non-virtually, so an override that calls base reaches the Java method and not itself.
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
		/// Used by the runtime to wrap an existing Java object. The transfer argument says whether
		/// this wrapper now owns javaReference and must release it.
		/// </summary>
		protected FiscalManager (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached marshalling delegate for getInformation. It is built on the first request and
		/// reused afterward.
		/// </summary>
		static Delegate? cb_getInformation;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on Information. The runtime calls it to get
		/// the delegate when it registers a native method for a managed subclass that overrides the
		/// property.
		/// </summary>
		static Delegate GetGetInformationHandler ()
		{
			if (cb_getInformation is null)
				cb_getInformation = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInformation);
			return cb_getInformation;
		}

		/// <summary>
		/// Entry point from Java. DoNotTransfer finds the managed peer without taking over the
		/// caller's reference. ToLocalJniHandle then gives Java a new local reference to the
		/// Information object that the managed code returned.
		/// </summary>
		static nint n_GetInformation (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.Information);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/method[@name='getInformation' and count(parameter)=0]"
		public virtual unsafe global::Com.Android.Fiscal.Information Information {
			[global::Android.Runtime.Register ("getInformation", "()Lcom/android/fiscal/Information;", "GetGetInformationHandler")]
			get {
				// The id joins the Java method name and its JNI signature: no arguments and a
				// com/android/fiscal/Information result.
				const string __id = "getInformation.()Lcom/android/fiscal/Information;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef makes the new wrapper own and release the returned local
				// reference, so __rm.Handle must not be used after this line.
				return global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.Information> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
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
		/// Follows the same path as n_GetInformation, but the int goes straight back to Java, so no
		/// reference is created.
		/// </summary>
		static int n_GetStatus (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Status;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/method[@name='getStatus' and count(parameter)=0]"
		public virtual unsafe int Status {
			[global::Android.Runtime.Register ("getStatus", "()I", "GetGetStatusHandler")]
			get {
				const string __id = "getStatus.()I";
				try {
					// The Java int is returned unchanged. Nothing here maps it to StatusOff or
					// StatusOn.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate? cb_openDevice;
#pragma warning disable 0169
		static Delegate GetOpenDeviceHandler ()
		{
			if (cb_openDevice is null)
				cb_openDevice = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_OpenDevice);
			return cb_openDevice;
		}

		/// <summary>
		/// Java-to-managed path for openDevice. A null FiscalSocket from the override becomes a
		/// null handle for Java.
		/// </summary>
		static nint n_OpenDevice (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.OpenDevice ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/method[@name='openDevice' and count(parameter)=0]"
		[global::Android.Runtime.Register ("openDevice", "()Lcom/android/fiscal/FiscalSocket;", "GetOpenDeviceHandler")]
		public virtual unsafe global::Com.Android.Fiscal.FiscalSocket? OpenDevice ()
		{
			const string __id = "openDevice.()Lcom/android/fiscal/FiscalSocket;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Unlike Information, this has no null-forgiving operator. A null Java result comes
			// back as null, which matches the nullable return type.
			return global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalSocket> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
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
		/// Sends a Java call of turnOn to the managed TurnOn, which may be a subclass override.
		/// </summary>
		static void n_TurnOn (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalManager __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.TurnOn ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/method[@name='turnOn' and count(parameter)=0]"
		[global::Android.Runtime.Register ("turnOn", "()V", "GetTurnOnHandler")]
		public virtual unsafe void TurnOn ()
		{
			const string __id = "turnOn.()V";
			// The method takes no arguments, so the argument pointer is null.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalManager']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("getInstance", "(Landroid/content/Context;)Lcom/android/fiscal/FiscalManager;", "")]
		public static unsafe global::Com.Android.Fiscal.FiscalManager GetInstance (global::Android.Content.Context? p0)
		{
			// The finally block keeps the Context reachable until the static call has finished,
			// even if the call throws.
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null Context reaches Java as a null reference (IntPtr.Zero). Otherwise its JNI
				// handle is passed in the single stack-allocated argument slot.
				__args [0] = new global::Java.Interop.JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getInstance.(Landroid/content/Context;)Lcom/android/fiscal/FiscalManager;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalManager> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Stops p0's managed wrapper from being collected, which would free its handle,
				// before the JNI call that reads that handle returns.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
