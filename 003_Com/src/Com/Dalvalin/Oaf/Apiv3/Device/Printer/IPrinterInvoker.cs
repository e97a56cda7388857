/*
 * Wraps a Java object that implements the printer interface, so managed code can call its Java
 * methods, and provides static callbacks so Java can call into a managed implementation of
 * IPrinter. Outgoing calls look up the Java method once per instance, pack arguments into a
 * stack-allocated JValue array, call through JNI and return Java's int or nothing unchanged.
 * Incoming calls arrive at the n_ methods, which are reached through the Get…Handler names in each
 * Register attribute. These methods rebuild managed objects from the raw handles and forward to
 * IPrinter. The constructor's global class reference is shared by every method-ID lookup and is
 * released in Dispose. The wrapper imposes no order on printer calls; any sequencing is left to
 * the Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']"
	[Register ("com/dalvalin/oaf/apiv3/device/printer/Printer", DoNotGenerateAcw=true)]
	internal class IPrinterInvoker : global::Java.Lang.Object, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter {
		/// <summary>
		/// Binding metadata for the Java interface type; both java_class_ref and the JniPeerMembers
		/// override read from this single static instance, so every wrapper instance shares it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/Printer", typeof (IPrinterInvoker));

		/// <summary>
		/// Handle of the interface class itself, not the wrapped object's class; Validate uses it
		/// to test that a handle implements the interface before any wrapper is built.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared interface metadata to the Java.Lang.Object base so it resolves members
		/// against the interface type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete runtime class captured in the constructor rather than the interface
		/// class; it is IntPtr.Zero once Dispose has run.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Pairs with ThresholdClass by reporting the managed peer type recorded in _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object. Every lazy method-ID
		/// lookup below resolves against it, so it must stay valid for as long as any outgoing call
		/// can be made; Dispose deletes it and sets it to zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base GetObject so callers get the result typed as IPrinter; transfer states
		/// whether the caller's reference on handle passes to the returned wrapper.
		/// </summary>
		public static new Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so an unsuitable handle is rejected
		/// before Java.Lang.Object takes hold of it or this wrapper's constructor body runs.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// Any Java class that implements the interface passes, whatever its own name. The
			// error message names both the actual runtime class and the expected interface.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.dalvalin.oaf.apiv3.device.printer.Printer"));
			return handle;
		}

		/// <summary>
		/// Releases the global class reference before the base class releases the object handle
		/// itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The zero check makes a second Dispose harmless: after the first call class_ref is
			// zero and no global reference is deleted twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// Called last so the base cleanup still runs after this class has released its own
			// reference.
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first and throws InvalidCastException if the object does not implement the
		/// interface. The body then stores the object's concrete class for later method lookups.
		/// </summary>
		public IPrinterInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which JNI only keeps valid inside the
			// current native frame and thread.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// Promoting the local reference to a global one lets class_ref be used on later calls
			// and on other threads until Dispose deletes it.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global copy exists; deleting it now
			// keeps the local reference table from filling up.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static cache for the callback delegate; holding it in a static field keeps the delegate
		/// reachable for the life of the process while native code may still call it.
		/// </summary>
		static Delegate? cb_getStatus;
#pragma warning disable 0169
		/// <summary>
		/// Named by the third argument of the Register attribute on Status, so renaming it breaks
		/// that link. It creates the wrapped delegate on first use and returns the cached one
		/// afterward.
		/// </summary>
		static Delegate GetGetStatusHandler ()
		{
			if (cb_getStatus == null)
				cb_getStatus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStatus);
			return cb_getStatus;
		}

		/// <summary>
		/// Entry point for Java calling getStatus on an object backed by a managed IPrinter. jnienv
		/// and native__this come from the Java caller.
		/// </summary>
		static int n_GetStatus (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the calling Java frame; the managed
			// lookup must not take ownership of or free that reference.
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Status;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the getStatus method ID; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getStatus;
		/// <summary>
		/// Reads the status from Java on every access; the value itself is never cached, only the
		/// method ID.
		/// </summary>
		public int Status {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='getStatus' and count(parameter)=0]"
			[Register ("getStatus", "()I", "GetGetStatusHandler")]
			get {
				if (id_getStatus == IntPtr.Zero)
					id_getStatus = JNIEnv.GetMethodID (class_ref, "getStatus", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getStatus);
			}
		}

		/// <summary>
		/// Holds the delegate for Java-to-managed appendImage calls, built once and kept alive by
		/// this static field.
		/// </summary>
		static Delegate? cb_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_;
#pragma warning disable 0169
		/// <summary>
		/// The cast to the delegate type must match n_AppendImage…'s parameter list exactly: two
		/// pointers for the environment and this, then two object handles, returning int.
		/// </summary>
		static Delegate GetAppendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Handler ()
		{
			if (cb_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ == null)
				cb_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_AppendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_);
			return cb_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_;
		}

		/// <summary>
		/// Converts the two Java object handles into managed wrappers and forwards them, returning
		/// the managed result as the Java int.
		/// </summary>
		static int n_AppendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Both arguments use DoNotTransfer because the Java caller still owns those references
			// once this callback returns.
			global::Android.Graphics.Bitmap? p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p1 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (native_p1, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendImage (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID for appendImage(Bitmap, AlignEnum); zero until the first call.
		/// </summary>
		IntPtr id_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendImage' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum']]"
		[Register ("appendImage", "(Landroid/graphics/Bitmap;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;)I", "GetAppendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Handler")]
		public unsafe int AppendImage (global::Android.Graphics.Bitmap? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p1)
		{
			// The descriptor string must match the Java method exactly, or the lookup will find no
			// method. It is the same text as in the Register attribute above.
			if (id_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ == IntPtr.Zero)
				id_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ = JNIEnv.GetMethodID (class_ref, "appendImage", "(Landroid/graphics/Bitmap;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;)I");
			// Two slots in argument order; stackalloc memory lasts only until this method returns,
			// which is long enough because the JNI call is synchronous.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// JValue built from the Bitmap and AlignEnum wrappers carries their Java handles, and
			// the int Java returns is passed back without any interpretation.
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_, __args);
			return __ret;
		}

		/// <summary>
		/// First of eight appendPrnStr overloads. Each has its own JNI descriptor, callback
		/// delegate, n_ method and cached method ID, so changing one does not affect the others.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Handler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ == null)
				cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_I) n_AppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_);
			return cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_;
		}

		/// <summary>
		/// Callback for the String, FontEntity, AlignEnum form: the Java string is copied into a
		/// managed string and the two objects are wrapped, all without taking ownership.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// JNIEnv.GetString produces a managed string from the Java string, so later changes on
			// the Java side do not reach p0.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p1 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (native_p2, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the three-argument String, FontEntity, AlignEnum overload only; the other
		/// overloads cache their own IDs because the descriptors differ.
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;)I", "GetAppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Handler")]
		public unsafe int AppendPrnStr (string? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2)
		{
			if (id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;)I");
			// A managed string has no Java handle, so a new Java string is created here as a local
			// reference that this method owns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// Three slots, filled in the exact order the descriptor lists String, FontEntity,
			// AlignEnum.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_, __args);
			// Deleting the string's local reference after the call returns matters when many
			// strings are appended in one native frame, because each unreleased reference stays in
			// JNI's local table.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the overload that adds a LineOptionEntity after the String,
		/// FontEntity, AlignEnum arguments.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == null)
				cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_I) n_AppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_);
			return cb_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		}

		/// <summary>
		/// Same conversion as the three-argument callback, plus wrapping the fourth handle as a
		/// LineOptionEntity before forwarding all four.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p1 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity> (native_p3, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID for appendPrnStr(String, FontEntity, AlignEnum,
		/// LineOptionEntity).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler")]
		public unsafe int AppendPrnStr (string? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3)
		{
			if (id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I");
			// Only the string needs a temporary Java object; the three wrapper arguments already
			// carry Java handles.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_, __args);
			// Frees the one local string reference this overload created once Java has returned
			// its int result.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the String, int, AlignEnum, boolean overload, whose delegate type has
		/// int and bool slots rather than all handles.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ZHandler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z == null)
				cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLILZ_I) n_AppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z);
			return cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z;
		}

		/// <summary>
		/// p1 and p3 arrive as plain int and bool values, so only the string and the AlignEnum
		/// handle need converting.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, bool p3)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (native_p2, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for appendPrnStr(String, int, AlignEnum, boolean).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum'] and parameter[4][@type='boolean']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Z)I", "GetAppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ZHandler")]
		public unsafe int AppendPrnStr (string? p0, int p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2, bool p3)
		{
			if (id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Z)I");
			// Creates the single Java string this overload needs; the other three arguments are
			// either primitives or already Java objects.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			// Primitives go straight into JValue: p1 as a Java int and p3 below as a Java boolean,
			// with no reference to release afterward.
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Z, __args);
			// Only native_p0 is deleted, since it is the only reference this method created.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the String, int, AlignEnum, LineOptionEntity overload.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == null)
				cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLILL_I) n_AppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_);
			return cb_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		}

		/// <summary>
		/// Wraps both the AlignEnum and the LineOptionEntity handles; the int argument needs no
		/// conversion.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity> (native_p3, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for appendPrnStr(String, int, AlignEnum, LineOptionEntity).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler")]
		public unsafe int AppendPrnStr (string? p0, int p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3)
		{
			if (id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I");
			// As in the other string overloads, the Java string exists only for the duration of
			// this call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the first of four overloads that take two strings.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Handler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_ == null)
				cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_I) n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_);
			return cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_;
		}

		/// <summary>
		/// Both Java strings are copied into separate managed strings before the FontEntity is
		/// wrapped.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// p1 is converted independently of p0; a null second string does not affect the first.
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p2 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (native_p2, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for appendPrnStr(String, String, FontEntity).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Handler")]
		public unsafe int AppendPrnStr (string? p0, string? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p2)
		{
			if (id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;)I");
			// Two local string references are created here, and both must be released after the
			// call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			// The two string handles occupy slots 0 and 1 in the same order as the Java
			// parameters, so swapping p0 and p1 would swap them in the Java call.
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_, __args);
			// Each of the two local references is deleted separately, since JNI tracks them as
			// independent entries.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the String, String, FontEntity, LineOptionEntity overload.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == null)
				cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_I) n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_);
			return cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		}

		/// <summary>
		/// Converts two strings and two object handles before forwarding to the four-argument
		/// managed overload.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p2 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity> (native_p3, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for appendPrnStr(String, String, FontEntity, LineOptionEntity).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler")]
		public unsafe int AppendPrnStr (string? p0, string? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3)
		{
			if (id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I");
			// The same two-string pattern applies: each managed string becomes a Java string that
			// this method owns until the end of the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_, __args);
			// Both string references are released; the FontEntity and LineOptionEntity handles
			// belong to their wrappers and are left alone.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the String, String, int, boolean overload.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_IZHandler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ == null)
				cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIZ_I) n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ);
			return cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ;
		}

		/// <summary>
		/// Only the two strings need conversion; p2 and p3 are already plain values.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, bool p3)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for appendPrnStr(String, String, int, boolean).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='boolean']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;IZ)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_IZHandler")]
		public unsafe int AppendPrnStr (string? p0, string? p1, int p2, bool p3)
		{
			// Example: AppendPrnStr("Total", "9.99", 24, true) resolves the ID on first use,
			// creates two Java strings, fills the slots as [string, string, 24, true], calls Java,
			// deletes both strings and returns Java's int.
			if (id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;IZ)I");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_IZ, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for the String, String, int, LineOptionEntity overload, the last
		/// appendPrnStr form.
		/// </summary>
		static Delegate? cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
#pragma warning disable 0169
		static Delegate GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler ()
		{
			if (cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == null)
				cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIL_I) n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_);
			return cb_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		}

		/// <summary>
		/// Converts both strings and the LineOptionEntity handle; p2 passes through as an int.
		/// </summary>
		static int n_AppendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2, IntPtr native_p3)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity> (native_p3, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.AppendPrnStr (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for appendPrnStr(String, String, int, LineOptionEntity).
		/// </summary>
		IntPtr id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler")]
		public unsafe int AppendPrnStr (string? p0, string? p1, int p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3)
		{
			if (id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ == IntPtr.Zero)
				id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_ = JNIEnv.GetMethodID (class_ref, "appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I");
			// Two temporary Java strings, released again right after the call below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_appendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_, __args);
			// Cleanup mirrors creation: one delete for each NewString above.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for cutPaper, which has no arguments and no result.
		/// </summary>
		static Delegate? cb_cutPaper;
#pragma warning disable 0169
		static Delegate GetCutPaperHandler ()
		{
			if (cb_cutPaper == null)
				cb_cutPaper = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CutPaper);
			return cb_cutPaper;
		}

		/// <summary>
		/// Forwards a Java call with no arguments to the managed CutPaper; nothing is returned to
		/// Java.
		/// </summary>
		static void n_CutPaper (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CutPaper ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for cutPaper, resolved against class_ref on first use.
		/// </summary>
		IntPtr id_cutPaper;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='cutPaper' and count(parameter)=0]"
		[Register ("cutPaper", "()V", "GetCutPaperHandler")]
		public void CutPaper ()
		{
			if (id_cutPaper == IntPtr.Zero)
				id_cutPaper = JNIEnv.GetMethodID (class_ref, "cutPaper", "()V");
			// CallVoidMethod is used because the descriptor ()V declares no return value, so there
			// is nothing to report back.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_cutPaper);
		}

		/// <summary>
		/// Delegate cache for feedPaper(int).
		/// </summary>
		static Delegate? cb_feedPaper_I;
#pragma warning disable 0169
		static Delegate GetFeedPaper_IHandler ()
		{
			if (cb_feedPaper_I == null)
				cb_feedPaper_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_FeedPaper_I);
			return cb_feedPaper_I;
		}

		/// <summary>
		/// The int p0 arrives as a plain value and is forwarded unchanged.
		/// </summary>
		static void n_FeedPaper_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.FeedPaper (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for feedPaper(int).
		/// </summary>
		IntPtr id_feedPaper_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='feedPaper' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("feedPaper", "(I)V", "GetFeedPaper_IHandler")]
		public unsafe void FeedPaper (int p0)
		{
			if (id_feedPaper_I == IntPtr.Zero)
				id_feedPaper_I = JNIEnv.GetMethodID (class_ref, "feedPaper", "(I)V");
			// One slot; for FeedPaper(3) the slot holds the Java int 3 and Java receives that
			// value. The wrapper does not check its range.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_feedPaper_I, __args);
		}

		/// <summary>
		/// Delegate cache for initPrinter, which returns an int to Java.
		/// </summary>
		static Delegate? cb_initPrinter;
#pragma warning disable 0169
		static Delegate GetInitPrinterHandler ()
		{
			if (cb_initPrinter == null)
				cb_initPrinter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_InitPrinter);
			return cb_initPrinter;
		}

		/// <summary>
		/// Returns the managed InitPrinter result directly as the Java int.
		/// </summary>
		static int n_InitPrinter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.InitPrinter ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for initPrinter.
		/// </summary>
		IntPtr id_initPrinter;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='initPrinter' and count(parameter)=0]"
		[Register ("initPrinter", "()I", "GetInitPrinterHandler")]
		public int InitPrinter ()
		{
			if (id_initPrinter == IntPtr.Zero)
				id_initPrinter = JNIEnv.GetMethodID (class_ref, "initPrinter", "()I");
			// Like Status, this takes no arguments and passes Java's int straight through, so no
			// argument array is needed.
			return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_initPrinter);
		}

		/// <summary>
		/// Delegate cache for setGray, whose only argument is a GrayLevelEnum object.
		/// </summary>
		static Delegate? cb_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_;
#pragma warning disable 0169
		static Delegate GetSetGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_Handler ()
		{
			if (cb_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_ == null)
				cb_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_);
			return cb_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_;
		}

		/// <summary>
		/// The single handle is wrapped as a GrayLevelEnum without taking ownership before being
		/// forwarded.
		/// </summary>
		static void n_SetGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum? p0 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetGray (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setGray(GrayLevelEnum).
		/// </summary>
		IntPtr id_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='setGray' and count(parameter)=1 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.GrayLevelEnum']]"
		[Register ("setGray", "(Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;)V", "GetSetGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_Handler")]
		public unsafe void SetGray (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum? p0)
		{
			if (id_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_ == IntPtr.Zero)
				id_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_ = JNIEnv.GetMethodID (class_ref, "setGray", "(Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;)V");
			// The GrayLevelEnum wrapper's Java handle fills the only slot; no temporary reference
			// is created, so there is nothing to delete.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_, __args);
		}

		/// <summary>
		/// Delegate cache for setLetterSpacing(int).
		/// </summary>
		static Delegate? cb_setLetterSpacing_I;
#pragma warning disable 0169
		static Delegate GetSetLetterSpacing_IHandler ()
		{
			if (cb_setLetterSpacing_I == null)
				cb_setLetterSpacing_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetLetterSpacing_I);
			return cb_setLetterSpacing_I;
		}

		/// <summary>
		/// Forwards the spacing value unchanged to the managed implementation.
		/// </summary>
		static void n_SetLetterSpacing_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetLetterSpacing (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setLetterSpacing(int).
		/// </summary>
		IntPtr id_setLetterSpacing_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='setLetterSpacing' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLetterSpacing", "(I)V", "GetSetLetterSpacing_IHandler")]
		public unsafe void SetLetterSpacing (int p0)
		{
			// After the lookup, the value is placed in a single JValue slot and passed to a void
			// Java call, with no range check here.
			if (id_setLetterSpacing_I == IntPtr.Zero)
				id_setLetterSpacing_I = JNIEnv.GetMethodID (class_ref, "setLetterSpacing", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setLetterSpacing_I, __args);
		}

		/// <summary>
		/// Delegate cache for setTypeface, which takes an Android Typeface.
		/// </summary>
		static Delegate? cb_setTypeface_Landroid_graphics_Typeface_;
#pragma warning disable 0169
		static Delegate GetSetTypeface_Landroid_graphics_Typeface_Handler ()
		{
			if (cb_setTypeface_Landroid_graphics_Typeface_ == null)
				cb_setTypeface_Landroid_graphics_Typeface_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTypeface_Landroid_graphics_Typeface_);
			return cb_setTypeface_Landroid_graphics_Typeface_;
		}

		/// <summary>
		/// The Typeface handle is wrapped as Android.Graphics.Typeface with DoNotTransfer and
		/// handed to the managed SetTypeface.
		/// </summary>
		static void n_SetTypeface_Landroid_graphics_Typeface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Graphics.Typeface? p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTypeface (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTypeface(Typeface).
		/// </summary>
		IntPtr id_setTypeface_Landroid_graphics_Typeface_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='setTypeface' and count(parameter)=1 and parameter[1][@type='android.graphics.Typeface']]"
		[Register ("setTypeface", "(Landroid/graphics/Typeface;)V", "GetSetTypeface_Landroid_graphics_Typeface_Handler")]
		public unsafe void SetTypeface (global::Android.Graphics.Typeface? p0)
		{
			if (id_setTypeface_Landroid_graphics_Typeface_ == IntPtr.Zero)
				id_setTypeface_Landroid_graphics_Typeface_ = JNIEnv.GetMethodID (class_ref, "setTypeface", "(Landroid/graphics/Typeface;)V");
			// The Typeface wrapper supplies its own Java handle, so the call needs no cleanup.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setTypeface_Landroid_graphics_Typeface_, __args);
		}

		/// <summary>
		/// Delegate cache for startPrint, which combines a boolean with a listener object.
		/// </summary>
		static Delegate? cb_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_;
#pragma warning disable 0169
		static Delegate GetStartPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_Handler ()
		{
			if (cb_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_ == null)
				cb_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZL_I) n_StartPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_);
			return cb_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_;
		}

		/// <summary>
		/// p0 arrives as a bool; only the listener handle needs wrapping, as IOnPrintListener.
		/// </summary>
		static int n_StartPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener? p1 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener> (native_p1, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.StartPrint (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for startPrint(boolean, OnPrintListener).
		/// </summary>
		IntPtr id_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='startPrint' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.OnPrintListener']]"
		[Register ("startPrint", "(ZLcom/dalvalin/oaf/apiv3/device/printer/OnPrintListener;)I", "GetStartPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_Handler")]
		public unsafe int StartPrint (bool p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener? p1)
		{
			if (id_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_ == IntPtr.Zero)
				id_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_ = JNIEnv.GetMethodID (class_ref, "startPrint", "(ZLcom/dalvalin/oaf/apiv3/device/printer/OnPrintListener;)I");
			// Slot 0 holds the boolean and slot 1 the listener's Java handle, matching the Z then
			// L order of the descriptor.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Returns Java's int as is; how the listener is later invoked depends on the Java
			// object, not on this wrapper.
			int __ret = JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_startPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_, __args);
			return __ret;
		}
	}
}
