/*
 * Exposes a Java enum of dot-matrix printer fonts to managed code, where every member forwards to
 * the Java class over JNI. The static properties each read one enum constant from a static field
 * of the Java class and wrap the returned reference in a managed peer. Height and Width call
 * instance getters on the Java constant. ValueOf and Values call the enum's static lookup methods.
 * Every call goes through the one shared _members table, which is built from the Java class name,
 * so no call needs another to run first.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']"
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum", DoNotGenerateAcw=true)]
	public sealed partial class DotMatrixFontEnum : global::Java.Lang.Enum {


		/// <summary>
		/// Shared member table for the whole type, keyed by the JNI class name and the managed
		/// type. Every static field read, instance call and static call below goes through it,
		/// using string keys made of a member name and a JNI signature. The class name string must
		/// match the Java class exactly, or the lookups fail at runtime and not at compile time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum", typeof (DotMatrixFontEnum));

		/// <summary>
		/// Returns the raw JNI handle of the Java class that _members resolves. The new modifier
		/// hides the inherited member of the same name, so code that reads class_ref through this
		/// type gets this enum's class rather than the base enum class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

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
		/// Wrapping constructor that the runtime calls when a Java reference to one of these
		/// constants has to become a managed object. The transfer value tells the base class
		/// whether it takes ownership of the incoming handle and must release it. It is internal
		/// and does no work of its own, so managed code cannot create new constants; every instance
		/// is a wrapper around a constant that already exists in Java.
		/// </summary>
		internal DotMatrixFontEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_12X24']"
		[Register ("ASC_MYuen_12X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuen12X24 {
			get {
				// Reads the static field on every access, with no managed caching. The key is the
				// field name, a dot, then the field's JNI type descriptor, and that descriptor
				// must name this enum class. TransferLocalRef hands the local reference returned
				// by the read to GetObject, which takes ownership and releases it, so repeated
				// reads do not pile up JNI local references.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_12X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_16X24']"
		[Register ("ASC_MYuen_16X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuen16X24 {
			get {
				// Same pattern as the constant above. Only the key string changes, and the field
				// name in the key must match the Register attribute and the Java field exactly.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_16X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_16X32']"
		[Register ("ASC_MYuen_16X32")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuen16X32 {
			get {
				// The managed property name is not what binds this getter to Java. The string key
				// is. Renaming the property leaves the lookup unchanged, but any typo in the key
				// makes the field lookup fail at runtime.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_16X32.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_16X48']"
		[Register ("ASC_MYuen_16X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuen16X48 {
			get {
				// Each getter call is a separate JNI round trip. Code that uses a constant inside
				// a tight loop can read it once into a local variable and reuse it.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_16X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_BOLD_12X24']"
		[Register ("ASC_MYuen_BOLD_12X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuenBOLD12X24 {
			get {
				// The BOLD constants use the same static field read. They differ from the non-bold
				// ones only in the Java field named in the key.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_BOLD_12X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_BOLD_16X24']"
		[Register ("ASC_MYuen_BOLD_16X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuenBOLD16X24 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_BOLD_16X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_BOLD_16X32']"
		[Register ("ASC_MYuen_BOLD_16X32")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuenBOLD16X32 {
			get {
				// Keep the Register name and the key string in step when editing. If the two
				// disagree, reflection-based tooling and the runtime lookup point at different
				// Java fields.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_BOLD_16X32.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_BOLD_16X48']"
		[Register ("ASC_MYuen_BOLD_16X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuenBOLD16X48 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_BOLD_16X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_MYuen_BOLD_20X32']"
		[Register ("ASC_MYuen_BOLD_20X32")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ASCMYuenBOLD20X32 {
			get {
				// The same read path as its siblings. A missing Java field surfaces as a Java
				// exception thrown from the getter, not as a null return.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_MYuen_BOLD_20X32.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_12X24']"
		[Register ("ASC_SONG_12X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong12x24 {
			get {
				// This group's property names use a different casing style from the group above.
				// The binding mechanism is the same, and the casing has no effect on which Java
				// field is read.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_12X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_16X24']"
		[Register ("ASC_SONG_16X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong16x24 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_16X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_16X32']"
		[Register ("ASC_SONG_16X32")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong16x32 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_16X32.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_16X48']"
		[Register ("ASC_SONG_16X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong16x48 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_16X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_24X48']"
		[Register ("ASC_SONG_24X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong24x48 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_24X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_5X7']"
		[Register ("ASC_SONG_5X7")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong5x7 {
			get {
				// Same static field read, keyed by this constant's exact Java field name.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_5X7.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_6X12']"
		[Register ("ASC_SONG_6X12")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong6x12 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_6X12.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_6X8']"
		[Register ("ASC_SONG_6X8")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong6x8 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_6X8.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_8X16']"
		[Register ("ASC_SONG_8X16")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSong8x16 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_8X16.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_12X24']"
		[Register ("ASC_SONG_BOLD_12X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold12x24 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_12X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_16X16']"
		[Register ("ASC_SONG_BOLD_16X16")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold16x16 {
			get {
				// Java enum constants are single objects in the Java VM. To compare two wrappers,
				// Equals defers to Java equality, so two reads of this property compare equal
				// under it.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_16X16.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_16X24']"
		[Register ("ASC_SONG_BOLD_16X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold16x24 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_16X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_16X32']"
		[Register ("ASC_SONG_BOLD_16X32")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold16x32 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_16X32.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_16X48']"
		[Register ("ASC_SONG_BOLD_16X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold16x48 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_16X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_24X48']"
		[Register ("ASC_SONG_BOLD_24X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold24x48 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_24X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_28X48']"
		[Register ("ASC_SONG_BOLD_28X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold28x48 {
			get {
				// Same read path. Only the field name in the key differs from the neighboring
				// constants.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_28X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='ASC_SONG_BOLD_8X16']"
		[Register ("ASC_SONG_BOLD_8X16")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum AscSongBold8x16 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("ASC_SONG_BOLD_8X16.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_12X12']"
		[Register ("CH_SONG_12X12")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong12x12 {
			get {
				// This group's fields are read from the same Java class, through the same _members
				// table, as the groups before it.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_12X12.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_12X12_TRA']"
		[Register ("CH_SONG_12X12_TRA")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong12x12Tra {
			get {
				// The suffix in this field name is part of the Java identifier. It must be copied
				// verbatim into the key for the lookup to succeed.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_12X12_TRA.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_16X16']"
		[Register ("CH_SONG_16X16")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong16x16 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_16X16.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_16X16_TRA']"
		[Register ("CH_SONG_16X16_TRA")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong16x16Tra {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_16X16_TRA.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_20X20']"
		[Register ("CH_SONG_20X20")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong20x20 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_20X20.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_20X20_TRA']"
		[Register ("CH_SONG_20X20_TRA")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong20x20Tra {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_20X20_TRA.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_24X24']"
		[Register ("CH_SONG_24X24")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong24x24 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_24X24.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_24X24_TRA']"
		[Register ("CH_SONG_24X24_TRA")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong24x24Tra {
			get {
				// The same static field read as every other constant. None of these getters
				// depends on another having been read first.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_24X24_TRA.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_32X32']"
		[Register ("CH_SONG_32X32")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong32x32 {
			get {
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_32X32.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_48X48']"
		[Register ("CH_SONG_48X48")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong48x48 {
			get {
				// Same pattern as its siblings, with a JNI descriptor that names this enum class.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_48X48.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/field[@name='CH_SONG_48X48_TRA']"
		[Register ("CH_SONG_48X48_TRA")]
		public static Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ChSong48x48Tra {
			get {
				// The last constant getter. It follows the same ownership rule, handing the local
				// reference to GetObject through TransferLocalRef.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (_members.StaticFields.GetObjectValue ("CH_SONG_48X48_TRA.Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/method[@name='getHeight' and count(parameter)=0]"
		public unsafe int Height {
			[Register ("getHeight", "()I", "")]
			get {
				// The method key is the Java method name, a dot, and its JNI signature. Here "()I"
				// means no parameters and an int return.
				const string __id = "getHeight.()I";
				// This call dispatches virtually on the Java object behind this wrapper, so the
				// Java constant's own getHeight implementation runs. The null argument list
				// matches the empty parameter list in the signature.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				// The Java int maps directly onto a C# int, so no conversion or range check is
				// needed.
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/method[@name='getWidth' and count(parameter)=0]"
		public unsafe int Width {
			[Register ("getWidth", "()I", "")]
			get {
				// Same shape as Height. Reading both Width and Height costs two separate JNI
				// calls.
				const string __id = "getWidth.()I";
				// This call also dispatches virtually through the Java object, and the null
				// argument list again matches "()".
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;", "")]
		public static unsafe Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum ValueOf (string p0)
		{
			// Creates a JNI local reference to a Java copy of the managed string. The finally
			// block below has to release it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// A one-slot argument buffer on the stack, sized to the single String parameter in
				// the signature. It lives only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Calls the enum's static valueOf. The name must match a Java constant exactly.
				// For example, "CH_SONG_16X16" returns the same constant as ChSong16x16, but the
				// managed spelling "ChSong16x16" matches no Java constant, and Java throws
				// IllegalArgumentException, which surfaces in managed code as a Java exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;", __args);
				// Takes ownership of the returned local reference and wraps it in a managed peer
				// for the matched constant.
				return global::Java.Lang.Object.GetObject<Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs whether valueOf returns or throws, so the local reference to the argument
				// string is always released. Without it, each failed lookup would leave a
				// reference behind in the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='DotMatrixFontEnum']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;", "")]
		public static unsafe Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum[] Values ()
		{
			// Calls the enum's static values method and converts the returned Java array into a
			// managed array of wrappers, in the order the constants are declared in the Java enum.
			// TransferLocalRef lets GetArray release the local array reference once it has
			// converted it. Each call makes a new JNI round trip, so callers that iterate often
			// can keep the result.
			return (Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/dalvalin/oaf/apiv3/device/printer/DotMatrixFontEnum;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Dalvalin.Oaf.Apiv3.Device.Printer.DotMatrixFontEnum));
		}

	}
}
