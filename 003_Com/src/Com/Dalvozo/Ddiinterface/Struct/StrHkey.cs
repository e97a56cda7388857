/*
 * Wraps a Java object and exposes its four int values (Area, Half, Index, Len) and two byte arrays
 * (Indata, Outdata) to managed code through JNI. Each Java method has two paths: a managed member
 * that calls into Java through the static _members table, and a static n_ callback, reached
 * through a lazily cached delegate, that lets Java calls land on a managed override. No values are
 * stored on the managed side, so every read and write crosses into Java. Byte arrays are copied
 * across the boundary in both directions rather than shared, so the managed and Java arrays are
 * separate and only synced at call time.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Dalvozo.Ddiinterface.Struct {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']"
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrHkey", DoNotGenerateAcw=true)]
	public class StrHkey : global::Java.Lang.Object {

		/// <summary>
		/// Raw JNI class handle of the bound Java class, taken from the shared _members table; it
		/// is internal so other code in this assembly can pass it to JNI calls that need the class.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the Java.Lang.Object base the same static _members table, so every instance
		/// resolves its method IDs against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime tell an instance of exactly this type
		/// apart from a managed subclass when it decides how to dispatch a call into Java.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		protected StrHkey (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe StrHkey () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of Java's no-argument constructor, used to find that constructor and
			// create the object.
			const string __id = "()V";

			// A handle is already set when the Java side created the object first and is binding
			// this managed peer to it; in that case no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// Allocates the Java object for GetType(), which is a managed subclass when one is
			// being built. The handle is stored before FinishCreateInstance runs the Java
			// constructor, so callbacks made during construction can find this wrapper.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of getArea; it is null until first requested and then
		/// reused.
		/// </summary>
		static Delegate? cb_getArea;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Area. It is requested when native methods are
		/// registered for a managed subclass, so that Java calls to getArea reach the managed
		/// override.
		/// </summary>
		static Delegate GetGetAreaHandler ()
		{
			if (cb_getArea == null)
				cb_getArea = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetArea);
			return cb_getArea;
		}

		/// <summary>
		/// Entry point for Java. It finds the managed wrapper for the Java object without taking
		/// ownership of the reference, then reads the virtual Area so that any override runs.
		/// </summary>
		static int n_GetArea (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Area;
		}
#pragma warning restore 0169

		public virtual unsafe int Area {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='getArea' and count(parameter)=0]"
			[Register ("getArea", "()I", "GetGetAreaHandler")]
			get {
				const string __id = "getArea.()I";
				// Resolves and caches the method ID through _members, then calls getArea on the
				// Java object, so each read is a live call into Java.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getHalf;
#pragma warning disable 0169
		static Delegate GetGetHalfHandler ()
		{
			if (cb_getHalf == null)
				cb_getHalf = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHalf);
			return cb_getHalf;
		}

		static int n_GetHalf (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Half;
		}
#pragma warning restore 0169

		/// <summary>
		/// Half, Index and Len follow the same pattern as Area: a live int read from the Java
		/// object, plus an n_ callback and a cached delegate for managed overrides.
		/// </summary>
		public virtual unsafe int Half {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='getHalf' and count(parameter)=0]"
			[Register ("getHalf", "()I", "GetGetHalfHandler")]
			get {
				const string __id = "getHalf.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getIndex;
#pragma warning disable 0169
		static Delegate GetGetIndexHandler ()
		{
			if (cb_getIndex == null)
				cb_getIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetIndex);
			return cb_getIndex;
		}

		static int n_GetIndex (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Index;
		}
#pragma warning restore 0169

		public virtual unsafe int Index {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='getIndex' and count(parameter)=0]"
			[Register ("getIndex", "()I", "GetGetIndexHandler")]
			get {
				const string __id = "getIndex.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getLen;
#pragma warning disable 0169
		static Delegate GetGetLenHandler ()
		{
			if (cb_getLen == null)
				cb_getLen = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLen);
			return cb_getLen;
		}

		static int n_GetLen (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Len;
		}
#pragma warning restore 0169

		public virtual unsafe int Len {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='getLen' and count(parameter)=0]"
			[Register ("getLen", "()I", "GetGetLenHandler")]
			get {
				const string __id = "getLen.()I";
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_getIndata;
#pragma warning disable 0169
		static Delegate GetGetIndataHandler ()
		{
			if (cb_getIndata == null)
				cb_getIndata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIndata);
			return cb_getIndata;
		}

		/// <summary>
		/// The Java caller receives a new Java array filled from the managed result, not the
		/// managed array itself.
		/// </summary>
		static IntPtr n_GetIndata (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetIndata ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='getIndata' and count(parameter)=0]"
		[Register ("getIndata", "()[B", "GetGetIndataHandler")]
		public virtual unsafe byte[] GetIndata ()
		{
			// ()[B means no arguments and a byte array result.
			const string __id = "getIndata.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetArray copies the Java array into a new managed byte[], and TransferLocalRef
			// releases the local reference the call returned. Editing the returned array does not
			// change the Java object; write changes back with SetIndata.
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		static Delegate? cb_getOutdata;
#pragma warning disable 0169
		static Delegate GetGetOutdataHandler ()
		{
			if (cb_getOutdata == null)
				cb_getOutdata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOutdata);
			return cb_getOutdata;
		}

		static IntPtr n_GetOutdata (IntPtr jnienv, IntPtr native__this)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetOutdata ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='getOutdata' and count(parameter)=0]"
		[Register ("getOutdata", "()[B", "GetGetOutdataHandler")]
		public virtual unsafe byte[] GetOutdata ()
		{
			// Same copy-out path as GetIndata: the caller gets a managed copy of the Java array.
			const string __id = "getOutdata.()[B";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return (byte[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		static Delegate? cb_setArea_I;
#pragma warning disable 0169
		static Delegate GetSetArea_IHandler ()
		{
			if (cb_setArea_I == null)
				cb_setArea_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetArea_I);
			return cb_setArea_I;
		}

		/// <summary>
		/// Passes Java's int argument to the virtual SetArea and returns its int result to the Java
		/// caller.
		/// </summary>
		static int n_SetArea_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetArea (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='setArea' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setArea", "(I)I", "GetSetArea_IHandler")]
		public virtual unsafe int SetArea (int p0)
		{
			const string __id = "setArea.(I)I";

			// Holds one argument slot on the stack with no heap allocation; it is valid only for
			// the duration of this call.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_setHalf_I;
#pragma warning disable 0169
		static Delegate GetSetHalf_IHandler ()
		{
			if (cb_setHalf_I == null)
				cb_setHalf_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetHalf_I);
			return cb_setHalf_I;
		}

		static int n_SetHalf_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetHalf (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='setHalf' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setHalf", "(I)I", "GetSetHalf_IHandler")]
		public virtual unsafe int SetHalf (int p0)
		{
			// SetHalf, SetIndex and SetLen use the same one-int-in, int-out call shape as SetArea.
			const string __id = "setHalf.(I)I";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_setIndata_arrayB;
#pragma warning disable 0169
		static Delegate GetSetIndata_arrayBHandler ()
		{
			if (cb_setIndata_arrayB == null)
				cb_setIndata_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetIndata_arrayB);
			return cb_setIndata_arrayB;
		}

		/// <summary>
		/// The Java array reference belongs to the Java caller, hence DoNotTransfer. Its contents
		/// are copied into p0 and passed to the virtual SetIndata, then copied back so that any
		/// change the override makes to p0 is seen by Java.
		/// </summary>
		static void n_SetIndata_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetIndata (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='setIndata' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setIndata", "([B)V", "GetSetIndata_arrayBHandler")]
		public virtual unsafe void SetIndata (byte[]? p0)
		{
			const string __id = "setIndata.([B)V";
			// Creates a Java array holding a copy of p0's bytes; the Java method gets this copy,
			// never p0 itself.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Runs even if the Java call throws. Java's array contents are copied back into p0
				// and the local reference is freed. For example, p0 = {1,2,3} is sent as {1,2,3};
				// if setIndata writes 9 to element 0, p0 reads {9,2,3} on return. Writes made on
				// either side after the call are not shared.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the copy back has finished.
				GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setIndex_I;
#pragma warning disable 0169
		static Delegate GetSetIndex_IHandler ()
		{
			if (cb_setIndex_I == null)
				cb_setIndex_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetIndex_I);
			return cb_setIndex_I;
		}

		static int n_SetIndex_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetIndex (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='setIndex' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setIndex", "(I)I", "GetSetIndex_IHandler")]
		public virtual unsafe int SetIndex (int p0)
		{
			const string __id = "setIndex.(I)I";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_setLen_I;
#pragma warning disable 0169
		static Delegate GetSetLen_IHandler ()
		{
			if (cb_setLen_I == null)
				cb_setLen_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetLen_I);
			return cb_setLen_I;
		}

		static int n_SetLen_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.SetLen (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='setLen' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLen", "(I)I", "GetSetLen_IHandler")]
		public virtual unsafe int SetLen (int p0)
		{
			const string __id = "setLen.(I)I";

			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			return __rm;
		}

		static Delegate? cb_setOutdata_arrayB;
#pragma warning disable 0169
		static Delegate GetSetOutdata_arrayBHandler ()
		{
			if (cb_setOutdata_arrayB == null)
				cb_setOutdata_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOutdata_arrayB);
			return cb_setOutdata_arrayB;
		}

		/// <summary>
		/// Same copy-in, call, copy-back flow as n_SetIndata_arrayB, applied to SetOutdata.
		/// </summary>
		static void n_SetOutdata_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Dalvozo.Ddiinterface.Struct.StrHkey __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrHkey> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.SetOutdata (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvozo.ddiinterface.struct']/class[@name='StrHkey']/method[@name='setOutdata' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("setOutdata", "([B)V", "GetSetOutdata_arrayBHandler")]
		public virtual unsafe void SetOutdata (byte[]? p0)
		{
			const string __id = "setOutdata.([B)V";
			// Same pattern as SetIndata: the Java method receives a copy, and its changes are
			// copied back into p0 once the call returns.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Holds the Java class name and managed type that every member above relies on. It caches
		/// the class reference and the method IDs that the __id strings look up.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrHkey", typeof (StrHkey));
	}
}
