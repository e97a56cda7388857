/*
 * Exposes a Java enum to C# as a class that wraps a Java object. Five static properties each read
 * one enum constant from the Java class, and ValueOf and Values call the Java enum's static lookup
 * methods. All JNI access goes through the shared _members table, which is built once for the
 * class and finds fields and methods by name plus JNI type signature. Nothing is cached here. Each
 * property or method call goes into Java and wraps the returned local reference through GetObject
 * or GetArray, which take ownership of that reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum", DoNotGenerateAcw=true)]
	public sealed class GrayLevelEnum : global::Java.Lang.Enum {
		[global::Android.Runtime.Register ("LEVEL_0")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum Level0 {
			// The key is the Java field name, a dot, then the field's type descriptor.
			// TransferLocalRef hands the local reference from the field read to the wrapper so it
			// is released there. The other four levels follow the same pattern.
			get { return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (_members.StaticFields.GetObjectValue ("LEVEL_0.Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;").Handle, JniHandleOwnership.TransferLocalRef)!; }
		}

		[global::Android.Runtime.Register ("LEVEL_1")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum Level1 {
			get { return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (_members.StaticFields.GetObjectValue ("LEVEL_1.Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;").Handle, JniHandleOwnership.TransferLocalRef)!; }
		}

		[global::Android.Runtime.Register ("LEVEL_2")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum Level2 {
			get { return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (_members.StaticFields.GetObjectValue ("LEVEL_2.Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;").Handle, JniHandleOwnership.TransferLocalRef)!; }
		}

		[global::Android.Runtime.Register ("LEVEL_3")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum Level3 {
			get { return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (_members.StaticFields.GetObjectValue ("LEVEL_3.Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;").Handle, JniHandleOwnership.TransferLocalRef)!; }
		}

		[global::Android.Runtime.Register ("LEVEL_4")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum Level4 {
			get { return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (_members.StaticFields.GetObjectValue ("LEVEL_4.Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;").Handle, JniHandleOwnership.TransferLocalRef)!; }
		}

		/// <summary>
		/// Handle of the Java class object for this enum, read from _members. It is the same value
		/// ThresholdClass returns, exposed internally for other code in the assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", 
			Justification = "The base type's .cctor will register the non-trimmable JNI Types (via preserved registrations).")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members, so the Java class and managed
		/// type reported to the base Java.Lang.Object always match the Register attribute on this
		/// class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", 
			Justification = "The base type's .cctor will register the non-trimmable JNI Types (via preserved registrations).")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", 
			Justification = "The base type's .cctor will register the non-trimmable JNI Types (via preserved registrations).")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference, and transfer says whether this object takes it over.
		/// Because it is internal, code outside the assembly gets instances only through the static
		/// members.
		/// </summary>
		internal GrayLevelEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum ValueOf (string p0)
		{
			// The C# string becomes a Java string local reference that must be freed by hand. The
			// finally block deletes it even when the Java call fails, for example when no constant
			// has that name.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				// One argument slot on the stack holds the string reference passed to the static
				// Java method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("values", "()[Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum[] Values ()
		{
			// values() returns a Java array. GetArray copies its elements into a new managed
			// GrayLevelEnum array, and TransferLocalRef lets it release the array reference. The
			// elements come in the Java declaration order of the constants.
			return (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum[]) global::Android.Runtime.JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum));
		}

		/// <summary>
		/// Built once at type initialization, and every member above depends on it. The class path
		/// string must match the Java class, or the field and method lookups fail.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum", typeof (GrayLevelEnum));
	}
}
