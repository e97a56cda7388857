/*
 * Binds a Java class so managed code can create it and read or change its integer values Mode,
 * Type and Zone over JNI. Each Java method is found by a "name.signature" id string in the shared
 * static _members table. Calls go both ways. The managed getters and setters call into Java
 * virtually. The static n_ callbacks let Java calls reach managed overrides; the runtime gets them
 * through the handler methods named in each Register attribute. Type has a void Java setter and is
 * a read-write property, while Mode and Zone are read-only and change only through SetMode and
 * SetZone, which return Java's int result.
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
    /// Register ties this managed type to the named Java class; DoNotGenerateAcw means no Java
    /// wrapper class is produced for this type, because the Java class already exists.
    /// </summary>
    [Register ("com/dalvozo/ddiinterface/struct/StrIs23sc1604ReadRc", DoNotGenerateAcw=true)]
    public class StrIs23sc1604ReadRc : global::Java.Lang.Object {
        /// <summary>
        /// Cached callback delegates, one per overridable Java method; each stays null until its
        /// handler method first builds it, and is reused after that.
        /// </summary>
        private static Delegate? cb_getMode;
        private static Delegate? cb_getType;
        private static Delegate? cb_setType_I;
        private static Delegate? cb_getZone;
        private static Delegate? cb_setMode_I;
        private static Delegate? cb_setZone_I;
        /// <summary>
        /// The JNI class handle of the bound Java class, read from _members, for code that needs
        /// the raw class reference.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            // Hands the base Java.Lang.Object the shared member table, so its lookups resolve
            // against this Java class.
            get { return _members; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            // The bound Java class handle and, below, the managed type; the base object compares
            // against these to tell an instance of exactly this type from one of a managed
            // subclass.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether the
        /// wrapper takes over the passed JNI reference.
        /// </summary>
        protected StrIs23sc1604ReadRc (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
        [Register (".ctor", "()V", "")]
        public unsafe StrIs23sc1604ReadRc () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means a Java object was already attached while the base was
            // constructed, so a second one must not be made.
            if (Handle != IntPtr.Zero)
                return;

            // Passing GetType() lets a managed subclass get an instance of its own Java type; the
            // object is allocated here, bound by SetHandle, and only then has its "()V"
            // constructor run, so callbacks made during construction find this wrapper.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // TransferLocalRef makes the wrapper take ownership of the local reference and turn it
            // into its own handle.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }
        /// <summary>
        /// Builds the getMode callback once and caches it in cb_getMode; there is no lock, so
        /// concurrent first calls may each build a delegate and the last write stays.
        /// </summary>
        static Delegate GetGetModeHandler ()
        {
            if (cb_getMode == null)
                cb_getMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMode);
            return cb_getMode;
        }

        /// <summary>
        /// Java-to-managed entry: finds the managed wrapper for the Java object without taking
        /// ownership of the reference, then reads Mode, so a managed override supplies the value
        /// Java gets.
        /// </summary>
        static int n_GetMode (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Mode;
        }
        public virtual unsafe int Mode
        {
            [Register ("getMode", "()I", "GetGetModeHandler")]
            get {
                const string __id = "getMode.()I";
                // A virtual Java call, so an override of getMode in a Java subclass is what
                // answers; null means no arguments.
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
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Type;
        }
        static Delegate GetSetType_IHandler ()
        {
            if (cb_setType_I == null)
                cb_setType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetType_I);
            return cb_setType_I;
        }

        /// <summary>
        /// Passes the int from Java through the managed Type setter, so a managed override of the
        /// setter runs.
        /// </summary>
        static void n_SetType_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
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
                // A one-slot argument buffer on the stack, valid only for the duration of this
                // call.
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
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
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
        static Delegate GetSetMode_IHandler ()
        {
            if (cb_setMode_I == null)
                cb_setMode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetMode_I);
            return cb_setMode_I;
        }

        /// <summary>
        /// Forwards Java's setMode to the managed SetMode and returns its int to the Java caller.
        /// </summary>
        static int n_SetMode_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetMode (p0);
        }

        /// <summary>
        /// Sends p0 to Java's setMode and returns that method's int result unchanged; this code
        /// gives the value no meaning.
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

        static int n_SetZone_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrIs23sc1604ReadRc> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetZone (p0);
        }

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
        /// Static member table keyed by the JNI class name; every id string in this class is looked
        /// up through it. It is the only static field with an initializer, so its place at the end
        /// of the class does not affect the others.
        /// </summary>
        private static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrIs23sc1604ReadRc", typeof (StrIs23sc1604ReadRc));
    }
}
