/*
 * Lets managed code drive a Java StrSle4428 object through JNI. Its getAddr, getLe and getProtect
 * methods become read-only int properties, and setAddr, setLe and setProtect become methods that
 * take an int and return an int. Each managed call goes through the static _members table, which
 * finds the Java method by name and JNI signature and invokes it on the Java instance behind this
 * peer. Calls from Java enter through the static n_ callbacks, which the runtime binds through the
 * handler named in each Register attribute. Those callbacks call the same virtual members, so a
 * managed subclass override also answers Java callers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace Com.Dalvozo.Ddiinterface.Struct {
	/// <summary>
	/// Managed peer of the Java class com/dalvozo/ddiinterface/struct/StrSle4428. DoNotGenerateAcw
	/// means no Java wrapper is emitted for this type, so the Java class itself must already exist
	/// in the device library at run time.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrSle4428", DoNotGenerateAcw=true)]
	public class StrSle4428 : global::Java.Lang.Object {

		/// <summary>
		/// JNI class handle for StrSle4428, read from the shared _members table. The `new` modifier
		/// hides the inherited member of the same name, so code in this assembly gets this class's
		/// handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object this class's member table, so lookups made through the
		/// base type resolve against StrSle4428.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle the runtime pairs with ThresholdType. Both come from _members, so the
		/// two always describe the same class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered in _members, which is StrSle4428 itself, even when the instance
		/// is a subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java StrSle4428 reference that already exists. The
		/// transfer argument decides whether this peer takes over that reference or the caller
		/// keeps it.
		/// </summary>
		protected StrSle4428 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java StrSle4428 through its no-argument constructor, JNI signature "()V",
		/// and binds it to this peer.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrSle4428 () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists and the runtime is only
			// building its managed peer. Returning here stops a second Java instance from being
			// created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
			
				// Passing GetType() instead of typeof(StrSle4428) lets a managed subclass get an
				// instance of its own Java type. This step only allocates the object and returns a
				// local reference.
				JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// TransferLocalRef hands the local reference from the previous step to this peer.
				// The handle has to be in place before FinishCreateInstance runs the constructor
				// on this object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java "()V" constructor on the object that was just bound.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			
			} finally {
			}
		}

		/// <summary>
		/// Delegate for n_GetAddr. It is created on first request and then reused for every later
		/// registration.
		/// </summary>
		static Delegate cb_getAddr;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of Addr, so the runtime asks for it when getAddr must be
		/// routed to managed code. Because of the null check, later calls return the same delegate.
		/// </summary>
		static Delegate GetGetAddrHandler ()
		{
			if (cb_getAddr == null)
				cb_getAddr = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAddr);
			return cb_getAddr;
		}

		/// <summary>
		/// Java-to-managed entry for getAddr. It finds the managed peer of native__this without
		/// taking ownership of that reference, then reads the virtual Addr, so a managed override
		/// supplies the value Java receives.
		/// </summary>
		static int n_GetAddr (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Addr;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read calls Java getAddr. Nothing is cached on the managed side, so two reads can
		/// differ if Java changed the value between them.
		/// </summary>
		public virtual unsafe int Addr {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4428']/method[@name='getAddr' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAddr", "()I", "GetGetAddrHandler")]
			get {
				// Lookup key made of the Java name, a dot and the JNI signature. Here "()I" means
				// no parameters and an int result.
				const string __id = "getAddr.()I";
			
				// Passes null because getAddr takes no arguments. The int is returned exactly as
				// Java gave it.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Lazily built delegate for the Le getter callback, following the same pattern as
		/// cb_getAddr.
		/// </summary>
		static Delegate cb_getLe;
#pragma warning disable 0169
		static Delegate GetGetLeHandler ()
		{
			if (cb_getLe == null)
				cb_getLe = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLe);
			return cb_getLe;
		}

		/// <summary>
		/// Java-to-managed entry for getLe. It works like n_GetAddr but reads the Le property.
		/// </summary>
		static int n_GetLe (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Le;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read-through to Java getLe, signature "()I". Every read is a separate JNI call.
		/// </summary>
		public virtual unsafe int Le {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4428']/method[@name='getLe' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getLe", "()I", "GetGetLeHandler")]
			get {
				const string __id = "getLe.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Cache for the Protect callback delegate. GetGetProtectHandler fills it the first time it
		/// is asked.
		/// </summary>
		static Delegate cb_getProtect;
#pragma warning disable 0169
		static Delegate GetGetProtectHandler ()
		{
			if (cb_getProtect == null)
				cb_getProtect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetProtect);
			return cb_getProtect;
		}

		/// <summary>
		/// Java calls to getProtect arrive here and are answered from the managed Protect property.
		/// </summary>
		static int n_GetProtect (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Protect;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards each read to Java getProtect and returns its int unchanged.
		/// </summary>
		public virtual unsafe int Protect {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4428']/method[@name='getProtect' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getProtect", "()I", "GetGetProtectHandler")]
			get {
				const string __id = "getProtect.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate for n_SetAddr_I, built once and then shared.
		/// </summary>
		static Delegate cb_setAddr_I;
#pragma warning disable 0169
		static Delegate GetSetAddr_IHandler ()
		{
			if (cb_setAddr_I == null)
				cb_setAddr_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAddr_I);
			return cb_setAddr_I;
		}

		/// <summary>
		/// Java-to-managed entry for setAddr. The int p0 is passed through unchanged, and the
		/// result of the managed SetAddr, including any override, goes back to Java.
		/// </summary>
		static int n_SetAddr_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetAddr (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4428']/method[@name='setAddr' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setAddr", "(I)I", "GetSetAddr_IHandler")]
		public virtual unsafe int SetAddr (int p0)
		{
			// Signature "(I)I" means one int parameter and an int result. For example, SetAddr(5)
			// puts 5 in the single argument slot, calls Java setAddr(5) and returns whatever int
			// that method gives. Neither p0 nor the result is checked here.
			const string __id = "setAddr.(I)I";
		
			// One stack slot holds the single argument. It is released automatically when the
			// method returns.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached delegate for the setLe callback.
		/// </summary>
		static Delegate cb_setLe_I;
#pragma warning disable 0169
		static Delegate GetSetLe_IHandler ()
		{
			if (cb_setLe_I == null)
				cb_setLe_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLe_I);
			return cb_setLe_I;
		}

		/// <summary>
		/// Sends Java setLe calls to the managed SetLe and returns its result to the caller.
		/// </summary>
		static int n_SetLe_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetLe (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4428']/method[@name='setLe' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setLe", "(I)I", "GetSetLe_IHandler")]
		public virtual unsafe int SetLe (int p0)
		{
			// Calls Java setLe with p0 as its only argument and returns that method's int as is.
			const string __id = "setLe.(I)I";
		
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Cached delegate for the setProtect callback, built on first request.
		/// </summary>
		static Delegate cb_setProtect_I;
#pragma warning disable 0169
		static Delegate GetSetProtect_IHandler ()
		{
			if (cb_setProtect_I == null)
				cb_setProtect_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetProtect_I);
			return cb_setProtect_I;
		}

		/// <summary>
		/// Java-to-managed entry for setProtect. It returns the managed SetProtect result to Java.
		/// </summary>
		static int n_SetProtect_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4428> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetProtect (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4428']/method[@name='setProtect' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setProtect", "(I)I", "GetSetProtect_IHandler")]
		public virtual unsafe int SetProtect (int p0)
		{
			// Passes p0 to Java setProtect, signature "(I)I", and returns its int result
			// unchanged.
			const string __id = "setProtect.(I)I";
		
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Shared by every member and instance. It is created once during type initialisation from
		/// the JNI class name and managed type, and it caches the methods looked up through the
		/// "name.signature" keys above.
		/// </summary>
		private static  readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrSle4428", typeof (StrSle4428));
	}
}
