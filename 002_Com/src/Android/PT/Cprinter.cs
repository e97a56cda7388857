/*
 * Wraps the Java class android/pt/Cprinter so managed code can create instances and call its
 * int-returning instance methods, and so Java can call into managed overrides. Each managed method
 * packs its arguments into a stack buffer, turns any byte[] into a new Java array, invokes the
 * Java method by name and JNI descriptor through the shared _members table, then copies the Java
 * array back into the managed one. In the other direction, each static n_ method finds the managed
 * peer, converts Java arrays to managed copies, calls the virtual method and writes any changes
 * back. The Get…Handler methods build those n_ delegates on first request and cache them in static
 * fields.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.PT {
	/// <summary>
	/// DoNotGenerateAcw=true marks Cprinter as a wrapper over an existing Java class, so no Java
	/// callable wrapper is produced for it. The Register path is the JNI class name that every
	/// lookup through _members resolves against.
	/// </summary>
	[global::Android.Runtime.Register ("android/pt/Cprinter", DoNotGenerateAcw=true)]
	public class Cprinter : global::Java.Lang.Object {


		/// <summary>
		/// One table of JNI class and method IDs shared by all instances. Passing typeof(Cprinter)
		/// records this as the declaring type, which the invoke helpers compare against an
		/// instance's runtime type when choosing how to dispatch.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/pt/Cprinter", typeof (Cprinter));

		/// <summary>
		/// Raw JNI handle of the android/pt/Cprinter class, read from _members. The new modifier
		/// hides the base class member of the same name, so code in this type sees this class
		/// rather than java/lang/Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static table lets base Java.Lang.Object code resolve members against
		/// android/pt/Cprinter and not against its own Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the same class handle as class_ref to the runtime as the Java class this wrapper
		/// stops at.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of ThresholdClass, taken from the type recorded in _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. transfer says whether
		/// this wrapper takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected Cprinter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Binds this constructor to the Java no-argument constructor, whose JNI descriptor is ()V.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe Cprinter ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object was attached to this peer before the body ran,
			// so a second Java object must not be created.
			if (Handle != IntPtr.Zero)
				return;
			// Passing GetType() instead of typeof(Cprinter) makes a managed subclass allocate an
			// instance of its own Java class, which is what lets Java calls reach the subclass's
			// overrides.
			var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType ());

			// The new local reference becomes this object's handle. FinishCreateInstance then runs
			// the ()V constructor on that allocated object, so the handle must be set first or the
			// constructor would have no target.
			SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached connector delegate for the Java method callback. It stays null until the runtime
		/// first asks for it.
		/// </summary>
		static Delegate? cb_callback_arrayBIarrayB;
#pragma warning disable 0169
		static Delegate GetCallback_arrayBIarrayBHandler ()
		{
			if (cb_callback_arrayBIarrayB == null)
				cb_callback_arrayBIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIL_I) n_Callback_arrayBIarrayB);
			return cb_callback_arrayBIarrayB;
		}

		/// <summary>
		/// Runs when Java calls callback on an object whose peer is a managed subclass.
		/// DoNotTransfer is used throughout because the JNI references stay owned by the Java
		/// caller.
		/// </summary>
		static int n_Callback_arrayBIarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetArray produces a managed copy, so the override never writes straight into Java
			// memory.
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			byte[]? p2 = (byte[]?) JNIEnv.GetArray (native_p2, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// Calls through the virtual method, so a subclass override runs here; any bytes it
			// writes into p0 or p2 exist only in the managed copies until the copy-back below.
			int __ret = __this.Callback (p0!, p1, p2!);
			// Copy-back makes the override's changes visible to the Java caller; it is skipped
			// when no managed array was produced.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor ([BI[B)I: a byte array, an int and a byte array, returning an int.
		/// </summary>
		[Register ("callback", "([BI[B)I", "GetCallback_arrayBIarrayBHandler")]
		public virtual unsafe int Callback (byte[]? p0, int p1, byte[]? p2)
		{
			// Each managed array becomes a new Java array holding a copy of its bytes, so the Java
			// method works on the copy and not on p0 or p2 directly.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p2 = JNIEnv.NewArray (p2);
			try {
				// Arguments must sit in descriptor order; stackalloc keeps the buffer off the
				// heap, which is why the method is unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (native_p2);
				// When this object's runtime type is a managed subclass, the helper calls the Java
				// implementation non-virtually, so an override that calls base.Callback does not
				// loop back into itself through Java.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("callback.([BI[B)I", this, __args);
				return __rm;
			} finally {
				// The finally block runs even if the Java call throws. Bytes written by Java are
				// copied back so callers read results from their own p0 and p2, and each local
				// reference is deleted so repeated calls do not fill the local reference table.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p2 != null) {
					JNIEnv.CopyArray (native_p2, p2);
					JNIEnv.DeleteLocalRef (native_p2);
				}
				// Keeps both managed arrays reachable until the copy-back has finished.
				GC.KeepAlive (p0);
				GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Cached connector delegate for close, created the first time GetCloseHandler runs.
		/// </summary>
		static Delegate? cb_close;
#pragma warning disable 0169
		/// <summary>
		/// Named in Close's Register attribute and used only when a managed subclass overrides
		/// Close.
		/// </summary>
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Java-to-managed entry for close; there are no arguments to convert, so it only looks up
		/// the peer and returns the override's int unchanged.
		/// </summary>
		static int n_Close (IntPtr jnienv, IntPtr native__this)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Close ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor ()I: no arguments, returning an int.
		/// </summary>
		[Register ("close", "()I", "GetCloseHandler")]
		public virtual unsafe int Close ()
		{
			// With no arguments, null is passed in place of an argument buffer; the Java int comes
			// back unchanged.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("close.()I", this, null);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for init, filled on first request.
		/// </summary>
		static Delegate? cb_init;
#pragma warning disable 0169
		static Delegate GetInitHandler ()
		{
			if (cb_init == null)
				cb_init = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Init);
			return cb_init;
		}

		/// <summary>
		/// Forwards a Java call of init to the managed virtual Init on the peer found from
		/// native__this.
		/// </summary>
		static int n_Init (IntPtr jnienv, IntPtr native__this)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Init ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to the Java method init with descriptor ()I; the result is whatever int the Java
		/// side returns.
		/// </summary>
		[Register ("init", "()I", "GetInitHandler")]
		public virtual unsafe int Init ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("init.()I", this, null);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for open, filled on first request.
		/// </summary>
		static Delegate? cb_open;
#pragma warning disable 0169
		static Delegate GetOpenHandler ()
		{
			if (cb_open == null)
				cb_open = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Open);
			return cb_open;
		}

		/// <summary>
		/// Forwards a Java call of open to the managed virtual Open.
		/// </summary>
		static int n_Open (IntPtr jnienv, IntPtr native__this)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Open ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java open, descriptor ()I; like Init and Close it takes no arguments and passes
		/// null as the argument buffer.
		/// </summary>
		[Register ("open", "()I", "GetOpenHandler")]
		public virtual unsafe int Open ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("open.()I", this, null);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for print, filled on first request.
		/// </summary>
		static Delegate? cb_print;
#pragma warning disable 0169
		static Delegate GetPrintHandler ()
		{
			if (cb_print == null)
				cb_print = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Print);
			return cb_print;
		}

		/// <summary>
		/// Forwards a Java call of print to the managed virtual Print.
		/// </summary>
		static int n_Print (IntPtr jnienv, IntPtr native__this)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Print ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java print, descriptor ()I.
		/// </summary>
		[Register ("print", "()I", "GetPrintHandler")]
		public virtual unsafe int Print ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("print.()I", this, null);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for printBlankSpOrLine; its delegate type takes two ints after
		/// the two pointers.
		/// </summary>
		static Delegate? cb_printBlankSpOrLine_II;
#pragma warning disable 0169
		static Delegate GetPrintBlankSpOrLine_IIHandler ()
		{
			if (cb_printBlankSpOrLine_II == null)
				cb_printBlankSpOrLine_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_PrintBlankSpOrLine_II);
			return cb_printBlankSpOrLine_II;
		}

		/// <summary>
		/// Both ints arrive by value, so nothing needs converting or copying back.
		/// </summary>
		static int n_PrintBlankSpOrLine_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.PrintBlankSpOrLine (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (II)I: two ints, returning an int.
		/// </summary>
		[Register ("printBlankSpOrLine", "(II)I", "GetPrintBlankSpOrLine_IIHandler")]
		public virtual unsafe int PrintBlankSpOrLine (int p0, int p1)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("printBlankSpOrLine.(II)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for printDataMatrix, whose delegate type takes an int, a
		/// reference and an int.
		/// </summary>
		static Delegate? cb_printDataMatrix_IarrayBI;
#pragma warning disable 0169
		static Delegate GetPrintDataMatrix_IarrayBIHandler ()
		{
			if (cb_printDataMatrix_IarrayBI == null)
				cb_printDataMatrix_IarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILI_I) n_PrintDataMatrix_IarrayBI);
			return cb_printDataMatrix_IarrayBI;
		}

		/// <summary>
		/// Only the middle argument is an array, so only p1 is converted to a managed copy and
		/// written back after the override returns.
		/// </summary>
		static int n_PrintDataMatrix_IarrayBI (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, int p2)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.PrintDataMatrix (p0, p1, p2);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (I[BI)I: an int, a byte array and an int, returning an int.
		/// </summary>
		[Register ("printDataMatrix", "(I[BI)I", "GetPrintDataMatrix_IarrayBIHandler")]
		public virtual unsafe int PrintDataMatrix (int p0, byte[]? p1, int p2)
		{
			// The array handle goes in slot 1, between the two ints.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("printDataMatrix.(I[BI)I", this, __args);
				return __rm;
			} finally {
				// Bytes the Java method wrote into its array are copied back into p1 before the
				// local reference is released.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached connector delegate for printOnebar, with the same int, array, int shape as
		/// printDataMatrix.
		/// </summary>
		static Delegate? cb_printOnebar_IarrayBI;
#pragma warning disable 0169
		static Delegate GetPrintOnebar_IarrayBIHandler ()
		{
			if (cb_printOnebar_IarrayBI == null)
				cb_printOnebar_IarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILI_I) n_PrintOnebar_IarrayBI);
			return cb_printOnebar_IarrayBI;
		}

		/// <summary>
		/// Converts only the middle array argument and copies the override's changes back into the
		/// Java array.
		/// </summary>
		static int n_PrintOnebar_IarrayBI (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, int p2)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.PrintOnebar (p0, p1, p2);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (I[BI)I, the same layout as PrintDataMatrix.
		/// </summary>
		[Register ("printOnebar", "(I[BI)I", "GetPrintOnebar_IarrayBIHandler")]
		public virtual unsafe int PrintOnebar (int p0, byte[]? p1, int p2)
		{
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("printOnebar.(I[BI)I", this, __args);
				return __rm;
			} finally {
				// The copy-back and the release of the local reference are skipped when p1 is
				// null.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached connector delegate for printPDF417, whose delegate type takes three ints, a
		/// reference and an int.
		/// </summary>
		static Delegate? cb_printPDF417_IIIarrayBI;
#pragma warning disable 0169
		static Delegate GetPrintPDF417_IIIarrayBIHandler ()
		{
			if (cb_printPDF417_IIIarrayBI == null)
				cb_printPDF417_IIIarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIILI_I) n_PrintPDF417_IIIarrayBI);
			return cb_printPDF417_IIIarrayBI;
		}

		/// <summary>
		/// The array is the fourth Java argument, so native_p3 is the only value converted and
		/// copied back.
		/// </summary>
		static int n_PrintPDF417_IIIarrayBI (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, IntPtr native_p3, int p4)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p3 = (byte[]?) JNIEnv.GetArray (native_p3, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.PrintPDF417 (p0, p1, p2, p3, p4);
			if (p3 != null)
				JNIEnv.CopyArray (p3, native_p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (III[BI)I: three ints, a byte array and an int, returning an int.
		/// </summary>
		[Register ("printPDF417", "(III[BI)I", "GetPrintPDF417_IIIarrayBIHandler")]
		public virtual unsafe int PrintPDF417 (int p0, int p1, int p2, byte[]? p3, int p4)
		{
			IntPtr native_p3 = JNIEnv.NewArray (p3);
			try {
				// Five slots; the array handle sits at index 3, after the three ints and before
				// p4.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (p4);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("printPDF417.(III[BI)I", this, __args);
				return __rm;
			} finally {
				// Copies Java's bytes back into p3 and releases the local reference once the call
				// has ended, even if it threw.
				if (p3 != null) {
					JNIEnv.CopyArray (native_p3, p3);
					JNIEnv.DeleteLocalRef (native_p3);
				}
				GC.KeepAlive (p3);
			}
		}

		/// <summary>
		/// Cached connector delegate for printPic, using the int, array, int delegate shape.
		/// </summary>
		static Delegate? cb_printPic_IarrayBI;
#pragma warning disable 0169
		static Delegate GetPrintPic_IarrayBIHandler ()
		{
			if (cb_printPic_IarrayBI == null)
				cb_printPic_IarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILI_I) n_PrintPic_IarrayBI);
			return cb_printPic_IarrayBI;
		}

		/// <summary>
		/// Converts the single array argument for the override and writes its changes back to Java.
		/// </summary>
		static int n_PrintPic_IarrayBI (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, int p2)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.PrintPic (p0, p1, p2);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (I[BI)I; the array travels in slot 1.
		/// </summary>
		[Register ("printPic", "(I[BI)I", "GetPrintPic_IarrayBIHandler")]
		public virtual unsafe int PrintPic (int p0, byte[]? p1, int p2)
		{
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("printPic.(I[BI)I", this, __args);
				return __rm;
			} finally {
				// The caller's p1 receives whatever the Java method left in its copy of the array.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached connector delegate for printQR, using the int, array, int delegate shape.
		/// </summary>
		static Delegate? cb_printQR_IarrayBI;
#pragma warning disable 0169
		static Delegate GetPrintQR_IarrayBIHandler ()
		{
			if (cb_printQR_IarrayBI == null)
				cb_printQR_IarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILI_I) n_PrintQR_IarrayBI);
			return cb_printQR_IarrayBI;
		}

		/// <summary>
		/// Converts the array argument for the override and writes its changes back to Java.
		/// </summary>
		static int n_PrintQR_IarrayBI (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, int p2)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.PrintQR (p0, p1, p2);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (I[BI)I, the same layout as PrintPic and PrintOnebar.
		/// </summary>
		[Register ("printQR", "(I[BI)I", "GetPrintQR_IarrayBIHandler")]
		public virtual unsafe int PrintQR (int p0, byte[]? p1, int p2)
		{
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("printQR.(I[BI)I", this, __args);
				return __rm;
			} finally {
				// Copy-back and release happen only when p1 was not null.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Cached connector delegate for queState, whose only argument is an array reference.
		/// </summary>
		static Delegate? cb_queState_arrayB;
#pragma warning disable 0169
		static Delegate GetQueState_arrayBHandler ()
		{
			if (cb_queState_arrayB == null)
				cb_queState_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_QueState_arrayB);
			return cb_queState_arrayB;
		}

		/// <summary>
		/// Passes the managed copy of the Java array to the override and copies its contents back,
		/// so bytes the override writes reach the Java caller.
		/// </summary>
		static int n_QueState_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.QueState (p0!);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor ([B)I: one byte array, returning an int.
		/// </summary>
		[Register ("queState", "([B)I", "GetQueState_arrayBHandler")]
		public virtual unsafe int QueState (byte[]? p0)
		{
			// The Java method sees a copy of p0; the finally block copies that copy back into p0,
			// so after the call p0 holds whatever Java left in it.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("queState.([B)I", this, __args);
				return __rm;
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached connector delegate for sentWord, whose delegate type takes a reference then an
		/// int.
		/// </summary>
		static Delegate? cb_sentWord_arrayBI;
#pragma warning disable 0169
		static Delegate GetSentWord_arrayBIHandler ()
		{
			if (cb_sentWord_arrayBI == null)
				cb_sentWord_arrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_I) n_SentWord_arrayBI);
			return cb_sentWord_arrayBI;
		}

		/// <summary>
		/// Converts the array argument for the override and copies its changes back to Java; p1 is
		/// passed by value.
		/// </summary>
		static int n_SentWord_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.SentWord (p0!, p1);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor ([BI)I: a byte array then an int, returning an int.
		/// </summary>
		[Register ("sentWord", "([BI)I", "GetSentWord_arrayBIHandler")]
		public virtual unsafe int SentWord (byte[]? p0, int p1)
		{
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// Two slots with the array handle first, matching the order in the descriptor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("sentWord.([BI)I", this, __args);
				return __rm;
			} finally {
				// Returns Java's view of the array to p0 and releases the local reference, even if
				// the Java call threw.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached connector delegate for setAlignType. This and the single-int setters below share
		/// one pattern: a one-int delegate type, a lookup of the peer, and a call to the virtual
		/// method.
		/// </summary>
		static Delegate? cb_setAlignType_I;
#pragma warning disable 0169
		static Delegate GetSetAlignType_IHandler ()
		{
			if (cb_setAlignType_I == null)
				cb_setAlignType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAlignType_I);
			return cb_setAlignType_I;
		}

		/// <summary>
		/// Forwards the int unchanged to the managed SetAlignType.
		/// </summary>
		static int n_SetAlignType_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetAlignType (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (I)I: one int, returning an int.
		/// </summary>
		[Register ("setAlignType", "(I)I", "GetSetAlignType_IHandler")]
		public virtual unsafe int SetAlignType (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setAlignType.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setBold.
		/// </summary>
		static Delegate? cb_setBold_I;
#pragma warning disable 0169
		static Delegate GetSetBold_IHandler ()
		{
			if (cb_setBold_I == null)
				cb_setBold_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetBold_I);
			return cb_setBold_I;
		}

		static int n_SetBold_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetBold (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setBold with descriptor (I)I; p0 is passed through as given.
		/// </summary>
		[Register ("setBold", "(I)I", "GetSetBold_IHandler")]
		public virtual unsafe int SetBold (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setBold.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setCharSpace.
		/// </summary>
		static Delegate? cb_setCharSpace_I;
#pragma warning disable 0169
		static Delegate GetSetCharSpace_IHandler ()
		{
			if (cb_setCharSpace_I == null)
				cb_setCharSpace_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetCharSpace_I);
			return cb_setCharSpace_I;
		}

		static int n_SetCharSpace_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetCharSpace (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setCharSpace with descriptor (I)I.
		/// </summary>
		[Register ("setCharSpace", "(I)I", "GetSetCharSpace_IHandler")]
		public virtual unsafe int SetCharSpace (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setCharSpace.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setChinSpace, one of the few setters with two int
		/// arguments.
		/// </summary>
		static Delegate? cb_setChinSpace_II;
#pragma warning disable 0169
		static Delegate GetSetChinSpace_IIHandler ()
		{
			if (cb_setChinSpace_II == null)
				cb_setChinSpace_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_SetChinSpace_II);
			return cb_setChinSpace_II;
		}

		static int n_SetChinSpace_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetChinSpace (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor (II)I; the buffer holds p0 then p1.
		/// </summary>
		[Register ("setChinSpace", "(II)I", "GetSetChinSpace_IIHandler")]
		public virtual unsafe int SetChinSpace (int p0, int p1)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setChinSpace.(II)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setFontSize.
		/// </summary>
		static Delegate? cb_setFontSize_I;
#pragma warning disable 0169
		static Delegate GetSetFontSize_IHandler ()
		{
			if (cb_setFontSize_I == null)
				cb_setFontSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetFontSize_I);
			return cb_setFontSize_I;
		}

		static int n_SetFontSize_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetFontSize (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setFontSize with descriptor (I)I.
		/// </summary>
		[Register ("setFontSize", "(I)I", "GetSetFontSize_IHandler")]
		public virtual unsafe int SetFontSize (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setFontSize.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setFontStyle.
		/// </summary>
		static Delegate? cb_setFontStyle_I;
#pragma warning disable 0169
		static Delegate GetSetFontStyle_IHandler ()
		{
			if (cb_setFontStyle_I == null)
				cb_setFontStyle_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetFontStyle_I);
			return cb_setFontStyle_I;
		}

		static int n_SetFontStyle_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetFontStyle (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setFontStyle with descriptor (I)I.
		/// </summary>
		[Register ("setFontStyle", "(I)I", "GetSetFontStyle_IHandler")]
		public virtual unsafe int SetFontStyle (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setFontStyle.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setInverse.
		/// </summary>
		static Delegate? cb_setInverse_I;
#pragma warning disable 0169
		static Delegate GetSetInverse_IHandler ()
		{
			if (cb_setInverse_I == null)
				cb_setInverse_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetInverse_I);
			return cb_setInverse_I;
		}

		static int n_SetInverse_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetInverse (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setInverse with descriptor (I)I.
		/// </summary>
		[Register ("setInverse", "(I)I", "GetSetInverse_IHandler")]
		public virtual unsafe int SetInverse (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setInverse.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setLangage; the name is kept as spelled because it must
		/// match the Java method.
		/// </summary>
		static Delegate? cb_setLangage_I;
#pragma warning disable 0169
		static Delegate GetSetLangage_IHandler ()
		{
			if (cb_setLangage_I == null)
				cb_setLangage_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLangage_I);
			return cb_setLangage_I;
		}

		static int n_SetLangage_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLangage (p0);
		}
#pragma warning restore 0169

		[Register ("setLangage", "(I)I", "GetSetLangage_IHandler")]
		public virtual unsafe int SetLangage (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setLangage.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setLeftMargin.
		/// </summary>
		static Delegate? cb_setLeftMargin_I;
#pragma warning disable 0169
		static Delegate GetSetLeftMargin_IHandler ()
		{
			if (cb_setLeftMargin_I == null)
				cb_setLeftMargin_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLeftMargin_I);
			return cb_setLeftMargin_I;
		}

		static int n_SetLeftMargin_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLeftMargin (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setLeftMargin with descriptor (I)I.
		/// </summary>
		[Register ("setLeftMargin", "(I)I", "GetSetLeftMargin_IHandler")]
		public virtual unsafe int SetLeftMargin (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setLeftMargin.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setLineSpace.
		/// </summary>
		static Delegate? cb_setLineSpace_I;
#pragma warning disable 0169
		static Delegate GetSetLineSpace_IHandler ()
		{
			if (cb_setLineSpace_I == null)
				cb_setLineSpace_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLineSpace_I);
			return cb_setLineSpace_I;
		}

		static int n_SetLineSpace_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLineSpace (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setLineSpace with descriptor (I)I.
		/// </summary>
		[Register ("setLineSpace", "(I)I", "GetSetLineSpace_IHandler")]
		public virtual unsafe int SetLineSpace (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setLineSpace.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setOnebarHigh.
		/// </summary>
		static Delegate? cb_setOnebarHigh_I;
#pragma warning disable 0169
		static Delegate GetSetOnebarHigh_IHandler ()
		{
			if (cb_setOnebarHigh_I == null)
				cb_setOnebarHigh_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetOnebarHigh_I);
			return cb_setOnebarHigh_I;
		}

		static int n_SetOnebarHigh_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetOnebarHigh (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setOnebarHigh with descriptor (I)I.
		/// </summary>
		[Register ("setOnebarHigh", "(I)I", "GetSetOnebarHigh_IHandler")]
		public virtual unsafe int SetOnebarHigh (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setOnebarHigh.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setOnebarLeftSp.
		/// </summary>
		static Delegate? cb_setOnebarLeftSp_I;
#pragma warning disable 0169
		static Delegate GetSetOnebarLeftSp_IHandler ()
		{
			if (cb_setOnebarLeftSp_I == null)
				cb_setOnebarLeftSp_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetOnebarLeftSp_I);
			return cb_setOnebarLeftSp_I;
		}

		static int n_SetOnebarLeftSp_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetOnebarLeftSp (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setOnebarLeftSp with descriptor (I)I.
		/// </summary>
		[Register ("setOnebarLeftSp", "(I)I", "GetSetOnebarLeftSp_IHandler")]
		public virtual unsafe int SetOnebarLeftSp (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setOnebarLeftSp.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setOnebarWide.
		/// </summary>
		static Delegate? cb_setOnebarWide_I;
#pragma warning disable 0169
		static Delegate GetSetOnebarWide_IHandler ()
		{
			if (cb_setOnebarWide_I == null)
				cb_setOnebarWide_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetOnebarWide_I);
			return cb_setOnebarWide_I;
		}

		static int n_SetOnebarWide_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetOnebarWide (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setOnebarWide with descriptor (I)I.
		/// </summary>
		[Register ("setOnebarWide", "(I)I", "GetSetOnebarWide_IHandler")]
		public virtual unsafe int SetOnebarWide (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setOnebarWide.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setPicLeftSpace.
		/// </summary>
		static Delegate? cb_setPicLeftSpace_I;
#pragma warning disable 0169
		static Delegate GetSetPicLeftSpace_IHandler ()
		{
			if (cb_setPicLeftSpace_I == null)
				cb_setPicLeftSpace_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetPicLeftSpace_I);
			return cb_setPicLeftSpace_I;
		}

		static int n_SetPicLeftSpace_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetPicLeftSpace (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setPicLeftSpace with descriptor (I)I.
		/// </summary>
		[Register ("setPicLeftSpace", "(I)I", "GetSetPicLeftSpace_IHandler")]
		public virtual unsafe int SetPicLeftSpace (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setPicLeftSpace.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setPrintOrientation.
		/// </summary>
		static Delegate? cb_setPrintOrientation_I;
#pragma warning disable 0169
		static Delegate GetSetPrintOrientation_IHandler ()
		{
			if (cb_setPrintOrientation_I == null)
				cb_setPrintOrientation_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetPrintOrientation_I);
			return cb_setPrintOrientation_I;
		}

		static int n_SetPrintOrientation_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetPrintOrientation (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setPrintOrientation with descriptor (I)I.
		/// </summary>
		[Register ("setPrintOrientation", "(I)I", "GetSetPrintOrientation_IHandler")]
		public virtual unsafe int SetPrintOrientation (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setPrintOrientation.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setQRCenter, which takes no arguments and so uses the
		/// two-pointer delegate type.
		/// </summary>
		static Delegate? cb_setQRCenter;
#pragma warning disable 0169
		static Delegate GetSetQRCenterHandler ()
		{
			if (cb_setQRCenter == null)
				cb_setQRCenter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_SetQRCenter);
			return cb_setQRCenter;
		}

		static int n_SetQRCenter (IntPtr jnienv, IntPtr native__this)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetQRCenter ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Descriptor ()I; null stands in for the argument buffer because there is nothing to pass.
		/// </summary>
		[Register ("setQRCenter", "()I", "GetSetQRCenterHandler")]
		public virtual unsafe int SetQRCenter ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setQRCenter.()I", this, null);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setRightMargin.
		/// </summary>
		static Delegate? cb_setRightMargin_I;
#pragma warning disable 0169
		static Delegate GetSetRightMargin_IHandler ()
		{
			if (cb_setRightMargin_I == null)
				cb_setRightMargin_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetRightMargin_I);
			return cb_setRightMargin_I;
		}

		static int n_SetRightMargin_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetRightMargin (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setRightMargin with descriptor (I)I.
		/// </summary>
		[Register ("setRightMargin", "(I)I", "GetSetRightMargin_IHandler")]
		public virtual unsafe int SetRightMargin (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setRightMargin.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setWordHigh.
		/// </summary>
		static Delegate? cb_setWordHigh_I;
#pragma warning disable 0169
		static Delegate GetSetWordHigh_IHandler ()
		{
			if (cb_setWordHigh_I == null)
				cb_setWordHigh_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetWordHigh_I);
			return cb_setWordHigh_I;
		}

		static int n_SetWordHigh_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetWordHigh (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setWordHigh with descriptor (I)I.
		/// </summary>
		[Register ("setWordHigh", "(I)I", "GetSetWordHigh_IHandler")]
		public virtual unsafe int SetWordHigh (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setWordHigh.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setWordLine.
		/// </summary>
		static Delegate? cb_setWordLine_I;
#pragma warning disable 0169
		static Delegate GetSetWordLine_IHandler ()
		{
			if (cb_setWordLine_I == null)
				cb_setWordLine_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetWordLine_I);
			return cb_setWordLine_I;
		}

		static int n_SetWordLine_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetWordLine (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setWordLine with descriptor (I)I.
		/// </summary>
		[Register ("setWordLine", "(I)I", "GetSetWordLine_IHandler")]
		public virtual unsafe int SetWordLine (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setWordLine.(I)I", this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached connector delegate for setWordWide, the last of the single-int setters.
		/// </summary>
		static Delegate? cb_setWordWide_I;
#pragma warning disable 0169
		static Delegate GetSetWordWide_IHandler ()
		{
			if (cb_setWordWide_I == null)
				cb_setWordWide_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetWordWide_I);
			return cb_setWordWide_I;
		}

		static int n_SetWordWide_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Cprinter __this = global::Java.Lang.Object.GetObject<Cprinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetWordWide (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds to Java setWordWide with descriptor (I)I; the Java int result is returned without
		/// change.
		/// </summary>
		[Register ("setWordWide", "(I)I", "GetSetWordWide_IHandler")]
		public virtual unsafe int SetWordWide (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("setWordWide.(I)I", this, __args);
			return __rm;
		}

	}
}
