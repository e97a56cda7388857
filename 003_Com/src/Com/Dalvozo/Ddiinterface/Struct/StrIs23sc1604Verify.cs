/*
 * Binds a Java class holding the integer values Mode, Type and Zone plus a byte array Key, so
 * managed code can create it and use it over JNI. Managed members call the Java methods by
 * "name.signature" ids looked up in the static _members table. Static n_ callbacks, reached
 * through the cached delegates named in the Register attributes, route calls from Java to managed
 * overrides. The key never crosses as a shared buffer: each crossing copies it into a new array on
 * the other side and copies changes back after the call. Mode and Zone are read-only, and change
 * through SetMode and SetZone, which return an int.
 */
using Android.Runtime;
using Com.Dalvozo.Ddiinterface.Struct;
using Java.Interop;
using Java.Lang;
using Java.Nio;
using Java.Util;
using System;
using System.Runtime.CompilerServices;

namespace Com.Dalvozo.Ddiinterface.Struct {
    /// <summary>
    /// Register maps this type to the named Java class; DoNotGenerateAcw says the Java side already
    /// exists, so no wrapper class is produced for it.
    /// </summary>
    [Register ("com/dalvozo/ddiinterface/struct/StrIs23sc1604Verify", DoNotGenerateAcw=true)]
    public class StrIs23sc1604Verify : global::Java.Lang.Object {
        /// <summary>
        /// Cached callback delegates, each null until its handler method first creates it.
        /// </summary>
        private static Delegate? cb_getMode;
        private static Delegate? cb_getType;
        private static Delegate? cb_setType_I;
        private static Delegate? cb_getZone;
        private static Delegate? cb_getKey;
        private static Delegate? cb_setKey_arrayB;
        private static Delegate? cb_setMode_I;
        private static Delegate? cb_setZone_I;
        /// <summary>
        /// Raw JNI class handle of the bound Java class, taken from _members.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            // Gives the base object this class's member table for its method lookups.
            get { return _members; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            // Reports the bound class handle and managed type so the base object can tell this
            // exact type from a managed subclass.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
        /// <summary>
        /// Wraps an existing Java object; transfer says whether the wrapper owns the passed
        /// reference.
        /// </summary>
        protected StrIs23sc1604Verify (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
        [Register (".ctor", "()V", "")]
        public unsafe StrIs23sc1604Verify () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when base construction already attached a Java object, so no second
            // instance is made.
            if (Handle != IntPtr.Zero)
                return;

            // Allocates a Java object for the runtime type, so subclasses get their own Java type;
            // SetHandle binds it before FinishCreateInstance runs the "()V" constructor, which
            // keeps callbacks made during construction working.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }
        /// <summary>
        /// Lazily builds and caches the getMode callback; there is no lock, so racing first calls
        /// may each create one and the last assignment wins.
        /// </summary>
        static Delegate GetGetModeHandler ()
        {
            if (cb_getMode == null)
                cb_getMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMode);
            return cb_getMode;
        }

        /// <summary>
        /// Finds the managed peer of the Java object without taking its reference and returns Mode,
        /// so a managed override answers Java.
        /// </summary>
        static int n_GetMode (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Mode;
        }
        public virtual unsafe int Mode
        {
            [Register ("getMode", "()I", "GetGetModeHandler")]
            get {
                const string __id = "getMode.()I";
                // Virtual invocation, so a Java subclass's getMode override is the one that runs.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }
        static Delegate GetGetTypeHandler ()
        {
            if (cb_getType == null)
                cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetType);
            return cb_getType;
        }

        static int n_GetType (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Type;
        }
        static Delegate GetSetType_IHandler ()
        {
            if (cb_setType_I == null)
                cb_setType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetType_I);
            return cb_setType_I;
        }

        /// <summary>
        /// Routes Java's setType into the managed Type setter.
        /// </summary>
        static void n_SetType_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Type = p0;
        }
        public virtual unsafe int Type
        {
            [Register ("getType", "()I", "GetGetTypeHandler")]
            get {
                const string __id = "getType.()I";
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
            [Register ("setType", "(I)V", "GetSetType_IHandler")]
            set {
                const string __id = "setType.(I)V";
                // A single stack slot holds the int argument for this call only.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            }
        }
        static Delegate GetGetZoneHandler ()
        {
            if (cb_getZone == null)
                cb_getZone = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetZone);
            return cb_getZone;
        }

        static int n_GetZone (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Zone;
        }
        public virtual unsafe int Zone
        {
            [Register ("getZone", "()I", "GetGetZoneHandler")]
            get {
                const string __id = "getZone.()I";
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }
        /// <summary>
        /// Builds the getKey callback once, typed for a call that returns an object reference.
        /// </summary>
        static Delegate GetGetKeyHandler ()
        {
            if (cb_getKey == null)
                cb_getKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetKey);
            return cb_getKey;
        }

        static IntPtr n_GetKey (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // NewArray copies the managed array into a new Java byte array and returns its
            // reference to the Java caller.
            return JNIEnv.NewArray (__this.GetKey ());
        }
        [Register ("getKey", "()[B", "GetGetKeyHandler")]
        public virtual unsafe byte[] GetKey ()
        {
            const string __id = "getKey.()[B";
            // The returned reference is a local ref; GetArray below copies the Java bytes into a
            // managed byte[] and, with TransferLocalRef, releases that reference.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
            return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
        }
        /// <summary>
        /// Builds the setKey callback, which takes an object reference and returns an int.
        /// </summary>
        static Delegate GetSetKey_arrayBHandler ()
        {
            if (cb_setKey_arrayB == null)
                cb_setKey_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetKey_arrayB);
            return cb_setKey_arrayB;
        }

