/*
 * Wraps a Java object and exposes four int values to managed code through JNI, with each read or
 * write being a live call into Java. Type and ZoneId are read-write properties whose Java setters
 * return nothing. Addr and Le are read-only properties written through separate SetAddr and SetLe
 * methods, whose Java counterparts return an int. As in the other binding classes, every Java
 * method pairs a managed member that calls into Java through _members with a static n_ callback
 * and a cached delegate, so Java calls reach managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Dalvozo.Ddiinterface.Struct {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']"
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrIs23sc1604", DoNotGenerateAcw=true)]
	public class StrIs23sc1604 : global::Java.Lang.Object {

		/// <summary>
		/// JNI class handle from the shared _members table, for use by other code in this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the Java.Lang.Object base resolve method IDs for every instance through this type's
		/// static table.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, lets the runtime tell an instance of exactly this type
		/// apart from a managed subclass when it dispatches calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes ownership
		/// of it.
		/// </summary>
		protected StrIs23sc1604 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe StrIs23sc1604 () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// Skips creation when the Java side already made the object and is binding this
			// managed peer to it.
			if (Handle != IntPtr.Zero)
				return;

			// The handle is set before the Java constructor finishes, so callbacks during
			// construction can find this wrapper.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		static Delegate? cb_getAddr;
#pragma warning disable 0169
		/// <summary>
		/// Created on first request and reused; it is named in Addr's Register attribute so that
		/// Java's getAddr can reach a managed override.
		/// </summary>
		static Delegate GetGetAddrHandler ()
		{
			if (cb_getAddr == null)
				cb_getAddr = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAddr);
			return cb_getAddr;
		}

		/// <summary>
		/// Finds the managed wrapper without taking the Java reference, then reads the virtual
		/// Addr.
		/// </summary>
		static int n_GetAddr (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Addr;
		}
#pragma warning restore 0169

		public virtual unsafe int Addr {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='getAddr' and count(parameter)=0]"
			[Register ("getAddr", "()I", "GetGetAddrHandler")]
			get {
				const string __id = "getAddr.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getLe;
#pragma warning disable 0169
		static Delegate GetGetLeHandler ()
		{
			if (cb_getLe == null)
				cb_getLe = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLe);
			return cb_getLe;
		}

		static int n_GetLe (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Le;
		}
#pragma warning restore 0169

		/// <summary>
		/// Le reads its value from Java the same way Addr does; SetLe is its writer.
		/// </summary>
		public virtual unsafe int Le {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='getLe' and count(parameter)=0]"
			[Register ("getLe", "()I", "GetGetLeHandler")]
			get {
				const string __id = "getLe.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getType;
#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetType);
			return cb_getType;
		}

		/// <summary>
		/// Java's getType lands here and reads the virtual Type property, so an overriding getter
		/// runs.
		/// </summary>
		static int n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Type;
		}
#pragma warning restore 0169

		static Delegate? cb_setType_I;
#pragma warning disable 0169
		/// <summary>
		/// Uses a void-returning delegate shape, unlike SetAddr and SetLe, because Java's setType
		/// returns nothing.
		/// </summary>
		static Delegate GetSetType_IHandler ()
		{
			if (cb_setType_I == null)
				cb_setType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetType_I);
			return cb_setType_I;
		}

		/// <summary>
		/// Java's setType lands here and assigns the virtual Type property, so an overriding setter
		/// runs.
		/// </summary>
		static void n_SetType_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Type = p0;
		}
#pragma warning restore 0169

		public virtual unsafe int Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()I", "GetGetTypeHandler")]
			get {
				const string __id = "getType.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='setType' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setType", "(I)V", "GetSetType_IHandler")]
			set {
				// (I)V means one int argument and no result, which is why this setter can be a
				// plain property setter.
				const string __id = "setType.(I)V";

				// Holds one argument slot on the stack, valid only during this call.
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate? cb_getZoneId;
#pragma warning disable 0169
		static Delegate GetGetZoneIdHandler ()
		{
			if (cb_getZoneId == null)
				cb_getZoneId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetZoneId);
			return cb_getZoneId;
		}

		/// <summary>
		/// Same as n_GetType, but for the ZoneId getter.
		/// </summary>
		static int n_GetZoneId (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ZoneId;
		}
#pragma warning restore 0169

		static Delegate? cb_setZoneId_I;
#pragma warning disable 0169
		static Delegate GetSetZoneId_IHandler ()
		{
			if (cb_setZoneId_I == null)
				cb_setZoneId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetZoneId_I);
			return cb_setZoneId_I;
		}

		/// <summary>
		/// Same as n_SetType_I, but for the ZoneId setter.
		/// </summary>
		static void n_SetZoneId_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ZoneId = p0;
		}
#pragma warning restore 0169

		public virtual unsafe int ZoneId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='getZoneId' and count(parameter)=0]"
			[Register ("getZoneId", "()I", "GetGetZoneIdHandler")]
			get {
				const string __id = "getZoneId.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='setZoneId' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setZoneId", "(I)V", "GetSetZoneId_IHandler")]
			set {
				// Same one-int, void-result call shape as the Type setter.
				const string __id = "setZoneId.(I)V";

				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate? cb_setAddr_I;
#pragma warning disable 0169
		static Delegate GetSetAddr_IHandler ()
		{
			if (cb_setAddr_I == null)
				cb_setAddr_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAddr_I);
			return cb_setAddr_I;
		}

		/// <summary>
		/// Passes Java's int to the virtual SetAddr and returns its int result to Java.
		/// </summary>
		static int n_SetAddr_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetAddr (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='setAddr' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAddr", "(I)I", "GetSetAddr_IHandler")]
		public virtual unsafe int SetAddr (int p0)
		{
			const string __id = "setAddr.(I)I";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_setLe_I;
#pragma warning disable 0169
		static Delegate GetSetLe_IHandler ()
		{
			if (cb_setLe_I == null)
				cb_setLe_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLe_I);
			return cb_setLe_I;
		}

		/// <summary>
		/// Java-to-managed path for setLe, mirroring n_SetAddr_I.
		/// </summary>
		static int n_SetLe_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604 __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLe (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrIs23sc1604']/method[@name='setLe' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLe", "(I)I", "GetSetLe_IHandler")]
		public virtual unsafe int SetLe (int p0)
		{
			// Same one-int-in, int-out shape as SetAddr.
			const string __id = "setLe.(I)I";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		/// <summary>
		/// Holds the Java class name and managed type for this wrapper, and caches the class
		/// reference and the method IDs used by every member above.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrIs23sc1604", typeof (StrIs23sc1604));
	}
}
