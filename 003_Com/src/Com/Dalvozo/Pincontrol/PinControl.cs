/*
 * Exposes the Java class com/dalvozo/pincontrol/PinControl to managed code as a peer object whose
 * methods forward to Java through JNI. Each Java method is mirrored by four members: a cached
 * delegate field, a handler getter that builds that delegate once, a static n_ callback that Java
 * reaches when a managed subclass overrides the method, and a public virtual method that invokes
 * the Java method by name and JNI signature through the shared _members table. Array arguments are
 * copied into fresh Java arrays before a call and copied back afterwards, in both directions, so
 * whichever side is called can fill arrays the other side reads. An instance gets its Java object
 * either from the public constructor or from an existing handle passed to the protected one.
 */
using Android.Runtime;
using System;
using Java.Interop;
#nullable enable
namespace Com.Dalvozo.Pincontrol {
	/// <summary>
	/// DoNotGenerateAcw means no Java wrapper is generated for this class, so the Java class
	/// com/dalvozo/pincontrol/PinControl must come from the bound library at run time.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvozo/pincontrol/PinControl", DoNotGenerateAcw=true)]
	public class PinControl : global::Java.Lang.Object {
		/// <summary>
		/// Holds the delegate built by the handler below; it stays null until the handler first
		/// runs, and after that the same delegate is returned on every request.
		/// </summary>
		static Delegate? cb_add_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this handler through the name given as the third argument of the
		/// Register attribute on Add_abs_images_to_service; the cast to _JniMarshal_PPLL_I fixes
		/// the native shape as environment, this, two object handles and an int result, which must
		/// match the callback's parameters.
		/// </summary>
		static Delegate GetAdd_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_Handler ()
		{
			if (cb_add_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_ == null)
				cb_add_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_I) n_Add_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_);
			return cb_add_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls add_abs_images_to_service on an object whose managed type
		/// overrides it: the JNI handles are turned into managed values, the virtual method runs,
		/// and its int result becomes the Java return value.
		/// </summary>
		static int n_Add_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// DoNotTransfer leaves the reference owned by the Java caller; the ! assumes a managed
			// peer is found for the handle.
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the Java String[] into a new managed array; a null handle gives null, which
			// the ! below passes to the override unchanged.
			string[]? p0 = (string[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			string[]? p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
			int __ret = __this.Add_abs_images_to_service (p0!, p1!);
			// Writes the managed array back into the Java array so that changes made by the
			// override reach the Java caller; skipped when the array was null, since there is
			// nothing to write into.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Ties this method to the Java name, the signature (String[], String[]) returning int, and
		/// the handler name; the same name and signature also form the lookup key passed to
		/// InvokeVirtualInt32Method, so the two must stay in step.
		/// </summary>
		[global::Android.Runtime.Register ("add_abs_images_to_service", "([Ljava/lang/String;[Ljava/lang/String;)I", "GetAdd_abs_images_to_service_arrayLjava_lang_String_arrayLjava_lang_String_Handler")]
		public virtual unsafe int Add_abs_images_to_service (string[]? p0, string[]? p1)
		{
			// Creates a Java String[] holding a copy of p0; the returned handle is a local
			// reference that is released in the finally block.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				// The argument block lives on the stack only for this call, and its order must
				// match the JNI signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// The key is the method name, a dot, then the JNI signature; the call dispatches
				// virtually on the Java object, so a Java subclass override runs.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("add_abs_images_to_service.([Ljava/lang/String;[Ljava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				// Runs even when the Java call throws: copies any Java-side writes back into p0,
				// then releases the local reference so repeated calls do not pile up references.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				// Keeps both managed arrays reachable until the copy-back has finished.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_add_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Same scheme as the handler above, with _JniMarshal_PPLLL_I describing three object
		/// handles after environment and this.
		/// </summary>
		static Delegate GetAdd_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_Handler ()
		{
			if (cb_add_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_ == null)
				cb_add_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_I) n_Add_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_);
			return cb_add_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_;
		}

		static int n_Add_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// p0 is any Java object wrapped in its managed peer, or null; it is not copied back
			// like the arrays, because the override acts on the same Java object the caller holds.
			global::Java.Lang.Object? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			string[]? p1 = (string[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (string));
			string[]? p2 = (string[]?) JNIEnv.GetArray (native_p2, JniHandleOwnership.DoNotTransfer, typeof (string));
			int __ret = __this.Add_asset_images_to_service (p0!, p1!, p2!);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: (Object, String[], String[]) returning int.
		/// </summary>
		[global::Android.Runtime.Register ("add_asset_images_to_service", "(Ljava/lang/Object;[Ljava/lang/String;[Ljava/lang/String;)I", "GetAdd_asset_images_to_service_Ljava_lang_Object_arrayLjava_lang_String_arrayLjava_lang_String_Handler")]
		public virtual unsafe int Add_asset_images_to_service (global::Java.Lang.Object? p0, string[]? p1, string[]? p2)
		{
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			IntPtr native_p2 = JNIEnv.NewArray (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null p0 is sent as a null JNI reference; otherwise the peer's existing handle
				// is passed directly, with no new reference created or released here.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("add_asset_images_to_service.(Ljava/lang/Object;[Ljava/lang/String;[Ljava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				if (p2 != null) {
					JNIEnv.CopyArray (native_p2, p2);
					JNIEnv.DeleteLocalRef (native_p2);
				}
				// Keeps p0's peer alive until Java has finished using its handle.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

		static Delegate? cb_close_pincontrol;
#pragma warning disable 0169
		static Delegate GetClose_pincontrolHandler ()
		{
			if (cb_close_pincontrol == null)
				cb_close_pincontrol = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Close_pincontrol);
			return cb_close_pincontrol;
		}

		/// <summary>
		/// With no arguments and no result, the callback only resolves the peer and calls the
		/// override.
		/// </summary>
		static void n_Close_pincontrol (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Close_pincontrol ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("close_pincontrol", "()V", "GetClose_pincontrolHandler")]
		public virtual unsafe void Close_pincontrol ()
		{
			// Passes null as the argument block because the ()V signature takes no arguments.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("close_pincontrol.()V", this, null);
		}

		static Delegate? cb_display_asterisk_I;
#pragma warning disable 0169
		static Delegate GetDisplay_asterisk_IHandler ()
		{
			if (cb_display_asterisk_I == null)
				cb_display_asterisk_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_Display_asterisk_I);
			return cb_display_asterisk_I;
		}

		/// <summary>
		/// The int argument and the int result cross JNI as plain values, so nothing is converted
		/// or copied back.
		/// </summary>
		static int n_Display_asterisk_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Display_asterisk (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("display_asterisk", "(I)I", "GetDisplay_asterisk_IHandler")]
		public virtual unsafe int Display_asterisk (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// Returns whatever int the Java method returns; no value is checked or mapped here.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("display_asterisk.(I)I", this, __args);
			return __rm;
		}

		static Delegate? cb_exit_check;
#pragma warning disable 0169
		static Delegate GetExit_checkHandler ()
		{
			if (cb_exit_check == null)
				cb_exit_check = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Exit_check);
			return cb_exit_check;
		}

