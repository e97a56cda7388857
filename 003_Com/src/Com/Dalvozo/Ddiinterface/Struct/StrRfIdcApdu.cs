/*
 * Wraps a Java object that holds an int Len and a byte array, using the same pattern of peer
 * table, lazily cached delegates and n_ callbacks as the other bindings. Len is an ordinary
 * read/write property whose setter returns void. The array is read through GetApdu and written
 * through SetApdu, and every crossing copies bytes between a managed byte[] and a Java byte[]. A
 * byte[] returned by GetApdu is a separate copy, so changing it does not alter the Java object
 * until it is passed to SetApdu.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct
{
    [global::Android.Runtime.Register ("com/dalvozo/ddiinterface/struct/StrRfIdcApdu", DoNotGenerateAcw=true)]
    public class StrRfIdcApdu : global::Java.Lang.Object
    {
        /// <summary>
        /// Gives the JNI class handle resolved by _members.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference; transfer decides whether this wrapper owns it.
        /// </summary>
        protected StrRfIdcApdu (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Shared by all instances; it caches method IDs for getLen, setLen, getApdu and setApdu.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members =
            new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrRfIdcApdu", typeof (StrRfIdcApdu));

        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe StrRfIdcApdu () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when base construction has already bound a Java object.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Using GetType() lets a managed subclass be created as its own Java type.
                global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

        static Delegate? cb_getLen;
        static Delegate GetGetLenHandler ()
        {
            if (cb_getLen == null)
                cb_getLen = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetLen);
            return cb_getLen;
        }

        /// <summary>
        /// Java-to-managed entry for getLen, answered by the virtual Len.
        /// </summary>
        static int n_GetLen (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Len;
        }
        static Delegate? cb_setLen_I;
        static Delegate GetSetLen_IHandler ()
        {
            // Uses _JniMarshal_PPI_V because setLen "(I)V" returns nothing.
            if (cb_setLen_I == null)
                cb_setLen_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetLen_I);
            return cb_setLen_I;
        }

        /// <summary>
        /// Applies the Java argument through the virtual Len setter.
        /// </summary>
        static void n_SetLen_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Len = p0;
        }

        public virtual unsafe int Len {
            [Register ("getLen", "()I", "GetGetLenHandler")]
            get {
                const string __id = "getLen.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }

            // Unlike the setters in the other bindings, this one returns void, so Java gives no
            // result back.
            [Register ("setLen", "(I)V", "GetSetLen_IHandler")]
            set {
                const string __id = "setLen.(I)V";

                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                try {
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        static Delegate? cb_getApdu;
        static Delegate GetGetApduHandler ()
        {
            if (cb_getApdu == null)
                cb_getApdu = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetApdu);
            return cb_getApdu;
        }

        static IntPtr n_GetApdu (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The managed array returned by the override is copied into a new Java array, and its
            // local reference goes back to the Java caller.
            return JNIEnv.NewArray (__this.GetApdu ());
        }

        [Register ("getApdu", "()[B", "GetGetApduHandler")]
        public virtual unsafe byte[] GetApdu ()
        {
            const string __id = "getApdu.()[B";

            try {
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Copies the Java array into a new managed byte[] and, because of
                // TransferLocalRef, releases the local reference it was given.
                return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
            }
        }

        static Delegate? cb_setApdu_arrayB;
        static Delegate GetSetApdu_arrayBHandler ()
        {
            if (cb_setApdu_arrayB == null)
                cb_setApdu_arrayB = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetApdu_arrayB);
            return cb_setApdu_arrayB;
        }

        static void n_SetApdu_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrRfIdcApdu> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Makes a managed copy of the caller's Java array; DoNotTransfer leaves that reference
            // with the Java caller.
            byte[]? p0 = (byte[]?) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.SetApdu (p0);
            // Copies the managed bytes back after the call, so changes an override makes to p0
            // reach the Java array the caller passed in; skipped when p0 is null.
            if (p0 != null)
                JNIEnv.CopyArray (p0, native_p0);
        }

        [Register ("setApdu", "([B)V", "GetSetApdu_arrayBHandler")]
        public virtual unsafe void SetApdu (byte[]? p0)
        {
            const string __id = "setApdu.([B)V";

            // Copies p0 into a new Java array, because Java cannot read the managed array
            // directly.
            var native_p0 = JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Copies any changes Java made to the array back into p0, then frees the local
                // reference; both steps run only when p0 is non-null, even if the call throws.
                if (p0 != null) {
                    JNIEnv.CopyArray (native_p0, p0);
                    JNIEnv.DeleteLocalRef (native_p0);
                }

                // Keeps p0 reachable until the Java call and the copy-back have finished.
                GC.KeepAlive (p0);
            }
        }

    }
}
