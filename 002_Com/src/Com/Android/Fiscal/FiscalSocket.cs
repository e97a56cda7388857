/*
 * Wraps com/android/fiscal/FiscalSocket, the type that FiscalManager.OpenDevice returns. It
 * exposes the Java object's input and output streams as System.IO.Stream and forwards Close to
 * Java. The managed side keeps no socket state: each stream getter makes a new JNI call and wraps
 * the Java stream it returns. The n_ callbacks, with lazily cached delegates, let Java call a
 * managed subclass's overrides, and any managed stream is converted back into a Java stream.
 */
using System;

namespace Com.Android.Fiscal {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalSocket']"
	[global::Android.Runtime.Register ("com/android/fiscal/FiscalSocket", DoNotGenerateAcw=true)]
	public class FiscalSocket : global::Java.Lang.Object {

		/// <summary>
		/// Per-class JNI lookup table shared by all three Java calls. Its class path must name the
		/// Java class exactly.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/android/fiscal/FiscalSocket", typeof (FiscalSocket));

		/// <summary>
		/// JNI handle of the resolved Java class. `new` hides the base member of the same name.
		/// </summary>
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

		/// <summary>
		/// Tells the runtime which type this wrapper declares, so that on a managed subclass the
		/// calls go non-virtually to the Java implementation.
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
		/// Runtime constructor that wraps an existing Java reference. transfer decides whether this
		/// wrapper must release that reference.
		/// </summary>
		protected FiscalSocket (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Delegate for getInputStream, created on the first request and reused afterward.
		/// </summary>
		static Delegate? cb_getInputStream;
#pragma warning disable 0169
		static Delegate GetGetInputStreamHandler ()
		{
			if (cb_getInputStream is null)
				cb_getInputStream = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetInputStream);
			return cb_getInputStream;
		}

		/// <summary>
		/// Java-to-managed path. InputStreamAdapter wraps the Stream from the managed InputStream
		/// as a Java InputStream and returns a new local reference to it. A null Stream becomes a
		/// null handle.
		/// </summary>
		static nint n_GetInputStream (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalSocket __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalSocket> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (__this.InputStream);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalSocket']/method[@name='getInputStream' and count(parameter)=0]"
		public virtual unsafe global::System.IO.Stream? InputStream {
			[global::Android.Runtime.Register ("getInputStream", "()Ljava/io/InputStream;", "GetGetInputStreamHandler")]
			get {
				const string __id = "getInputStream.()Ljava/io/InputStream;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// InputStreamInvoker wraps the returned java.io.InputStream as a System.IO.Stream
				// and, through TransferLocalRef, takes over the local reference.
				return global::Android.Runtime.InputStreamInvoker.FromJniHandle (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getOutputStream;
#pragma warning disable 0169
		static Delegate GetGetOutputStreamHandler ()
		{
			if (cb_getOutputStream is null)
				cb_getOutputStream = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOutputStream);
			return cb_getOutputStream;
		}

		/// <summary>
		/// Mirrors n_GetInputStream, using OutputStreamAdapter to present a managed Stream to Java
		/// as a java.io.OutputStream.
		/// </summary>
		static nint n_GetOutputStream (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalSocket __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalSocket> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (__this.OutputStream);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalSocket']/method[@name='getOutputStream' and count(parameter)=0]"
		public virtual unsafe global::System.IO.Stream? OutputStream {
			[global::Android.Runtime.Register ("getOutputStream", "()Ljava/io/OutputStream;", "GetGetOutputStreamHandler")]
			get {
				const string __id = "getOutputStream.()Ljava/io/OutputStream;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// OutputStreamInvoker makes the Java OutputStream writable through
				// System.IO.Stream and owns the returned local reference from then on.
				return global::Android.Runtime.OutputStreamInvoker.FromJniHandle (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close is null)
				cb_close = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Lets a Java call of close reach a managed Close override.
		/// </summary>
		static void n_Close (IntPtr jnienv, nint native__this)
		{
			global::Com.Android.Fiscal.FiscalSocket __this = global::Java.Lang.Object.GetObject<global::Com.Android.Fiscal.FiscalSocket> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.Close ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.android.fiscal']/class[@name='FiscalSocket']/method[@name='close' and count(parameter)=0]"
		[global::Android.Runtime.Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			const string __id = "close.()V";
			// Forwards to Java close with no arguments. The managed stream wrappers already handed
			// out are not tracked or closed here.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}
	}
}
