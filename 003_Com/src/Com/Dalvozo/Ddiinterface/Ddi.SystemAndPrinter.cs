/*
 * Exposes static Java methods as C# methods that each return the Java method's int result.
 * Wrappers that take arguments pack them into a stack-allocated JniArgumentValue buffer, in the
 * order the JNI signature lists them, and dispatch through _members using a "name.signature" key.
 * Array arguments are first copied into new JNI local array references. A try/finally then copies
 * each non-null array's final Java contents back into the caller's array and releases its local
 * reference, whether the Java call returns or throws. Wrappers with no arguments or only scalar
 * arguments create no JNI references, so they need no cleanup. Ddi_thmprn_ioctl_getVer is the one
 * instance method; it dispatches on this object rather than statically.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvozo.Ddiinterface
{
	public sealed partial class Ddi : Java.Lang.Object
	{
		/// <summary>
		/// The Register name and signature must match the lookup key passed to InvokeInt32Method
		/// below. The signature "([BI[B[I[BB[B)I" lists seven parameters: byte[], int, byte[],
		/// int[], byte[], byte and byte[], in that order, with an int return. That order is why the
		/// C# parameters run p0..p6 and fill args[0]..args[6] one-to-one.
		/// </summary>
		[Register("ddi_sm4_decrypt_sw", "([BI[B[I[BB[B)I", "")]
		public static unsafe int Ddi_sm4_decrypt_sw(byte[] p0, int p1, byte[] p2, int[] p3, byte[] p4, sbyte p5, byte[] p6)
		{
			// Each managed array is copied into a fresh Java array here, before the try. The Java
			// side works on these copies, not on the managed arrays themselves.
			nint nativeP0 = JNIEnv.NewArray(p0);
			nint nativeP2 = JNIEnv.NewArray(p2);
			nint nativeP3 = JNIEnv.NewArray(p3);
			nint nativeP4 = JNIEnv.NewArray(p4);
			nint nativeP6 = JNIEnv.NewArray(p6);
			try
			{
				// The buffer lives on the stack only for this call, so nothing is heap-allocated
				// per invocation. Its length must equal the signature's parameter count, or the
				// Java method would read slots that were never written.
				JniArgumentValue* args = stackalloc JniArgumentValue[7];
				args[0] = new JniArgumentValue(nativeP0);
				// Scalars are passed by value and need no JNI reference or copy-back. Only the
				// array slots carry handles.
				args[1] = new JniArgumentValue(p1);
				args[2] = new JniArgumentValue(nativeP2);
				args[3] = new JniArgumentValue(nativeP3);
				args[4] = new JniArgumentValue(nativeP4);
				// The signature's "B" is a signed Java byte, hence sbyte here. A caller holding an
				// unsigned value above 127 must cast it: (sbyte)200 is -56, which Java reads as
				// the same bit pattern.
				args[5] = new JniArgumentValue(p5);
				args[6] = new JniArgumentValue(nativeP6);
				// The return value is whatever int the Java method returns. No status checking or
				// translation happens on this side, so callers interpret it themselves.
				return _members.StaticMethods.InvokeInt32Method("ddi_sm4_decrypt_sw.([BI[B[I[BB[B)I", args);
			}
			finally
			{
				// The null check skips copy-back and release for arrays the caller passed as null,
				// since CopyArray into a null destination has nowhere to write.
				if (p0 != null)
				{
					// Copying back makes anything the Java side wrote into the array visible to
					// the caller after return. This is how these wrappers deliver output buffers,
					// and a one-element int[] such as p3 can carry an int back this way. It also
					// overwrites the caller's array with Java's copy, which is unchanged if Java
					// only read it.
					JNIEnv.CopyArray(nativeP0, p0);
					// The copy must come before the delete, because CopyArray reads through this
					// handle and a deleted local reference is no longer valid. Releasing each
					// reference stops repeated calls on a long-lived thread from filling the JNI
					// local reference table.
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				if (p2 != null)
				{
					JNIEnv.CopyArray(nativeP2, p2);
					JNIEnv.DeleteLocalRef(nativeP2);
				}
				if (p3 != null)
				{
					JNIEnv.CopyArray(nativeP3, p3);
					JNIEnv.DeleteLocalRef(nativeP3);
				}
				if (p4 != null)
				{
					JNIEnv.CopyArray(nativeP4, p4);
					JNIEnv.DeleteLocalRef(nativeP4);
				}
				if (p6 != null)
				{
					JNIEnv.CopyArray(nativeP6, p6);
					JNIEnv.DeleteLocalRef(nativeP6);
				}
				// KeepAlive keeps each managed array reachable until the end of the finally block,
				// covering the whole span in which its contents are marshalled back.
				System.GC.KeepAlive(p0);
				System.GC.KeepAlive(p2);
				System.GC.KeepAlive(p3);
				System.GC.KeepAlive(p4);
				System.GC.KeepAlive(p6);
			}
		}

		/// <summary>
		/// Uses the same seven-parameter signature and the same marshalling as Ddi_sm4_decrypt_sw,
		/// including copy-back of all five arrays. Only the Java method name in the key differs.
		/// </summary>
		[Register("ddi_sm4_encrypt_sw", "([BI[B[I[BB[B)I", "")]
		public static unsafe int Ddi_sm4_encrypt_sw(byte[] p0, int p1, byte[] p2, int[] p3, byte[] p4, sbyte p5, byte[] p6)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			nint nativeP2 = JNIEnv.NewArray(p2);
			nint nativeP3 = JNIEnv.NewArray(p3);
			nint nativeP4 = JNIEnv.NewArray(p4);
			nint nativeP6 = JNIEnv.NewArray(p6);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[7];
				args[0] = new JniArgumentValue(nativeP0);
				args[1] = new JniArgumentValue(p1);
				args[2] = new JniArgumentValue(nativeP2);
				args[3] = new JniArgumentValue(nativeP3);
				args[4] = new JniArgumentValue(nativeP4);
				args[5] = new JniArgumentValue(p5);
				args[6] = new JniArgumentValue(nativeP6);
				return _members.StaticMethods.InvokeInt32Method("ddi_sm4_encrypt_sw.([BI[B[I[BB[B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				if (p2 != null)
				{
					JNIEnv.CopyArray(nativeP2, p2);
					JNIEnv.DeleteLocalRef(nativeP2);
				}
				if (p3 != null)
				{
					JNIEnv.CopyArray(nativeP3, p3);
					JNIEnv.DeleteLocalRef(nativeP3);
				}
				if (p4 != null)
				{
					JNIEnv.CopyArray(nativeP4, p4);
					JNIEnv.DeleteLocalRef(nativeP4);
				}
				if (p6 != null)
				{
					JNIEnv.CopyArray(nativeP6, p6);
					JNIEnv.DeleteLocalRef(nativeP6);
				}
				System.GC.KeepAlive(p0);
				System.GC.KeepAlive(p2);
				System.GC.KeepAlive(p3);
				System.GC.KeepAlive(p4);
				System.GC.KeepAlive(p6);
			}
		}

		/// <summary>
		/// One array followed by an int length-style argument. The array is copied back after the
		/// call, so data the Java side places in it reaches the caller.
		/// </summary>
		[Register("ddi_spi_communication_test", "([BI)I", "")]
		public static unsafe int Ddi_spi_communication_test(byte[] p0, int p1)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(nativeP0);
				args[1] = new JniArgumentValue(p1);
				return _members.StaticMethods.InvokeInt32Method("ddi_spi_communication_test.([BI)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// Here the int comes first and the array second, matching "(I[B)I". The array is still
		/// copied back even though it is the second argument.
		/// </summary>
		[Register("ddi_spi_ddi_sys_set_dsn", "(I[B)I", "")]
		public static unsafe int Ddi_spi_ddi_sys_set_dsn(int p0, byte[] p1)
		{
			nint nativeP1 = JNIEnv.NewArray(p1);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(p0);
				args[1] = new JniArgumentValue(nativeP1);
				return _members.StaticMethods.InvokeInt32Method("ddi_spi_ddi_sys_set_dsn.(I[B)I", args);
			}
			finally
			{
				if (p1 != null)
				{
					JNIEnv.CopyArray(nativeP1, p1);
					JNIEnv.DeleteLocalRef(nativeP1);
				}
				System.GC.KeepAlive(p1);
			}
		}

		/// <summary>
		/// A parameterless call passes null instead of an argument buffer, and the method simply
		/// returns the Java int.
		/// </summary>
		[Register("ddi_spi_logoff", "()I", "")]
		public static unsafe int Ddi_spi_logoff()
		{
			// No JNI references are created here, so no try/finally is needed.
			return _members.StaticMethods.InvokeInt32Method("ddi_spi_logoff.()I", null);
		}

		[Register("ddi_spi_logon", "()I", "")]
		public static unsafe int Ddi_spi_logon()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_spi_logon.()I", null);
		}

		[Register("ddi_spi_reset", "()I", "")]
		public static unsafe int Ddi_spi_reset()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_spi_reset.()I", null);
		}

		[Register("ddi_sys_bat_status", "()I", "")]
		public static unsafe int Ddi_sys_bat_status()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_bat_status.()I", null);
		}

		[Register("ddi_sys_check_ieComm", "()I", "")]
		public static unsafe int Ddi_sys_check_ieComm()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_check_ieComm.()I", null);
		}

		[Register("ddi_sys_check_usbcom", "()I", "")]
		public static unsafe int Ddi_sys_check_usbcom()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_check_usbcom.()I", null);
		}

		/// <summary>
		/// Single-array signature "([B)I". The caller must supply an array large enough for
		/// whatever the Java side writes, because the Java copy has exactly p0's length and
		/// copy-back cannot grow it.
		/// </summary>
		[Register("ddi_sys_ddi_version", "([B)I", "")]
		public static unsafe int Ddi_sys_ddi_version(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_ddi_version.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// A scalar-only wrapper: the int is stored directly in the one-slot buffer, and nothing
		/// needs releasing afterward.
		/// </summary>
		[Register("ddi_sys_download", "(I)I", "")]
		public static unsafe int Ddi_sys_download(int p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_download.(I)I", args);
		}

		[Register("ddi_sys_getCertHash", "([B)I", "")]
		public static unsafe int Ddi_sys_getCertHash(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_getCertHash.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		[Register("ddi_sys_getK21log", "([B)I", "")]
		public static unsafe int Ddi_sys_getK21log(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_getK21log.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// The "[I" signature takes an int array. Values written by Java come back through
		/// copy-back into p0, so a result is read from the array after the call rather than from
		/// the return value alone.
		/// </summary>
		[Register("ddi_sys_getSystemTime", "([I)I", "")]
		public static unsafe int Ddi_sys_getSystemTime(int[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_getSystemTime.([I)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		[Register("ddi_sys_get_Hardware_Ver", "()I", "")]
		public static unsafe int Ddi_sys_get_Hardware_Ver()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_get_Hardware_Ver.()I", null);
		}

		/// <summary>
		/// Same single byte-array pattern as the other byte[] readers. After return, p0 holds the
		/// Java array's final contents.
		/// </summary>
		[Register("ddi_sys_get_chipID", "([B)I", "")]
		public static unsafe int Ddi_sys_get_chipID(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_get_chipID.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// "([BI)I" pairs the buffer with an int. The int is passed by value and is not checked
		/// against p0.Length here.
		/// </summary>
		[Register("ddi_sys_get_firmwarever", "([BI)I", "")]
		public static unsafe int Ddi_sys_get_firmwarever(byte[] p0, int p1)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(nativeP0);
				args[1] = new JniArgumentValue(p1);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_get_firmwarever.([BI)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// Another int-array reader. If p0 is null, no copy-back happens and the caller receives
		/// only the return value.
		/// </summary>
		[Register("ddi_sys_get_tick", "([I)I", "")]
		public static unsafe int Ddi_sys_get_tick(int[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_get_tick.([I)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		[Register("ddi_sys_get_time", "([B)I", "")]
		public static unsafe int Ddi_sys_get_time(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_get_time.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		[Register("ddi_sys_get_timeout", "([I)I", "")]
		public static unsafe int Ddi_sys_get_timeout(int[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_get_timeout.([I)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// Parameterless, like the other no-argument wrappers in this group.
		/// </summary>
		[Register("ddi_sys_mainBat_status", "()I", "")]
		public static unsafe int Ddi_sys_mainBat_status()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_mainBat_status.()I", null);
		}

		/// <summary>
		/// Parameterless; the call's effect is entirely on the Java side, and only its int result
		/// comes back.
		/// </summary>
		[Register("ddi_sys_poweroff", "()I", "")]
		public static unsafe int Ddi_sys_poweroff()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_poweroff.()I", null);
		}

		[Register("ddi_sys_read_cfgcode", "([B)I", "")]
		public static unsafe int Ddi_sys_read_cfgcode(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_read_cfgcode.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		[Register("ddi_sys_read_dsn", "([B)I", "")]
		public static unsafe int Ddi_sys_read_dsn(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_read_dsn.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// Although the name suggests input, the array is still copied back after the call, as in
		/// every array wrapper here. Any change the Java side makes to it therefore lands in p0.
		/// </summary>
		[Register("ddi_sys_setCertHash", "([B)I", "")]
		public static unsafe int Ddi_sys_setCertHash(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				return _members.StaticMethods.InvokeInt32Method("ddi_sys_setCertHash.([B)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// A single int is passed through by value. Any range checking happens on the Java side,
		/// not here.
		/// </summary>
		[Register("ddi_sys_set_beep", "(I)I", "")]
		public static unsafe int Ddi_sys_set_beep(int p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_set_beep.(I)I", args);
		}

		[Register("ddi_sys_set_timeout", "(I)I", "")]
		public static unsafe int Ddi_sys_set_timeout(int p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_set_timeout.(I)I", args);
		}

		[Register("ddi_sys_twoway_auth", "()I", "")]
		public static unsafe int Ddi_sys_twoway_auth()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_twoway_auth.()I", null);
		}

		[Register("ddi_sys_twoway_auth_exit", "()I", "")]
		public static unsafe int Ddi_sys_twoway_auth_exit()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_twoway_auth_exit.()I", null);
		}

		[Register("ddi_sys_waitfor_ieComm", "()I", "")]
		public static unsafe int Ddi_sys_waitfor_ieComm()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_sys_waitfor_ieComm.()I", null);
		}

		/// <summary>
		/// "(I[BI)I" places the array between two ints, so args[1] holds the array handle while
		/// args[0] and args[2] hold the scalars.
		/// </summary>
		[Register("ddi_thk88_check", "(I[BI)I", "")]
		public static unsafe int Ddi_thk88_check(int p0, byte[] p1, int p2)
		{
			nint nativeP1 = JNIEnv.NewArray(p1);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[3];
				args[0] = new JniArgumentValue(p0);
				args[1] = new JniArgumentValue(nativeP1);
				args[2] = new JniArgumentValue(p2);
				return _members.StaticMethods.InvokeInt32Method("ddi_thk88_check.(I[BI)I", args);
			}
			finally
			{
				if (p1 != null)
				{
					JNIEnv.CopyArray(nativeP1, p1);
					JNIEnv.DeleteLocalRef(nativeP1);
				}
				System.GC.KeepAlive(p1);
			}
		}

		[Register("ddi_thk88_close", "()I", "")]
		public static unsafe int Ddi_thk88_close()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_thk88_close.()I", null);
		}

		/// <summary>
		/// Two ints, passed by value in signature order, with no references to release.
		/// </summary>
		[Register("ddi_thk88_erase", "(II)I", "")]
		public static unsafe int Ddi_thk88_erase(int p0, int p1)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			args[0] = new JniArgumentValue(p0);
			args[1] = new JniArgumentValue(p1);
			return _members.StaticMethods.InvokeInt32Method("ddi_thk88_erase.(II)I", args);
		}

		[Register("ddi_thk88_open", "()I", "")]
		public static unsafe int Ddi_thk88_open()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_thk88_open.()I", null);
		}

		/// <summary>
		/// Same three-slot layout as Ddi_thk88_check: int, array, int. The array is copied back
		/// after the call.
		/// </summary>
		[Register("ddi_thk88_program", "(I[BI)I", "")]
		public static unsafe int Ddi_thk88_program(int p0, byte[] p1, int p2)
		{
			nint nativeP1 = JNIEnv.NewArray(p1);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[3];
				args[0] = new JniArgumentValue(p0);
				args[1] = new JniArgumentValue(nativeP1);
				args[2] = new JniArgumentValue(p2);
				return _members.StaticMethods.InvokeInt32Method("ddi_thk88_program.(I[BI)I", args);
			}
			finally
			{
				if (p1 != null)
				{
					JNIEnv.CopyArray(nativeP1, p1);
					JNIEnv.DeleteLocalRef(nativeP1);
				}
				System.GC.KeepAlive(p1);
			}
		}

		/// <summary>
		/// The buffer-and-int pair is marshalled exactly as in Ddi_sys_get_firmwarever.
		/// </summary>
		[Register("ddi_thk88_read_model", "([BI)I", "")]
		public static unsafe int Ddi_thk88_read_model(byte[] p0, int p1)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(nativeP0);
				args[1] = new JniArgumentValue(p1);
				return _members.StaticMethods.InvokeInt32Method("ddi_thk88_read_model.([BI)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		[Register("ddi_thk88_read_version", "([BI)I", "")]
		public static unsafe int Ddi_thk88_read_version(byte[] p0, int p1)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(nativeP0);
				args[1] = new JniArgumentValue(p1);
				return _members.StaticMethods.InvokeInt32Method("ddi_thk88_read_version.([BI)I", args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// The sbyte maps to the signature's signed "B". The same cast rule as the sm4 wrappers' p5
		/// applies to values above 127.
		/// </summary>
		[Register("ddi_thk88_reset", "(B)I", "")]
		public static unsafe int Ddi_thk88_reset(sbyte p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_thk88_reset.(B)I", args);
		}

		[Register("ddi_thk88_sleep", "(B)I", "")]
		public static unsafe int Ddi_thk88_sleep(sbyte p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_thk88_sleep.(B)I", args);
		}

		/// <summary>
		/// A single int argument with no array marshalling.
		/// </summary>
		[Register("ddi_thmprn_back_paper", "(I)I", "")]
		public static unsafe int Ddi_thmprn_back_paper(int p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_back_paper.(I)I", args);
		}

		[Register("ddi_thmprn_close", "()I", "")]
		public static unsafe int Ddi_thmprn_close()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_close.()I", null);
		}

		[Register("ddi_thmprn_feed_paper", "(I)I", "")]
		public static unsafe int Ddi_thmprn_feed_paper(int p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_feed_paper.(I)I", args);
		}

		[Register("ddi_thmprn_get_status", "()I", "")]
		public static unsafe int Ddi_thmprn_get_status()
		{
			return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_get_status.()I", null);
		}

		/// <summary>
		/// Three ints fill args[0]..args[2] in the order of "(III)I".
		/// </summary>
		[Register("ddi_thmprn_ioctl", "(III)I", "")]
		public static unsafe int Ddi_thmprn_ioctl(int p0, int p1, int p2)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[3];
			args[0] = new JniArgumentValue(p0);
			args[1] = new JniArgumentValue(p1);
			args[2] = new JniArgumentValue(p2);
			return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_ioctl.(III)I", args);
		}

		/// <summary>
		/// Two leading ints are followed by three arrays. Only the arrays get local references and
		/// copy-back, and the indices in args (2, 3, 4) match their signature positions.
		/// </summary>
		[Register("ddi_thmprn_ioctl_for_java", "(II[B[I[B)I", "")]
		public static unsafe int Ddi_thmprn_ioctl_for_java(int p0, int p1, byte[] p2, int[] p3, byte[] p4)
		{
			nint nativeP2 = JNIEnv.NewArray(p2);
			nint nativeP3 = JNIEnv.NewArray(p3);
			nint nativeP4 = JNIEnv.NewArray(p4);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[5];
				args[0] = new JniArgumentValue(p0);
				args[1] = new JniArgumentValue(p1);
				args[2] = new JniArgumentValue(nativeP2);
				args[3] = new JniArgumentValue(nativeP3);
				args[4] = new JniArgumentValue(nativeP4);
				// All three arrays are copied back in the finally. Outputs the Java side writes
				// into p2, p3 or p4 therefore reach the caller.
				return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_ioctl_for_java.(II[B[I[B)I", args);
			}
			finally
			{
				if (p2 != null)
				{
					JNIEnv.CopyArray(nativeP2, p2);
					JNIEnv.DeleteLocalRef(nativeP2);
				}
				if (p3 != null)
				{
					JNIEnv.CopyArray(nativeP3, p3);
					JNIEnv.DeleteLocalRef(nativeP3);
				}
				if (p4 != null)
				{
					JNIEnv.CopyArray(nativeP4, p4);
					JNIEnv.DeleteLocalRef(nativeP4);
				}
				System.GC.KeepAlive(p2);
				System.GC.KeepAlive(p3);
				System.GC.KeepAlive(p4);
			}
		}

		/// <summary>
		/// Unlike every other wrapper here, this method is non-static. It therefore needs a Ddi
		/// instance whose Java peer is valid.
		/// </summary>
		[Register("ddi_thmprn_ioctl_getVer", "([B)I", "")]
		public unsafe int Ddi_thmprn_ioctl_getVer(byte[] p0)
		{
			nint nativeP0 = JNIEnv.NewArray(p0);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(nativeP0);
				// Dispatches through InstanceMethods with this as the target instead of through
				// StaticMethods. The copy-back and release in the finally follow the same rules as
				// the static array wrappers.
				return _members.InstanceMethods.InvokeAbstractInt32Method("ddi_thmprn_ioctl_getVer.([B)I", this, args);
			}
			finally
			{
				if (p0 != null)
				{
					JNIEnv.CopyArray(nativeP0, p0);
					JNIEnv.DeleteLocalRef(nativeP0);
				}
				System.GC.KeepAlive(p0);
			}
		}

		/// <summary>
		/// Single int argument passed through to the static Java method.
		/// </summary>
		[Register("ddi_thmprn_ioctl_setDensity", "(I)I", "")]
		public static unsafe int Ddi_thmprn_ioctl_setDensity(int p0)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(p0);
			return _members.StaticMethods.InvokeInt32Method("ddi_thmprn_ioctl_setDensity.(I)I", args);
		}
	}
}