		static int n_Exit_check (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Exit_check ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("exit_check", "()I", "GetExit_checkHandler")]
		public virtual unsafe int Exit_check ()
		{
			// As with the other no-argument int methods, the Java result is handed back unchanged.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("exit_check.()I", this, null);
			return __rm;
		}

		static Delegate? cb_get_buffer;
#pragma warning disable 0169
		static Delegate GetGet_bufferHandler ()
		{
			if (cb_get_buffer == null)
				cb_get_buffer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Get_buffer);
			return cb_get_buffer;
		}

		static int n_Get_buffer (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Get_buffer ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("get_buffer", "()I", "GetGet_bufferHandler")]
		public virtual unsafe int Get_buffer ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("get_buffer.()I", this, null);
			return __rm;
		}

		static Delegate? cb_get_next_event_arrayIarrayIarrayB;
#pragma warning disable 0169
		static Delegate GetGet_next_event_arrayIarrayIarrayBHandler ()
		{
			if (cb_get_next_event_arrayIarrayIarrayB == null)
				cb_get_next_event_arrayIarrayIarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_I) n_Get_next_event_arrayIarrayIarrayB);
			return cb_get_next_event_arrayIarrayIarrayB;
		}

		/// <summary>
		/// Converts two int[] handles and one byte[] handle into managed arrays, runs the override,
		/// then copies all three back so values it fills in reach the Java caller.
		/// </summary>
		static int n_Get_next_event_arrayIarrayIarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int[]? p0 = (int[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			int[]? p1 = (int[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (int));
			byte[]? p2 = (byte[]?) JNIEnv.GetArray (native_p2, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.Get_next_event (p0!, p1!, p2!);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: (int[], int[], byte[]) returning int.
		/// </summary>
		[global::Android.Runtime.Register ("get_next_event", "([I[I[B)I", "GetGet_next_event_arrayIarrayIarrayBHandler")]
		public virtual unsafe int Get_next_event (int[]? p0, int[]? p1, byte[]? p2)
		{
			// Each array is copied into a new Java primitive array; only non-null arrays are
			// copied back, so a caller that wants the Java method's output must supply arrays.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			IntPtr native_p2 = JNIEnv.NewArray (p2);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("get_next_event.([I[I[B)I", this, __args);
				return __rm;
			} finally {
				// For example, passing new int[1] as p0 lets a value the Java method stores at
				// index 0 appear in p0[0] after the call returns.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				if (p2 != null) {
					JNIEnv.CopyArray (native_p2, p2);
					JNIEnv.DeleteLocalRef (native_p2);
				}
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
				GC.KeepAlive (p2);
			}
		}

		static Delegate? cb_hide_surface;
#pragma warning disable 0169
		static Delegate GetHide_surfaceHandler ()
		{
			if (cb_hide_surface == null)
				cb_hide_surface = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Hide_surface);
			return cb_hide_surface;
		}

		/// <summary>
		/// Same pattern as the other no-argument int callbacks: resolve the peer, call the
		/// override, return its result.
		/// </summary>
		static int n_Hide_surface (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Hide_surface ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("hide_surface", "()I", "GetHide_surfaceHandler")]
		public virtual unsafe int Hide_surface ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("hide_surface.()I", this, null);
			return __rm;
		}

		static Delegate? cb_open_pincontrol;
