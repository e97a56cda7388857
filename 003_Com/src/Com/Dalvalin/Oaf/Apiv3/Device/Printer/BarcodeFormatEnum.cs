/*
 * Exposes a Java enum of barcode formats to C# as a sealed Java.Lang.Enum subclass. It holds no
 * constant values of its own: every static property, Value, ValueOf and Values goes through the
 * shared static _members table, which names the Java class and looks up fields and methods by JNI
 * name-and-signature strings. Each returned Java reference is wrapped with GetObject or GetArray,
 * and the wrapper takes over the local reference. Instances only come from those wrappers, through
 * the internal handle constructor, so every C# object stands for one of the Java constants.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/enum[@name='BarcodeFormatEnum']"
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum", DoNotGenerateAcw=true)]
	public sealed class BarcodeFormatEnum : global::Java.Lang.Enum {


		/// <summary>
		/// The Register name must equal the Java constant's name, and the same name starts the __id
		/// string below, so a rename on the Java side needs both edited together.
		/// </summary>
		[Register ("AUSPOST")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Auspost {
			get {
				// JNI field ids are written as name, a dot, then the field's type descriptor; the
				// descriptor here is the enum class itself, because each constant is a static
				// field of its own type.
				const string __id = "AUSPOST.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				// Reads the static field through JNI on every access; nothing is cached in this
				// class, so each call crosses into Java again.
				var __o = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference from GetObjectValue to the wrapper
				// machinery, which releases it; returning __o unwrapped or deleting it here as
				// well would break that ownership rule.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same pattern as Auspost: the field name is given as AUSREDIRECT in both the attribute
		/// and the __id string.
		/// </summary>
		[Register ("AUSREDIRECT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ausredirect {
			get {
				const string __id = "AUSREDIRECT.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the Java constant AUSREPLY; the C# name keeps only the first letter capitalised
		/// because the Java name has no underscores.
		/// </summary>
		[Register ("AUSREPLY")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ausreply {
			get {
				const string __id = "AUSREPLY.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Maps AUSROUTE to Ausroute; all four Aus-prefixed properties are separate Java fields
		/// with separate lookups.
		/// </summary>
		[Register ("AUSROUTE")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ausroute {
			get {
				const string __id = "AUSROUTE.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field AZRUNE through the same name-plus-descriptor lookup.
		/// </summary>
		[Register ("AZRUNE")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Azrune {
			get {
				const string __id = "AZRUNE.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Plain AZTEC; not the same Java field as HibcAztec further down, which reads HIBC_AZTEC.
		/// </summary>
		[Register ("AZTEC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Aztec {
			get {
				const string __id = "AZTEC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Letters after the digits are lowercased in the C# name (C25iata) while the Java field
		/// stays C25IATA; search by the Java name when matching the two sides.
		/// </summary>
		[Register ("C25IATA")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum C25iata {
			get {
				const string __id = "C25IATA.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads C25IND; same mapping rule as C25iata.
		/// </summary>
		[Register ("C25IND")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum C25ind {
			get {
				const string __id = "C25IND.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads C25INTER into C25inter.
		/// </summary>
		[Register ("C25INTER")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum C25inter {
			get {
				const string __id = "C25INTER.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads C25LOGIC into C25logic.
		/// </summary>
		[Register ("C25LOGIC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum C25logic {
			get {
				const string __id = "C25LOGIC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads C25MATRIX into C25matrix; unrelated to Datamatrix or Gridmatrix, which read their
		/// own fields.
		/// </summary>
		[Register ("C25MATRIX")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum C25matrix {
			get {
				const string __id = "C25MATRIX.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field CHANNEL.
		/// </summary>
		[Register ("CHANNEL")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Channel {
			get {
				const string __id = "CHANNEL.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field CODABAR.
		/// </summary>
		[Register ("CODABAR")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Codabar {
			get {
				const string __id = "CODABAR.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads CODABLOCKF; HibcBlockf reads a different field, HIBC_BLOCKF.
		/// </summary>
		[Register ("CODABLOCKF")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Codablockf {
			get {
				const string __id = "CODABLOCKF.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads CODE11; the Java name has no underscore, so it stays Code11 in C#.
		/// </summary>
		[Register ("CODE11")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code11 {
			get {
				const string __id = "CODE11.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Code128b reads CODE128B, with no underscore; Code128 reads the different field CODE_128.
		/// The two C# names differ by one letter but point at distinct constants.
		/// </summary>
		[Register ("CODE128B")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code128b {
			get {
				const string __id = "CODE128B.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads CODE16K into Code16k.
		/// </summary>
		[Register ("CODE16K")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code16k {
			get {
				const string __id = "CODE16K.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field CODE32.
		/// </summary>
		[Register ("CODE32")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code32 {
			get {
				const string __id = "CODE32.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field CODE49.
		/// </summary>
		[Register ("CODE49")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code49 {
			get {
				const string __id = "CODE49.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads CODEONE; the C# name is Codeone, not a numeric form.
		/// </summary>
		[Register ("CODEONE")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Codeone {
			get {
				const string __id = "CODEONE.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The underscore in CODE_128 is dropped in the C# name, so Code128 here and Code128b above
		/// are easy to confuse; the __id string is what decides which Java field is read.
		/// </summary>
		[Register ("CODE_128")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code128 {
			get {
				const string __id = "CODE_128.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads CODE_39 under the C# name Code39; Excode39 and Hibc39 are separate fields.
		/// </summary>
		[Register ("CODE_39")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code39 {
			get {
				const string __id = "CODE_39.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads CODE_93 under the C# name Code93.
		/// </summary>
		[Register ("CODE_93")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Code93 {
			get {
				const string __id = "CODE_93.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field DAFT.
		/// </summary>
		[Register ("DAFT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Daft {
			get {
				const string __id = "DAFT.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field DATAMATRIX; HibcDm reads HIBC_DM instead.
		/// </summary>
		[Register ("DATAMATRIX")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Datamatrix {
			get {
				const string __id = "DATAMATRIX.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field DPIDENT.
		/// </summary>
		[Register ("DPIDENT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Dpident {
			get {
				const string __id = "DPIDENT.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field DPLEIT.
		/// </summary>
		[Register ("DPLEIT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Dpleit {
			get {
				const string __id = "DPLEIT.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads EAN128, with no suffix; Ean128Cc below is a different Java field.
		/// </summary>
		[Register ("EAN128")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ean128 {
			get {
				const string __id = "EAN128.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// An underscore in the Java name becomes a capital in C#: EAN128_CC gives Ean128Cc.
		/// </summary>
		[Register ("EAN128_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ean128Cc {
			get {
				const string __id = "EAN128_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field EAN14.
		/// </summary>
		[Register ("EAN14")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ean14 {
			get {
				const string __id = "EAN14.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads EANX; EanxCc, Ean13 and Ean8 each read their own field.
		/// </summary>
		[Register ("EANX")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Eanx {
			get {
				const string __id = "EANX.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads EANX_CC; the _CC suffix maps to Cc as with the other composite names.
		/// </summary>
		[Register ("EANX_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum EanxCc {
			get {
				const string __id = "EANX_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads EAN_13; the underscore before the digits is dropped, giving Ean13.
		/// </summary>
		[Register ("EAN_13")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ean13 {
			get {
				const string __id = "EAN_13.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads EAN_8, giving Ean8.
		/// </summary>
		[Register ("EAN_8")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Ean8 {
			get {
				const string __id = "EAN_8.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads EXCODE39, separate from CODE_39.
		/// </summary>
		[Register ("EXCODE39")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Excode39 {
			get {
				const string __id = "EXCODE39.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field FIM.
		/// </summary>
		[Register ("FIM")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Fim {
			get {
				const string __id = "FIM.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field FLAT.
		/// </summary>
		[Register ("FLAT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Flat {
			get {
				const string __id = "FLAT.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field GRIDMATRIX.
		/// </summary>
		[Register ("GRIDMATRIX")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Gridmatrix {
			get {
				const string __id = "GRIDMATRIX.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_128; the underscore before the digits is dropped, giving Hibc128.
		/// </summary>
		[Register ("HIBC_128")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Hibc128 {
			get {
				const string __id = "HIBC_128.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_39, giving Hibc39.
		/// </summary>
		[Register ("HIBC_39")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Hibc39 {
			get {
				const string __id = "HIBC_39.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_AZTEC; the underscore before letters becomes a capital, giving HibcAztec.
		/// </summary>
		[Register ("HIBC_AZTEC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum HibcAztec {
			get {
				const string __id = "HIBC_AZTEC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_BLOCKF into HibcBlockf.
		/// </summary>
		[Register ("HIBC_BLOCKF")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum HibcBlockf {
			get {
				const string __id = "HIBC_BLOCKF.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_DM into HibcDm.
		/// </summary>
		[Register ("HIBC_DM")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum HibcDm {
			get {
				const string __id = "HIBC_DM.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_MICPDF into HibcMicpdf; not the same field as Micropdf417 or HibcPdf.
		/// </summary>
		[Register ("HIBC_MICPDF")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum HibcMicpdf {
			get {
				const string __id = "HIBC_MICPDF.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_PDF into HibcPdf.
		/// </summary>
		[Register ("HIBC_PDF")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum HibcPdf {
			get {
				const string __id = "HIBC_PDF.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads HIBC_QR into HibcQr; Qrcode and Microqr read other fields.
		/// </summary>
		[Register ("HIBC_QR")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum HibcQr {
			get {
				const string __id = "HIBC_QR.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field ISBNX.
		/// </summary>
		[Register ("ISBNX")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Isbnx {
			get {
				const string __id = "ISBNX.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field ITF.
		/// </summary>
		[Register ("ITF")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Itf {
			get {
				const string __id = "ITF.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field JAPANPOST.
		/// </summary>
		[Register ("JAPANPOST")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Japanpost {
			get {
				const string __id = "JAPANPOST.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field KIX.
		/// </summary>
		[Register ("KIX")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Kix {
			get {
				const string __id = "KIX.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field KOREAPOST.
		/// </summary>
		[Register ("KOREAPOST")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Koreapost {
			get {
				const string __id = "KOREAPOST.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field LOGMARS.
		/// </summary>
		[Register ("LOGMARS")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Logmars {
			get {
				const string __id = "LOGMARS.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field MAXICODE.
		/// </summary>
		[Register ("MAXICODE")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Maxicode {
			get {
				const string __id = "MAXICODE.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads MICROPDF417 into Micropdf417, distinct from Pdf417 and Pdf417trunc.
		/// </summary>
		[Register ("MICROPDF417")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Micropdf417 {
			get {
				const string __id = "MICROPDF417.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field MICROQR.
		/// </summary>
		[Register ("MICROQR")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Microqr {
			get {
				const string __id = "MICROQR.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads MSI_PLESSEY into MsiPlessey; Plessey below is a separate constant.
		/// </summary>
		[Register ("MSI_PLESSEY")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum MsiPlessey {
			get {
				const string __id = "MSI_PLESSEY.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field NVE18.
		/// </summary>
		[Register ("NVE18")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Nve18 {
			get {
				const string __id = "NVE18.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field ONECODE.
		/// </summary>
		[Register ("ONECODE")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Onecode {
			get {
				const string __id = "ONECODE.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads PDF417 with no suffix.
		/// </summary>
		[Register ("PDF417")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Pdf417 {
			get {
				const string __id = "PDF417.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// PDF417TRUNC has no underscore, so the suffix stays lowercase in Pdf417trunc.
		/// </summary>
		[Register ("PDF417TRUNC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Pdf417trunc {
			get {
				const string __id = "PDF417TRUNC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads PHARMA; PharmaTwo reads PHARMA_TWO.
		/// </summary>
		[Register ("PHARMA")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Pharma {
			get {
				const string __id = "PHARMA.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads PHARMA_TWO into PharmaTwo.
		/// </summary>
		[Register ("PHARMA_TWO")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum PharmaTwo {
			get {
				const string __id = "PHARMA_TWO.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field PLANET.
		/// </summary>
		[Register ("PLANET")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Planet {
			get {
				const string __id = "PLANET.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field PLESSEY.
		/// </summary>
		[Register ("PLESSEY")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Plessey {
			get {
				const string __id = "PLESSEY.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field POSTNET.
		/// </summary>
		[Register ("POSTNET")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Postnet {
			get {
				const string __id = "POSTNET.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field PZN.
		/// </summary>
		[Register ("PZN")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Pzn {
			get {
				const string __id = "PZN.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field QRCODE.
		/// </summary>
		[Register ("QRCODE")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Qrcode {
			get {
				const string __id = "QRCODE.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads the static field RM4SCC.
		/// </summary>
		[Register ("RM4SCC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rm4scc {
			get {
				const string __id = "RM4SCC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS14 with no suffix; the following Rss14 properties each read a different field.
		/// </summary>
		[Register ("RSS14")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rss14 {
			get {
				const string __id = "RSS14.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS14STACK; no underscore, so the C# name is Rss14stack.
		/// </summary>
		[Register ("RSS14STACK")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rss14stack {
			get {
				const string __id = "RSS14STACK.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS14STACK_CC into Rss14stackCc.
		/// </summary>
		[Register ("RSS14STACK_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rss14stackCc {
			get {
				const string __id = "RSS14STACK_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS14STACK_OMNI into Rss14stackOmni; Rss14OmniCc below is a different field with
		/// the parts in another order.
		/// </summary>
		[Register ("RSS14STACK_OMNI")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rss14stackOmni {
			get {
				const string __id = "RSS14STACK_OMNI.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS14_CC into Rss14Cc.
		/// </summary>
		[Register ("RSS14_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rss14Cc {
			get {
				const string __id = "RSS14_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS14_OMNI_CC; both underscores become capitals, giving Rss14OmniCc.
		/// </summary>
		[Register ("RSS14_OMNI_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Rss14OmniCc {
			get {
				const string __id = "RSS14_OMNI_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS_EXP into RssExp.
		/// </summary>
		[Register ("RSS_EXP")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum RssExp {
			get {
				const string __id = "RSS_EXP.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS_EXPSTACK into RssExpstack.
		/// </summary>
		[Register ("RSS_EXPSTACK")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum RssExpstack {
			get {
				const string __id = "RSS_EXPSTACK.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS_EXPSTACK_CC into RssExpstackCc; compare RssExpCc, which reads RSS_EXP_CC.
		/// </summary>
		[Register ("RSS_EXPSTACK_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum RssExpstackCc {
			get {
				const string __id = "RSS_EXPSTACK_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS_EXP_CC into RssExpCc.
		/// </summary>
		[Register ("RSS_EXP_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum RssExpCc {
			get {
				const string __id = "RSS_EXP_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS_LTD into RssLtd.
		/// </summary>
		[Register ("RSS_LTD")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum RssLtd {
			get {
				const string __id = "RSS_LTD.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads RSS_LTD_CC into RssLtdCc.
		/// </summary>
		[Register ("RSS_LTD_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum RssLtdCc {
			get {
				const string __id = "RSS_LTD_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads TELEPEN; TelepenNum reads TELEPEN_NUM.
		/// </summary>
		[Register ("TELEPEN")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum Telepen {
			get {
				const string __id = "TELEPEN.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads TELEPEN_NUM into TelepenNum.
		/// </summary>
		[Register ("TELEPEN_NUM")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum TelepenNum {
			get {
				const string __id = "TELEPEN_NUM.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// UpcaCc reads UPCA_CC, while UpcA reads UPC_A; the names look alike but the underscore
		/// sits in a different place, so they are separate Java fields.
		/// </summary>
		[Register ("UPCA_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum UpcaCc {
			get {
				const string __id = "UPCA_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads UPCE_CC into UpceCc; UpcE reads UPC_E.
		/// </summary>
		[Register ("UPCE_CC")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum UpceCc {
			get {
				const string __id = "UPCE_CC.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads UPC_A into UpcA.
		/// </summary>
		[Register ("UPC_A")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum UpcA {
			get {
				const string __id = "UPC_A.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads UPC_E into UpcE.
		/// </summary>
		[Register ("UPC_E")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum UpcE {
			get {
				const string __id = "UPC_E.Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
				var __o = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum>(__o.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// Declared new so that it hides the inherited class_ref of the same name; it yields the
		/// JNI class handle that _members holds for this enum type.
		/// </summary>
		internal static new System.IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// These attributes keep the plumbing members out of the debugger view and the editor's
		/// completion lists; they do not change behaviour.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this class's _members makes inherited code resolve fields and methods
			// against this Java class rather than the base enum class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Gives the binding runtime the Java class handle for this type, again taken from
			// _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Pairs with ThresholdClass as the managed side, the type recorded when _members was
			// built.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// GetObject and GetArray use this constructor to wrap an existing Java reference; transfer
		/// tells the base class whether to take over or copy that handle. Because it is internal,
		/// outside code cannot make instances, so every instance wraps a Java reference handed to
		/// it.
		/// </summary>
		internal BarcodeFormatEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Built once in the static initializer, before any static property or method here runs.
		/// The JNI class name must match the one in the Register attribute on the class, or each
		/// lookup in this file resolves against the wrong class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum", typeof (BarcodeFormatEnum));

		/// <summary>
		/// Calls the Java getValue method on the wrapped constant and returns its int unchanged;
		/// this class adds no mapping between that int and the C# property order.
		/// </summary>
		public unsafe int Value {
			[Register ("getValue", "()I", "")]
			get {
				const string __id = "getValue.()I";
				// The null argument pointer matches the empty parameter list in the signature; the
				// call is made on this instance's Java object.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			return __rm;
			}
		}

		/// <java-name>valueOf</java-name>
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum ValueOf (string p0)
		{
			// Converts the C# string into a new Java string local reference that this method owns
			// and must free.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The try block makes sure the string reference is deleted in finally, even if the
			// Java call throws.
			try {
				// One JNI argument slot on the stack, matching the single String parameter in the
				// signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Java's valueOf matches the exact Java constant name, so ValueOf("CODE_128")
				// returns the same constant as the Code128 property, while ValueOf("Code128")
				// names no constant and makes Java throw.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;", __args);
			// Wraps the returned enum reference; TransferLocalRef passes that local reference on
			// for release, separate from the string reference freed below.
			return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees only the argument string; the result reference was already handed over in
				// the return statement.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <java-name>values</java-name>
		[Register ("values", "()[Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum[] Values ()
		{
			// The signature's [ prefix marks an array result of this enum type.
			const string __id = "values.()[Lcom/dalvalin/oaf/apiv3/device/printer/BarcodeFormatEnum;";
			// A static call with no arguments, so the argument pointer is null.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray copies the Java array into a managed array, wrapping each element as this
			// type, and TransferLocalRef lets it release the array reference. Each call asks Java
			// afresh, so changing the returned C# array does not touch any shared Java state.
			return (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum[])JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.BarcodeFormatEnum));
		}

	}
}
