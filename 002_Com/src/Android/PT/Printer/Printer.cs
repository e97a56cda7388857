/*
 * Exposes the Java class android/pt/printer/Printer to C# through JNI, so managed code can create
 * an instance and call its methods. Each public method does the same steps. It turns strings and
 * objects into JNI references and packs the arguments into a small stack array. It then calls the
 * Java method through the shared _members table, keyed by a "name.signature" string, and returns
 * the Java int unchanged. Each method also has a static n_ callback and a lazily built delegate,
 * named in its Register attribute, which carry calls made from Java into a C# subclass override.
 * Java string references created for arguments are deleted in finally blocks, so a call leaves
 * none behind.
 */
#pragma warning disable 1591
using System;

namespace Android.PT.Printer {
	[global::Android.Runtime.Register ("android/pt/printer/Printer", DoNotGenerateAcw=true)]
	public partial class Printer : global::Java.Lang.Object {
		/// <summary>
		/// Gives the JNI handle of the Java class that _members has already resolved, so code
		/// needing the raw class reference does not look the class up by name again.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// One table shared by every instance. It resolves the Java class once and caches each
		/// method ID under keys such as "close.()I", the same strings the __id constants below pass
		/// in. Pairing the JNI class name with this C# type lets the runtime map Java objects of
		/// this class back to Printer.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("android/pt/printer/Printer", typeof (global::Android.PT.Printer.Printer));
		/// <summary>
		/// Hands the shared table to the Java.Interop base class, so its own member lookups for
		/// this object reuse the same cached class and method IDs.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class handle and the managed type in the next property mark where this binding
		/// sits in the class hierarchy. The runtime compares an object's actual type against them
		/// when it chooses between virtual and non-virtual dispatch.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the C# type registered with _members, which is Printer itself and never a
		/// subclass, because the table is built with typeof(Printer).
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, for example one returned from Java or one being
		/// activated for a C# subclass. transfer tells the base class whether to take over, copy or
		/// leave the incoming JNI reference.
		/// </summary>
		protected Printer (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java Printer through its no-argument constructor "()V". The base class
		/// gets a zero handle with DoNotTransfer, so nothing is bound yet, and the steps below
		/// attach the real Java object.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Printer () : base (
			global::System.IntPtr.Zero, 
			global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
		    // Return if this instance has already been constructed from the Java side
		    if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero) {
		        // Going on from here would create a second Java object and replace the handle of
		        // the one Java has already tied to this peer.
		        return;
		    }

