/*
 * Binds managed code to a Java StrSle4442 object through JNI. Its getAddr, getArea and getLe
 * methods become read-only int properties, and setAddr, setArea and setLe become methods that take
 * an int and return the int the Java method yields. Managed calls go through the static _members
 * table, which finds each Java method by name plus JNI signature. Java calls come back through the
 * n_ callbacks, which reach the virtual managed members, so managed overrides are what Java sees.
 * The cached delegates and _members are static and shared by all instances.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace Com.Dalvozo.Ddiinterface.Struct {
	/// <summary>
	/// Managed peer of the Java class com/dalvozo/ddiinterface/struct/StrSle4442. No Java wrapper
	/// is emitted for it, so the Java class must be supplied by the device library.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrSle4442", DoNotGenerateAcw=true)]
	public class StrSle4442 : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java StrSle4442 class, taken from _members. The `new` modifier hides the
		/// inherited member with this name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Exposes this class's member table, so lookups made through Java.Lang.Object resolve
		/// against StrSle4442.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class handle paired with ThresholdType. Both come from the same _members entry.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Always the managed StrSle4442 type recorded in _members, regardless of the instance's
		/// runtime type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java StrSle4442 reference. The transfer argument says whether this
		/// peer now owns the reference.
		/// </summary>
		protected StrSle4442 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Builds a new Java StrSle4442 with its "()V" constructor and attaches it to this managed
		/// object.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrSle4442 () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when the Java object came first and this peer is being constructed
			// for it. Creating another Java instance here would detach the peer from the existing
			// one.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
			
				// GetType() lets a subclass get a Java object of its own registered type. This
				// step returns a local reference to an object whose constructor has not run yet.
				JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// The peer takes over the local reference, and the handle must be set before the
				// constructor call that follows.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object now bound to this peer.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			
			} finally {
			}
		}

		/// <summary>
		/// Delegate for n_GetAddr. It is created lazily and then reused.
		/// </summary>
		static Delegate cb_getAddr;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the Register attribute on Addr. Only the first
		/// call builds the delegate.
		/// </summary>
		static Delegate GetGetAddrHandler ()
		{
			if (cb_getAddr == null)
				cb_getAddr = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAddr);
			return cb_getAddr;
		}

		/// <summary>
		/// Entry from Java for getAddr. It resolves the managed peer without owning native__this
		/// and returns the virtual Addr, so overrides take effect.
		/// </summary>
		static int n_GetAddr (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Addr;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Every read makes one JNI call to Java getAddr. No value is kept on the managed side.
		/// </summary>
		public virtual unsafe int Addr {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4442']/method[@name='getAddr' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getAddr", "()I", "GetGetAddrHandler")]
			get {
				// Key combining the method name with signature "()I", meaning no arguments and an
				// int result.
				const string __id = "getAddr.()I";
			
				// Passes no argument block, since getAddr has no parameters.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate for the Area getter callback, built on first use.
		/// </summary>
		static Delegate cb_getArea;
#pragma warning disable 0169
		static Delegate GetGetAreaHandler ()
		{
			if (cb_getArea == null)
				cb_getArea = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetArea);
			return cb_getArea;
		}

		/// <summary>
		/// Java calls to getArea come here and are answered by the managed Area property.
		/// </summary>
		static int n_GetArea (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Area;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards each read to Java getArea, signature "()I", and returns the int as received.
		/// </summary>
		public virtual unsafe int Area {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4442']/method[@name='getArea' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getArea", "()I", "GetGetAreaHandler")]
			get {
				const string __id = "getArea.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate cache for the Le getter callback.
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
		/// Java-to-managed path for getLe. It reads the virtual Le.
		/// </summary>
		static int n_GetLe (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Le;
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads go straight through to Java getLe.
		/// </summary>
		public virtual unsafe int Le {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4442']/method[@name='getLe' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getLe", "()I", "GetGetLeHandler")]
			get {
				const string __id = "getLe.()I";
			
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		/// <summary>
		/// Delegate for n_SetAddr_I, created once and shared.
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
		/// Java calls to setAddr reach the managed SetAddr here, and its int result goes back to
		/// Java.
		/// </summary>
		static int n_SetAddr_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetAddr (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4442']/method[@name='setAddr' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setAddr", "(I)I", "GetSetAddr_IHandler")]
		public virtual unsafe int SetAddr (int p0)
		{
			// Signature "(I)I" means one int in and one int out. For example, SetAddr(3) calls
			// Java setAddr(3) and returns that call's int unchanged.
			const string __id = "setAddr.(I)I";
		
			// A single stack slot holds p0 for the duration of the call.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Delegate for the setArea callback, built on first request.
		/// </summary>
		static Delegate cb_setArea_I;
#pragma warning disable 0169
		static Delegate GetSetArea_IHandler ()
		{
			if (cb_setArea_I == null)
				cb_setArea_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetArea_I);
			return cb_setArea_I;
		}

		/// <summary>
		/// Routes Java setArea calls to the virtual SetArea and returns its result.
		/// </summary>
		static int n_SetArea_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetArea (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4442']/method[@name='setArea' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setArea", "(I)I", "GetSetArea_IHandler")]
		public virtual unsafe int SetArea (int p0)
		{
			// Calls Java setArea with p0 as its only argument and returns the resulting int. No
			// range check is done here.
			const string __id = "setArea.(I)I";
		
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
		/// Java-to-managed entry for setLe. It passes p0 through and returns SetLe's result.
		/// </summary>
		static int n_SetLe_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442 __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrSle4442> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.SetLe (p0);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrSle4442']/method[@name='setLe' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setLe", "(I)I", "GetSetLe_IHandler")]
		public virtual unsafe int SetLe (int p0)
		{
			// Sends p0 to Java setLe, signature "(I)I", and returns its int.
			const string __id = "setLe.(I)I";
		
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Static member table shared by every instance. It is set up once from the JNI class name
		/// and managed type, and it serves all the "name.signature" lookups above.
		/// </summary>
		private static  readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrSle4442", typeof (StrSle4442));
	}
}
