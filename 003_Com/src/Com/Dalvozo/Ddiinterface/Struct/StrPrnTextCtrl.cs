/*
 * Wraps a Java object so managed code can read and change seven int settings: Align, Ascsize,
 * Asczoom, Font, Nativesize, Nativezoom and Offset. Each getter and each SetX method forwards to
 * the Java method of the same name through the static _members table, looked up by a
 * "name.signature" string. The values therefore live in the Java object and not in this wrapper.
 * Each member also has a lazily cached static delegate and an n_ callback, so a Java call on an
 * instance of a managed subclass reaches the overriding C# member. Unlike ordinary setters, every
 * SetX here returns the int produced by the Java method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface.Struct
{
    [Android.Runtime.Register("com/dalvozo/ddiinterface/struct/StrPrnTextCtrl", DoNotGenerateAcw=true)]
    public class StrPrnTextCtrl : global::Java.Lang.Object
    {
        /// <summary>
        /// Gives the JNI class handle that _members resolved from the JNI class name it was built
        /// with, for code in this assembly that needs the raw Java class.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// The base Java.Lang.Object routes its JNI calls through this member table, so returning
        /// _members makes every lookup use this class's Java type.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Reports the Java class handle of this binding to the base class, which compares it with
        /// the runtime class of an instance when it dispatches calls.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Reports the managed type that pairs with ThresholdClass, so the base class can tell this
        /// exact type apart from a managed subclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java reference instead of creating a new Java object; transfer states
        /// whether this wrapper takes over the reference (TransferLocalRef) or leaves it with the
        /// caller (DoNotTransfer).
        /// </summary>
        protected StrPrnTextCtrl(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Created once and shared by every instance; all getters, setters and the constructor
        /// resolve and cache their Java method IDs through it.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members =
            new XAPeerMembers ("com/dalvozo/ddiinterface/struct/StrPrnTextCtrl", typeof (StrPrnTextCtrl));

        /// <summary>
        /// Binds this constructor to the Java no-argument constructor "()V".
        /// </summary>
        [Register (".ctor", "()V", "")]
        public unsafe StrPrnTextCtrl () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The base constructor runs first with IntPtr.Zero; if a handle is already set by
            // then, the Java object exists and creating a second one would orphan it.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Passing GetType() instead of this class's type lets a managed subclass be
                // created as its own Java type rather than as the bound base class.
                JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                // Takes over the local reference returned above so it is turned into the wrapper's
                // own handle instead of staying open in the JNI frame.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction only after SetHandle, so the Java object is already bound
                // to this wrapper when creation finishes.
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

        /// <summary>
        /// Cached on first request and reused afterwards; the name GetGetAlignHandler in the
        /// Register attribute on Align is how the runtime finds this method when it registers
        /// native callbacks.
        /// </summary>
        static Delegate? cb_getAlign;
        static Delegate GetGetAlignHandler ()
        {
            if (cb_getAlign == null)
                cb_getAlign = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAlign);
            return cb_getAlign;
        }

        /// <summary>
        /// Called from Java: finds the managed wrapper for the Java this without taking ownership
        /// of the reference, then reads the virtual Align, so an override in a subclass supplies
        /// the value.
        /// </summary>
        static int n_GetAlign (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Align;
        }

        /// <summary>
        /// Every read crosses into Java; no value is cached on the managed side, so two reads can
        /// differ if Java code changes the field in between.
        /// </summary>
        public virtual unsafe int Align {
            [Register ("getAlign", "()I", "GetGetAlignHandler")]
            get {
                const string __id = "getAlign.()I";

                try {
                    // Passing null as the argument pointer matches the empty parameter list of
                    // "()I"; the id string serves as the key for the cached method ID.
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Same lazy caching as cb_getAlign, but for getAscsize; the delegate is built once per
        /// process, not per instance.
        /// </summary>
        static Delegate? cb_getAscsize;
        static Delegate GetGetAscsizeHandler ()
        {
            if (cb_getAscsize == null)
                cb_getAscsize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAscsize);
            return cb_getAscsize;
        }

        /// <summary>
        /// Routes a Java call of getAscsize to the managed Ascsize, which may be overridden.
        /// </summary>
        static int n_GetAscsize (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Ascsize;
        }

        /// <summary>
        /// Reads the int through the Java getAscsize method with no arguments.
        /// </summary>
        public virtual unsafe int Ascsize {
            [Register ("getAscsize", "()I", "GetGetAscsizeHandler")]
            get {
                const string __id = "getAscsize.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Holds the delegate for the getAsczoom callback once GetGetAsczoomHandler has run.
        /// </summary>
        static Delegate? cb_getAsczoom;
        static Delegate GetGetAsczoomHandler ()
        {
            if (cb_getAsczoom == null)
                cb_getAsczoom = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetAsczoom);
            return cb_getAsczoom;
        }

        /// <summary>
        /// Java-to-managed entry for getAsczoom; DoNotTransfer leaves the Java reference owned by
        /// the caller.
        /// </summary>
        static int n_GetAsczoom (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Asczoom;
        }

        /// <summary>
        /// Forwards to Java getAsczoom "()I"; a subclass override changes what both C# and Java
        /// callers see.
        /// </summary>
        public virtual unsafe int Asczoom {
            [Register ("getAsczoom", "()I", "GetGetAsczoomHandler")]
            get {
                const string __id = "getAsczoom.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Lazily created delegate for the getFont callback.
        /// </summary>
        static Delegate? cb_getFont;
        static Delegate GetGetFontHandler ()
        {
            if (cb_getFont == null)
                cb_getFont = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetFont);
            return cb_getFont;
        }

        /// <summary>
        /// Returns the managed Font value to the Java caller.
        /// </summary>
        static int n_GetFont (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Font;
        }

        /// <summary>
        /// Reads Font from the Java object through getFont.
        /// </summary>
        public virtual unsafe int Font {
            [Register ("getFont", "()I", "GetGetFontHandler")]
            get {
                const string __id = "getFont.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Lazily created delegate for the getNativesize callback.
        /// </summary>
        static Delegate? cb_getNativesize;
        static Delegate GetGetNativesizeHandler ()
        {
            if (cb_getNativesize == null)
                cb_getNativesize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNativesize);
            return cb_getNativesize;
        }

        /// <summary>
        /// Lets Java calls of getNativesize reach a managed override of Nativesize.
        /// </summary>
        static int n_GetNativesize (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Nativesize;
        }

        /// <summary>
        /// Reads Nativesize through Java getNativesize.
        /// </summary>
        public virtual unsafe int Nativesize {
            [Register ("getNativesize", "()I", "GetGetNativesizeHandler")]
            get {
                const string __id = "getNativesize.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Lazily created delegate for the getNativezoom callback.
        /// </summary>
        static Delegate? cb_getNativezoom;
        static Delegate GetGetNativezoomHandler ()
        {
            if (cb_getNativezoom == null)
                cb_getNativezoom = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNativezoom);
            return cb_getNativezoom;
        }

        /// <summary>
        /// Lets Java calls of getNativezoom reach a managed override of Nativezoom.
        /// </summary>
        static int n_GetNativezoom (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Nativezoom;
        }

        /// <summary>
        /// Reads Nativezoom through Java getNativezoom.
        /// </summary>
        public virtual unsafe int Nativezoom {
            [Register ("getNativezoom", "()I", "GetGetNativezoomHandler")]
            get {
                const string __id = "getNativezoom.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// Lazily created delegate for the getOffset callback.
        /// </summary>
        static Delegate? cb_getOffset;
        static Delegate GetGetOffsetHandler ()
        {
            if (cb_getOffset == null)
                cb_getOffset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOffset);
            return cb_getOffset;
        }

        /// <summary>
        /// Lets Java calls of getOffset reach a managed override of Offset.
        /// </summary>
        static int n_GetOffset (IntPtr jnienv, IntPtr native__this)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Offset;
        }

        /// <summary>
        /// Reads Offset through Java getOffset; like the other getters it has no managed setter,
        /// because writes go through SetOffset.
        /// </summary>
        public virtual unsafe int Offset {
            [Register ("getOffset", "()I", "GetGetOffsetHandler")]
            get {
                const string __id = "getOffset.()I";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                    return __rm;
                } finally {
                }
            }
        }

        /// <summary>
        /// The setter callbacks use _JniMarshal_PPI_I, which takes one int and returns an int,
        /// matching the "(I)I" Java signature.
        /// </summary>
        static Delegate? cb_setAlign_I;
        static Delegate GetSetAlign_IHandler ()
        {
            if (cb_setAlign_I == null)
                cb_setAlign_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAlign_I);
            return cb_setAlign_I;
        }

        /// <summary>
        /// Passes the int from Java to the virtual SetAlign and hands its int result back to Java
        /// unchanged.
        /// </summary>
        static int n_SetAlign_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetAlign (p0);
        }

        /// <summary>
        /// Sends p0 to Java setAlign and returns whatever int that method returns; this wrapper
        /// neither checks nor changes the value.
        /// </summary>
        [Register ("setAlign", "(I)I", "GetSetAlign_IHandler")]
        public virtual unsafe int SetAlign (int p0)
        {
            const string __id = "setAlign.(I)I";

            // One stack slot is enough for the single int argument; it lives only for this call,
            // which is all the invoke needs.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

        /// <summary>
        /// Lazily created delegate for the setAscsize callback.
        /// </summary>
        static Delegate? cb_setAscsize_I;
        static Delegate GetSetAscsize_IHandler ()
        {
            if (cb_setAscsize_I == null)
                cb_setAscsize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAscsize_I);
            return cb_setAscsize_I;
        }

        /// <summary>
        /// Passes the Java argument to the virtual SetAscsize and returns its result.
        /// </summary>
        static int n_SetAscsize_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetAscsize (p0);
        }

        /// <summary>
        /// Forwards p0 to Java setAscsize "(I)I" and returns its int result.
        /// </summary>
        [Register ("setAscsize", "(I)I", "GetSetAscsize_IHandler")]
        public virtual unsafe int SetAscsize (int p0)
        {
            const string __id = "setAscsize.(I)I";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

        /// <summary>
        /// Lazily created delegate for the setAsczoom callback.
        /// </summary>
        static Delegate? cb_setAsczoom_I;
        static Delegate GetSetAsczoom_IHandler ()
        {
            if (cb_setAsczoom_I == null)
                cb_setAsczoom_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetAsczoom_I);
            return cb_setAsczoom_I;
        }

        /// <summary>
        /// Passes the Java argument to the virtual SetAsczoom and returns its result.
        /// </summary>
        static int n_SetAsczoom_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetAsczoom (p0);
        }

        /// <summary>
        /// Forwards p0 to Java setAsczoom and returns its int result.
        /// </summary>
        [Register ("setAsczoom", "(I)I", "GetSetAsczoom_IHandler")]
        public virtual unsafe int SetAsczoom (int p0)
        {
            const string __id = "setAsczoom.(I)I";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

        /// <summary>
        /// Lazily created delegate for the setFont callback.
        /// </summary>
        static Delegate? cb_setFont_I;
        static Delegate GetSetFont_IHandler ()
        {
            if (cb_setFont_I == null)
                cb_setFont_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetFont_I);
            return cb_setFont_I;
        }

        /// <summary>
        /// Passes the Java argument to the virtual SetFont and returns its result.
        /// </summary>
        static int n_SetFont_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetFont (p0);
        }

        /// <summary>
        /// Forwards p0 to Java setFont and returns its int result.
        /// </summary>
        [Register ("setFont", "(I)I", "GetSetFont_IHandler")]
        public virtual unsafe int SetFont (int p0)
        {
            const string __id = "setFont.(I)I";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

        /// <summary>
        /// Lazily created delegate for the setNativesize callback.
        /// </summary>
        static Delegate? cb_setNativesize_I;
        static Delegate GetSetNativesize_IHandler ()
        {
            if (cb_setNativesize_I == null)
                cb_setNativesize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetNativesize_I);
            return cb_setNativesize_I;
        }

        /// <summary>
        /// Passes the Java argument to the virtual SetNativesize and returns its result.
        /// </summary>
        static int n_SetNativesize_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetNativesize (p0);
        }

        /// <summary>
        /// Forwards p0 to Java setNativesize and returns its int result.
        /// </summary>
        [Register ("setNativesize", "(I)I", "GetSetNativesize_IHandler")]
        public virtual unsafe int SetNativesize (int p0)
        {
            const string __id = "setNativesize.(I)I";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

        /// <summary>
        /// Lazily created delegate for the setNativezoom callback.
        /// </summary>
        static Delegate? cb_setNativezoom_I;
        static Delegate GetSetNativezoom_IHandler ()
        {
            if (cb_setNativezoom_I == null)
                cb_setNativezoom_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetNativezoom_I);
            return cb_setNativezoom_I;
        }

        /// <summary>
        /// Passes the Java argument to the virtual SetNativezoom and returns its result.
        /// </summary>
        static int n_SetNativezoom_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetNativezoom (p0);
        }

        /// <summary>
        /// Forwards p0 to Java setNativezoom and returns its int result.
        /// </summary>
        [Register ("setNativezoom", "(I)I", "GetSetNativezoom_IHandler")]
        public virtual unsafe int SetNativezoom (int p0)
        {
            const string __id = "setNativezoom.(I)I";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

        /// <summary>
        /// Lazily created delegate for the setOffset callback.
        /// </summary>
        static Delegate? cb_setOffset_I;
        static Delegate GetSetOffset_IHandler ()
        {
            if (cb_setOffset_I == null)
                cb_setOffset_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetOffset_I);
            return cb_setOffset_I;
        }

        /// <summary>
        /// Passes the Java argument to the virtual SetOffset and returns its result.
        /// </summary>
        static int n_SetOffset_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl __this = global::Java.Lang.Object.GetObject<Com.Dalvozo.Ddiinterface.Struct.StrPrnTextCtrl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SetOffset (p0);
        }

        /// <summary>
        /// Forwards p0 to Java setOffset and returns its int result; values go across as is, with
        /// no range check on this side.
        /// </summary>
        [Register ("setOffset", "(I)I", "GetSetOffset_IHandler")]
        public virtual unsafe int SetOffset (int p0)
        {
            const string __id = "setOffset.(I)I";

            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            try {
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
            }
        }

    }
}
