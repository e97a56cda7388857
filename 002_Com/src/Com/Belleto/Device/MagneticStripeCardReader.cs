/*
 * Exposes an abstract Java class to C# through JNI and lets calls flow both ways. When Java calls
 * a method on an object whose class is a managed subclass, the matching n_ static method finds the
 * managed peer for the incoming handle and calls the abstract member, which the subclass
 * overrides. Each Register attribute names the handler that supplies that callback delegate; the
 * delegate is built on first use and cached in a static field. When C# holds a plain Java
 * instance, such as one returned by NewInstance, MagneticStripeCardReaderInvoker wraps it and
 * forwards every abstract member back to Java by method name and JNI signature. Both classes look
 * up members through a static JniPeerMembers bound to the same Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

#nullable restore

namespace Com.Belleto.Device {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']"
	[global::Android.Runtime.Register ("com/belleto/device/MagneticStripeCardReader", DoNotGenerateAcw=true)]
	public abstract class MagneticStripeCardReader : global::Java.Lang.Object {
		/// <summary>
		/// Binds the JNI class name to this managed type once per process. Every method lookup, the
		/// class handle and the constructor below go through this single instance, so the name
		/// string must match the Java class exactly or every lookup fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/MagneticStripeCardReader", typeof (MagneticStripeCardReader));

		/// <summary>
		/// Raw JNI class handle for code that needs the jclass directly. It reads the handle from
		/// the shared peer members, so it does not allocate a new reference.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The Java.Lang.Object base uses this to find Java methods for this instance. It is hidden
		/// from the debugger and IntelliSense because callers never need it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// binding layer stands for. Both values come from _members, so they always agree.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Returns the managed type registered in _members, which is MagneticStripeCardReader
			// here; the invoker overrides this to report its own type.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. transfer states whether
		/// this wrapper takes over the given JNI reference or leaves it with the caller; the
		/// invoker and the runtime enter through this path.
		/// </summary>
		protected MagneticStripeCardReader (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Stays null until a Java-to-managed registration first asks for the getLetterCase
		/// callback, and after that holds the same delegate for reuse.
		/// </summary>
		static Delegate? cb_getLetterCase;
#pragma warning disable 0169
		/// <summary>
		/// The runtime reaches this method only through the string "GetGetLetterCaseHandler" in the
		/// Register attribute on LetterCase, which is why the unused-member warning is switched off
		/// around it. The cast picks the marshal shape: _JniMarshal_PP_Z takes two pointers (env
		/// and this) and returns a boolean, matching the JNI signature "()Z".
		/// </summary>
		static Delegate GetGetLetterCaseHandler ()
		{
			if (cb_getLetterCase == null)
				cb_getLetterCase = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z)n_GetLetterCase);
			return cb_getLetterCase;
		}

		/// <summary>
		/// Entry point when Java calls getLetterCase on a managed subclass. It resolves the managed
		/// peer and returns whatever that subclass's LetterCase getter yields.
		/// </summary>
		static bool n_GetLetterCase (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the incoming local reference owned by the JNI caller, because
			// this frame only borrows it. The null-forgiving operator assumes the handle always
			// maps to a live peer.
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.LetterCase;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for Java's setLetterCase. Its marshal shape _JniMarshal_PPZ_V adds one
		/// boolean argument and returns void, matching "(Z)V".
		/// </summary>
		static Delegate? cb_setLetterCase_Z;
#pragma warning disable 0169
		static Delegate GetSetLetterCase_ZHandler ()
		{
			if (cb_setLetterCase_Z == null)
				cb_setLetterCase_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V)n_SetLetterCase_Z);
			return cb_setLetterCase_Z;
		}

		/// <summary>
		/// Forwards the boolean that Java passed straight to the managed setter. JNI booleans
		/// arrive already converted to bool by the marshal delegate.
		/// </summary>
		static void n_SetLetterCase_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.LetterCase = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getTerminator; PP_C means no extra arguments and a char result, as
		/// in "()C".
		/// </summary>
		static Delegate? cb_getTerminator;
#pragma warning disable 0169
		static Delegate GetGetTerminatorHandler ()
		{
			if (cb_getTerminator == null)
				cb_getTerminator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_C)n_GetTerminator);
			return cb_getTerminator;
		}

		/// <summary>
		/// Java char and C# char are both 16-bit UTF-16 units, so the value returns unchanged.
		/// </summary>
		static char n_GetTerminator (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.Terminator;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setTerminator with one char argument, shape PPC_V for "(C)V".
		/// </summary>
		static Delegate? cb_setTerminator_C;
#pragma warning disable 0169
		static Delegate GetSetTerminator_CHandler ()
		{
			if (cb_setTerminator_C == null)
				cb_setTerminator_C = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPC_V)n_SetTerminator_C);
			return cb_setTerminator_C;
		}

		/// <summary>
		/// Java hands in the new terminator char and this method passes it to the managed property
		/// setter of the resolved peer.
		/// </summary>
		static void n_SetTerminator_C (IntPtr jnienv, IntPtr native__this, char p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Terminator = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for connect. PPLL_V means two object references and a void result,
		/// matching the two L types in the JNI signature.
		/// </summary>
		static Delegate? cb_connect_Landroid_content_Context_Landroid_content_ServiceConnection_;
#pragma warning disable 0169
		static Delegate GetConnect_Landroid_content_Context_Landroid_content_ServiceConnection_Handler ()
		{
			if (cb_connect_Landroid_content_Context_Landroid_content_ServiceConnection_ == null)
				cb_connect_Landroid_content_Context_Landroid_content_ServiceConnection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V)n_Connect_Landroid_content_Context_Landroid_content_ServiceConnection_);
			return cb_connect_Landroid_content_Context_Landroid_content_ServiceConnection_;
		}

		/// <summary>
		/// Turns both Java object handles into managed wrappers before calling Connect. Connect is
		/// protected, so outside code reaches it only through this Java callback or from a
		/// subclass.
		/// </summary>
		static void n_Connect_Landroid_content_Context_Landroid_content_ServiceConnection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Like the peer lookup, these wrappers borrow the caller's references with
			// DoNotTransfer instead of taking them over.
			global::Android.Content.Context? p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.IServiceConnection? p1 = global::Java.Lang.Object.GetObject<global::Android.Content.IServiceConnection> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.Connect (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for disconnect, the plain PP_V shape with no arguments and no result.
		/// </summary>
		static Delegate? cb_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V)n_Disconnect);
			return cb_disconnect;
		}

		/// <summary>
		/// Java's disconnect call lands here and goes to the managed override with no data passed.
		/// </summary>
		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Disconnect ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getEtx. For example, _JniMarshal_PPI_C reads as env, this, one int,
		/// returning char, which is exactly "(I)C".
		/// </summary>
		static Delegate? cb_getEtx_I;
#pragma warning disable 0169
		static Delegate GetGetEtx_IHandler ()
		{
			if (cb_getEtx_I == null)
				cb_getEtx_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_C)n_GetEtx_I);
			return cb_getEtx_I;
		}

		/// <summary>
		/// Passes the int index from Java to GetEtx and returns the char the subclass supplies. No
		/// range check happens here; any limits are left to the override.
		/// </summary>
		static char n_GetEtx_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.GetEtx (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getStx, with the same int-in, char-out shape as getEtx.
		/// </summary>
		static Delegate? cb_getStx_I;
#pragma warning disable 0169
		static Delegate GetGetStx_IHandler ()
		{
			if (cb_getStx_I == null)
				cb_getStx_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_C)n_GetStx_I);
			return cb_getStx_I;
		}

		/// <summary>
		/// Same path as n_GetEtx_I but calls GetStx on the peer.
		/// </summary>
		static char n_GetStx_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.GetStx (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getTrackEnabled; PPI_Z takes one int and returns a boolean.
		/// </summary>
		static Delegate? cb_getTrackEnabled_I;
#pragma warning disable 0169
		static Delegate GetGetTrackEnabled_IHandler ()
		{
			if (cb_getTrackEnabled_I == null)
				cb_getTrackEnabled_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_Z)n_GetTrackEnabled_I);
			return cb_getTrackEnabled_I;
		}

		/// <summary>
		/// Asks the managed override whether the given int selects an enabled entry and hands the
		/// bool back to Java.
		/// </summary>
		static bool n_GetTrackEnabled_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.GetTrackEnabled (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for getTrackOrder; PPI_I takes one int and returns one int.
		/// </summary>
		static Delegate? cb_getTrackOrder_I;
#pragma warning disable 0169
		static Delegate GetGetTrackOrder_IHandler ()
		{
			if (cb_getTrackOrder_I == null)
				cb_getTrackOrder_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I)n_GetTrackOrder_I);
			return cb_getTrackOrder_I;
		}

		/// <summary>
		/// Returns the int the subclass's GetTrackOrder gives for the index Java passed in.
		/// </summary>
		static int n_GetTrackOrder_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.GetTrackOrder (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath class path: /api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/constructor[@name="MagneticStripeCardReader" and count(parameter)=0]
		[Register (".ctor", "()V", "")]
		public unsafe MagneticStripeCardReader ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object when a handle is already attached to this instance, so
			// one managed object never ends up with two Java peers.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature of the no-argument Java constructor.
			const string __id = "()V";

			// Passing GetType() lets a managed subclass instantiate its own Java counterpart class
			// instead of the abstract Java class, which could not be instantiated. Because this
			// class is abstract, this constructor only ever runs beneath a subclass.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// TransferLocalRef hands the new local reference to this wrapper. Setting the handle
			// before FinishCreateInstance means the object is already linked to this instance when
			// the Java constructor runs.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java "()V" constructor on the object allocated above, which completes
			// construction.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getLetterCase' and count(parameter)=0]"
		public abstract bool LetterCase {
			// Links the getter to Java's getLetterCase "()Z" and names the handler the runtime
			// asks for when a subclass overrides it.
			[Register ("getLetterCase", "()Z", "GetGetLetterCaseHandler")] get;
			// Setter counterpart, tied to setLetterCase "(Z)V" and its own handler.
			[Register ("setLetterCase", "(Z)V", "GetSetLetterCase_ZHandler")] set;
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getTerminator' and count(parameter)=0]"
		public abstract char Terminator {
			// Maps to Java's getTerminator "()C".
			[Register ("getTerminator", "()C", "GetGetTerminatorHandler")] get;
			// Maps to Java's setTerminator "(C)V".
			[Register ("setTerminator", "(C)V", "GetSetTerminator_CHandler")] set;
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='connect' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.content.ServiceConnection']]"
		[Register ("connect", "(Landroid/content/Context;Landroid/content/ServiceConnection;)V", "GetConnect_Landroid_content_Context_Landroid_content_ServiceConnection_Handler")]
		protected abstract void Connect (global::Android.Content.Context? p0, global::Android.Content.IServiceConnection? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public abstract void Disconnect ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getEtx' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getEtx", "(I)C", "GetGetEtx_IHandler")]
		public abstract char GetEtx (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getStx' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getStx", "(I)C", "GetGetStx_IHandler")]
		public abstract char GetStx (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getTrackEnabled' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getTrackEnabled", "(I)Z", "GetGetTrackEnabled_IHandler")]
		public abstract bool GetTrackEnabled (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getTrackOrder' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getTrackOrder", "(I)I", "GetGetTrackOrder_IHandler")]
		public abstract int GetTrackOrder (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='newInstance' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.content.ServiceConnection']]"
		[Register ("newInstance", "(Landroid/content/Context;Landroid/content/ServiceConnection;)Lcom/belleto/device/MagneticStripeCardReader;", "")]
		public static unsafe global::Com.Belleto.Device.MagneticStripeCardReader? NewInstance (global::Android.Content.Context? context, global::Android.Content.IServiceConnection? callback)
		{
			// The lookup key joins the Java method name and its full JNI signature. A mismatch
			// with the Java class surfaces as a lookup failure at call time, not at build time.
			const string __id = "newInstance.(Landroid/content/Context;Landroid/content/ServiceConnection;)Lcom/belleto/device/MagneticStripeCardReader;";
			try {
				// A null argument becomes a zero handle, which Java sees as null. The cast reaches
				// Handle through Java.Lang.Object, so a non-null callback must derive from
				// Java.Lang.Object or the cast throws InvalidCastException.
				var __p0 = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __p1 = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// Both arguments live on the stack for this call only; the pointer must not escape the
			// method.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = __p0;
				__args [1] = __p1;
				// Calls the static Java factory and gets back a local reference to the created
				// object.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef makes the wrapper own the returned reference. Because the
				// managed class is abstract, wrapping a plain Java instance needs a concrete type;
				// MagneticStripeCardReaderInvoker, registered under the same Java name, fills that
				// role.
				return global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed wrappers reachable until the JNI call has returned, so their
				// handles are not released while Java is still using them.
				GC.KeepAlive (context);
				GC.KeepAlive (callback);
			}
		}

		/// <summary>
		/// Cached callback for setBroadCastMode, one boolean in and nothing out.
		/// </summary>
		static Delegate? cb_setBroadCastMode_Z;
#pragma warning disable 0169
		static Delegate GetSetBroadCastMode_ZHandler ()
		{
			if (cb_setBroadCastMode_Z == null)
				cb_setBroadCastMode_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V)n_SetBroadCastMode_Z);
			return cb_setBroadCastMode_Z;
		}

		/// <summary>
		/// Passes Java's boolean flag to the managed SetBroadCastMode override.
		/// </summary>
		static void n_SetBroadCastMode_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetBroadCastMode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setEtx; PPIC_V takes an int then a char, in the same order as
		/// "(IC)V".
		/// </summary>
		static Delegate? cb_setEtx_IC;
#pragma warning disable 0169
		static Delegate GetSetEtx_ICHandler ()
		{
			if (cb_setEtx_IC == null)
				cb_setEtx_IC = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIC_V)n_SetEtx_IC);
			return cb_setEtx_IC;
		}

		/// <summary>
		/// Argument order is kept as Java sent it: index first, character second.
		/// </summary>
		static void n_SetEtx_IC (IntPtr jnienv, IntPtr native__this, int p0, char p1)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetEtx (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setInputMethod, which takes one object reference (a Java string).
		/// </summary>
		static Delegate? cb_setInputMethod_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetInputMethod_Ljava_lang_String_Handler ()
		{
			if (cb_setInputMethod_Ljava_lang_String_ == null)
				cb_setInputMethod_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V)n_SetInputMethod_Ljava_lang_String_);
			return cb_setInputMethod_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string into a managed string before calling SetInputMethod on the
		/// resolved peer.
		/// </summary>
		static void n_SetInputMethod_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetString copies the characters into a managed string and leaves the incoming
			// reference to the JNI caller.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetInputMethod (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setStx, same int-then-char shape as setEtx.
		/// </summary>
		static Delegate? cb_setStx_IC;
#pragma warning disable 0169
		static Delegate GetSetStx_ICHandler ()
		{
			if (cb_setStx_IC == null)
				cb_setStx_IC = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIC_V)n_SetStx_IC);
			return cb_setStx_IC;
		}

		/// <summary>
		/// Forwards index and character unchanged to SetStx.
		/// </summary>
		static void n_SetStx_IC (IntPtr jnienv, IntPtr native__this, int p0, char p1)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetStx (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setTrackEnabled; PPIZ_V takes an int and a boolean.
		/// </summary>
		static Delegate? cb_setTrackEnabled_IZ;
#pragma warning disable 0169
		static Delegate GetSetTrackEnabled_IZHandler ()
		{
			if (cb_setTrackEnabled_IZ == null)
				cb_setTrackEnabled_IZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIZ_V)n_SetTrackEnabled_IZ);
			return cb_setTrackEnabled_IZ;
		}

		/// <summary>
		/// Hands Java's index and flag to the managed SetTrackEnabled override.
		/// </summary>
		static void n_SetTrackEnabled_IZ (IntPtr jnienv, IntPtr native__this, int p0, bool p1)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTrackEnabled (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setTrackOrder, three ints in and nothing out, matching "(III)V".
		/// </summary>
		static Delegate? cb_setTrackOrder_III;
#pragma warning disable 0169
		static Delegate GetSetTrackOrder_IIIHandler ()
		{
			if (cb_setTrackOrder_III == null)
				cb_setTrackOrder_III = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIII_V)n_SetTrackOrder_III);
			return cb_setTrackOrder_III;
		}

		/// <summary>
		/// All three ints pass through in order; what each position means is up to the override.
		/// </summary>
		static void n_SetTrackOrder_III (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2)
		{
			global::Com.Belleto.Device.MagneticStripeCardReader __this = global::Java.Lang.Object.GetObject<global::Com.Belleto.Device.MagneticStripeCardReader> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetTrackOrder (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setBroadCastMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setBroadCastMode", "(Z)V", "GetSetBroadCastMode_ZHandler")]
		public abstract void SetBroadCastMode (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setEtx' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='char']]"
		[Register ("setEtx", "(IC)V", "GetSetEtx_ICHandler")]
		public abstract void SetEtx (int p0, char p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setInputMethod' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setInputMethod", "(Ljava/lang/String;)V", "GetSetInputMethod_Ljava_lang_String_Handler")]
		public abstract void SetInputMethod (string? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setStx' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='char']]"
		[Register ("setStx", "(IC)V", "GetSetStx_ICHandler")]
		public abstract void SetStx (int p0, char p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setTrackEnabled' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
		[Register ("setTrackEnabled", "(IZ)V", "GetSetTrackEnabled_IZHandler")]
		public abstract void SetTrackEnabled (int p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setTrackOrder' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("setTrackOrder", "(III)V", "GetSetTrackOrder_IIIHandler")]
		public abstract void SetTrackOrder (int p0, int p1, int p2);

	}

	/// <summary>
	/// Registered under the same Java class name as the abstract class, so the runtime has a
	/// concrete type to use when it must wrap a Java instance whose managed type is abstract.
	/// </summary>
	[global::Android.Runtime.Register ("com/belleto/device/MagneticStripeCardReader", DoNotGenerateAcw=true)]
	internal class MagneticStripeCardReaderInvoker : MagneticStripeCardReader {

		/// <summary>
		/// Replaces the base property so lookups resolve through the invoker's own members, not the
		/// base class's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

		/// <summary>
		/// A separate peer-members instance bound to the same Java class but recorded with the
		/// invoker as its managed type.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/belleto/device/MagneticStripeCardReader", typeof (MagneticStripeCardReaderInvoker));

		/// <summary>
		/// Reports the invoker type; ThresholdClass is not overridden and still comes from the base
		/// class's _members.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The only constructor; it wraps an existing Java object, which is how the runtime and
		/// NewInstance build invokers.
		/// </summary>
		public MagneticStripeCardReaderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
		/// <summary>
		/// Reads and writes go to the wrapped Java object. The Abstract invoke variants dispatch
		/// virtually, so the Java object's own implementation runs.
		/// </summary>
		public override unsafe bool LetterCase {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getLetterCase' and count(parameter)=0]"
			[Register ("getLetterCase", "()Z", "GetGetLetterCaseHandler")]
			get {
				// The name and signature pair used to find getLetterCase on the Java class.
				const string __id = "getLetterCase.()Z";
				// No arguments, so the argument pointer is null.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				return __rm;
			}
			[Register ("setLetterCase", "(Z)V", "GetSetLetterCase_ZHandler")]
			set {
				const string __id = "setLetterCase.(Z)V";
				// One stack slot holds the boolean, used only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Forwards the char property to getTerminator and setTerminator on the Java object.
		/// </summary>
		public override unsafe char Terminator {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getTerminator' and count(parameter)=0]"
			[Register ("getTerminator", "()C", "GetGetTerminatorHandler")]
			get {
				const string __id = "getTerminator.()C";
				// Returns the Java char as is, since both sides use 16-bit UTF-16 units.
				var __rm = _members.InstanceMethods.InvokeAbstractCharMethod (__id, this, null);
				return __rm;
			}
			[Register ("setTerminator", "(C)V", "GetSetTerminator_CHandler")]
			set {
				const string __id = "setTerminator.(C)V";
				// One stack slot carries the new char to setTerminator.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='connect' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.content.ServiceConnection']]"
		[global::Android.Runtime.Register ("connect", "(Landroid/content/Context;Landroid/content/ServiceConnection;)V", "GetConnect_Landroid_content_Context_Landroid_content_ServiceConnection_Handler")]
		protected override unsafe void Connect (global::Android.Content.Context? p0, global::Android.Content.IServiceConnection? p1)
		{
			// Sends the Context and ServiceConnection to Java's connect, with the same null and
			// cast rules as NewInstance.
			const string __id = "connect.(Landroid/content/Context;Landroid/content/ServiceConnection;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps both wrappers alive through the call so their handles stay valid.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='disconnect' and count(parameter)=0]"
		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			// Calls Java's disconnect with no arguments.
			const string __id = "disconnect.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getEtx' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getEtx", "(I)C", "GetGetEtx_IHandler")]
		public override unsafe char GetEtx (int p0)
		{
			// Sends the int index to getEtx and returns the char Java gives back.
			const string __id = "getEtx.(I)C";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeAbstractCharMethod (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getStx' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getStx", "(I)C", "GetGetStx_IHandler")]
		public override unsafe char GetStx (int p0)
		{
			// Same call pattern as GetEtx, aimed at getStx.
			const string __id = "getStx.(I)C";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeAbstractCharMethod (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getTrackEnabled' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getTrackEnabled", "(I)Z", "GetGetTrackEnabled_IHandler")]
		public override unsafe bool GetTrackEnabled (int p0)
		{
			// Returns Java's boolean answer for the given index.
			const string __id = "getTrackEnabled.(I)Z";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='getTrackOrder' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getTrackOrder", "(I)I", "GetGetTrackOrder_IHandler")]
		public override unsafe int GetTrackOrder (int p0)
		{
			// Uses the Int32 invoke variant because getTrackOrder returns a Java int, "(I)I".
			const string __id = "getTrackOrder.(I)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setBroadCastMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setBroadCastMode", "(Z)V", "GetSetBroadCastMode_ZHandler")]
		public override unsafe void SetBroadCastMode (bool p0)
		{
			// Passes the flag to Java's setBroadCastMode.
			const string __id = "setBroadCastMode.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setEtx' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='char']]"
		[global::Android.Runtime.Register ("setEtx", "(IC)V", "GetSetEtx_ICHandler")]
		public override unsafe void SetEtx (int p0, char p1)
		{
			// Two stack slots, index then character, in the order "(IC)V" expects.
			const string __id = "setEtx.(IC)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setInputMethod' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setInputMethod", "(Ljava/lang/String;)V", "GetSetInputMethod_Ljava_lang_String_Handler")]
		public override unsafe void SetInputMethod (string? p0)
		{
			// Needs a Java string, so the managed string is converted before the call.
			const string __id = "setInputMethod.(Ljava/lang/String;)V";
			// Creates a new JNI local reference holding a copy of p0's characters.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Deletes the local reference even if the call throws, so repeated calls on a
				// long-lived thread do not exhaust the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setStx' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='char']]"
		[global::Android.Runtime.Register ("setStx", "(IC)V", "GetSetStx_ICHandler")]
		public override unsafe void SetStx (int p0, char p1)
		{
			// Same two-slot pattern as SetEtx, aimed at setStx.
			const string __id = "setStx.(IC)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setTrackEnabled' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("setTrackEnabled", "(IZ)V", "GetSetTrackEnabled_IZHandler")]
		public override unsafe void SetTrackEnabled (int p0, bool p1)
		{
			// Sends the index and the boolean to setTrackEnabled.
			const string __id = "setTrackEnabled.(IZ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.belleto.device']/class[@name='MagneticStripeCardReader']/method[@name='setTrackOrder' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("setTrackOrder", "(III)V", "GetSetTrackOrder_IIIHandler")]
		public override unsafe void SetTrackOrder (int p0, int p1, int p2)
		{
			// Three stack slots carry the ints to setTrackOrder in the order the caller gave them.
			const string __id = "setTrackOrder.(III)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			__args [2] = new JniArgumentValue (p2);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
		}

	}
}
