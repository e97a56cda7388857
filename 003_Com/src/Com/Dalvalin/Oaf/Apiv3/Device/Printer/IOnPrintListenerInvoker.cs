/*
 * Lets C# code call a Java object that implements the print listener interface, and routes Java
 * calls of onPrintResult back into C# implementations. The constructor checks that the handle is
 * an instance of the interface, then keeps a global reference to the object's actual class.
 * OnPrintResult uses that class to look up its method ID on first call, and Dispose releases it.
 * The static n_OnPrintResult_I, reached through the delegate from GetOnPrintResult_IHandler, goes
 * the other way: it finds the C# peer for the Java object and calls that peer's OnPrintResult.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/OnPrintListener", DoNotGenerateAcw=true)]
	internal class IOnPrintListenerInvoker : global::Java.Lang.Object, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener {
		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object, not to the interface
		/// class. It is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", 
			Justification = "The base type's .cctor will register the non-trimmable JNI Types (via preserved registrations).")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", 
			Justification = "The base type's .cctor will register the non-trimmable JNI Types (via preserved registrations).")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", 
			Justification = "The base type's .cctor will register the non-trimmable JNI Types (via preserved registrations).")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/OnPrintListener", typeof (IOnPrintListenerInvoker));

		public static new global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor sees the handle. A wrong-typed object therefore fails
		/// with an InvalidCastException that names its real Java class, instead of being wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.dalvalin.oaf.apiv3.device.printer.OnPrintListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			// Cleared after deletion so that a second Dispose does not delete the same global
			// reference twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnPrintListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference. It is promoted to a global one so it stays
			// valid beyond this JNI frame, and then the local one is freed.
			IntPtr local_ref  = global::Android.Runtime.JNIEnv.GetObjectClass (Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onPrintResult_I;
#pragma warning disable 0169
		static Delegate GetOnPrintResult_IHandler ()
		{
			// Created lazily and kept in a static field, so repeated requests reuse one delegate,
			// and the field keeps it from being garbage collected.
			if (cb_onPrintResult_I == null)
				cb_onPrintResult_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnPrintResult_I);
			return cb_onPrintResult_I;
		}

		static void n_OnPrintResult_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			// DoNotTransfer is used because the reference belongs to the incoming JNI call, so the
			// wrapper must not free it.
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnPrintResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onPrintResult_I;
		public unsafe void OnPrintResult (int p0)
		{
			// The method ID is looked up once per instance against class_ref and then cached. It
			// is valid for the call on Handle because class_ref is Handle's own class.
			if (id_onPrintResult_I == IntPtr.Zero)
				id_onPrintResult_I = JNIEnv.GetMethodID (class_ref, "onPrintResult", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_onPrintResult_I, __args);
		}

	}
}
