using System;
using Android.Runtime;

namespace Com.Dalvozo.Ddiinterface
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']"
	[global::Android.Runtime.Register ("com/dalvozo/ddiinterface/DdiConstant", DoNotGenerateAcw=true)]
	public class DdiConstant : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_BYPASSPIN']"
		[Register ("DDI_BYPASSPIN")]
		public const int DdiBypasspin = -3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_DRAWERR']"
		[Register ("DDI_DRAWERR")]
		public const int DdiDrawerr = -11;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_EACCES']"
		[Register ("DDI_EACCES")]
		public const int DdiEacces = -5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_EBUSY']"
		[Register ("DDI_EBUSY")]
		public const int DdiEbusy = -3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_EDATA']"
		[Register ("DDI_EDATA")]
		public const int DdiEdata = -8;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_EINVAL']"
		[Register ("DDI_EINVAL")]
		public const int DdiEinval = -6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_EIO']"
		[Register ("DDI_EIO")]
		public const int DdiEio = -7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_ENODEV']"
		[Register ("DDI_ENODEV")]
		public const int DdiEnodev = -4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_EPROTOCOL']"
		[Register ("DDI_EPROTOCOL")]
		public const int DdiEprotocol = -9;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_ERR']"
		[Register ("DDI_ERR")]
		public const int DdiErr = -1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_ETIMEOUT']"
		[Register ("DDI_ETIMEOUT")]
		public const int DdiEtimeout = -2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_ETRANSPORT']"
		[Register ("DDI_ETRANSPORT")]
		public const int DdiEtransport = -10;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_INPUTCANCEL']"
		[Register ("DDI_INPUTCANCEL")]
		public const int DdiInputcancel = -5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_KEYVALUE']"
		[Register ("DDI_KEYVALUE")]
		public const int DdiKeyvalue = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_OK']"
		[Register ("DDI_OK")]
		public const int DdiOk = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_GET_PARAM']"
		[Register ("DDI_RF_CTL_GET_PARAM")]
		public const int DdiRfCtlGetParam = 12;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_AUTH']"
		[Register ("DDI_RF_CTL_MF_AUTH")]
		public const int DdiRfCtlMfAuth = 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_BACKUP_VALUE']"
		[Register ("DDI_RF_CTL_MF_BACKUP_VALUE")]
		public const int DdiRfCtlMfBackupValue = 10;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_DEC_VALUE']"
		[Register ("DDI_RF_CTL_MF_DEC_VALUE")]
		public const int DdiRfCtlMfDecValue = 9;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_INC_VALUE']"
		[Register ("DDI_RF_CTL_MF_INC_VALUE")]
		public const int DdiRfCtlMfIncValue = 8;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_READ_RAW']"
		[Register ("DDI_RF_CTL_MF_READ_RAW")]
		public const int DdiRfCtlMfReadRaw = 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_READ_VALUE']"
		[Register ("DDI_RF_CTL_MF_READ_VALUE")]
		public const int DdiRfCtlMfReadValue = 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_WRITE_RAW']"
		[Register ("DDI_RF_CTL_MF_WRITE_RAW")]
		public const int DdiRfCtlMfWriteRaw = 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_MF_WRITE_VALUE']"
		[Register ("DDI_RF_CTL_MF_WRITE_VALUE")]
		public const int DdiRfCtlMfWriteValue = 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_SAK']"
		[Register ("DDI_RF_CTL_SAK")]
		public const int DdiRfCtlSak = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_SET_PARAM']"
		[Register ("DDI_RF_CTL_SET_PARAM")]
		public const int DdiRfCtlSetParam = 11;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_UID']"
		[Register ("DDI_RF_CTL_UID")]
		public const int DdiRfCtlUid = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_RF_CTL_VER']"
		[Register ("DDI_RF_CTL_VER")]
		public const int DdiRfCtlVer = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_THMPRN_CTL_COLGAP']"
		[Register ("DDI_THMPRN_CTL_COLGAP")]
		public const int DdiThmprnCtlColgap = 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_THMPRN_CTL_GRAY']"
		[Register ("DDI_THMPRN_CTL_GRAY")]
		public const int DdiThmprnCtlGray = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_THMPRN_CTL_LINEGAP']"
		[Register ("DDI_THMPRN_CTL_LINEGAP")]
		public const int DdiThmprnCtlLinegap = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_THMPRN_CTL_VER']"
		[Register ("DDI_THMPRN_CTL_VER")]
		public const int DdiThmprnCtlVer = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='DDI_TIMEOUT']"
		[Register ("DDI_TIMEOUT")]
		public const int DdiTimeout = -2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_ALIGN_CENTER']"
		[Register ("FONT_ALIGN_CENTER")]
		public const int FontAlignCenter = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_ALIGN_LEFT']"
		[Register ("FONT_ALIGN_LEFT")]
		public const int FontAlignLeft = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_ALIGN_RIGHT']"
		[Register ("FONT_ALIGN_RIGHT")]
		public const int FontAlignRight = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_HORIZONTAL']"
		[Register ("FONT_HORIZONTAL")]
		public const int FontHorizontal = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_NATIVE_ZOOM_BASE']"
		[Register ("FONT_NATIVE_ZOOM_BASE")]
		public const int FontNativeZoomBase = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_NATIVE_ZOOM_GENERAL']"
		[Register ("FONT_NATIVE_ZOOM_GENERAL")]
		public const int FontNativeZoomGeneral = 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_16']"
		[Register ("FONT_SIZE_16")]
		public const int FontSize16 = 16;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_20']"
		[Register ("FONT_SIZE_20")]
		public const int FontSize20 = 20;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_24']"
		[Register ("FONT_SIZE_24")]
		public const int FontSize24 = 24;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_28']"
		[Register ("FONT_SIZE_28")]
		public const int FontSize28 = 28;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_32']"
		[Register ("FONT_SIZE_32")]
		public const int FontSize32 = 32;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_LARGE']"
		[Register ("FONT_SIZE_LARGE")]
		public const int FontSizeLarge = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_MIDDLE']"
		[Register ("FONT_SIZE_MIDDLE")]
		public const int FontSizeMiddle = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_SIZE_SMALL']"
		[Register ("FONT_SIZE_SMALL")]
		public const int FontSizeSmall = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC1224']"
		[Register ("FONT_TYPE_ASC1224")]
		public const int FontTypeAsc1224 = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC1624']"
		[Register ("FONT_TYPE_ASC1624")]
		public const int FontTypeAsc1624 = 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC1632']"
		[Register ("FONT_TYPE_ASC1632")]
		public const int FontTypeAsc1632 = 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC2448']"
		[Register ("FONT_TYPE_ASC2448")]
		public const int FontTypeAsc2448 = 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC6X12']"
		[Register ("FONT_TYPE_ASC6X12")]
		public const int FontTypeAsc6x12 = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC6X8']"
		[Register ("FONT_TYPE_ASC6X8")]
		public const int FontTypeAsc6x8 = 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_ASC8X16']"
		[Register ("FONT_TYPE_ASC8X16")]
		public const int FontTypeAsc8x16 = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_BLANK']"
		[Register ("FONT_TYPE_BLANK")]
		public const int FontTypeBlank = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_HZ1212']"
		[Register ("FONT_TYPE_HZ1212")]
		public const int FontTypeHz1212 = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_HZ1616']"
		[Register ("FONT_TYPE_HZ1616")]
		public const int FontTypeHz1616 = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_HZ2020']"
		[Register ("FONT_TYPE_HZ2020")]
		public const int FontTypeHz2020 = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_HZ2424']"
		[Register ("FONT_TYPE_HZ2424")]
		public const int FontTypeHz2424 = 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_HZ3232']"
		[Register ("FONT_TYPE_HZ3232")]
		public const int FontTypeHz3232 = 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_HZ4848']"
		[Register ("FONT_TYPE_HZ4848")]
		public const int FontTypeHz4848 = 5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_NOASC']"
		[Register ("FONT_TYPE_NOASC")]
		public const int FontTypeNoasc = 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_NOHZ']"
		[Register ("FONT_TYPE_NOHZ")]
		public const int FontTypeNohz = 6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_SONG']"
		[Register ("FONT_TYPE_SONG")]
		public const int FontTypeSong = 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_TYPE_YOUYUAN']"
		[Register ("FONT_TYPE_YOUYUAN")]
		public const int FontTypeYouyuan = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='FONT_VERTICAL']"
		[Register ("FONT_VERTICAL")]
		public const int FontVertical = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='PRINT_CONENT_BITMAP']"
		[Register ("PRINT_CONENT_BITMAP")]
		public const int PrintConentBitmap = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/field[@name='PRINT_CONENT_STRING']"
		[Register ("PRINT_CONENT_STRING")]
		public const int PrintConentString = 0;

		/// <summary>
		/// Several constants above share a value: DdiOk and DdiKeyvalue are both 0, DdiTimeout and
		/// DdiEtimeout are both -2, DdiBypasspin and DdiEbusy are both -3, and DdiEacces and
		/// DdiInputcancel are both -5. A C# switch cannot list both names of a pair as case labels,
		/// and a numeric code alone cannot show which name was meant. The members object binds this
		/// managed type to the Java class named here, and every member lookup below resolves
		/// against that class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/dalvozo/ddiinterface/DdiConstant", typeof (DdiConstant));
		/// <summary>
		/// Returns the JNI handle of the Java class itself, not of any instance. It hides the base
		/// class member of the same name, so code inside this binding gets this class rather than
		/// java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The Java.Lang.Object base routes its own calls through this members object. Without this
		/// override they would resolve against the base Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares ThresholdClass and ThresholdType with the object's actual type.
		/// This decides whether a call is dispatched virtually, for a managed subclass, or directly
		/// on this class.
		/// </summary>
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
		/// The runtime uses this constructor to wrap a Java instance that already exists. The
		/// transfer value states whether this wrapper takes ownership of the passed reference or
		/// only borrows it.
		/// </summary>
		protected DdiConstant (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvozo.ddiinterface']/class[@name='DdiConstant']/constructor[@name='DdiConstant' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DdiConstant () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this peer. Creating
			// another would leave two Java objects behind one wrapper, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			// This is the JNI signature of the Java no-argument constructor.
			const string __id = "()V";
			// The runtime type is passed rather than typeof(DdiConstant). A managed subclass then
			// gets its own Java peer class instead of a plain DdiConstant instance.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The local reference returned by the allocation is taken over and kept as a reference
			// that outlives the current JNI frame. Without this, the handle would become invalid
			// once the native frame returns.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// The Java constructor runs only at this point, after the handle has been stored. Any
			// callback the Java constructor makes into the managed peer therefore finds it already
			// bound.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
