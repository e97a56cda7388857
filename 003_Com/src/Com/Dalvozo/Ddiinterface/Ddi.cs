/*
 * Exposes static Java methods of a device interface class to C#, one wrapper per Java method. Each
 * wrapper forwards its arguments over JNI and returns the Java method's int result unchanged. It
 * packs the arguments into a stack-allocated JniArgumentValue buffer whose count and order match
 * the JNI descriptor in its Register attribute, then calls
 * _members.StaticMethods.InvokeInt32Method with a "name.descriptor" key. Managed arrays are copied
 * into new Java arrays before the call, then copied back into the caller's arrays and released in
 * a finally block, so values the Java side writes reach the caller even if the invocation throws.
 * The wrappers keep no state and enforce no call order between themselves.
 */
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface
{
    public sealed partial class Ddi : global::Java.Lang.Object
    {
        [global::Android.Runtime.Register ("ddi_innerkey_nes_sm4_decrypt", "(IIIB[B[BI[B[I)I", "")]
        public static unsafe int Ddi_innerkey_nes_sm4_decrypt (int p0, int p1, int p2, sbyte p3, byte[] p4, byte[] p5, int p6, byte[] p7, int[] p8)
        {
            // Each managed array becomes a new Java array holding a copy of its contents. The Java
            // side works only on this copy, so its writes reach p4, p5, p7 and p8 solely through
            // the copy-back in the finally block.
            var __p4 = global::Android.Runtime.JNIEnv.NewArray (p4);
            var __p5 = global::Android.Runtime.JNIEnv.NewArray (p5);
            var __p7 = global::Android.Runtime.JNIEnv.NewArray (p7);
            var __p8 = global::Android.Runtime.JNIEnv.NewArray (p8);
            try {
                // Nine slots, one per descriptor parameter. A slot's index must equal its
                // parameter's position, and array slots must hold the Java handles (__p4 and so
                // on), not the managed arrays.
                JniArgumentValue* __args = stackalloc JniArgumentValue [9];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (p2);
                // The sbyte is passed as a Java byte, so only values from -128 to 127 can be
                // expressed here.
                __args [3] = new JniArgumentValue (p3);
                __args [4] = new JniArgumentValue (__p4);
                __args [5] = new JniArgumentValue (__p5);
                __args [6] = new JniArgumentValue (p6);
                __args [7] = new JniArgumentValue (__p7);
                __args [8] = new JniArgumentValue (__p8);
                // The key is the Java method name and its descriptor joined by a dot and must
                // match the Register attribute exactly. The returned int is passed back with no
                // status check, so callers interpret it themselves.
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_innerkey_nes_sm4_decrypt.(IIIB[B[BI[B[I)I", __args);
                return __rm;
            } finally {
                // The null check skips copy-back and release for an array the caller did not
                // supply, so a null output buffer simply receives nothing.
                if (p4 != null) {
                    // Copy-back must run before DeleteLocalRef because the Java array cannot be
                    // read once its reference is released. With a 16-byte p4, all 16 elements are
                    // written back into the same managed array, overwriting whatever the caller
                    // passed in.
                    global::Android.Runtime.JNIEnv.CopyArray (__p4, p4);
                    // Releasing the local reference frees its JNI slot now rather than leaving it
                    // held until the current native frame ends.
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p4);
                }
                if (p5 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p5, p5);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p5);
                }
                if (p7 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p7, p7);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p7);
                }
                if (p8 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p8, p8);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p8);
                }
                // KeepAlive keeps each managed array reachable until after the copy-back above has
                // finished using it.
                global::System.GC.KeepAlive (p4);
                global::System.GC.KeepAlive (p5);
                global::System.GC.KeepAlive (p7);
                global::System.GC.KeepAlive (p8);
            }
        }

        [global::Android.Runtime.Register ("ddi_innerkey_nes_sm4_encrypt", "(IIB[B[BI[B[I)I", "")]
        public static unsafe int Ddi_innerkey_nes_sm4_encrypt (int p0, int p1, sbyte p2, byte[] p3, byte[] p4, int p5, byte[] p6, int[] p7)
        {
            // All four arrays are copied in both directions, so a buffer meant only for output
            // still has its current contents sent to Java first and fully overwritten afterwards.
            var __p3 = global::Android.Runtime.JNIEnv.NewArray (p3);
            var __p4 = global::Android.Runtime.JNIEnv.NewArray (p4);
            var __p6 = global::Android.Runtime.JNIEnv.NewArray (p6);
            var __p7 = global::Android.Runtime.JNIEnv.NewArray (p7);
            try {
                // Eight slots. Slot 5 carries the scalar p5 between the two array pairs, mirroring
                // its position in the descriptor.
                JniArgumentValue* __args = stackalloc JniArgumentValue [8];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (p2);
                __args [3] = new JniArgumentValue (__p3);
                __args [4] = new JniArgumentValue (__p4);
                __args [5] = new JniArgumentValue (p5);
                __args [6] = new JniArgumentValue (__p6);
                __args [7] = new JniArgumentValue (__p7);
                // The Java method's int result is returned as is; the finally block still runs
                // first, so the caller's arrays are already updated when this value arrives.
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_innerkey_nes_sm4_encrypt.(IIB[B[BI[B[I)I", __args);
                return __rm;
            } finally {
                // Each array's copy-back is independent of the others. A null p3 skips only its
                // own block, and p4, p6 and p7 are still copied back.
                if (p3 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p3, p3);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p3);
                }
                if (p4 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p4, p4);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p4);
                }
                if (p6 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p6, p6);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p6);
                }
                if (p7 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p7, p7);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p7);
                }
                global::System.GC.KeepAlive (p3);
                global::System.GC.KeepAlive (p4);
                global::System.GC.KeepAlive (p6);
                global::System.GC.KeepAlive (p7);
            }
        }

        [global::Android.Runtime.Register ("ddi_innerkey_update_mk_cipher", "(BBBB[B[BIB[B)I", "")]
        public static unsafe int Ddi_innerkey_update_mk_cipher (sbyte p0, sbyte p1, sbyte p2, sbyte p3, byte[] p4, byte[] p5, int p6, sbyte p7, byte[] p8)
        {
            // Only the three array parameters get Java copies; the five scalars go into the buffer
            // by value.
            var __p4 = global::Android.Runtime.JNIEnv.NewArray (p4);
            var __p5 = global::Android.Runtime.JNIEnv.NewArray (p5);
            var __p8 = global::Android.Runtime.JNIEnv.NewArray (p8);
            try {
                // Nine slots even though only three hold arrays. The scalar p7 sits in slot 7
                // between the int p6 and the array handle __p8.
                JniArgumentValue* __args = stackalloc JniArgumentValue [9];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (p2);
                __args [3] = new JniArgumentValue (p3);
                __args [4] = new JniArgumentValue (__p4);
                __args [5] = new JniArgumentValue (__p5);
                __args [6] = new JniArgumentValue (p6);
                __args [7] = new JniArgumentValue (p7);
                __args [8] = new JniArgumentValue (__p8);
                // As with the other wrappers, the key repeats the Register descriptor, and a
                // mismatch would make the Java method lookup fail at call time.
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_innerkey_update_mk_cipher.(BBBB[B[BIB[B)I", __args);
                return __rm;
            } finally {
                // Any contents the Java side writes into the three arrays come back here, in
                // parameter order, before their references are released.
                if (p4 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p4, p4);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p4);
                }
                if (p5 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p5, p5);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p5);
                }
                if (p8 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p8, p8);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p8);
                }
                global::System.GC.KeepAlive (p4);
                global::System.GC.KeepAlive (p5);
                global::System.GC.KeepAlive (p8);
            }
        }

        /// <summary>
        /// Scalar-only wrapper. With no arrays there is nothing to copy back or release, so no
        /// try/finally is needed and the int goes straight into a one-slot buffer.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_k21_com_clear", "(I)I", "")]
        public static unsafe int Ddi_k21_com_clear (int p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_k21_com_clear.(I)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_k21_com_read", "(I[BI)I", "")]
        public static unsafe int Ddi_k21_com_read (int p0, byte[] p1, int p2)
        {
            // The Java copy has exactly p1's length, so the Java side sees the whole managed
            // buffer regardless of the int p2 passed alongside it.
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (__p1);
                __args [2] = new JniArgumentValue (p2);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_k21_com_read.(I[BI)I", __args);
                return __rm;
            } finally {
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                global::System.GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Same shape and marshalling as the read wrapper. p1 is still copied back after the call,
        /// so any change the Java side makes to it also lands in the caller's array.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_k21_com_write", "(I[BI)I", "")]
        public static unsafe int Ddi_k21_com_write (int p0, byte[] p1, int p2)
        {
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (__p1);
                __args [2] = new JniArgumentValue (p2);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_k21_com_write.(I[BI)I", __args);
                return __rm;
            } finally {
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                global::System.GC.KeepAlive (p1);
            }
        }

        [global::Android.Runtime.Register ("ddi_k21_reboot_to_upgrade_mode", "()I", "")]
        public static unsafe int Ddi_k21_reboot_to_upgrade_mode ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_k21_reboot_to_upgrade_mode.()I", null);
            return __rm;
        }

        /// <summary>
        /// Same parameterless pattern; no buffer is allocated and no cleanup is needed.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_key_clear", "()I", "")]
        public static unsafe int Ddi_key_clear ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_key_clear.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_key_close", "()I", "")]
        public static unsafe int Ddi_key_close ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_key_close.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_key_ioctl", "(III)I", "")]
        public static unsafe int Ddi_key_ioctl (int p0, int p1, int p2)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [3];
            __args [0] = new JniArgumentValue (p0);
            __args [1] = new JniArgumentValue (p1);
            __args [2] = new JniArgumentValue (p2);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_key_ioctl.(III)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_key_open", "()I", "")]
        public static unsafe int Ddi_key_open ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_key_open.()I", null);
            return __rm;
        }

        /// <summary>
        /// The only wrapper here taking a lone int array. Values the Java side stores in p0 reach
        /// the caller through the copy-back, which is skipped when p0 is null.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_key_read", "([I)I", "")]
        public static unsafe int Ddi_key_read (int[] p0)
        {
            var __p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (__p0);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_key_read.([I)I", __args);
                return __rm;
            } finally {
                if (p0 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                }
                global::System.GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// No arguments and no arrays, so the call is a single invoke whose result is returned
        /// directly.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_ksn_download", "()I", "")]
        public static unsafe int Ddi_ksn_download ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_ksn_download.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_led_close", "()I", "")]
        public static unsafe int Ddi_led_close ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_led_close.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_led_ioctl_for_java", "(II[B[I[B)I", "")]
        public static unsafe int Ddi_led_ioctl_for_java (int p0, int p1, byte[] p2, int[] p3, byte[] p4)
        {
            var __p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
            var __p3 = global::Android.Runtime.JNIEnv.NewArray (p3);
            var __p4 = global::Android.Runtime.JNIEnv.NewArray (p4);
            try {
                // Five slots: two scalars followed by three Java array handles, in descriptor
                // order.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (__p2);
                __args [3] = new JniArgumentValue (__p3);
                __args [4] = new JniArgumentValue (__p4);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_led_ioctl_for_java.(II[B[I[B)I", __args);
                return __rm;
            } finally {
                // The three copy-back blocks use the same null guard, so callers may pass null for
                // any array they do not need filled.
                if (p2 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p2, p2);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p2);
                }
                if (p3 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p3, p3);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p3);
                }
                if (p4 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p4, p4);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p4);
                }
                global::System.GC.KeepAlive (p2);
                global::System.GC.KeepAlive (p3);
                global::System.GC.KeepAlive (p4);
            }
        }

        /// <summary>
        /// Single byte-array wrapper. The caller must supply a non-null p0 to receive anything,
        /// since a null array is neither copied back nor released.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_led_ioctl_getVer", "([B)I", "")]
        public static unsafe int Ddi_led_ioctl_getVer (byte[] p0)
        {
            var __p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (__p0);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_led_ioctl_getVer.([B)I", __args);
                return __rm;
            } finally {
                if (p0 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                }
                global::System.GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Takes a bound Java object instead of an array. Its existing Java handle is passed
        /// directly, so nothing is copied, and field changes made by the Java method are visible
        /// through the same object.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_led_ioctl_gleam", "(Lcom/dalvozo/ddiinterface/struct/StrLedGleamPara;)I", "")]
        public static unsafe int Ddi_led_ioctl_gleam (global::Com.Dalvozo.Ddiinterface.Struct.StrLedGleamPara p0)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null p0 is sent as IntPtr.Zero, which Java receives as a null reference.
                // Otherwise the cast to Java.Lang.Object reaches the peer's Handle.
                __args [0] = new JniArgumentValue (p0 is null ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_led_ioctl_gleam.(Lcom/dalvozo/ddiinterface/struct/StrLedGleamPara;)I", __args);
                return __rm;
            } finally {
                // KeepAlive keeps the managed peer, and the Java handle it owns, from being
                // collected before the invocation returns.
                global::System.GC.KeepAlive (p0);
            }
        }

        [global::Android.Runtime.Register ("ddi_led_open", "()I", "")]
        public static unsafe int Ddi_led_open ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_led_open.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_led_sta_set", "(II)I", "")]
        public static unsafe int Ddi_led_sta_set (int p0, int p1)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (p0);
            __args [1] = new JniArgumentValue (p1);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_led_sta_set.(II)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_mes_read_hw_tusn", "()I", "")]
        public static unsafe int Ddi_mes_read_hw_tusn ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_mes_read_hw_tusn.()I", null);
            return __rm;
        }

        /// <summary>
        /// One int argument; the wrapper adds no range check, so every int value reaches Java as
        /// is.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_mes_save_hw_tusn", "(I)I", "")]
        public static unsafe int Ddi_mes_save_hw_tusn (int p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_mes_save_hw_tusn.(I)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_open_port", "()I", "")]
        public static unsafe int Ddi_open_port ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_open_port.()I", null);
            return __rm;
        }

        /// <summary>
        /// Another single byte-array wrapper. Output appears only in the caller's own array after
        /// the copy-back, and the return value carries just the Java method's int.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_pin_getPinRandom", "([B)I", "")]
        public static unsafe int Ddi_pin_getPinRandom (byte[] p0)
        {
            var __p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (__p0);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_getPinRandom.([B)I", __args);
                return __rm;
            } finally {
                if (p0 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                }
                global::System.GC.KeepAlive (p0);
            }
        }

        [global::Android.Runtime.Register ("ddi_pin_getonlinepinblock", "(III[B[B)I", "")]
        public static unsafe int Ddi_pin_getonlinepinblock (int p0, int p1, int p2, byte[] p3, byte[] p4)
        {
            var __p3 = global::Android.Runtime.JNIEnv.NewArray (p3);
            var __p4 = global::Android.Runtime.JNIEnv.NewArray (p4);
            try {
                // Slots 0 to 2 carry the ints and slots 3 and 4 the Java array handles.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (p2);
                __args [3] = new JniArgumentValue (__p3);
                __args [4] = new JniArgumentValue (__p4);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_getonlinepinblock.(III[B[B)I", __args);
                return __rm;
            } finally {
                if (p3 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p3, p3);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p3);
                }
                if (p4 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p4, p4);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p4);
                }
                global::System.GC.KeepAlive (p3);
                global::System.GC.KeepAlive (p4);
            }
        }

        [global::Android.Runtime.Register ("ddi_pin_input", "(IIII)I", "")]
        public static unsafe int Ddi_pin_input (int p0, int p1, int p2, int p3)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue (p0);
            __args [1] = new JniArgumentValue (p1);
            __args [2] = new JniArgumentValue (p2);
            __args [3] = new JniArgumentValue (p3);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_input.(IIII)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_pin_input_cancel", "()I", "")]
        public static unsafe int Ddi_pin_input_cancel ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_input_cancel.()I", null);
            return __rm;
        }

        /// <summary>
        /// The byte array is copied to Java and back, so the caller's buffer reflects whatever the
        /// Java method left in it.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_pin_input_press", "([B)I", "")]
        public static unsafe int Ddi_pin_input_press (byte[] p0)
        {
            var __p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (__p0);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_input_press.([B)I", __args);
                return __rm;
            } finally {
                if (p0 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                }
                global::System.GC.KeepAlive (p0);
            }
        }

        /// <summary>
        /// Single-int wrapper with the same shape as the set-random-mode wrapper below. Only the
        /// Java method name in the key and attribute differs.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_pin_set_clear_mode", "(I)I", "")]
        public static unsafe int Ddi_pin_set_clear_mode (int p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_set_clear_mode.(I)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_pin_set_random_mode", "(I)I", "")]
        public static unsafe int Ddi_pin_set_random_mode (int p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_pin_set_random_mode.(I)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_read_custom_info", "(I[B[I)I", "")]
        public static unsafe int Ddi_read_custom_info (int p0, byte[] p1, int[] p2)
        {
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            var __p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (__p1);
                __args [2] = new JniArgumentValue (__p2);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_read_custom_info.(I[B[I)I", __args);
                return __rm;
            } finally {
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                if (p2 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p2, p2);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p2);
                }
                global::System.GC.KeepAlive (p1);
                global::System.GC.KeepAlive (p2);
            }
        }

        [global::Android.Runtime.Register ("ddi_read_tusn_sn", "([B[B)I", "")]
        public static unsafe int Ddi_read_tusn_sn (byte[] p0, byte[] p1)
        {
            var __p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (__p0);
                __args [1] = new JniArgumentValue (__p1);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_read_tusn_sn.([B[B)I", __args);
                return __rm;
            } finally {
                if (p0 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p0, p0);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p0);
                }
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                global::System.GC.KeepAlive (p0);
                global::System.GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Same descriptor shape as the LED ioctl wrapper, (II[B[I[B)I, with an identical slot
        /// layout and an identical three-array copy-back.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_remote_loadkey", "(II[B[I[B)I", "")]
        public static unsafe int Ddi_remote_loadkey (int p0, int p1, byte[] p2, int[] p3, byte[] p4)
        {
            var __p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
            var __p3 = global::Android.Runtime.JNIEnv.NewArray (p3);
            var __p4 = global::Android.Runtime.JNIEnv.NewArray (p4);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (__p2);
                __args [3] = new JniArgumentValue (__p3);
                __args [4] = new JniArgumentValue (__p4);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_remote_loadkey.(II[B[I[B)I", __args);
                return __rm;
            } finally {
                if (p2 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p2, p2);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p2);
                }
                if (p3 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p3, p3);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p3);
                }
                if (p4 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p4, p4);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p4);
                }
                global::System.GC.KeepAlive (p2);
                global::System.GC.KeepAlive (p3);
                global::System.GC.KeepAlive (p4);
            }
        }

        /// <summary>
        /// No-argument call whose int result is handed back unchanged.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_rf_activate", "()I", "")]
        public static unsafe int Ddi_rf_activate ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_activate.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_rf_carrier_ctl", "(B)I", "")]
        public static unsafe int Ddi_rf_carrier_ctl (sbyte p0)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (p0);
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_carrier_ctl.(B)I", __args);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_rf_close", "()I", "")]
        public static unsafe int Ddi_rf_close ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_close.()I", null);
            return __rm;
        }

        /// <summary>
        /// Like the other parameterless wrappers, this allocates nothing and cannot leak
        /// references.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_rf_desfire_abort_transaction", "()I", "")]
        public static unsafe int Ddi_rf_desfire_abort_transaction ()
        {
            var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_desfire_abort_transaction.()I", null);
            return __rm;
        }

        [global::Android.Runtime.Register ("ddi_rf_desfire_authenticate", "(B[B)I", "")]
        public static unsafe int Ddi_rf_desfire_authenticate (sbyte p0, byte[] p1)
        {
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (__p1);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_desfire_authenticate.(B[B)I", __args);
                return __rm;
            } finally {
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                global::System.GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Identical marshalling to the preceding authenticate wrapper; only the Java method name
        /// in the key differs.
        /// </summary>
        [global::Android.Runtime.Register ("ddi_rf_desfire_authenticate_aes", "(B[B)I", "")]
        public static unsafe int Ddi_rf_desfire_authenticate_aes (sbyte p0, byte[] p1)
        {
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (__p1);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_desfire_authenticate_aes.(B[B)I", __args);
                return __rm;
            } finally {
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                global::System.GC.KeepAlive (p1);
            }
        }

        [global::Android.Runtime.Register ("ddi_rf_desfire_authenticate_iso", "(B[B)I", "")]
        public static unsafe int Ddi_rf_desfire_authenticate_iso (sbyte p0, byte[] p1)
        {
            var __p1 = global::Android.Runtime.JNIEnv.NewArray (p1);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (__p1);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_desfire_authenticate_iso.(B[B)I", __args);
                return __rm;
            } finally {
                if (p1 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p1, p1);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p1);
                }
                global::System.GC.KeepAlive (p1);
            }
        }

        [global::Android.Runtime.Register ("ddi_rf_desfire_change_app_key", "(BB[B[BB)I", "")]
        public static unsafe int Ddi_rf_desfire_change_app_key (sbyte p0, sbyte p1, byte[] p2, byte[] p3, sbyte p4)
        {
            var __p2 = global::Android.Runtime.JNIEnv.NewArray (p2);
            var __p3 = global::Android.Runtime.JNIEnv.NewArray (p3);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (p0);
                __args [1] = new JniArgumentValue (p1);
                __args [2] = new JniArgumentValue (__p2);
                __args [3] = new JniArgumentValue (__p3);
                __args [4] = new JniArgumentValue (p4);
                var __rm = _members.StaticMethods.InvokeInt32Method ("ddi_rf_desfire_change_app_key.(BB[B[BB)I", __args);
                return __rm;
            } finally {
                // Copy-back runs for p2 and then p3, each only when the caller supplied it, before
                // both references are released.
                if (p2 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p2, p2);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p2);
                }
                if (p3 != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (__p3, p3);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (__p3);
                }
                global::System.GC.KeepAlive (p2);
                global::System.GC.KeepAlive (p3);
            }
        }

    }
}