        static int n_SetKey_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Copies the caller's Java array into a managed array; DoNotTransfer leaves the
            // reference to the Java caller.
            byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            int __ret = __this.SetKey (p0);
            // After the managed SetKey returns, its changes to the copy are written back into the
            // caller's Java array, so in-place edits stay visible to Java; with a null array there
            // is nothing to copy.
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
            return __ret;
        }

        [Register ("setKey", "([B)I", "GetSetKey_arrayBHandler")]
        public virtual unsafe int SetKey (byte[]? p0)
        {
            const string __id = "setKey.([B)I";
            IntPtr native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_p0);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }
                // Keeps p0 reachable until the copy-back is done.
                global::System.GC.KeepAlive (p0);
            }
        }

        static Delegate GetSetMode_IHandler ()
        {
            if (cb_setMode_I == null)
                cb_setMode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetMode_I);
            return cb_setMode_I;
        }

        /// <summary>
        /// Routes Java's setMode into the managed SetMode and returns its int.
        /// </summary>
        static int n_SetMode_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetMode (p0);
        }

        /// <summary>
        /// Calls Java's setMode with p0 and returns its int result unchanged.
        /// </summary>
        [Register ("setMode", "(I)I", "GetSetMode_IHandler")]
        public virtual unsafe int SetMode (int p0)
        {
            const string __id = "setMode.(I)I";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }
        static Delegate GetSetZone_IHandler ()
        {
            if (cb_setZone_I == null)
                cb_setZone_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetZone_I);
            return cb_setZone_I;
        }

        /// <summary>
        /// Routes Java's setZone into the managed SetZone.
        /// </summary>
        static int n_SetZone_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604Verify> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetZone (p0);
        }

        /// <summary>
        /// Calls Java's setZone with p0 and returns its int result unchanged.
        /// </summary>
        [Register ("setZone", "(I)I", "GetSetZone_IHandler")]
        public virtual unsafe int SetZone (int p0)
        {
            const string __id = "setZone.(I)I";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }
        /// <summary>
        /// Member table keyed by the JNI class name that every id string here is resolved against;
        /// it is the only initialized static, so its position does not matter.
        /// </summary>
        private static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrIs23sc1604Verify", typeof (StrIs23sc1604Verify));
    }
}