			// Passing this.GetType() rather than typeof(Printer) means a C# subclass gets the Java
			// class registered for that subclass. Java calls on the new object can then reach its
			// overrides. Depending on the runtime, this step builds the Java object outright or
			// only allocates it.
			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// With TransferLocalRef, the peer takes over the local reference and keeps a lasting
			// one of its own. This must happen before FinishCreateInstance, which works through
			// this object's handle.
			this.SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// When StartCreateInstance only allocated the object, this runs the "()V" constructor
			// on it. When the object was already fully built, nothing more is needed.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the delegate for n_Close. It starts null, is filled on the first request and is
		/// then reused.
		/// </summary>
		static global::System.Delegate? cb_close;
		#pragma warning disable 0169
		/// <summary>
		/// Not called from C#. The string "GetCloseHandler" in Close's Register attribute names it,
		/// which is why the unused-member warning is switched off around it.
		/// JNINativeWrapper.CreateDelegate wraps n_Close so that an exception thrown in managed
		/// code is caught and passed to the runtime's handling instead of crossing the JNI boundary
		/// unhandled.
		/// </summary>
		static global::System.Delegate? GetCloseHandler ()
		{
			if (cb_close is null)
				cb_close = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Java calls this for close() on an object whose class belongs to a C# subclass. GetObject
		/// finds or creates the C# peer for native__this, using DoNotTransfer because that
		/// reference belongs to the Java caller's frame. Calling the virtual Close runs the
		/// override, and its int goes back to Java.
		/// </summary>
		static int n_Close (nint jnienv, nint native__this)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Close ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// A static getter that calls Java getVersion() on every read. The C# side caches nothing,
		/// so each read crosses into Java again.
		/// </summary>
		public static unsafe string? Version {
			[global::Android.Runtime.Register ("getVersion", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getVersion.()Ljava/lang/String;";
				// Returns a JNI local reference to the Java string, or a null reference when the
				// Java method returns null.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetString copies the characters into a C# string. With TransferLocalRef it also
				// deletes the local reference, so reading the property leaves none behind. A null
				// Java result becomes null.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}


		/// <summary>
		/// Calls Java close() on this object and returns its int unchanged. What the number means
		/// is decided on the Java side; this wrapper does not check it.
		/// </summary>
		[global::Android.Runtime.Register ("close", "()I", "GetCloseHandler")]
		public virtual unsafe int Close ()
		{
			const string __id = "close.()I";
			// For a plain Printer the call is virtual, so a Java subclass's override runs. When
			// this object is a C# subclass calling base.Close(), the call is made non-virtually on
			// Printer, so it does not come back through n_Close into the same override.
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the init() callback, filled on first request by GetInitHandler.
		/// </summary>
		static global::System.Delegate? cb_init;
		#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as GetCloseHandler. It is named in the Register attribute on Init and
		/// is reached only through that name.
		/// </summary>
		static global::System.Delegate? GetInitHandler ()
		{
			if (cb_init is null)
				cb_init = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Init);
			return cb_init;
		}

		/// <summary>
		/// Java-to-C# path for init(). It resolves the peer without taking over its reference and
		/// forwards to the virtual Init, whose result is returned to Java.
		/// </summary>
		static int n_Init (nint jnienv, nint native__this)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Init ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Calls Java init() with no arguments, so a null argument pointer is passed. The int
		/// result is returned as Java gave it.
		/// </summary>
		[global::Android.Runtime.Register ("init", "()I", "GetInitHandler")]
		public virtual unsafe int Init ()
		{
			const string __id = "init.()I";
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the open() callback, filled on first request by GetOpenHandler.
		/// </summary>
		static global::System.Delegate? cb_open;
		#pragma warning disable 0169
		/// <summary>
		/// Named by the "GetOpenHandler" string on Open's Register attribute. The null check means
		/// the wrapping delegate is normally built once.
		/// </summary>
		static global::System.Delegate? GetOpenHandler ()
		{
			if (cb_open is null)
				cb_open = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Open);
			return cb_open;
		}

		/// <summary>
		/// Carries a Java open() call on a C# subclass instance to its Open override and returns
		/// that override's int.
		/// </summary>
		static int n_Open (nint jnienv, nint native__this)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Open ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Calls Java open() with no arguments and passes its int back. The C# side keeps no record
		/// of whether the printer is open, so nothing here stops other methods being called before
		/// or after it.
		/// </summary>
		[global::Android.Runtime.Register ("open", "()I", "GetOpenHandler")]
		public virtual unsafe int Open ()
		{
			const string __id = "open.()I";
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// The _I suffix mirrors the Java parameter list, one int. It keeps this field and its
		/// handler distinct from any other overload of the same name.
		/// </summary>
		static global::System.Delegate? cb_printBlankLines_I;
		#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate with the _JniMarshal_PPI_I shape: the JNI environment, the object,
		/// one int in and an int out, matching the Java signature "(I)I".
		/// </summary>
		static global::System.Delegate? GetPrintBlankLines_IHandler ()
		{
			if (cb_printBlankLines_I is null)
				cb_printBlankLines_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_PrintBlankLines_I);
			return cb_printBlankLines_I;
		}

		/// <summary>
		/// n arrives as a plain JNI int and needs no conversion before PrintBlankLines is called.
		/// </summary>
		static int n_PrintBlankLines_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.PrintBlankLines (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to Java printBlankLines(int). C# does no range check, so zero or negative values
		/// reach Java as they are.
		/// </summary>
		[global::Android.Runtime.Register ("printBlankLines", "(I)I", "GetPrintBlankLines_IHandler")]
		public virtual unsafe int PrintBlankLines (int n)
		{
			const string __id = "printBlankLines.(I)I";
			// stackalloc keeps the one-slot argument array off the heap. It lives until this
			// method returns, which is after the Java call has finished.
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// The "Ljava_lang_String_" part of the name mirrors the Java parameter type, keeping this
		/// callback separate from other printCODABAR overloads.
		/// </summary>
		static global::System.Delegate? cb_printCODABAR_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintCODABAR_Ljava_lang_String_Handler ()
		{
			// Built on first request with the _JniMarshal_PPL_I shape, in which the L slot carries
			// the Java string as a raw reference.
			if (cb_printCODABAR_Ljava_lang_String_ is null)
				cb_printCODABAR_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintCODABAR_Ljava_lang_String_);
			return cb_printCODABAR_Ljava_lang_String_;
		}

		/// <summary>
		/// The borrowed Java string is copied into a C# string before forwarding. A null Java
		/// reference becomes null, so an override can receive null content.
		/// </summary>
		static int n_PrintCODABAR_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintCODABAR (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Copies content into a new Java string, passes it to printCODABAR(String), and deletes
		/// that reference afterwards. The int result is returned unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("printCODABAR", "(Ljava/lang/String;)I", "GetPrintCODABAR_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintCODABAR (string? content)
		{
			const string __id = "printCODABAR.(Ljava/lang/String;)I";
			// NewString makes a JNI local reference. For null content it yields a zero handle,
			// which Java receives as null.
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Runs whether the Java call returns or throws. Without it, each call would leave
				// a local reference behind, and these can build up on the calling thread.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the string-taking printCODE128 callback.
		/// </summary>
		static global::System.Delegate? cb_printCODE128_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintCODE128_Ljava_lang_String_Handler ()
		{
			if (cb_printCODE128_Ljava_lang_String_ is null)
				cb_printCODE128_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintCODE128_Ljava_lang_String_);
			return cb_printCODE128_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed Java string, where null gives null, and forwards it to the
		/// PrintCODE128 override.
		/// </summary>
		static int n_PrintCODE128_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintCODE128 (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Same steps as PrintCODABAR, aimed at printCODE128(String). The content is not validated
		/// on the C# side.
		/// </summary>
		[global::Android.Runtime.Register ("printCODE128", "(Ljava/lang/String;)I", "GetPrintCODE128_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintCODE128 (string? content)
		{
			const string __id = "printCODE128.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Frees the temporary Java string even when the Java method throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printCODE39 callback.
		/// </summary>
		static global::System.Delegate? cb_printCODE39_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintCODE39_Ljava_lang_String_Handler ()
		{
			if (cb_printCODE39_Ljava_lang_String_ is null)
				cb_printCODE39_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintCODE39_Ljava_lang_String_);
			return cb_printCODE39_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string and calls the PrintCODE39 override, returning its int to
		/// Java.
		/// </summary>
		static int n_PrintCODE39_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintCODE39 (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Wraps content in a Java string for printCODE39(String), returns the Java int, and
		/// deletes the string reference in finally.
		/// </summary>
		[global::Android.Runtime.Register ("printCODE39", "(Ljava/lang/String;)I", "GetPrintCODE39_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintCODE39 (string? content)
		{
			const string __id = "printCODE39.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printCODE93 callback.
		/// </summary>
		static global::System.Delegate? cb_printCODE93_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintCODE93_Ljava_lang_String_Handler ()
		{
			if (cb_printCODE93_Ljava_lang_String_ is null)
				cb_printCODE93_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintCODE93_Ljava_lang_String_);
			return cb_printCODE93_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed Java string and forwards it to the PrintCODE93 override.
		/// </summary>
		static int n_PrintCODE93_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintCODE93 (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Passes content to printCODE93(String) through a temporary Java string that is deleted
		/// afterwards.
		/// </summary>
		[global::Android.Runtime.Register ("printCODE93", "(Ljava/lang/String;)I", "GetPrintCODE93_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintCODE93 (string? content)
		{
			const string __id = "printCODE93.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		static global::System.Delegate? cb_printDataMatrix_Ljava_lang_String_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintDataMatrix_Ljava_lang_String_IHandler ()
		{
			// Uses the _JniMarshal_PPLI_I shape: a string reference followed by an int.
			if (cb_printDataMatrix_Ljava_lang_String_I is null)
				cb_printDataMatrix_Ljava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_PrintDataMatrix_Ljava_lang_String_I);
			return cb_printDataMatrix_Ljava_lang_String_I;
		}

		/// <summary>
		/// Only the string needs converting. ZoomIn arrives as a raw int and goes to the override
		/// as it is.
		/// </summary>
		static int n_PrintDataMatrix_Ljava_lang_String_I (nint jnienv, nint native__this, nint native_content, int ZoomIn)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintDataMatrix (content, ZoomIn);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Passes content and ZoomIn to printDataMatrix(String, int). The order in __args must
		/// match the signature, with the string first; swapping the slots would hand Java an int
		/// where it expects a reference.
		/// </summary>
		[global::Android.Runtime.Register ("printDataMatrix", "(Ljava/lang/String;I)I", "GetPrintDataMatrix_Ljava_lang_String_IHandler")]
		public virtual unsafe int PrintDataMatrix (string? content, int ZoomIn)
		{
			const string __id = "printDataMatrix.(Ljava/lang/String;I)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				// Two slots: index 0 holds the string reference and index 1 holds ZoomIn.
				var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				__args [1] = new global::Java.Interop.JniArgumentValue (ZoomIn);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Only the string reference needs deleting. ZoomIn is a plain value and holds no
				// reference.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printEAN13 callback.
		/// </summary>
		static global::System.Delegate? cb_printEAN13_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintEAN13_Ljava_lang_String_Handler ()
		{
			if (cb_printEAN13_Ljava_lang_String_ is null)
				cb_printEAN13_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintEAN13_Ljava_lang_String_);
			return cb_printEAN13_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string and forwards it to the PrintEAN13 override.
		/// </summary>
		static int n_PrintEAN13_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintEAN13 (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends content to printEAN13(String). Any length or digit rules are left to the Java
		/// side; C# only converts and passes the text.
		/// </summary>
		[global::Android.Runtime.Register ("printEAN13", "(Ljava/lang/String;)I", "GetPrintEAN13_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintEAN13 (string? content)
		{
			const string __id = "printEAN13.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printEAN8 callback.
		/// </summary>
		static global::System.Delegate? cb_printEAN8_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintEAN8_Ljava_lang_String_Handler ()
		{
			if (cb_printEAN8_Ljava_lang_String_ is null)
				cb_printEAN8_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintEAN8_Ljava_lang_String_);
			return cb_printEAN8_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string and forwards it to the PrintEAN8 override.
		/// </summary>
		static int n_PrintEAN8_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintEAN8 (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends content to printEAN8(String) through a temporary Java string that is deleted
		/// afterwards.
		/// </summary>
		[global::Android.Runtime.Register ("printEAN8", "(Ljava/lang/String;)I", "GetPrintEAN8_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintEAN8 (string? content)
		{
			const string __id = "printEAN8.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printITF callback.
		/// </summary>
		static global::System.Delegate? cb_printITF_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintITF_Ljava_lang_String_Handler ()
		{
			if (cb_printITF_Ljava_lang_String_ is null)
				cb_printITF_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintITF_Ljava_lang_String_);
			return cb_printITF_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string and forwards it to the PrintITF override.
		/// </summary>
		static int n_PrintITF_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintITF (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends content to printITF(String) and returns the Java int unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("printITF", "(Ljava/lang/String;)I", "GetPrintITF_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintITF (string? content)
		{
			const string __id = "printITF.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the string-and-int printPDF417 callback.
		/// </summary>
		static global::System.Delegate? cb_printPDF417_Ljava_lang_String_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintPDF417_Ljava_lang_String_IHandler ()
		{
			if (cb_printPDF417_Ljava_lang_String_I is null)
				cb_printPDF417_Ljava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_PrintPDF417_Ljava_lang_String_I);
			return cb_printPDF417_Ljava_lang_String_I;
		}

		/// <summary>
		/// Converts the string, keeps ZoomIn as given, and forwards both to the PrintPDF417
		/// override.
		/// </summary>
		static int n_PrintPDF417_Ljava_lang_String_I (nint jnienv, nint native__this, nint native_content, int ZoomIn)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintPDF417 (content, ZoomIn);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Same two-argument layout as PrintDataMatrix, aimed at printPDF417(String, int).
		/// </summary>
		[global::Android.Runtime.Register ("printPDF417", "(Ljava/lang/String;I)I", "GetPrintPDF417_Ljava_lang_String_IHandler")]
		public virtual unsafe int PrintPDF417 (string? content, int ZoomIn)
		{
			const string __id = "printPDF417.(Ljava/lang/String;I)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				// The string reference goes in slot 0 and ZoomIn in slot 1, in signature order.
				var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				__args [1] = new global::Java.Interop.JniArgumentValue (ZoomIn);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// The name records the Java parameter list: a Bitmap and two ints.
		/// </summary>
		static global::System.Delegate? cb_printPicture_Landroid_graphics_Bitmap_II;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintPicture_Landroid_graphics_Bitmap_IIHandler ()
		{
			// Uses the _JniMarshal_PPLII_I shape: one object reference and two ints.
			if (cb_printPicture_Landroid_graphics_Bitmap_II is null)
				cb_printPicture_Landroid_graphics_Bitmap_II = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_I) n_PrintPicture_Landroid_graphics_Bitmap_II);
			return cb_printPicture_Landroid_graphics_Bitmap_II;
		}

		/// <summary>
		/// Resolves both the printer and the Bitmap argument as C# peers without taking over either
		/// reference, then forwards Width and Height unchanged.
		/// </summary>
		static int n_PrintPicture_Landroid_graphics_Bitmap_II (nint jnienv, nint native__this, nint native_pic, int Width, int Height)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Graphics.Bitmap? pic = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_pic, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.PrintPicture (pic, Width, Height);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Passes the Bitmap's own JNI handle, with Width and Height as given. No Java string is
		/// created here, so the finally has nothing to delete and only keeps pic alive.
		/// </summary>
		[global::Android.Runtime.Register ("printPicture", "(Landroid/graphics/Bitmap;II)I", "GetPrintPicture_Landroid_graphics_Bitmap_IIHandler")]
		public virtual unsafe int PrintPicture (global::Android.Graphics.Bitmap? pic, int Width, int Height)
		{
			const string __id = "printPicture.(Landroid/graphics/Bitmap;II)I";
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				// A null pic is sent as a zero handle, which Java sees as null.
				__args [0] = new global::Java.Interop.JniArgumentValue ((pic == null) ? IntPtr.Zero : ((global::Java.Lang.Object) pic).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue (Width);
				__args [2] = new global::Java.Interop.JniArgumentValue (Height);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// Keeps pic reachable until the Java call has returned. Otherwise the collector
				// could finalize it after its handle was read and release the Java reference while
				// Java still uses it.
				global::System.GC.KeepAlive (pic);
			}
		}

		/// <summary>
		/// Delegate cache for the printPictureByAbsolutePath callback.
		/// </summary>
		static global::System.Delegate? cb_printPictureByAbsolutePath_Ljava_lang_String_II;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintPictureByAbsolutePath_Ljava_lang_String_IIHandler ()
		{
			if (cb_printPictureByAbsolutePath_Ljava_lang_String_II is null)
				cb_printPictureByAbsolutePath_Ljava_lang_String_II = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_I) n_PrintPictureByAbsolutePath_Ljava_lang_String_II);
			return cb_printPictureByAbsolutePath_Ljava_lang_String_II;
		}

		/// <summary>
		/// path is copied from the borrowed Java string, so a null reference gives a null path.
		/// Width and Height pass through unchanged.
		/// </summary>
		static int n_PrintPictureByAbsolutePath_Ljava_lang_String_II (nint jnienv, nint native__this, nint native_path, int Width, int Height)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? path = global::Android.Runtime.JNIEnv.GetString (native_path, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintPictureByAbsolutePath (path, Width, Height);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends path, Width and Height to printPictureByAbsolutePath(String, int, int). C# does
		/// not check that the path exists or that the sizes are positive.
		/// </summary>
		[global::Android.Runtime.Register ("printPictureByAbsolutePath", "(Ljava/lang/String;II)I", "GetPrintPictureByAbsolutePath_Ljava_lang_String_IIHandler")]
		public virtual unsafe int PrintPictureByAbsolutePath (string? path, int Width, int Height)
		{
			const string __id = "printPictureByAbsolutePath.(Ljava/lang/String;II)I";
			IntPtr native_path = global::Android.Runtime.JNIEnv.NewString (path);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_path);
				__args [1] = new global::Java.Interop.JniArgumentValue (Width);
				__args [2] = new global::Java.Interop.JniArgumentValue (Height);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				// The temporary path string is deleted whether the call returns or throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
			}
		}

		/// <summary>
		/// Delegate cache for the printPictureByRelativePath callback.
		/// </summary>
		static global::System.Delegate? cb_printPictureByRelativePath_Ljava_lang_String_II;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintPictureByRelativePath_Ljava_lang_String_IIHandler ()
		{
			if (cb_printPictureByRelativePath_Ljava_lang_String_II is null)
				cb_printPictureByRelativePath_Ljava_lang_String_II = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_I) n_PrintPictureByRelativePath_Ljava_lang_String_II);
			return cb_printPictureByRelativePath_Ljava_lang_String_II;
		}

		/// <summary>
		/// Converts the borrowed path and forwards it with the two sizes to the
		/// PrintPictureByRelativePath override.
		/// </summary>
		static int n_PrintPictureByRelativePath_Ljava_lang_String_II (nint jnienv, nint native__this, nint native_path, int Width, int Height)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? path = global::Android.Runtime.JNIEnv.GetString (native_path, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintPictureByRelativePath (path, Width, Height);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Same three-argument layout as the absolute-path version. The path goes to Java
		/// unchanged, and C# resolves nothing against any base directory.
		/// </summary>
		[global::Android.Runtime.Register ("printPictureByRelativePath", "(Ljava/lang/String;II)I", "GetPrintPictureByRelativePath_Ljava_lang_String_IIHandler")]
		public virtual unsafe int PrintPictureByRelativePath (string? path, int Width, int Height)
		{
			const string __id = "printPictureByRelativePath.(Ljava/lang/String;II)I";
			IntPtr native_path = global::Android.Runtime.JNIEnv.NewString (path);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_path);
				__args [1] = new global::Java.Interop.JniArgumentValue (Width);
				__args [2] = new global::Java.Interop.JniArgumentValue (Height);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
			}
		}

		/// <summary>
		/// Delegate cache for the printQR callback, which takes a string and an int.
		/// </summary>
		static global::System.Delegate? cb_printQR_Ljava_lang_String_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintQR_Ljava_lang_String_IHandler ()
		{
			if (cb_printQR_Ljava_lang_String_I is null)
				cb_printQR_Ljava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_PrintQR_Ljava_lang_String_I);
			return cb_printQR_Ljava_lang_String_I;
		}

		/// <summary>
		/// Converts the borrowed string and forwards it with ZoomIn to the PrintQR override.
		/// </summary>
		static int n_PrintQR_Ljava_lang_String_I (nint jnienv, nint native__this, nint native_content, int ZoomIn)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintQR (content, ZoomIn);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Passes content and ZoomIn to printQR(String, int) and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("printQR", "(Ljava/lang/String;I)I", "GetPrintQR_Ljava_lang_String_IHandler")]
		public virtual unsafe int PrintQR (string? content, int ZoomIn)
		{
			const string __id = "printQR.(Ljava/lang/String;I)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				// Slot 0 holds the string reference and slot 1 holds ZoomIn, matching
				// "(Ljava/lang/String;I)I".
				var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				__args [1] = new global::Java.Interop.JniArgumentValue (ZoomIn);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printString callback.
		/// </summary>
		static global::System.Delegate? cb_printString_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintString_Ljava_lang_String_Handler ()
		{
			if (cb_printString_Ljava_lang_String_ is null)
				cb_printString_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintString_Ljava_lang_String_);
			return cb_printString_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed Java text, where null gives null, and forwards it to the
		/// PrintString override.
		/// </summary>
		static int n_PrintString_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintString (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends content to printString(String). An empty C# string becomes an empty Java string,
		/// while null becomes a null reference.
		/// </summary>
		[global::Android.Runtime.Register ("printString", "(Ljava/lang/String;)I", "GetPrintString_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintString (string? content)
		{
			const string __id = "printString.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printUPCA callback.
		/// </summary>
		static global::System.Delegate? cb_printUPCA_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintUPCA_Ljava_lang_String_Handler ()
		{
			if (cb_printUPCA_Ljava_lang_String_ is null)
				cb_printUPCA_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintUPCA_Ljava_lang_String_);
			return cb_printUPCA_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string and forwards it to the PrintUPCA override.
		/// </summary>
		static int n_PrintUPCA_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintUPCA (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends content to printUPCA(String) through a temporary Java string.
		/// </summary>
		[global::Android.Runtime.Register ("printUPCA", "(Ljava/lang/String;)I", "GetPrintUPCA_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintUPCA (string? content)
		{
			const string __id = "printUPCA.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the printUPCE callback.
		/// </summary>
		static global::System.Delegate? cb_printUPCE_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetPrintUPCE_Ljava_lang_String_Handler ()
		{
			if (cb_printUPCE_Ljava_lang_String_ is null)
				cb_printUPCE_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_PrintUPCE_Ljava_lang_String_);
			return cb_printUPCE_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed string and forwards it to the PrintUPCE override.
		/// </summary>
		static int n_PrintUPCE_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_content)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? content = global::Android.Runtime.JNIEnv.GetString (native_content, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PrintUPCE (content);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends content to printUPCE(String) and deletes the temporary reference in finally.
		/// </summary>
		[global::Android.Runtime.Register ("printUPCE", "(Ljava/lang/String;)I", "GetPrintUPCE_Ljava_lang_String_Handler")]
		public virtual unsafe int PrintUPCE (string? content)
		{
			const string __id = "printUPCE.(Ljava/lang/String;)I";
			IntPtr native_content = global::Android.Runtime.JNIEnv.NewString (content);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_content);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_content);
			}
		}

		/// <summary>
		/// Delegate cache for the queState() callback, which takes no arguments.
		/// </summary>
		static global::System.Delegate? cb_queState;
		#pragma warning disable 0169
		static global::System.Delegate? GetQueStateHandler ()
		{
			if (cb_queState is null)
				cb_queState = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_QueState);
			return cb_queState;
		}

		/// <summary>
		/// Forwards a Java queState() call to the C# QueState override.
		/// </summary>
		static int n_QueState (nint jnienv, nint native__this)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.QueState ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Calls queState() with no arguments. Each call asks Java again, and no result is kept in
		/// C#.
		/// </summary>
		[global::Android.Runtime.Register ("queState", "()I", "GetQueStateHandler")]
		public virtual unsafe int QueState ()
		{
			const string __id = "queState.()I";
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setAlignment(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setAlignment_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetAlignment_IHandler ()
		{
			if (cb_setAlignment_I is null)
				cb_setAlignment_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAlignment_I);
			return cb_setAlignment_I;
		}

		/// <summary>
		/// tpy arrives as a raw int and is passed straight to the SetAlignment override.
		/// </summary>
		static int n_SetAlignment_I (nint jnienv, nint native__this, int tpy)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetAlignment (tpy);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends tpy to setAlignment(int) unchanged. Which values are accepted is decided by the
		/// Java side.
		/// </summary>
		[global::Android.Runtime.Register ("setAlignment", "(I)I", "GetSetAlignment_IHandler")]
		public virtual unsafe int SetAlignment (int tpy)
		{
			const string __id = "setAlignment.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (tpy);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// The Z suffix records the single Java boolean parameter.
		/// </summary>
		static global::System.Delegate? cb_setBold_Z;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetBold_ZHandler ()
		{
			// Uses the _JniMarshal_PPZ_I shape, so the JNI boolean arrives as a C# bool.
			if (cb_setBold_Z is null)
				cb_setBold_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_SetBold_Z);
			return cb_setBold_Z;
		}

		/// <summary>
		/// flg is already a C# bool by the time it gets here and goes to the SetBold override as it
		/// is.
		/// </summary>
		static int n_SetBold_Z (nint jnienv, nint native__this, bool flg)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetBold (flg);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends flg to setBold(boolean) and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("setBold", "(Z)I", "GetSetBold_ZHandler")]
		public virtual unsafe int SetBold (bool flg)
		{
			const string __id = "setBold.(Z)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// The bool constructor of JniArgumentValue stores the value as a JNI boolean for the
			// (Z) parameter.
			__args [0] = new global::Java.Interop.JniArgumentValue (flg);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setCharacterSpacing(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setCharacterSpacing_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetCharacterSpacing_IHandler ()
		{
			if (cb_setCharacterSpacing_I is null)
				cb_setCharacterSpacing_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetCharacterSpacing_I);
			return cb_setCharacterSpacing_I;
		}

		/// <summary>
		/// Forwards the raw int n to the SetCharacterSpacing override.
		/// </summary>
		static int n_SetCharacterSpacing_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetCharacterSpacing (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setCharacterSpacing(int) with no range check in C#.
		/// </summary>
		[global::Android.Runtime.Register ("setCharacterSpacing", "(I)I", "GetSetCharacterSpacing_IHandler")]
		public virtual unsafe int SetCharacterSpacing (int n)
		{
			const string __id = "setCharacterSpacing.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setFontHeightZoomIn(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setFontHeightZoomIn_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetFontHeightZoomIn_IHandler ()
		{
			if (cb_setFontHeightZoomIn_I is null)
				cb_setFontHeightZoomIn_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetFontHeightZoomIn_I);
			return cb_setFontHeightZoomIn_I;
		}

		/// <summary>
		/// Forwards n to the SetFontHeightZoomIn override.
		/// </summary>
		static int n_SetFontHeightZoomIn_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetFontHeightZoomIn (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setFontHeightZoomIn(int) unchanged and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("setFontHeightZoomIn", "(I)I", "GetSetFontHeightZoomIn_IHandler")]
		public virtual unsafe int SetFontHeightZoomIn (int n)
		{
			const string __id = "setFontHeightZoomIn.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setFontSize(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setFontSize_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetFontSize_IHandler ()
		{
			if (cb_setFontSize_I is null)
				cb_setFontSize_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetFontSize_I);
			return cb_setFontSize_I;
		}

		/// <summary>
		/// Forwards fontsize to the SetFontSize override.
		/// </summary>
		static int n_SetFontSize_I (nint jnienv, nint native__this, int fontsize)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetFontSize (fontsize);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends fontsize to setFontSize(int). The C# side applies no minimum or maximum.
		/// </summary>
		[global::Android.Runtime.Register ("setFontSize", "(I)I", "GetSetFontSize_IHandler")]
		public virtual unsafe int SetFontSize (int fontsize)
		{
			const string __id = "setFontSize.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (fontsize);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the string-taking setFontType callback.
		/// </summary>
		static global::System.Delegate? cb_setFontType_Ljava_lang_String_;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetFontType_Ljava_lang_String_Handler ()
		{
			if (cb_setFontType_Ljava_lang_String_ is null)
				cb_setFontType_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetFontType_Ljava_lang_String_);
			return cb_setFontType_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed tpy string, where null gives null, and forwards it to the
		/// SetFontType override.
		/// </summary>
		static int n_SetFontType_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_tpy)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? tpy = global::Android.Runtime.JNIEnv.GetString (native_tpy, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			int __ret = __this.SetFontType (tpy);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Unlike the other setters, this one takes a string. It is wrapped in a temporary Java
		/// string that is deleted in finally.
		/// </summary>
		[global::Android.Runtime.Register ("setFontType", "(Ljava/lang/String;)I", "GetSetFontType_Ljava_lang_String_Handler")]
		public virtual unsafe int SetFontType (string? tpy)
		{
			const string __id = "setFontType.(Ljava/lang/String;)I";
			IntPtr native_tpy = global::Android.Runtime.JNIEnv.NewString (tpy);
			try {
				var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_tpy);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_tpy);
			}
		}

		/// <summary>
		/// Delegate cache for the setFontwidthZoomIn(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setFontwidthZoomIn_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetFontwidthZoomIn_IHandler ()
		{
			if (cb_setFontwidthZoomIn_I is null)
				cb_setFontwidthZoomIn_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetFontwidthZoomIn_I);
			return cb_setFontwidthZoomIn_I;
		}

		/// <summary>
		/// Forwards n to the SetFontwidthZoomIn override.
		/// </summary>
		static int n_SetFontwidthZoomIn_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetFontwidthZoomIn (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// The Java name is spelled setFontwidthZoomIn with a lowercase w. The __id and the
		/// Register name must match it exactly, or the method lookup fails at run time.
		/// </summary>
		[global::Android.Runtime.Register ("setFontwidthZoomIn", "(I)I", "GetSetFontwidthZoomIn_IHandler")]
		public virtual unsafe int SetFontwidthZoomIn (int n)
		{
			const string __id = "setFontwidthZoomIn.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setInverse(boolean) callback.
		/// </summary>
		static global::System.Delegate? cb_setInverse_Z;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetInverse_ZHandler ()
		{
			if (cb_setInverse_Z is null)
				cb_setInverse_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_SetInverse_Z);
			return cb_setInverse_Z;
		}

		/// <summary>
		/// Forwards the converted bool flg to the SetInverse override.
		/// </summary>
		static int n_SetInverse_Z (nint jnienv, nint native__this, bool flg)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetInverse (flg);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends flg to setInverse(boolean) and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("setInverse", "(Z)I", "GetSetInverse_ZHandler")]
		public virtual unsafe int SetInverse (bool flg)
		{
			const string __id = "setInverse.(Z)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (flg);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setLeftMargin(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setLeftMargin_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetLeftMargin_IHandler ()
		{
			if (cb_setLeftMargin_I is null)
				cb_setLeftMargin_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLeftMargin_I);
			return cb_setLeftMargin_I;
		}

		/// <summary>
		/// Forwards n to the SetLeftMargin override.
		/// </summary>
		static int n_SetLeftMargin_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLeftMargin (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setLeftMargin(int) unchanged. C# does not check it against the right margin
		/// or any width.
		/// </summary>
		[global::Android.Runtime.Register ("setLeftMargin", "(I)I", "GetSetLeftMargin_IHandler")]
		public virtual unsafe int SetLeftMargin (int n)
		{
			const string __id = "setLeftMargin.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setLineSpacing(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setLineSpacing_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetLineSpacing_IHandler ()
		{
			if (cb_setLineSpacing_I is null)
				cb_setLineSpacing_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLineSpacing_I);
			return cb_setLineSpacing_I;
		}

		/// <summary>
		/// Forwards n to the SetLineSpacing override.
		/// </summary>
		static int n_SetLineSpacing_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLineSpacing (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setLineSpacing(int) and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("setLineSpacing", "(I)I", "GetSetLineSpacing_IHandler")]
		public virtual unsafe int SetLineSpacing (int n)
		{
			const string __id = "setLineSpacing.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setOnebarHeight(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setOnebarHeight_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetOnebarHeight_IHandler ()
		{
			if (cb_setOnebarHeight_I is null)
				cb_setOnebarHeight_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetOnebarHeight_I);
			return cb_setOnebarHeight_I;
		}

		/// <summary>
		/// Forwards n to the SetOnebarHeight override.
		/// </summary>
		static int n_SetOnebarHeight_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetOnebarHeight (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setOnebarHeight(int) unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("setOnebarHeight", "(I)I", "GetSetOnebarHeight_IHandler")]
		public virtual unsafe int SetOnebarHeight (int n)
		{
			const string __id = "setOnebarHeight.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setOnebarWidthZoomIn(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setOnebarWidthZoomIn_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetOnebarWidthZoomIn_IHandler ()
		{
			if (cb_setOnebarWidthZoomIn_I is null)
				cb_setOnebarWidthZoomIn_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetOnebarWidthZoomIn_I);
			return cb_setOnebarWidthZoomIn_I;
		}

		/// <summary>
		/// Forwards n to the SetOnebarWidthZoomIn override.
		/// </summary>
		static int n_SetOnebarWidthZoomIn_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetOnebarWidthZoomIn (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setOnebarWidthZoomIn(int) and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("setOnebarWidthZoomIn", "(I)I", "GetSetOnebarWidthZoomIn_IHandler")]
		public virtual unsafe int SetOnebarWidthZoomIn (int n)
		{
			const string __id = "setOnebarWidthZoomIn.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setPrintOrientation(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setPrintOrientation_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetPrintOrientation_IHandler ()
		{
			if (cb_setPrintOrientation_I is null)
				cb_setPrintOrientation_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetPrintOrientation_I);
			return cb_setPrintOrientation_I;
		}

		/// <summary>
		/// Forwards ori to the SetPrintOrientation override.
		/// </summary>
		static int n_SetPrintOrientation_I (nint jnienv, nint native__this, int ori)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetPrintOrientation (ori);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends ori to setPrintOrientation(int). The meaning of each value is left to the Java
		/// side.
		/// </summary>
		[global::Android.Runtime.Register ("setPrintOrientation", "(I)I", "GetSetPrintOrientation_IHandler")]
		public virtual unsafe int SetPrintOrientation (int ori)
		{
			const string __id = "setPrintOrientation.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (ori);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setRightMargin(int) callback.
		/// </summary>
		static global::System.Delegate? cb_setRightMargin_I;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetRightMargin_IHandler ()
		{
			if (cb_setRightMargin_I is null)
				cb_setRightMargin_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetRightMargin_I);
			return cb_setRightMargin_I;
		}

		/// <summary>
		/// Forwards n to the SetRightMargin override.
		/// </summary>
		static int n_SetRightMargin_I (nint jnienv, nint native__this, int n)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetRightMargin (n);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends n to setRightMargin(int) unchanged and returns the Java int.
		/// </summary>
		[global::Android.Runtime.Register ("setRightMargin", "(I)I", "GetSetRightMargin_IHandler")]
		public virtual unsafe int SetRightMargin (int n)
		{
			const string __id = "setRightMargin.(I)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (n);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the setUnderline(boolean) callback.
		/// </summary>
		static global::System.Delegate? cb_setUnderline_Z;
		#pragma warning disable 0169
		static global::System.Delegate? GetSetUnderline_ZHandler ()
		{
			if (cb_setUnderline_Z is null)
				cb_setUnderline_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_SetUnderline_Z);
			return cb_setUnderline_Z;
		}

		/// <summary>
		/// Forwards the converted bool flg to the SetUnderline override.
		/// </summary>
		static int n_SetUnderline_Z (nint jnienv, nint native__this, bool flg)
		{
			global::Android.PT.Printer.Printer __this = global::Java.Lang.Object.GetObject<global::Android.PT.Printer.Printer> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetUnderline (flg);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Sends flg to setUnderline(boolean). Like every setter here, it keeps no copy of the
		/// setting in C#, so the current state can only be known on the Java side.
		/// </summary>
		[global::Android.Runtime.Register ("setUnderline", "(Z)I", "GetSetUnderline_ZHandler")]
		public virtual unsafe int SetUnderline (bool flg)
		{
			const string __id = "setUnderline.(Z)I";
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (flg);
			int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

	}
}