#pragma warning disable 0169
		static Delegate GetOpen_pincontrolHandler ()
		{
			if (cb_open_pincontrol == null)
				cb_open_pincontrol = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Open_pincontrol);
			return cb_open_pincontrol;
		}

		static void n_Open_pincontrol (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the managed open_pincontrol override, if any, for the Java object behind
			// native__this.
			__this.Open_pincontrol ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("open_pincontrol", "()V", "GetOpen_pincontrolHandler")]
		public virtual unsafe void Open_pincontrol ()
		{
			// Returns nothing; any Java exception raised by open_pincontrol surfaces from this
			// call.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("open_pincontrol.()V", this, null);
		}

		static Delegate? cb_quit_key;
#pragma warning disable 0169
		static Delegate GetQuit_keyHandler ()
		{
			if (cb_quit_key == null)
				cb_quit_key = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Quit_key);
			return cb_quit_key;
		}

		static int n_Quit_key (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the override's int directly to the Java caller.
			return __this.Quit_key ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("quit_key", "()I", "GetQuit_keyHandler")]
		public virtual unsafe int Quit_key ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("quit_key.()I", this, null);
			return __rm;
		}

		static Delegate? cb_select_pincontrol;
#pragma warning disable 0169
		static Delegate GetSelect_pincontrolHandler ()
		{
			if (cb_select_pincontrol == null)
				cb_select_pincontrol = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Select_pincontrol);
			return cb_select_pincontrol;
		}

		static int n_Select_pincontrol (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the override's int directly to the Java caller.
			return __this.Select_pincontrol ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("select_pincontrol", "()I", "GetSelect_pincontrolHandler")]
		public virtual unsafe int Select_pincontrol ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("select_pincontrol.()I", this, null);
			return __rm;
		}

		static Delegate? cb_send_nonce_to_auth_IarrayB;
