/*
 * Exposes a Java object with four int values (Baud, Databits, Parity, Stopbits) to managed code
 * through JNI, and keeps no copy of them itself. Each getter and setter looks up its Java method
 * in the shared _members table by a name-and-signature key and invokes it on the wrapped Java
 * object. In the other direction, each Register attribute names a handler that returns a cached
 * delegate, so a Java call can reach the matching virtual C# member and a managed subclass can
 * override it. A constructor must attach a Java object before any member is used.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct {
	/// <summary>
	/// DoNotGenerateAcw=true binds this type to a Java class that already exists, so no Java
	/// callable wrapper is made for it; the string is the JNI class name all lookups resolve
	/// against.
	/// </summary>
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrComAttr", DoNotGenerateAcw=true)]
	public class StrComAttr : global::Java.Lang.Object {
		/// <summary>
		/// Static and shared by every instance and callback here: it holds the Java class reference
		/// and the method IDs keyed by strings such as "getBaud.()I".
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrComAttr", typeof (StrComAttr));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from _members so other code can reach the class
		/// without a lookup of its own.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's _members makes the inherited Java.Lang.Object code resolve
		/// members against this Java class rather than a base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this wrapper
		/// level binds; the runtime compares them with the instance's real type, such as a managed
		/// subclass, when dispatching calls.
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
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the passed reference or leaves it with the caller.
		/// </summary>
		protected StrComAttr (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrComAttr']/constructor[@name='StrComAttr' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe StrComAttr () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor ran with IntPtr.Zero, so a non-zero Handle means a Java object
			// is already attached; creating another would leave two Java objects for one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			try {
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
			// Passing GetType() lets a managed subclass create its own Java class; Start,
			// SetHandle and Finish must run in this order with the same "()V" signature.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), __args);
			// TransferLocalRef hands the local reference from StartCreateInstance to this wrapper,
			// which then owns it.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls of getBaud; created on the first request from GetGetBaudHandler
		/// and reused afterwards.
		/// </summary>
		static Delegate cb_getBaud;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Baud; the runtime calls it when binding the Java
		/// method to managed code, and the wrapped delegate points at n_GetBaud.
		/// </summary>
		static Delegate GetGetBaudHandler ()
		{
			if (cb_getBaud == null)
				cb_getBaud = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetBaud);
			return cb_getBaud;
		}

		/// <summary>
		/// Entry point for a Java call of getBaud routed to managed code: finds the managed wrapper
		/// for native__this without taking the caller's reference, then reads the virtual Baud so
		/// an override's value goes back to Java.
		/// </summary>
		static int n_GetBaud (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Baud;
		}
#pragma warning restore 0169

		/// <summary>
		/// Databits, Parity and Stopbits use the same cached-delegate and callback pattern as Baud,
		/// differing only in the Java method served.
		/// </summary>
		static Delegate cb_getDatabits;
#pragma warning disable 0169
		static Delegate GetGetDatabitsHandler ()
		{
			if (cb_getDatabits == null)
				cb_getDatabits = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDatabits);
			return cb_getDatabits;
		}

		static int n_GetDatabits (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Databits;
		}
#pragma warning restore 0169

		static Delegate cb_getParity;
#pragma warning disable 0169
		static Delegate GetGetParityHandler ()
		{
			if (cb_getParity == null)
				cb_getParity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetParity);
			return cb_getParity;
		}

		static int n_GetParity (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Parity;
		}
#pragma warning restore 0169

		static Delegate cb_getStopbits;
#pragma warning disable 0169
		static Delegate GetGetStopbitsHandler ()
		{
			if (cb_getStopbits == null)
				cb_getStopbits = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetStopbits);
			return cb_getStopbits;
		}

		static int n_GetStopbits (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.Stopbits;
		}
#pragma warning restore 0169

		/// <summary>
		/// Every read is a JNI call to Java getBaud; nothing is cached, so a value changed on the
		/// Java side shows on the next read.
		/// </summary>
		public virtual unsafe int Baud {
			[Register ("getBaud", "()I", "GetGetBaudHandler")] get {
				// Key into the _members method cache: the Java method name, a dot, then its JNI
				// signature, here no arguments and an int result.
				const string __id = "getBaud.()I";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe int Databits {
			[Register ("getDatabits", "()I", "GetGetDatabitsHandler")] get {
				const string __id = "getDatabits.()I";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe int Parity {
			[Register ("getParity", "()I", "GetGetParityHandler")] get {
				const string __id = "getParity.()I";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe int Stopbits {
			[Register ("getStopbits", "()I", "GetGetStopbitsHandler")] get {
				const string __id = "getStopbits.()I";
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [0];
					int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_setBaud_I;
#pragma warning disable 0169
		static Delegate GetSetBaud_IHandler ()
		{
			if (cb_setBaud_I == null)
				cb_setBaud_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetBaud_I);
			return cb_setBaud_I;
		}

		/// <summary>
		/// Java-to-managed path for setBaud: p0 arrives as a Java int and the int returned by the
		/// virtual SetBaud goes back to the Java caller unchanged.
		/// </summary>
		static int n_SetBaud_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetBaud (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrComAttr']/method[@name='setBaud' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setBaud", "(I)I", "GetSetBaud_IHandler")]
		public virtual unsafe int SetBaud (int p0)
		{
			const string __id = "setBaud.(I)I";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The int fills the single argument slot; the slot count must match the one
				// parameter in "(I)I".
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				int __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setDatabits_I;
#pragma warning disable 0169
		/// <summary>
		/// Unlike setBaud, Java setDatabits returns a byte, so this delegate's return type is
		/// sbyte.
		/// </summary>
		static Delegate GetSetDatabits_IHandler ()
		{
			if (cb_setDatabits_I == null)
				cb_setDatabits_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, sbyte>) n_SetDatabits_I);
			return cb_setDatabits_I;
		}

		static sbyte n_SetDatabits_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetDatabits (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrComAttr']/method[@name='setDatabits' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setDatabits", "(I)B", "GetSetDatabits_IHandler")]
		public virtual unsafe sbyte SetDatabits (int p0)
		{
			// The B in "(I)B" is a Java byte, which is signed: a Java result of 0xFF arrives here
			// as -1, and unchecked((byte)result) gives 255 if an unsigned reading is wanted.
			const string __id = "setDatabits.(I)B";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setParity_I;
#pragma warning disable 0169
		static Delegate GetSetParity_IHandler ()
		{
			if (cb_setParity_I == null)
				cb_setParity_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, sbyte>) n_SetParity_I);
			return cb_setParity_I;
		}

		static sbyte n_SetParity_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetParity (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrComAttr']/method[@name='setParity' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setParity", "(I)B", "GetSetParity_IHandler")]
		public virtual unsafe sbyte SetParity (int p0)
		{
			// Same shape as SetDatabits: one int argument and a signed byte result read with
			// InvokeVirtualSByteMethod.
			const string __id = "setParity.(I)B";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_setStopbits_I;
#pragma warning disable 0169
		static Delegate GetSetStopbits_IHandler ()
		{
			if (cb_setStopbits_I == null)
				cb_setStopbits_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, sbyte>) n_SetStopbits_I);
			return cb_setStopbits_I;
		}

		static sbyte n_SetStopbits_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrComAttr> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.SetStopbits (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrComAttr']/method[@name='setStopbits' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setStopbits", "(I)B", "GetSetStopbits_IHandler")]
		public virtual unsafe sbyte SetStopbits (int p0)
		{
			const string __id = "setStopbits.(I)B";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (p0);
				sbyte __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

	}
}
