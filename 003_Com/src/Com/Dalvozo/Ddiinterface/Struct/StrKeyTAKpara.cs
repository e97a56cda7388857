/*
 * Binds a Java class with four integer values, Area, SaveIndex, SourceIndex and TargetIndex, so
 * managed code can create it and use it over JNI. All four are read-only properties, because each
 * Java setter returns a value, so each is changed through its own Set method. SetArea returns an
 * int. SetSaveIndex, SetSourceIndex and SetTargetIndex return a Java byte, which arrives as a
 * signed sbyte from -128 to 127. Calls from managed code go to Java by "name.signature" ids looked
 * up in _members. Calls from Java come back through the cached n_ callbacks, so managed overrides
 * are honored.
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
    /// Register maps this type to the named Java class; DoNotGenerateAcw means no Java wrapper
    /// class is produced, since the Java class already exists.
    /// </summary>
    [Register ("com/dalvozo/ddiinterface/struct/StrKeyTAKpara", DoNotGenerateAcw=true)]
    public class StrKeyTAKpara : global::Java.Lang.Object {
        /// <summary>
        /// Cached callback delegates, one per Java method; each is null until first requested.
        /// </summary>
        private static Delegate? cb_getArea;
        private static Delegate? cb_getSaveIndex;
        private static Delegate? cb_getSourceIndex;
        private static Delegate? cb_getTargetIndex;
        private static Delegate? cb_setArea_I;
        private static Delegate? cb_setSaveIndex_I;
        private static Delegate? cb_setSourceIndex_I;
        private static Delegate? cb_setTargetIndex_I;
        /// <summary>
        /// Raw JNI handle of the bound Java class, taken from _members.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            // Supplies the base object with this class's member table for method lookups.
            get { return _members; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            // The bound class handle and managed type let the base object tell an instance of
            // exactly this type from a managed subclass.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }
        /// <summary>
        /// Wraps an existing Java object; transfer decides whether this wrapper owns the reference.
        /// </summary>
        protected StrKeyTAKpara (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
        [Register (".ctor", "()V", "")]
        public unsafe StrKeyTAKpara () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When base construction already attached a Java object, returning here avoids
            // creating a second one.
            if (Handle != IntPtr.Zero)
                return;

            // Creates the Java object for the actual runtime type, binds it with SetHandle, then
            // runs the "()V" constructor, so callbacks during construction can find this wrapper.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // TransferLocalRef hands the local reference's ownership to this wrapper.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }
        /// <summary>
        /// Builds the getArea callback on first request and caches it; there is no lock, so racing
        /// first calls may each build one and the last assignment is kept.
        /// </summary>
        static Delegate GetGetAreaHandler ()
        {
            if (cb_getArea == null)
                cb_getArea = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetArea);
            return cb_getArea;
        }

        /// <summary>
        /// Finds the managed peer without taking its reference and returns Area, letting a managed
        /// override answer the Java call.
        /// </summary>
        static int n_GetArea (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Area;
        }
        public virtual unsafe int Area
        {
            [Register ("getArea", "()I", "GetGetAreaHandler")]
            get {
                const string __id = "getArea.()I";
                // A virtual Java call, so an override of getArea in a Java subclass is the one
                // used.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }
        static Delegate GetGetSaveIndexHandler ()
        {
            if (cb_getSaveIndex == null)
                cb_getSaveIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSaveIndex);
            return cb_getSaveIndex;
        }

        /// <summary>
        /// Same route as n_GetArea, but it returns SaveIndex.
        /// </summary>
        static int n_GetSaveIndex (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SaveIndex;
        }
        public virtual unsafe int SaveIndex
        {
            [Register ("getSaveIndex", "()I", "GetGetSaveIndexHandler")]
            get {
                const string __id = "getSaveIndex.()I";
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }
        static Delegate GetGetSourceIndexHandler ()
        {
            if (cb_getSourceIndex == null)
                cb_getSourceIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSourceIndex);
            return cb_getSourceIndex;
        }

        /// <summary>
        /// Same route as n_GetArea, but it returns SourceIndex.
        /// </summary>
        static int n_GetSourceIndex (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SourceIndex;
        }
        public virtual unsafe int SourceIndex
        {
            [Register ("getSourceIndex", "()I", "GetGetSourceIndexHandler")]
            get {
                const string __id = "getSourceIndex.()I";
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }
        static Delegate GetGetTargetIndexHandler ()
        {
            if (cb_getTargetIndex == null)
                cb_getTargetIndex = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTargetIndex);
            return cb_getTargetIndex;
        }

        /// <summary>
        /// Same route as n_GetArea, but it returns TargetIndex.
        /// </summary>
        static int n_GetTargetIndex (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.TargetIndex;
        }
        public virtual unsafe int TargetIndex
        {
            [Register ("getTargetIndex", "()I", "GetGetTargetIndexHandler")]
            get {
                const string __id = "getTargetIndex.()I";
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }
        static Delegate GetSetArea_IHandler ()
        {
            if (cb_setArea_I == null)
                cb_setArea_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetArea_I);
            return cb_setArea_I;
        }

        /// <summary>
        /// Forwards Java's setArea to the managed SetArea and returns its int.
        /// </summary>
        static int n_SetArea_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetArea (p0);
        }

        /// <summary>
        /// Sends p0 to Java's setArea and returns its int result unchanged.
        /// </summary>
        [Register ("setArea", "(I)I", "GetSetArea_IHandler")]
        public virtual unsafe int SetArea (int p0)
        {
            const string __id = "setArea.(I)I";
            // A one-slot argument buffer on the stack, alive only for this call.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }
        static Delegate GetSetSaveIndex_IHandler ()
        {
            // Delegate is cast to a marshal type that takes an int and returns a byte, matching
            // the "(I)B" signature.
            if (cb_setSaveIndex_I == null)
                cb_setSaveIndex_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_B) n_SetSaveIndex_I);
            return cb_setSaveIndex_I;
        }

        /// <summary>
        /// Forwards Java's setSaveIndex to the managed method and returns its sbyte as the Java
        /// byte.
        /// </summary>
        static sbyte n_SetSaveIndex_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetSaveIndex (p0);
        }

        /// <summary>
        /// Sends p0 to Java's setSaveIndex and reads a Java byte result as sbyte, for example a
        /// Java byte of -1 arrives as -1 and not 255.
        /// </summary>
        [Register ("setSaveIndex", "(I)B", "GetSetSaveIndex_IHandler")]
        public virtual unsafe sbyte SetSaveIndex (int p0)
        {
            const string __id = "setSaveIndex.(I)B";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
            return __rm;
        }
        static Delegate GetSetSourceIndex_IHandler ()
        {
            if (cb_setSourceIndex_I == null)
                cb_setSourceIndex_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_B) n_SetSourceIndex_I);
            return cb_setSourceIndex_I;
        }

        /// <summary>
        /// Routes Java's setSourceIndex into the managed override and returns its sbyte.
        /// </summary>
        static sbyte n_SetSourceIndex_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetSourceIndex (p0);
        }

        /// <summary>
        /// Calls Java's setSourceIndex with p0 and returns its signed byte result as is.
        /// </summary>
        [Register ("setSourceIndex", "(I)B", "GetSetSourceIndex_IHandler")]
        public virtual unsafe sbyte SetSourceIndex (int p0)
        {
            const string __id = "setSourceIndex.(I)B";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
            return __rm;
        }
        static Delegate GetSetTargetIndex_IHandler ()
        {
            if (cb_setTargetIndex_I == null)
                cb_setTargetIndex_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_B) n_SetTargetIndex_I);
            return cb_setTargetIndex_I;
        }

        /// <summary>
        /// Routes Java's setTargetIndex into the managed override and returns its sbyte.
        /// </summary>
        static sbyte n_SetTargetIndex_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara __this = global::Java.Lang.Object.GetObject<global::Com.Dalvozo.Ddiinterface.Struct.StrKeyTAKpara> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetTargetIndex (p0);
        }

        /// <summary>
        /// Calls Java's setTargetIndex with p0 and returns its signed byte result as is.
        /// </summary>
        [Register ("setTargetIndex", "(I)B", "GetSetTargetIndex_IHandler")]
        public virtual unsafe sbyte SetTargetIndex (int p0)
        {
            const string __id = "setTargetIndex.(I)B";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.InstanceMethods.InvokeVirtualSByteMethod (__id, this, __args);
            return __rm;
        }
        /// <summary>
        /// Static member table keyed by the JNI class name that every id string in this class is
        /// resolved against; it is the only initialized static, so its place at the end is
        /// harmless.
        /// </summary>
        private static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrKeyTAKpara", typeof (StrKeyTAKpara));
    }
}