#pragma warning disable 0169
		static Delegate GetSend_nonce_to_auth_IarrayBHandler ()
		{
			if (cb_send_nonce_to_auth_IarrayB == null)
				cb_send_nonce_to_auth_IarrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_I) n_Send_nonce_to_auth_IarrayB);
			return cb_send_nonce_to_auth_IarrayB;
		}

		/// <summary>
		/// p0 is a plain int; only p1 is an array needing conversion and copy-back.
		/// </summary>
		static int n_Send_nonce_to_auth_IarrayB (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p1 = (byte[]?) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			int __ret = __this.Send_nonce_to_auth (p0, p1!);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("send_nonce_to_auth", "(I[B)I", "GetSend_nonce_to_auth_IarrayBHandler")]
		public virtual unsafe int Send_nonce_to_auth (int p0, byte[]? p1)
		{
			// Creates a Java byte[] copy of p1, released in the finally block after its contents
			// are copied back into p1.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				// Signature: (int, byte[]) returning int; the int goes first in the argument block
				// to match it.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("send_nonce_to_auth.(I[B)I", this, __args);
				return __rm;
			} finally {
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_set_asterisk_count_II;
#pragma warning disable 0169
		static Delegate GetSet_asterisk_count_IIHandler ()
		{
			if (cb_set_asterisk_count_II == null)
				cb_set_asterisk_count_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_Set_asterisk_count_II);
			return cb_set_asterisk_count_II;
		}

		/// <summary>
		/// Both ints pass straight through to the override in the same order Java supplied them.
		/// </summary>
		static int n_Set_asterisk_count_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Set_asterisk_count (p0, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("set_asterisk_count", "(II)I", "GetSet_asterisk_count_IIHandler")]
		public virtual unsafe int Set_asterisk_count (int p0, int p1)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			// Signature: (int, int) returning int; argument order in the block must stay p0 then
			// p1.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("set_asterisk_count.(II)I", this, __args);
			return __rm;
		}

		static Delegate? cb_set_pinmode_I;
#pragma warning disable 0169
		static Delegate GetSet_pinmode_IHandler ()
		{
			if (cb_set_pinmode_I == null)
				cb_set_pinmode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_Set_pinmode_I);
			return cb_set_pinmode_I;
		}

		static int n_Set_pinmode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Set_pinmode (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("set_pinmode", "(I)I", "GetSet_pinmode_IHandler")]
		public virtual unsafe int Set_pinmode (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			// The single int argument is passed as is and the Java result returned unchanged.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("set_pinmode.(I)I", this, __args);
			return __rm;
		}

		static Delegate? cb_show_new_back_I;
#pragma warning disable 0169
		static Delegate GetShow_new_back_IHandler ()
		{
			if (cb_show_new_back_I == null)
				cb_show_new_back_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_Show_new_back_I);
			return cb_show_new_back_I;
		}

		static int n_Show_new_back_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the override's int directly to the Java caller.
			return __this.Show_new_back (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("show_new_back", "(I)I", "GetShow_new_back_IHandler")]
		public virtual unsafe int Show_new_back (int p0)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("show_new_back.(I)I", this, __args);
			return __rm;
		}

		static Delegate? cb_show_new_pad;
#pragma warning disable 0169
		static Delegate GetShow_new_padHandler ()
		{
			if (cb_show_new_pad == null)
				cb_show_new_pad = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_Show_new_pad);
			return cb_show_new_pad;
		}

		static int n_Show_new_pad (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Pincontrol.PinControl __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Pincontrol.PinControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the override's int directly to the Java caller.
			return __this.Show_new_pad ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("show_new_pad", "()I", "GetShow_new_padHandler")]
		public virtual unsafe int Show_new_pad ()
		{
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("show_new_pad.()I", this, null);
			return __rm;
		}
		/// <summary>
		/// One table shared by every instance: it binds the JNI class name to this managed type and
		/// resolves the name.signature keys used by the methods above against that Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/pincontrol/PinControl", typeof (PinControl));
		/// <summary>
		/// JNI class handle for com/dalvozo/pincontrol/PinControl, taken from _members; new hides
		/// the inherited member of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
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
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the base class whether it takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		protected PinControl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PinControl () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached at this point, the Java object exists and
			// construction stops, so no second Java object is made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passes the runtime type so that a managed subclass gets an instance of its own Java
			// class rather than PinControl.
			var __id = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// TransferLocalRef gives this peer ownership of the new local reference.
			SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the allocated object; it has to follow
			// SetHandle so the peer is already tied to that object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}
