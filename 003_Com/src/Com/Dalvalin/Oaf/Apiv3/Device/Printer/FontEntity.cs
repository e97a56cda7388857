/*
 * Wraps a Java font description object and its nested builder so that managed code can create,
 * read and change it through JNI, and so that Java can call back into managed overrides. Each
 * managed call packs its arguments into a stack buffer of JniArgumentValue. It then looks up the
 * Java member by a "name.signature" string through the static _members table and turns any
 * returned local reference into a managed wrapper that owns it. In the other direction, each
 * registered Java method names a handler getter that builds and caches a delegate to a static n_
 * method on first use. That method finds the managed instance for the incoming reference and
 * forwards the call to the virtual member. Builder exposes the same setters, but each returns the
 * Java builder so calls can be chained before Build produces the entity.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer
{
	/// <summary>
	/// Binds this managed type to the Java class named in the attribute; DoNotGenerateAcw means no
	/// Java wrapper class is produced for it, so the existing Java class is used as is.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/FontEntity", DoNotGenerateAcw=true)]
	public class FontEntity : global::Java.Lang.Object {

		/// <summary>
		/// JNI class handle of the bound Java class, read from the shared _members table so that
		/// nothing here looks the class up again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from debugger views and editor completion; the base Java.Lang.Object uses it to
		/// reach this type's member table, the same static _members used by every call below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from the same _members entry, so the Java
		/// class and the managed type reported for this level of the hierarchy always match.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a new Java object; transfer decides
		/// whether this wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		protected FontEntity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/constructor[@name='FontEntity' and count(parameter)=1 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum']]"
		[Register (".ctor", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", "")]
		public unsafe FontEntity (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer is already bound to this wrapper, no second Java object may be
			// created, so construction ends here with the existing handle.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One slot per Java constructor parameter; the buffer lives on the stack, so it is
				// only valid for the calls inside this block.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null font is sent to Java as a null reference (IntPtr.Zero) instead of
				// failing; otherwise the handle that the wrapper already holds is passed, without
				// a new reference.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The signature string selects the one-argument Java constructor. GetType() is
				// passed rather than typeof(FontEntity), because a managed subclass may map to a
				// different Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", GetType (), __args);
				// TransferLocalRef makes this wrapper own the new local reference. The handle has
				// to be set before FinishCreateInstance, because that call receives this and acts
				// on its handle.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Finishes construction with the same signature and argument buffer as the start
				// call; both strings must stay identical, or the two halves would refer to
				// different constructors.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", this, __args);
			} finally {
				// Keeps p0 reachable until both JNI calls have returned, so its Java reference
				// cannot be released while Java still uses the handle copied into the buffer;
				// being in finally, it also runs when construction throws.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/constructor[@name='FontEntity' and count(parameter)=2 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum']]"
		[Register (".ctor", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", "")]
		public unsafe FontEntity (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots, filled in the order of the Java signature: the first font object,
				// then the second.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Each font argument is checked for null on its own, so either one, or both, may
				// reach Java as a null reference.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The doubled DotMatrixFontEnum in the signature selects the two-object
				// constructor; the slot count, the filled slots and this string must agree.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", this, __args);
			} finally {
				// Both object arguments are kept alive, one call each, for the same reason as in
				// the one-argument constructor.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/constructor[@name='FontEntity' and count(parameter)=4 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register (".ctor", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;ZZ)V", "")]
		public unsafe FontEntity (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p1, bool p2, bool p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Four slots in signature order: two font objects, then two booleans.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The booleans are copied by value and hold no Java reference, which is why only
				// p0 and p1 appear in the finally block below.
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				// The trailing ZZ in this signature selects the overload that takes two booleans
				// after the two font objects; Finish must repeat the same string.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;ZZ)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;ZZ)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the getAscFont callback; it stays null until GetGetAscFontHandler
		/// first runs, and the same delegate is reused after that.
		/// </summary>
		static Delegate cb_getAscFont;
#pragma warning restore 0649

		/// <summary>
		/// Named as the handler in the Register attribute on the AscFont getter. It wraps
		/// n_GetAscFont through JNINativeWrapper.CreateDelegate on the first request and returns
		/// the cached delegate on later ones.
		/// </summary>
		static Delegate GetGetAscFontHandler ()
		{
			if (cb_getAscFont == null)
				cb_getAscFont = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAscFont));
			return cb_getAscFont;
		}

		/// <summary>
		/// Runs when Java calls getAscFont on an object backed by a managed wrapper. It finds the
		/// managed instance for native__this, reads the virtual AscFont so that a managed override
		/// is honored, and hands the result back as a new local reference.
		/// </summary>
		static IntPtr n_GetAscFont (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the incoming native__this reference with the Java caller, and
			// the ! treats the lookup result as a non-null instance.
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java gets its own local reference, so the handle inside the managed wrapper is not
			// handed away.
			return JNIEnv.ToLocalJniHandle (__this.AscFont);
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the setAscFont callback, created by the handler getter below on
		/// first request.
		/// </summary>
		static Delegate cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
#pragma warning restore 0649

		/// <summary>
		/// Wraps n_SetAscFont with a marshal type for two pointers, one object argument and a void
		/// result, matching the Java setter, which returns nothing.
		/// </summary>
		static Delegate GetSetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler ()
		{
			if (cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ == null)
				cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_));
			return cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
		}

		/// <summary>
		/// Runs when Java calls setAscFont on an object backed by a managed wrapper; it converts
		/// both references and assigns through the property.
		/// </summary>
		static void n_SetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming font reference may be null, so p0 is nullable; DoNotTransfer leaves
			// ownership of native_p0 with Java.
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Assigns through the virtual AscFont, so a managed override receives the value.
			__this.AscFont = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/method[@name='getAscFont' and count(parameter)=0]"
		public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? AscFont {
			// The third attribute argument names the handler getter the runtime calls when Java
			// needs the managed side of getAscFont.
			[Register ("getAscFont", "()Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;", "GetGetAscFontHandler")]
			get {
				// The id joins the Java method name and its JNI signature with a dot; _members
				// resolves the Java method from this string.
				const string __id = "getAscFont.()Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;";

				// getAscFont takes no arguments, so null is passed in place of an argument buffer.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned local reference passes to the wrapper with TransferLocalRef; a null
				// Java result comes back as null, which the nullable return type allows.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setAscFont", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", "GetSetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler")]
			set {
				// Same id format as the getter, with the setter's own name and a void signature.
				const string __id = "setAscFont.(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Setting null sends a null Java reference; any other value passes its
					// existing handle.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value alive until Java has used the handle copied into the buffer.
					global::System.GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the isBold callback, filled on first request by GetIsBoldHandler.
		/// </summary>
		static Delegate cb_isBold;
#pragma warning restore 0649

		/// <summary>
		/// Wraps n_IsBold with a marshal type that returns a boolean, matching the ()Z signature.
		/// </summary>
		static Delegate GetIsBoldHandler ()
		{
			if (cb_isBold == null)
				cb_isBold = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsBold));
			return cb_isBold;
		}

		/// <summary>
		/// Lets Java read Bold through a managed override; the boolean crosses JNI by value, so no
		/// reference conversion is needed.
		/// </summary>
		static bool n_IsBold (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Bold;
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the setBold callback.
		/// </summary>
		static Delegate cb_setBold_Z;
#pragma warning restore 0649

		static Delegate GetSetBold_ZHandler ()
		{
			if (cb_setBold_Z == null)
				cb_setBold_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetBold_Z));
			return cb_setBold_Z;
		}

		/// <summary>
		/// Forwards a Java setBold call to the virtual Bold setter; p0 arrives as a plain bool.
		/// </summary>
		static void n_SetBold_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Bold = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/method[@name='isBold' and count(parameter)=0]"
		public virtual unsafe bool Bold {
			// The Java getter is named isBold, not getBold, so this name and the id below must
			// keep that form.
			[Register ("isBold", "()Z", "GetIsBoldHandler")]
			get {
				const string __id = "isBold.()Z";

				// Returns the Java boolean directly; there is no reference to wrap or release.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
			[Register ("setBold", "(Z)V", "GetSetBold_ZHandler")]
			set {
				const string __id = "setBold.(Z)V";
				// A bool argument carries no reference, so unlike the font setters this needs
				// neither try/finally nor KeepAlive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the getFont callback; it follows the same lazy pattern as the
		/// AscFont handlers.
		/// </summary>
		static Delegate cb_getFont;
#pragma warning restore 0649

		static Delegate GetGetFontHandler ()
		{
			if (cb_getFont == null)
				cb_getFont = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetFont));
			return cb_getFont;
		}

		/// <summary>
		/// Lets Java read Font through a managed override, returning a new local reference to the
		/// font object.
		/// </summary>
		static IntPtr n_GetFont (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Font);
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the setFont callback.
		/// </summary>
		static Delegate cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
#pragma warning restore 0649

		static Delegate GetSetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler ()
		{
			if (cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ == null)
				cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_));
			return cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
		}

		/// <summary>
		/// Converts the possibly null incoming font reference without taking ownership, then
		/// assigns it through the virtual Font property.
		/// </summary>
		static void n_SetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Font = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/method[@name='getFont' and count(parameter)=0]"
		public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? Font {
			// Font is separate from AscFont: each has its own Java getter, setter, handlers and
			// cached delegates.
			[Register ("getFont", "()Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;", "GetGetFontHandler")]
			get {
				const string __id = "getFont.()Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;";

				// No-argument call; the Java result is an object reference that the next line
				// wraps.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The wrapper takes ownership of the returned local reference, and a null result
				// becomes null.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setFont", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V", "GetSetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler")]
			set {
				const string __id = "setFont.(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value is sent as IntPtr.Zero; otherwise the handle the value already
					// holds is sent.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps value alive until the Java setter has returned.
					global::System.GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the isZoomX callback.
		/// </summary>
		static Delegate cb_isZoomX;
#pragma warning restore 0649

		static Delegate GetIsZoomXHandler ()
		{
			if (cb_isZoomX == null)
				cb_isZoomX = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsZoomX));
			return cb_isZoomX;
		}

		/// <summary>
		/// Lets Java read ZoomX through a managed override; the flag crosses as a plain boolean.
		/// </summary>
		static bool n_IsZoomX (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ZoomX;
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the setZoomX callback.
		/// </summary>
		static Delegate cb_setZoomX_Z;
#pragma warning restore 0649

		static Delegate GetSetZoomX_ZHandler ()
		{
			if (cb_setZoomX_Z == null)
				cb_setZoomX_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetZoomX_Z));
			return cb_setZoomX_Z;
		}

		/// <summary>
		/// Forwards a Java setZoomX call to the virtual ZoomX setter.
		/// </summary>
		static void n_SetZoomX_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ZoomX = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/method[@name='isZoomX' and count(parameter)=0]"
		public virtual unsafe bool ZoomX {
			[Register ("isZoomX", "()Z", "GetIsZoomXHandler")]
			get {
				// Like Bold, the Java getter uses the is prefix, so the id reads isZoomX.
				const string __id = "isZoomX.()Z";

				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
			[Register ("setZoomX", "(Z)V", "GetSetZoomX_ZHandler")]
			set {
				const string __id = "setZoomX.(Z)V";
				// One by-value slot; with no reference involved, nothing needs to be kept alive
				// afterwards.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the isZoomY callback; ZoomY mirrors ZoomX with its own Java methods.
		/// </summary>
		static Delegate cb_isZoomY;
#pragma warning restore 0649

		static Delegate GetIsZoomYHandler ()
		{
			if (cb_isZoomY == null)
				cb_isZoomY = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsZoomY));
			return cb_isZoomY;
		}

		/// <summary>
		/// Lets Java read ZoomY through a managed override.
		/// </summary>
		static bool n_IsZoomY (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ZoomY;
		}

#pragma warning disable 0649

		/// <summary>
		/// Cached delegate for the setZoomY callback.
		/// </summary>
		static Delegate cb_setZoomY_Z;
#pragma warning restore 0649

		static Delegate GetSetZoomY_ZHandler ()
		{
			if (cb_setZoomY_Z == null)
				cb_setZoomY_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetZoomY_Z));
			return cb_setZoomY_Z;
		}

		/// <summary>
		/// Forwards a Java setZoomY call to the virtual ZoomY setter.
		/// </summary>
		static void n_SetZoomY_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ZoomY = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/method[@name='isZoomY' and count(parameter)=0]"
		public virtual unsafe bool ZoomY {
			[Register ("isZoomY", "()Z", "GetIsZoomYHandler")]
			get {
				// Id for the isZoomY getter; it must match the method name and the ()Z signature
				// exactly.
				const string __id = "isZoomY.()Z";

				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
			[Register ("setZoomY", "(Z)V", "GetSetZoomY_ZHandler")]
			set {
				const string __id = "setZoomY.(Z)V";
				// Single boolean slot, passed by value to setZoomY.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// One member table for this Java class, shared by all FontEntity instances and keyed by
		/// the JNI class name; every id string above is resolved through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/FontEntity", typeof (FontEntity));

		// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity']/class[@name='Builder']"
		[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Builder's class handle comes from Builder's own _members, declared at the end of
			/// Builder, which hides the outer table; every lookup inside Builder therefore goes to
			/// the nested Java class.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Same role as the outer JniPeerMembers override, but it returns Builder's table, so
			/// inherited base logic reaches the builder's Java class.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Class handle and managed type are both taken from Builder's table, so they match
			/// this nested type, not FontEntity.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java builder reference; transfer says whether this wrapper takes
			/// ownership of it.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/constructor[@name='FontEntity.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a Java peer is already bound to this wrapper, no new builder is created.
				if (Handle != IntPtr.Zero)
					return;

				// The Java constructor takes no parameters, so null is passed in place of an
				// argument buffer, here and in the Finish call.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The wrapper owns the new local reference, and the handle is set before Finish,
				// which works on this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}

#pragma warning disable 0649

			/// <summary>
			/// Cached delegate for the build callback.
			/// </summary>
			static Delegate cb_build;
#pragma warning restore 0649

			/// <summary>
			/// Wraps n_Build with a marshal type that returns an object reference, matching build's
			/// FontEntity result.
			/// </summary>
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_Build));
				return cb_build;
			}

			/// <summary>
			/// Lets Java reach a managed override of Build; the resulting entity goes back to Java
			/// as a new local reference.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;", "GetBuildHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity Build ()
			{
				// The signature returns FontEntity, not the builder, so this call ends a chain.
				// For example, new Builder().SetFont(f).SetBold(true).Build() makes one
				// constructor call and three method calls across JNI.
				const string __id = "build.()Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The ! treats the Java result as non-null; the wrapper takes ownership of the
				// returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

#pragma warning disable 0649

			/// <summary>
			/// Builder's own cache for the setAscFont callback; it is separate from the FontEntity
			/// field of the same name, because the two Java methods differ in return type.
			/// </summary>
			static Delegate cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
#pragma warning restore 0649

			/// <summary>
			/// Uses a marshal type that returns a reference (PPL_L), where the FontEntity property
			/// handler returns void, because the Java builder setter returns the builder.
			/// </summary>
			static Delegate GetSetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler ()
			{
				if (cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ == null)
					cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_SetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_));
				return cb_setAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
			}

			/// <summary>
			/// Runs when Java calls setAscFont on a builder backed by a managed wrapper; it
			/// forwards the possibly null font to the virtual SetAscFont.
			/// </summary>
			static IntPtr n_SetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
				// The builder returned by the managed method goes back to Java as a fresh local
				// reference, so chaining keeps working when an override runs.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetAscFont (p0));
				return __ret;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/method[@name='setAscFont' and count(parameter)=1 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum']]"
			[Register ("setAscFont", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;", "GetSetAscFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder SetAscFont (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0)
			{
				// The id ends in FontEntity$Builder, the JNI name of the nested class returned by
				// the Java setter.
				const string __id = "setAscFont.(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null font is sent as a null Java reference; otherwise its existing handle
					// is sent.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// The returned builder is wrapped with ownership of its local reference;
					// whether it is this same object depends on the Java method.
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Keeps p0 alive until the Java setter has returned, including when the call
					// throws.
					global::System.GC.KeepAlive (p0);
				}
			}

#pragma warning disable 0649

			/// <summary>
			/// Cached delegate for the builder's setBold callback.
			/// </summary>
			static Delegate cb_setBold_Z;
#pragma warning restore 0649

			/// <summary>
			/// Returns an object reference (PPZ_L), because the Java builder setter returns the
			/// builder.
			/// </summary>
			static Delegate GetSetBold_ZHandler ()
			{
				if (cb_setBold_Z == null)
					cb_setBold_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_L (n_SetBold_Z));
				return cb_setBold_Z;
			}

			/// <summary>
			/// Forwards a Java setBold call to the virtual SetBold and returns the resulting
			/// builder as a new local reference.
			/// </summary>
			static IntPtr n_SetBold_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetBold (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/method[@name='setBold' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setBold", "(Z)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;", "GetSetBold_ZHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder SetBold (bool p0)
			{
				const string __id = "setBold.(Z)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is passed by value, so this method needs no try/finally or KeepAlive.
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The builder result is wrapped with ownership of its local reference and treated
				// as non-null.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

#pragma warning disable 0649

			/// <summary>
			/// Cached delegate for the builder's setFont callback.
			/// </summary>
			static Delegate cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
#pragma warning restore 0649

			static Delegate GetSetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler ()
			{
				if (cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ == null)
					cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_L (n_SetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_));
				return cb_setFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_;
			}

			/// <summary>
			/// Converts the possibly null incoming font reference without taking ownership and
			/// forwards it to the virtual SetFont.
			/// </summary>
			static IntPtr n_SetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0 = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Java receives its own local reference to the returned builder.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetFont (p0));
				return __ret;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/method[@name='setFont' and count(parameter)=1 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.DotMatrixFontEnum']]"
			[Register ("setFont", "(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;", "GetSetFont_Lcom_dalvalin_oaf_apiv3_device_printer_DotMatrixFontEnum_Handler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder SetFont (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum? p0)
			{
				// The id must match the Java builder method, whose return type differs from the
				// FontEntity setFont.
				const string __id = "setFont.(Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null font becomes a null Java reference.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					// Keeps p0 alive across the JNI call.
					global::System.GC.KeepAlive (p0);
				}
			}

#pragma warning disable 0649

			/// <summary>
			/// Cached delegate for the builder's setZoomX callback.
			/// </summary>
			static Delegate cb_setZoomX_Z;
#pragma warning restore 0649

			static Delegate GetSetZoomX_ZHandler ()
			{
				if (cb_setZoomX_Z == null)
					cb_setZoomX_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_L (n_SetZoomX_Z));
				return cb_setZoomX_Z;
			}

			/// <summary>
			/// Forwards a Java setZoomX call to the virtual SetZoomX and returns the builder as a
			/// new local reference.
			/// </summary>
			static IntPtr n_SetZoomX_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetZoomX (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/method[@name='setZoomX' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setZoomX", "(Z)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;", "GetSetZoomX_ZHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder SetZoomX (bool p0)
			{
				const string __id = "setZoomX.(Z)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Object-returning call, so the reply is a reference to wrap, not a void result.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

#pragma warning disable 0649

			/// <summary>
			/// Cached delegate for the builder's setZoomY callback.
			/// </summary>
			static Delegate cb_setZoomY_Z;
#pragma warning restore 0649

			static Delegate GetSetZoomY_ZHandler ()
			{
				if (cb_setZoomY_Z == null)
					cb_setZoomY_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_L (n_SetZoomY_Z));
				return cb_setZoomY_Z;
			}

			/// <summary>
			/// Forwards a Java setZoomY call to the virtual SetZoomY and returns the builder as a
			/// new local reference.
			/// </summary>
			static IntPtr n_SetZoomY_Z (IntPtr jnienv, IntPtr native__this, bool p0)
			{
				global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.SetZoomY (p0));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='FontEntity.Builder']/method[@name='setZoomY' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setZoomY", "(Z)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;", "GetSetZoomY_ZHandler")]
			public virtual unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder SetZoomY (bool p0)
			{
				const string __id = "setZoomY.(Z)Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// The boolean goes by value; the reply is the builder reference, which the next
				// line wraps.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			/// <summary>
			/// Builder's own member table, keyed by the nested Java class name; JNI writes a nested
			/// class as Outer$Inner, so this string must keep the $ form.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/FontEntity$Builder", typeof (FontEntity.Builder));
		}
	}
}
