/*
 * Lets the user create or edit one peripheral Device record: its name, make and model, connection
 * settings, printer options, roles, header and footer, and custom receipt titles. OnCreate loads
 * the device named by the "deviceId" intent extra, or starts a new one, then fills the widgets
 * from it. Picking a make refills the model spinner. Picking a model looks up the driver by type
 * name, shows or hides each field group from the driver's attribute keys, and can prefill
 * DEFAULT_* values. GetDevice builds a fresh Device from whatever the widgets hold; Test and Save
 * both run it on a background job through DataHelper.FireAndForget, validate it, and may try a
 * real connection through the device manager. Save returns the committed id to the caller, and
 * spinner choices, receipt titles and the chosen certificate survive activity recreation through
 * the saved-state bundle.
 */
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Bluetooth;
using Java.Util;
using ZXing.Mobile;
using Android.Provider;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Android.Hardware.Usb;
using Warehouse.Data;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Transitions;
using Android.Views.InputMethods;
using Warehouse.Business.Resources;
using Warehouse.Hardware;
using Newtonsoft.Json;

namespace LanviTia.Activities
{
	/// <summary>
	/// The screen never writes edits back into the loaded entity; every test or save builds a new
	/// Device from the widgets and copies only the Id across.
	/// </summary>
	[Activity(Icon = "@drawable/device")]
	class EditNewDevice : BaseActivity
	{
		/// <summary>
		/// The numeric values are what the handshaking spinner stores and what GetDevice writes
		/// into SerialPortHandshaking, so they must not be renumbered without matching the stored
		/// data.
		/// </summary>
		public enum Handshake
		{
			None = 0,
			XOnXOff = 1,
			RequestToSend = 2,
			RequestToSendXOnXOff = 3
		}

        /// <summary>
        /// Label and value pairs for the handshaking spinner. The list is filled only on a fresh
        /// start (bundle == null). After recreation it stays empty, and the spinner gets its items
        /// back from the saved state instead.
        /// </summary>
        readonly List<KeyValuePair<string, int>> handshakings = new List<KeyValuePair<string, int>>();
        /// <summary>
        /// One entry per receipt title type: Value1 is the type, Value2 its default title text
        /// (used as hint and sort key), and Value3 the EditText created for it in OnCreate.
        /// </summary>
        ObjectsContainer<ReceiptTitleType, string, EditText>[] customReceiptTitles;
        /// <summary>
        /// The loaded or new entity. Besides the initial values, later code reads only its Id,
        /// DeviceModel and DriverInfo: for model preselection, for the new-device checks, and for
        /// the Id copied by GetDevice.
        /// </summary>
        Device device = null;
        /// <summary>
        /// Driver type name last handled by SpnModelItemSelected. It starts null, so the first call
        /// always runs. Later calls for the same type return early.
        /// </summary>
        string lastSelectedType;
        /// <summary>
        /// The certificate is kept in these two fields rather than read from the button, because
        /// the button only shows the friendly name (or "none"). They are set from the device, from
        /// the chooser result or from the saved bundle, and GetDevice copies them as they are.
        /// </summary>
        string certificateThumbprint;
        string certificateFriendlyName;

        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtDeviceName;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblMake;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnMake;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblModel;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnModel;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDeviceRequireLicense;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDeviceSerialPort;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnDeviceSerialPort;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblMacAddress;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtMacAddress;
        [AndroidView, Obfuscation(Feature = "renaming")] Button btnMacAddress;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblBaudRate;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnBaudRate;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblHandshaking;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnHandshaking;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtNetworkAddress;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtNetworkPort;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkUseCustomLineWidth;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtLineWidth;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblCertificate;
        [AndroidView, Obfuscation(Feature = "renaming")] Button btnCertificate;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblOperatorCode;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtOperatorCode;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblLogicalAddress;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtLogicalAddress;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDevicePassword;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtDevicePassword;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDeviceAdminPassword;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtDeviceAdminPassword;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblEncoding;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnEncoding;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblCharactersInLine;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtCharactersInLine;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblBlankLinesBeforeCut;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtBlankLinesBeforeCut;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblPrintStartCommand;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtPrintStartCommand;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblPrintEndCommand;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtPrintEndCommand;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDrawerCommand;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtDrawerCommand;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkEnable;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkPrintCashReceipts;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkPrintCustomerOrders;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkPrintKitchenOrders;
        [AndroidView, Obfuscation(Feature = "renaming")] Spinner spnBackupKitchenPrinter;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkDisplaySaleInfo;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkReadIdCards;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkMeasureWeight;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkScanBarcodes;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkCollectSalesData;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkOpenDrawer;
        [AndroidView, Obfuscation(Feature = "renaming")] Button btnDeviceTest;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblHeaderAndFooter;
        [AndroidView, Obfuscation(Feature = "renaming")] LinearLayout lilHeaderAndFooter;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtHeaderText;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkPrintDateAndTime;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkDoubleTextWidth;
        [AndroidView, Obfuscation(Feature = "renaming")] CheckBox chkDoubleTextHeight;
        [AndroidView, Obfuscation(Feature = "renaming")] EditText txtFooterText;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblAllTextCentered;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDoubleWidth;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDoubleHeight;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblDoubleWidthHeight;
        [AndroidView, Obfuscation(Feature = "renaming")] TextView lblCustomReceiptTitles;
        [AndroidView, Obfuscation(Feature = "renaming")] LinearLayout lilCustomReceiptTitles;

		/// <summary>
		/// Constant page name exposed to the base activity through the PageName override.
		/// </summary>
		protected override string PageName {
			get {
				return "Edit New Device";
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

		    // When AutoLoginUser returns true, OnCreate stops before the layout is set, so nothing
		    // below runs and none of the view fields are initialised.
		    if (AutoLoginUser())
		        return;

			SetContentView(Resource.Layout.EditNewDevice);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Every caption and hint goes through Translator; the driver-dependent labels set here
            // are overwritten later by SpnModelItemSelected when the driver supplies its own text.
            txtDeviceName.Hint = Translator.GetString("Name");
            lblMake.Text = Translator.GetString("Make:", "Device");
            lblModel.Text = Translator.GetString("Model:", "Device");
            lblDeviceRequireLicense.Text = Translator.GetString("This device requires a license!");
            lblDeviceSerialPort.Text = Translator.GetString("Serial port:");
            lblMacAddress.Text = Translator.GetString("MAC address:");
            btnMacAddress.Text = Translator.GetString("Discover");
            lblBaudRate.Text = Translator.GetString("Baud rate:");
            lblHandshaking.Text = Translator.GetString("Handshaking:");
            txtNetworkAddress.Hint = Translator.GetString("Network address");
            txtNetworkPort.Hint = Translator.GetString("Network port");
            chkUseCustomLineWidth.Text = Translator.GetString("Use custom line width");
            lblOperatorCode.Text = Translator.GetString("Operator code:");
            lblLogicalAddress.Text = Translator.GetString("Logical address:");
            lblDevicePassword.Text = Translator.GetString("Password:");
            lblDeviceAdminPassword.Text = Translator.GetString("Administrator password:");
            lblEncoding.Text = Translator.GetString("Encoding:");
            lblCharactersInLine.Text = Translator.GetString("Characters in line:");
            lblPrintStartCommand.Text = Translator.GetString("Print start command:");
            txtPrintStartCommand.Hint = Translator.GetString("Print start command");
            lblPrintEndCommand.Text = Translator.GetString("Print end command:");
            txtPrintEndCommand.Hint = Translator.GetString("Print end command");
            lblDrawerCommand.Text = Translator.GetString("Open drawer command:");
            txtDrawerCommand.Hint = Translator.GetString("Open drawer command");
            chkEnable.Text = Translator.GetString("Enabled");
            chkPrintCashReceipts.Text = Translator.GetString("Print cash receipts");
            chkPrintCustomerOrders.Text = Translator.GetString("Print customer orders");
            chkPrintKitchenOrders.Text = Translator.GetString("Print kitchen orders");
            chkDisplaySaleInfo.Text = Translator.GetString("Display sale information");
            chkReadIdCards.Text = Translator.GetString("Read identity cards");
            chkMeasureWeight.Text = Translator.GetString("Measure weight");
            chkScanBarcodes.Text = Translator.GetString("Scan barcodes");
            chkCollectSalesData.Text = Translator.GetString("Collect sales data");
            chkOpenDrawer.Text = Translator.GetString("Open cash drawer");
            btnDeviceTest.Text = Translator.GetString("Test");
            lblHeaderAndFooter.Text = Translator.GetString("Header & Footer");
            chkPrintDateAndTime.Text = Translator.GetString("Print date and time");
            chkDoubleTextWidth.Text = Translator.GetString("Print with double text width");
            chkDoubleTextHeight.Text = Translator.GetString("Print with double text height");
            txtHeaderText.Hint = Translator.GetString("Header text");
            txtFooterText.Hint = Translator.GetString("Footer text");
            lblAllTextCentered.Text = Translator.GetString("All the text is centered. Use one or more _ characters to change the font.");
            // The sample labels show the markup described above: one underscore on each side for
            // double width, two for double height, three for both.
            lblDoubleWidth.Text = $"_{Translator.GetString("Double width")}_";
            lblDoubleHeight.Text = $"__{Translator.GetString("Double height")}__";
            lblDoubleWidthHeight.Text = $"___{Translator.GetString("Double width and height")}___";
            lblCustomReceiptTitles.Text = Translator.GetString("Receipt titles");

            // These click handlers are attached on every create, including after recreation,
            // unlike the spinner and kitchen-order handlers further down.
            btnMacAddress.Click += btnMacAddress_Click;
			btnDeviceTest.Click += btnDeviceTest_Click;
            // The certificate chooser's answer comes back through OnActivityResult under
            // REQUEST_CHOOSE_CERTIFICATE.
            btnCertificate.Click += (sender, e) => { StartActivityForResult(typeof(ChooseEditX509Certificate), REQUEST_CHOOSE_CERTIFICATE); } ;

			// A missing extra, or an id for which GetById returns null, both end in a brand-new
			// Device.
			if (Intent.HasExtra("deviceId"))
				this.device = Device.GetById(Intent.GetLongExtra("deviceId", -1));

			if (this.device == null)
				this.device = new Device();

            // The title says "Edit" only for a positive Id. Elsewhere in this class a negative Id
            // is what marks a new device for the default-filling logic.
            Title = this.device.Id > 0 ? Translator.GetString("Edit Device") : Translator.GetString("New Device");

            // Every ReceiptTitleType except None, paired with its default text from
            // GetReceiptTitleString(e, null) and ordered by that text, so the edit boxes appear
            // alphabetically by default title rather than in enum order.
            customReceiptTitles = Enum.GetValues(typeof(ReceiptTitleType)).Cast<ReceiptTitleType>().Where(t => t != ReceiptTitleType.None)
                .Select(e => new ObjectsContainer<ReceiptTitleType, string, EditText>(e, DeviceManagerBase.GetReceiptTitleString(e, null), null)).OrderBy(t => t.Value2)
                .ToArray();

            // The edit boxes are created on every OnCreate, including recreation, because
            // OnRestoreInstanceState writes the saved titles into these same Value3 boxes. Each
            // box starts with the device's stored custom title for its type, or empty when there
            // is none.
            for (uint i = 0; i < customReceiptTitles.Length; i++)
            {
                var c = customReceiptTitles[i];

                var t = new EditText(this)
                {
                    Hint = c.Value2,
                    Text = device.CustomReceiptTitles != null && device.CustomReceiptTitles.TryGetValue(c.Value1, out var v) ? v : string.Empty,
                };
                lilCustomReceiptTitles.AddView(t, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                    LinearLayout.LayoutParams.WrapContent));
                c.Value3 = t;
            }

            // A fresh start fills every widget from the device and attaches the make and model
            // handlers. On recreation this whole block is skipped, and OnRestoreInstanceState
            // restores the spinners and reattaches those handlers instead.
            if (bundle == null)
            {
                spnMake.ItemSelected += SpnMakeItemSelected;
                spnModel.ItemSelected += SpnModelItemSelected;

                // Distinct makes across every supported device of every driver, sorted by name.
                var makes =
                    BusinessDomain.DeviceManager.AllDrivers.SelectMany(d => d.SupportedDevices).Select(d => d.Make).Distinct()
                        .OrderBy(m => m).ToArray();
                // For a device that already has a driver, preselect its stored make, falling back
                // to the make of the driver's first supported device when DeviceMake is null.
                if (device.DriverInfo != null)
                    LoadSpinner(spnMake, makes, null, null, device.DeviceMake ?? device.DriverInfo.SupportedDevices[0].Make);
                else
                    LoadSpinner(spnMake, makes, null, null, null);

                LoadSpinner(spnDeviceSerialPort, SerialDeviceConnector.GetSerialPortNames(), null, null, device.SerialPort);
                LoadSpinner(spnBaudRate, SerialDeviceConnector.GetAllSpeeds(), null, null, device.SerialPortBaudRate);

                // The display order is not the enum order: RTS (2) comes before XOn / XOff (1).
                // Selection is therefore always made by value, never by position.
                handshakings.Add(new KeyValuePair<string, int>("None", (int)Handshake.None));
                handshakings.Add(new KeyValuePair<string, int>("RTS", (int)Handshake.RequestToSend));
                handshakings.Add(new KeyValuePair<string, int>("XOn / XOff", (int)Handshake.XOnXOff));
                handshakings.Add(new KeyValuePair<string, int>("RTS, XOn / XOff", (int)Handshake.RequestToSendXOnXOff));

                // Judging by how values are read back in GetDevice, the third LoadSpinner argument
                // names the member used as the spinner value and the fourth the shown text. Here
                // the int is the value and the label is the text.
                LoadSpinner(spnHandshaking, handshakings, "Value", "Key", device.SerialPortHandshaking);

                LoadSpinner(spnEncoding, DriverHelper.GetAllEncodings(), "Value", "Key", device.Encoding);

                txtDeviceName.Text = device.Name;
                txtMacAddress.Text = device.MacAddress;
                txtNetworkAddress.Text = device.NetworkAddress;
                // Numbers are written with the invariant culture, and GetDevice parses them back
                // with Int32.TryParse. Any text that fails to parse is saved as 0.
                txtNetworkPort.Text = device.NetworkPort.ToString(System.Globalization.CultureInfo.InvariantCulture);
                chkUseCustomLineWidth.Checked = device.UseCustomLineWidth;
                txtLineWidth.Text = device.LineWidth.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // The button shows the stored friendly name, or a translated "none" when there is
                // no certificate.
                btnCertificate.Text = device.CertificateFriendlyName ?? Translator.GetString("none", "Certificate");
                certificateThumbprint = device.CertificateThumbprint;
                certificateFriendlyName = device.CertificateFriendlyName;

                txtOperatorCode.Text = device.OperatorCode ?? string.Empty;
                txtLogicalAddress.Text = device.LogicalAddress;
                txtDevicePassword.Text = device.Password;
                txtDeviceAdminPassword.Text = device.AdminPassword;
                txtCharactersInLine.Text = device.CharactersInLine.ToString(System.Globalization.CultureInfo.InvariantCulture);
                txtBlankLinesBeforeCut.Text = device.BlankLinesBeforeCut.ToString(System.Globalization.CultureInfo.InvariantCulture);
                txtPrintStartCommand.Text = device.PrintStartCommand;
                txtPrintEndCommand.Text = device.PrintEndCommand;
                txtDrawerCommand.Text = device.DrawerCommand;
                chkEnable.Checked = device.Enabled;
                chkPrintCashReceipts.Checked = device.PrintCashReceipts;
                chkPrintCustomerOrders.Checked = device.PrintCustomerOrders;
                chkPrintKitchenOrders.Checked = device.PrintKitchenOrders;
                // Only attached on a fresh start; it keeps the backup printer spinner enabled
                // exactly while kitchen orders are checked.
                chkPrintKitchenOrders.Click += ChkPrintKitchenOrdersOnClick;
                chkDisplaySaleInfo.Checked = device.DisplaySaleInfo;
                chkReadIdCards.Checked = device.ReadIdCards;
                chkMeasureWeight.Checked = device.MeasureWeight;
                chkScanBarcodes.Checked = device.ScanBarcodes;
                chkCollectSalesData.Checked = device.CollectSalesData;
                chkOpenDrawer.Checked = device.OpenDrawer;

                // Candidate backup printers are all other devices whose driver prints customer
                // orders or kitchen orders. A placeholder with Id 0 goes first, so "No backup
                // printer" is saved as BackupKitchenPrinterId 0.
                var backupKitchenPrinters = Device.GetAll().Where(d => d.Id != device.Id && d.DriverInfo != null && (d.DriverInfo.IsCustomerOrderPrinterDriver || d.DriverInfo.IsKitchenDriver)).ToList();
                backupKitchenPrinters.Insert(0, new Device{Id = 0, Name = Translator.GetString("No backup printer")});

                LoadSpinner(spnBackupKitchenPrinter, backupKitchenPrinters, "Id", "Name", device.BackupKitchenPrinterId);

                // The handlers are run by hand once the spinners are filled. The make handler
                // builds and preselects the model list, and the model handler then sets field
                // visibility. Its sender is non-null only for a new device (Id < 0), so driver
                // defaults overwrite fields only then; an existing device keeps its stored values.
                SpnMakeItemSelected(null, null);
                SpnModelItemSelected(device.Id < 0 ? spnModel : null, null);
                ChkPrintKitchenOrdersOnClick(null, null);

                // Header and footer values are not driven by driver defaults, so they are set
                // after the model handler without risk of being overwritten.
                chkPrintDateAndTime.Checked = device.PrintDateAndTime;
                chkDoubleTextWidth.Checked = device.DoubleTextWidth;
                chkDoubleTextHeight.Checked = device.DoubleTextHeight;
                txtHeaderText.Text = device.HeaderText ?? string.Empty;
                txtFooterText.Text = device.FooterText ?? string.Empty;
            }

            // Attached and run on every create, so the mutual exclusion between printing cash
            // receipts and collecting sales data holds right after recreation too.
            chkPrintCashReceipts.Click += ChkPrintCashReceiptsOnClick;
            ChkPrintCashReceiptsOnClick(null, null);
            chkCollectSalesData.Click += ChkCollectSalesDataOnClick;
            ChkCollectSalesDataOnClick(null, null);
		}

        /// <summary>
        /// Enabled state only; visibility of the backup spinner is set in SpnModelItemSelected from
        /// the kitchen-orders checkbox's visibility.
        /// </summary>
        private void ChkPrintKitchenOrdersOnClick(object sender, EventArgs eventArgs)
        {
            spnBackupKitchenPrinter.Enabled = chkPrintKitchenOrders.Checked;
        }

        /// <summary>
        /// Each spinner's selection is stored under its field name through the SaveState helper,
        /// and OnRestoreInstanceState reads the same keys back.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            spnModel.SaveState(outState, nameof(spnModel));
            spnMake.SaveState(outState, nameof(spnMake));
            spnDeviceSerialPort.SaveState(outState, nameof(spnDeviceSerialPort));
            spnBaudRate.SaveState(outState, nameof(spnBaudRate));
            spnHandshaking.SaveState(outState, nameof(spnHandshaking));
            spnEncoding.SaveState(outState, nameof(spnEncoding));
            spnBackupKitchenPrinter.SaveState(outState, nameof(spnBackupKitchenPrinter));

            // Only titles that are non-blank after emoji filtering are saved, as a JSON dictionary
            // keyed by title type. The raw text is stored, and GetDevice filters it again when
            // building the device.
            var ct = customReceiptTitles.Where(t => !string.IsNullOrWhiteSpace(t.Value3.Text.FilterEmojis())).ToDictionary(t => t.Value1, t => t.Value3.Text);
            outState.PutString(nameof(customReceiptTitles), JsonConvert.SerializeObject(ct));

            outState.PutString(nameof(certificateThumbprint), certificateThumbprint);
            outState.PutString(nameof(certificateFriendlyName), certificateFriendlyName);
        }

        /// <summary>
        /// The make and model handlers are detached while saved selections are loaded, so that
        /// loading the make cannot rebuild the model list and overwrite the restored model.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            spnMake.ItemSelected -= SpnMakeItemSelected;
            spnModel.ItemSelected -= SpnModelItemSelected;

            base.OnRestoreInstanceState(savedInstanceState);

            // The model spinner is restored before the make spinner. With the handlers detached,
            // the restored model list and selection stay as saved.
            spnModel.LoadState(savedInstanceState, nameof(spnModel), this);
            spnMake.LoadState(savedInstanceState, nameof(spnMake), this);
            spnDeviceSerialPort.LoadState(savedInstanceState, nameof(spnDeviceSerialPort), this);
            spnBaudRate.LoadState(savedInstanceState, nameof(spnBaudRate), this);
            spnHandshaking.LoadState(savedInstanceState, nameof(spnHandshaking), this);
            spnEncoding.LoadState(savedInstanceState, nameof(spnEncoding), this);
            spnBackupKitchenPrinter.LoadState(savedInstanceState, nameof(spnBackupKitchenPrinter), this);

            // A recreated activity has lastSelectedType null, so this call always runs. The null
            // sender applies field visibility without prefilling driver defaults over restored
            // values.
            SpnModelItemSelected(null, null);
            spnModel.Post(() =>
            {
                //It seems that ItemSelected event can fire even after the responsible
                //activity is destroyed and recreated. So reset those events only after
                //the activity is resumed.
                spnMake.ItemSelected += SpnMakeItemSelected;
                spnModel.ItemSelected += SpnModelItemSelected;
            });

            // Every title box is rewritten: a type missing from the saved dictionary, or a null
            // dictionary, gives an empty box.
            var ct = JsonConvert.DeserializeObject<Dictionary<ReceiptTitleType, string>>(savedInstanceState.GetString(nameof(customReceiptTitles)));
            for (uint i = 0; i < customReceiptTitles.Length; i++)
            {
                var c = customReceiptTitles[i];
                c.Value3.Text = ct != null && ct.TryGetValue(c.Value1, out var v) ? v : string.Empty;
            }

            certificateThumbprint = savedInstanceState.GetString(nameof(certificateThumbprint));
            certificateFriendlyName = savedInstanceState.GetString(nameof(certificateFriendlyName));
        }

		/// <summary>
		/// Builds the model list for the chosen make as a SortedList keyed by model name, whose
		/// value is the driver type name. When two drivers list the same model, the first driver
		/// found keeps it. Preselection tries the device's stored model name, then the first model
		/// served by the device's driver, then index 0. Example: if the stored model is absent but
		/// its driver serves two listed models, the one that sorts first is selected.
		/// </summary>
		void SpnMakeItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var make = (string)spnMake.GetSelectedValue();

			var models = new SortedList<string, string>();
			foreach (var driver in BusinessDomain.DeviceManager.AllDrivers)
			{
				foreach (var device in driver.SupportedDevices)
				{
					if (device.Make == make && !models.ContainsKey(device.Model))
						models.Add(device.Model, driver.DriverTypeName);
				}
			}

			// With no loaded device, the model spinner is left untouched.
			if (this.device == null)
				return;

			// The model name is shown as the spinner text, and the driver type name is the value
			// that SpnModelItemSelected passes to GetDriverInfoByTypeName.
			LoadSpinner(this.spnModel, models, "Value", "Key");
			if (!string.IsNullOrWhiteSpace(this.device.DeviceModel))
			{
				var exactIndex = models.IndexOfKey(this.device.DeviceModel);
				if (exactIndex >= 0)
				{
					this.spnModel.SetSelection(exactIndex);
					return;
				}
			}
			if (this.device.DriverInfo != null)
			{
				var driverIndex = models.IndexOfValue(this.device.DriverInfo.DriverTypeName);
				if (driverIndex >= 0)
				{
					this.spnModel.SetSelection(driverIndex);
					return;
				}
			}
			this.spnModel.SetSelection(0);
		}

		/// <summary>
		/// Maps the selected model's driver attributes onto the form. Each USES_* key shows its
		/// widgets and each absence hides them; hidden text fields keep their content and GetDevice
		/// still reads them. When the call comes with a sender, matching DEFAULT_* attributes also
		/// overwrite the field values.
		/// </summary>
		void SpnModelItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var modelType = (string)spnModel.GetSelectedValue();
            // Returns early when the type is the same as last time, so repeated selection events
            // do not re-apply defaults or reset the layout.
            if (this.lastSelectedType != null && modelType == this.lastSelectedType)
                return; //Events firing when keyboard is shown.
            this.lastSelectedType = modelType;

			var driverInfo = DriverHelper.GetDriverInfoByTypeName(modelType);
			SerializableDictionary<string, object> driverAttributes = null;
			if (driverInfo != null)
				driverAttributes = driverInfo.Attributes;

		    // A non-null sender means a real selection (or OnCreate for a new device), which is
		    // when driver defaults may replace what the user or the stored device had.
		    bool fillSuggestions = sender != null;

			//License
			lblDeviceRequireLicense.Visibility = (driverAttributes != null && driverAttributes.ContainsKey("REQUIRES_LICENSE")) ? ViewStates.Visible : ViewStates.Gone;

			//Serial port
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_SERIAL_PORT"))
			{
				lblDeviceSerialPort.Visibility = ViewStates.Visible;
				spnDeviceSerialPort.Visibility = ViewStates.Visible;
			}
			else
			{
				lblDeviceSerialPort.Visibility = ViewStates.Gone;
				spnDeviceSerialPort.Visibility = ViewStates.Gone;
			}

			//Bluetooth MAC address
			if (driverAttributes != null && (driverAttributes.ContainsKey("USES_BLUETOOTH") || driverAttributes.ContainsKey("USES_BLUETOOTH_LE")))
			{
				lblMacAddress.Visibility = ViewStates.Visible;
				txtMacAddress.Visibility = ViewStates.Visible;
				btnMacAddress.Visibility = ViewStates.Visible;
                // The tag tells OpenBluetoothDiscovery which scanner to open. When a driver lists
                // both keys, Bluetooth LE wins.
                btnMacAddress.Tag = driverAttributes.ContainsKey("USES_BLUETOOTH_LE") ? "btle" : "bt";
			}
			else
			{
				lblMacAddress.Visibility = ViewStates.Gone;
				txtMacAddress.Visibility = ViewStates.Gone;
				btnMacAddress.Visibility = ViewStates.Gone;
			}

			//Port Speed
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_BAUD_RATE"))
			{
				lblBaudRate.Visibility = ViewStates.Visible;
				spnBaudRate.Visibility = ViewStates.Visible;

			    // Attribute values are untyped objects, so they are converted to int before the
			    // spinner is selected by value.
			    if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_BAUD_RATE", out object v))
			        spnBaudRate.SetSelectedValue(Convert.ToInt32(v));
			}
			else
			{
				lblBaudRate.Visibility = ViewStates.Gone;
				spnBaudRate.Visibility = ViewStates.Gone;
			}

			//Handshaking
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_SERIAL_HANDSHAKING"))
			{
                lblHandshaking.Visibility = ViewStates.Visible;
				spnHandshaking.Visibility = ViewStates.Visible;
			    if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_SERIAL_HANDSHAKING", out object v))
                    spnHandshaking.SetSelectedValue(Convert.ToInt32(v));
            }
            else
			{
                lblHandshaking.Visibility = ViewStates.Gone;
				spnHandshaking.Visibility = ViewStates.Gone;
            }

            //Network address
		    if (driverAttributes != null && driverAttributes.ContainsKey("USES_NETWORK_ADDRESS"))
		    {
		        txtNetworkAddress.Visibility = ViewStates.Visible;
		        if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_NETWORK_ADDRESS", out object v))
		            txtNetworkAddress.Text = (string)v;
		    }
		    else
		    {
		        txtNetworkAddress.Visibility = ViewStates.Gone;
		    }

            //Network port
		    if (driverAttributes != null && driverAttributes.ContainsKey("USES_NETWORK_PORT"))
		    {
		        txtNetworkPort.Visibility = ViewStates.Visible;
		        if(fillSuggestions && driverAttributes.TryGetValue("DEFAULT_NETWORK_PORT", out object v))
		            txtNetworkPort.Text = Convert.ToInt32(v).ToString(System.Globalization.CultureInfo.InvariantCulture);
		    }
            else
		    {
		        txtNetworkPort.Visibility = ViewStates.Gone;
		    }

            //Custom line width
		    if (driverAttributes != null && driverAttributes.ContainsKey("USES_USE_CUSTOM_LINE_WIDTH"))
		    {
		        chkUseCustomLineWidth.Visibility = ViewStates.Visible;
		        if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_USE_CUSTOM_LINE_WIDTH", out object v))
		            chkUseCustomLineWidth.Checked = (bool)v;
		    }
		    else
		    {
		        chkUseCustomLineWidth.Visibility = ViewStates.Gone;
		        // For drivers without this option, the checkbox is forced on while hidden, so
		        // GetDevice saves UseCustomLineWidth as true for them.
		        chkUseCustomLineWidth.Checked = true;
		    }

            if (driverAttributes != null &&
				     (driverAttributes.ContainsKey("USES_CUSTOM_LINE_WIDTH") ||
				      driverAttributes.ContainsKey("USES_CUSTOM_LINE_CHARS_WIDTH")))
			{
				// USES_CUSTOM_LINE_WIDTH means the width is in pixels; otherwise only
				// USES_CUSTOM_LINE_CHARS_WIDTH is present and it is in characters.
				txtLineWidth.Hint = driverAttributes.ContainsKey("USES_CUSTOM_LINE_WIDTH") ? Translator.GetString("Line width (pixels):") :
													Translator.GetString("Line width (characters):");
				txtLineWidth.Visibility = ViewStates.Visible;
			    if (fillSuggestions)
			    {
			        // With suggestions on, the width first becomes "300" and is replaced only when
			        // the driver has DEFAULT_CUSTOM_LINE_WIDTH. Example: a driver default of 576
			        // leaves "576"; no default leaves "300".
			        txtLineWidth.Text = "300";
			        if (driverAttributes.TryGetValue("DEFAULT_CUSTOM_LINE_WIDTH", out object v))
			            txtLineWidth.Text = Convert.ToInt32(v).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
			}
			else
			{
				txtLineWidth.Visibility = ViewStates.Gone;
			}

            //Certificate
            if (driverAttributes != null && driverAttributes.ContainsKey("USES_X509_CERTIFICATE"))
            {
                lblCertificate.Visibility = ViewStates.Visible;
                btnCertificate.Visibility = ViewStates.Visible;
            }
            else
            {
                lblCertificate.Visibility = ViewStates.Gone;
                btnCertificate.Visibility = ViewStates.Gone;
            }

            //OperatorCode
            if (driverAttributes != null && driverAttributes.ContainsKey("USES_OPERATOR_CODE"))
            {
                lblOperatorCode.Visibility = ViewStates.Visible;
                txtOperatorCode.Visibility = ViewStates.Visible;
                // The label is reset to the translated text when the driver gives none, so a
                // custom label from a previously selected driver does not linger.
                lblOperatorCode.Text = driverAttributes.TryGetValue("OPERATOR_CODE_FIELD_LABEL", out var v) ? (string)v : Translator.GetString("Operator code:");
                if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_OPERATOR_CODE", out object w))
                    txtOperatorCode.Text = (string)w;
            }
            else
            {
                lblOperatorCode.Visibility = ViewStates.Gone;
                txtOperatorCode.Visibility = ViewStates.Gone;
            }

            //LogicalAddress
            if (driverAttributes != null && driverAttributes.ContainsKey("USES_LOGICAL_ADDRESS"))
            {
                lblLogicalAddress.Visibility = ViewStates.Visible;
                txtLogicalAddress.Visibility = ViewStates.Visible;
                // Same reset rule as the operator code label: the driver's
                // LOGICAL_ADDRESS_FIELD_LABEL wins, and otherwise the translated default is
                // restored.
                lblLogicalAddress.Text = driverAttributes.TryGetValue("LOGICAL_ADDRESS_FIELD_LABEL", out var v) ? (string)v : Translator.GetString("Logical address:");
                if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_LOGICAL_ADDRESS", out object w))
                    txtLogicalAddress.Text = (string)w;
            }
            else
            {
                lblLogicalAddress.Visibility = ViewStates.Gone;
                txtLogicalAddress.Visibility = ViewStates.Gone;
            }

			//Use password
            if (driverAttributes != null && driverAttributes.ContainsKey("USES_PASSWORD"))
			{
				lblDevicePassword.Visibility = ViewStates.Visible;
				txtDevicePassword.Visibility = ViewStates.Visible;
			    if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_PASSWORD", out object v))
			        txtDevicePassword.Text = (string)v;
			}
			else
			{
				lblDevicePassword.Visibility = ViewStates.Gone;
				txtDevicePassword.Visibility = ViewStates.Gone;
			}

			//Administrator password
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_ADMIN_PASSWORD"))
			{
				lblDeviceAdminPassword.Visibility = ViewStates.Visible;
				txtDeviceAdminPassword.Visibility = ViewStates.Visible;
                if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_ADMIN_PASSWORD", out object v))
			    	txtDeviceAdminPassword.Text = (string)v;
			}
			else
			{
				lblDeviceAdminPassword.Visibility = ViewStates.Gone;
				txtDeviceAdminPassword.Visibility = ViewStates.Gone;
			}

			//Encoding
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_ENCODING"))
			{
				lblEncoding.Visibility = ViewStates.Visible;
				spnEncoding.Visibility = ViewStates.Visible;
                if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_ENCODING", out object v))
			        spnEncoding.SetSelectedValue(Convert.ToInt32(v));
			}
			else
			{
				lblEncoding.Visibility = ViewStates.Gone;
				spnEncoding.Visibility = ViewStates.Gone;
			}

			//Chars in line
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_CHARS_IN_LINE"))
			{
				lblCharactersInLine.Visibility = ViewStates.Visible;
				txtCharactersInLine.Visibility = ViewStates.Visible;
                if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_CHARS_IN_LINE", out object v))
			        txtCharactersInLine.Text = Convert.ToInt32(v).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				lblCharactersInLine.Visibility = ViewStates.Gone;
				txtCharactersInLine.Visibility = ViewStates.Gone;
			}

            //Lines to skip before receipt cut
            if (driverAttributes != null && driverAttributes.ContainsKey("USES_BLANK_LINES_BEFORE_CUT"))
            {
                lblBlankLinesBeforeCut.Visibility = ViewStates.Visible;
                txtBlankLinesBeforeCut.Visibility = ViewStates.Visible;
                // The driver may rename this field through BLANK_LINES_BEFORE_CUT_LABEL, and the
                // hint below always mirrors whichever label was chosen.
                lblBlankLinesBeforeCut.Text = driverAttributes.TryGetValue("BLANK_LINES_BEFORE_CUT_LABEL", out var v)
                    ? (string)v
                    : Translator.GetString("Blank lines before cut:");
                txtBlankLinesBeforeCut.Hint = lblBlankLinesBeforeCut.Text;
                if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_BLANK_LINES_BEFORE_CUT", out object w))
                    txtBlankLinesBeforeCut.Text = Convert.ToInt32(w).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                lblBlankLinesBeforeCut.Visibility = ViewStates.Gone;
                txtBlankLinesBeforeCut.Visibility = ViewStates.Gone;
            }

            //Start print command
            if (driverAttributes != null && driverAttributes.ContainsKey("USES_PRINT_START_COMMAND"))
			{
				lblPrintStartCommand.Visibility = ViewStates.Visible;
				txtPrintStartCommand.Visibility = ViewStates.Visible;
			}
			else
			{
				lblPrintStartCommand.Visibility = ViewStates.Gone;
				txtPrintStartCommand.Visibility = ViewStates.Gone;
			}

			//End print command
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_PRINT_END_COMMAND"))
			{
				lblPrintEndCommand.Visibility = ViewStates.Visible;
				txtPrintEndCommand.Visibility = ViewStates.Visible;
			}
			else
			{
				lblPrintEndCommand.Visibility = ViewStates.Gone;
				txtPrintEndCommand.Visibility = ViewStates.Gone;
			}

			//Drawer command
			if (driverAttributes != null && driverAttributes.ContainsKey("USES_DRAWER_COMMAND"))
			{
				lblDrawerCommand.Visibility = ViewStates.Visible;
				txtDrawerCommand.Visibility = ViewStates.Visible;
			    if (fillSuggestions && driverAttributes.TryGetValue("DEFAULT_DRAWER_COMMAND", out object v))
			        txtDrawerCommand.Text = (string) v;
			}
			else
			{
				lblDrawerCommand.Visibility = ViewStates.Gone;
				txtDrawerCommand.Visibility = ViewStates.Gone;
			}

			//Header and footer
		    lblHeaderAndFooter.Visibility = driverAttributes != null &&
		                                    driverAttributes.ContainsKey("USES_HEADER_AND_FOOTER")
		        ? ViewStates.Visible
		        : ViewStates.Gone;
		    // The whole header and footer layout follows its caption's visibility.
		    lilHeaderAndFooter.Visibility = lblHeaderAndFooter.Visibility;

			//Custom receipt titles
		    lblCustomReceiptTitles.Visibility = driverInfo != null &&
		                                        (driverInfo.IsCashReceiptPrinterDriver ||
		                                         driverInfo.IsCustomerOrderPrinterDriver ||
		                                         driverInfo.IsKitchenDriver)
                ? ViewStates.Visible
                : ViewStates.Gone;
            lilCustomReceiptTitles.Visibility = lblCustomReceiptTitles.Visibility;

            //Print cash receipts
            chkPrintCashReceipts.Visibility = driverInfo != null && driverInfo.IsCashReceiptPrinterDriver ? ViewStates.Visible : ViewStates.Gone;
            chkPrintCustomerOrders.Visibility = driverInfo != null && (driverInfo.IsCustomerOrderPrinterDriver || driverInfo.IsKitchenDriver) ? ViewStates.Visible : ViewStates.Gone;
            chkPrintKitchenOrders.Visibility = driverInfo != null && (driverInfo.IsCustomerOrderPrinterDriver || driverInfo.IsKitchenDriver) ? ViewStates.Visible : ViewStates.Gone;
		    // The backup spinner is visible exactly when the kitchen-orders checkbox is; its
		    // enabled state is handled separately by ChkPrintKitchenOrdersOnClick.
		    spnBackupKitchenPrinter.Visibility = chkPrintKitchenOrders.Visibility;
		    chkDisplaySaleInfo.Visibility = driverInfo != null && driverInfo.IsDisplayDriver ? ViewStates.Visible : ViewStates.Gone;
            chkReadIdCards.Visibility = driverInfo != null && driverInfo.IsCardReaderDriver ? ViewStates.Visible : ViewStates.Gone;
            chkMeasureWeight.Visibility = driverInfo != null && driverInfo.IsElectronicScaleMeasuringDriver ? ViewStates.Visible : ViewStates.Gone;
            chkScanBarcodes.Visibility = driverInfo != null && driverInfo.IsBarcodeScannerDriver ? ViewStates.Visible : ViewStates.Gone;
            chkCollectSalesData.Visibility = driverInfo != null && driverInfo.IsSalesDataControllerDriver ? ViewStates.Visible : ViewStates.Gone;
            chkOpenDrawer.Visibility = driverInfo != null && driverInfo.IsCashDrawerDriver ? ViewStates.Visible : ViewStates.Gone;

		    // With suggestions on, a new device (Id < 0) gets its print roles checked from the
		    // driver's capabilities. CollectSalesData is then checked only for a sales-data driver
		    // that is not also printing cash receipts. Example: a driver that is both, on a new
		    // device, gets cash receipts checked and sales data unchecked.
		    if (fillSuggestions && driverInfo != null)
		    {
		        if (device.Id < 0)
		        {
		            chkPrintCashReceipts.Checked = driverInfo.IsCashReceiptPrinterDriver;
					chkPrintCustomerOrders.Checked = driverInfo.IsCustomerOrderPrinterDriver;
					chkPrintKitchenOrders.Checked = driverInfo.IsKitchenDriver;
		        }
                chkCollectSalesData.Checked = driverInfo.IsSalesDataControllerDriver && (!driverInfo.IsCashReceiptPrinterDriver || !chkPrintCashReceipts.Checked);
            }

            // Visibility and checks may have changed above, so the cash-receipt and sales-data
            // exclusion is re-applied in both directions.
            ChkPrintCashReceiptsOnClick(null, null);
            ChkCollectSalesDataOnClick(null, null);
        }

		/// <summary>
		/// If Bluetooth is off, the system is asked to turn it on and discovery continues from
		/// OnActivityResult once the user agrees; otherwise discovery opens at once.
		/// </summary>
		void btnMacAddress_Click(object sender, EventArgs e)
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			if (!adapter.IsEnabled)
			{
				var requestBluetoothEnable = new Intent(BluetoothAdapter.ActionRequestEnable);
				StartActivityForResult(requestBluetoothEnable, REQUEST_ENABLE_BLUETOOTH);
			}
			else
			{
				OpenBluetoothDiscovery();
			}
		}

		/// <summary>
		/// Request codes let OnActivityResult tell apart the Bluetooth-enable prompt, the device
		/// discovery screen and the certificate chooser.
		/// </summary>
		const int REQUEST_ENABLE_BLUETOOTH = 2;
		const int REQUEST_DISCOVER_DEVICE = 3;
        const int REQUEST_CHOOSE_CERTIFICATE = 4;

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Any result other than Ok (such as a cancelled chooser or a refused Bluetooth prompt)
			// is ignored and leaves the form as it was.
			if (resultCode != Result.Ok)
				return;

			switch (requestCode)
			{
				case REQUEST_ENABLE_BLUETOOTH:
					if (resultCode == Result.Ok)
						OpenBluetoothDiscovery();
					break;

				case REQUEST_DISCOVER_DEVICE:
					// The discovery screens return the picked device's address in the
					// "device_address" extra.
					this.txtMacAddress.Text = data.GetStringExtra("device_address");
					break;

                case REQUEST_CHOOSE_CERTIFICATE:
                    // Button text and both certificate fields are updated together, so what is
                    // shown matches what GetDevice will save.
                    this.btnCertificate.Text = data.GetStringExtra("certificateFriendlyName");
                    certificateThumbprint = data.GetStringExtra("certificateThumbprint");
                    certificateFriendlyName = data.GetStringExtra("certificateFriendlyName");
                    break;
			}
		}

		/// <summary>
		/// The discovery screen is started from the callback handed to
		/// EnsureBluetoothScanPermissions. The "btle" tag opens the LE scanner; any other tag,
		/// including "bt", opens classic discovery.
		/// </summary>
		private void OpenBluetoothDiscovery()
		{
            EnsureBluetoothScanPermissions(() =>
            {
                var tag = (string)btnMacAddress.Tag;
                var scanIntent = tag == "btle"
                    ? new Intent(this, typeof(BluetoothLeDiscovery))
                    : new Intent(this, typeof(BluetoothDiscovery));
                this.StartActivityForResult(scanIntent, REQUEST_DISCOVER_DEVICE);
            });
        }

		/// <summary>
		/// Does nothing while the sales-data checkbox is hidden. Otherwise a visible, checked
		/// cash-receipt box unchecks and disables sales-data collection, and any other state
		/// re-enables it. ChkCollectSalesDataOnClick is the mirror image.
		/// </summary>
		private void ChkPrintCashReceiptsOnClick(object sender, EventArgs e)
		{
			if (chkCollectSalesData.Visibility != ViewStates.Visible)
				return;

			if (chkPrintCashReceipts.Checked && chkPrintCashReceipts.Visibility == ViewStates.Visible)
			{
				chkCollectSalesData.Checked = false;
				chkCollectSalesData.Enabled = false;
			}
			else
			{
				chkCollectSalesData.Enabled = true;
			}
		}

		/// <summary>
		/// Mirror of ChkPrintCashReceiptsOnClick: a visible, checked sales-data box unchecks and
		/// disables cash-receipt printing, as long as that box is shown.
		/// </summary>
		private void ChkCollectSalesDataOnClick(object sender, EventArgs e)
		{
			if (chkPrintCashReceipts.Visibility != ViewStates.Visible)
				return;

			if (chkCollectSalesData.Checked && chkCollectSalesData.Visibility == ViewStates.Visible)
			{
				chkPrintCashReceipts.Checked = false;
				chkPrintCashReceipts.Enabled = false;
			}
			else
			{
				chkPrintCashReceipts.Enabled = true;
			}
		}

		/// <summary>
		/// Runs on a background job. Each validation problem is shown as a toast and its field is
		/// focused, and the callback returns false for it. When Validate passes, Validate(true)
		/// forces a connection test whatever the enabled and role flags are.
		/// </summary>
		void btnDeviceTest_Click(object sender, EventArgs e)
		{
			DataHelper.FireAndForget(() =>
			{
				if (GetDevice().Validate(
					a =>
					{
						LongToast(a.Message);
						FocusIncorrectField((Device.ValidationCodes)a.Code);
						return false;
					}))

					Validate(true);
			});
		}

		/// <summary>
		/// Builds a new Device from the widgets on every call, copying only the Id from the loaded
		/// one. Text is emoji-filtered, and numeric fields that fail to parse become 0. Example: a
		/// network port of "abc" is saved as 0.
		/// </summary>
		public Device GetDevice()
		{
			var device = new Device();
			device.Id = this.device.Id;
			device.Name = txtDeviceName.Text.FilterEmojis();
			device.MacAddress = txtMacAddress.Text.FilterEmojis();
            // Make and model are taken from the spinners' shown text (the model name), not from
            // the model spinner's value, which is the driver type name.
            device.DeviceMake = (string)spnMake.GetSelectedText();
			device.DeviceModel = (string)spnModel.GetSelectedText();
			device.SerialPort = (string)spnDeviceSerialPort.GetSelectedValue();
            device.SerialPortBaudRate = Convert.ToInt32(spnBaudRate.GetSelectedValue());
			device.SerialPortHandshaking = Convert.ToInt32(spnHandshaking.GetSelectedValue());
			device.NetworkAddress = txtNetworkAddress.Text.FilterEmojis();
			device.NetworkPort = Int32.TryParse(txtNetworkPort.Text, out var n) ? n : 0;
			device.UseCustomLineWidth = chkUseCustomLineWidth.Checked;
			device.LineWidth = Int32.TryParse(txtLineWidth.Text, out n) ? n : 0;
            device.CertificateThumbprint = this.certificateThumbprint;
            device.CertificateFriendlyName = this.certificateFriendlyName;
			device.OperatorCode = txtOperatorCode.Text.FilterEmojis();
			device.LogicalAddress = txtLogicalAddress.Text.FilterEmojis();
			device.Password = txtDevicePassword.Text.FilterEmojis();
			device.AdminPassword = txtDeviceAdminPassword.Text.FilterEmojis();
			device.Encoding = Convert.ToInt32(spnEncoding.GetSelectedValue());
			device.CharactersInLine = Int32.TryParse(txtCharactersInLine.Text, out n) ? n : 0;
			device.BlankLinesBeforeCut = Int32.TryParse(txtBlankLinesBeforeCut.Text, out n) ? n : 0;
			device.PrintStartCommand = txtPrintStartCommand.Text.FilterEmojis();
			device.PrintEndCommand = txtPrintEndCommand.Text.FilterEmojis();
			device.DrawerCommand = txtDrawerCommand.Text.FilterEmojis();
			device.Enabled = chkEnable.Checked;
			// Role flags are true only when their checkbox is both visible and checked, so roles
			// the current driver does not support are always saved as false even if they were
			// checked earlier.
			device.PrintCashReceipts = chkPrintCashReceipts.Visibility == ViewStates.Visible && chkPrintCashReceipts.Checked;
			device.PrintCustomerOrders = chkPrintCustomerOrders.Visibility == ViewStates.Visible && chkPrintCustomerOrders.Checked;
			device.PrintKitchenOrders = chkPrintKitchenOrders.Visibility == ViewStates.Visible && chkPrintKitchenOrders.Checked;
			// The spinner value is a device Id, and 0 stands for the "No backup printer" entry.
			device.BackupKitchenPrinterId = (long)spnBackupKitchenPrinter.GetSelectedValue();
			device.DisplaySaleInfo = chkDisplaySaleInfo.Visibility == ViewStates.Visible && chkDisplaySaleInfo.Checked;
			device.ReadIdCards = chkReadIdCards.Visibility == ViewStates.Visible && chkReadIdCards.Checked;
            device.MeasureWeight = chkMeasureWeight.Visibility == ViewStates.Visible && chkMeasureWeight.Checked;
            device.ScanBarcodes = chkScanBarcodes.Visibility == ViewStates.Visible && chkScanBarcodes.Checked;
			device.CollectSalesData = chkCollectSalesData.Visibility == ViewStates.Visible && chkCollectSalesData.Checked;
			device.OpenDrawer = chkOpenDrawer.Visibility == ViewStates.Visible && chkOpenDrawer.Checked;
		    device.AllItemGroups = true;
		    device.PrintDateAndTime = chkPrintDateAndTime.Checked;
		    device.DoubleTextWidth = chkDoubleTextWidth.Checked;
		    device.DoubleTextHeight = chkDoubleTextHeight.Checked;
		    device.HeaderText = txtHeaderText.Text.FilterEmojis();
		    device.FooterText = txtFooterText.Text.FilterEmojis();
            // Only non-blank titles are kept, keyed by title type, so clearing a box removes that
            // custom title.
            device.CustomReceiptTitles = customReceiptTitles.Where(t => !string.IsNullOrWhiteSpace(t.Value3.Text.FilterEmojis())).ToDictionary(t => t.Value1, t => t.Value3.Text.FilterEmojis());
            return device;
		}

		/// <summary>
		/// Tests the connection when forced, or when the device is enabled and has at least one of
		/// the listed roles. Example: an enabled device whose only role is scanning barcodes is
		/// tested; a disabled device is not. Returns false only when the test fails.
		/// </summary>
		bool Validate(bool forceTest)
		{
			var d = GetDevice();

			if (forceTest || (d.Enabled && (d.PrintCashReceipts || d.PrintCustomerOrders || d.PrintKitchenOrders ||
                  d.DisplaySaleInfo || d.ReadIdCards || d.MeasureWeight ||
                  d.CollectSalesData || d.ScanBarcodes)))
			{
				if (!TestConnection(d))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Loops while the hardware error handler asks for a retry. Each pass disconnects
		/// conflicting devices and connects; success breaks out. The finally block then disconnects
		/// the test connection, and errors from that disconnect are swallowed. A
		/// HardwareErrorException ends the test when the handler says no retry; any other exception
		/// is logged, reported with a toast, and fails the test.
		/// </summary>
		private bool TestConnection(Device d)
		{
			var dm = BusinessDomain.DeviceManager;
			ShortToast(Translator.GetString("Testing Device Connection..."));
			// Retry starts true so the loop body runs at least once.
			var response = new HardwareErrorResponse() { Retry = true };
			while (response.Retry)
			{
				IConnectableDevice device = null;
				try
				{
					BusinessDomain.DeviceManager.DisconnectConflictingDevices(d);
					device = dm.ConnectDevice(d);
					break;
				}
				catch (HardwareErrorException ex)
				{
					response = dm.HandleHardwareError(ex);
					if (!response.Retry)
						return false;
				}
				catch (Exception ex)
				{
					ErrorHandling.LogException(ex);
					LongToast(Translator.GetString("Connection with the device failed!"));
					return false;
				}
				finally
				{
					try
					{
						if (device != null)
							dm.DisconnectDevice(device);
					}
					catch
					{ }
				}
			}

			// A device whose driver has DEVICE_TEST_ON_CONNECT really answered on connect; for
			// other drivers only the connection parameters were exercised, and the message says
			// so.
			LongToast(GetDevice().DriverInfo.Attributes.ContainsKey("DEVICE_TEST_ON_CONNECT")
				? Translator.GetString("Connection with the device was successful!")
				: Translator.GetString("Connection parameters seem correct. Device test can not be performed!"));

			return true;
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.OK_Cancel, menu);
            // The shared OK/Cancel menu is reused, with the OK item relabelled "Save".
            menu.FindItem(Resource.Id.menu_ok).SetTitle(Translator.GetString("Save"));

			return base.OnCreateOptionsMenu(menu);
		}

	    public override bool OnOptionsItemSelected(IMenuItem item)
	    {
	        switch (item.ItemId)
	        {
	            // The Up button leaves without saving and reports Canceled to the caller.
	            case Android.Resource.Id.Home:
	                SetResult(Result.Canceled);
	                Finish();
	                break;
                // Saving runs on a background job. A warning opens a Yes/No dialog on the UI
                // thread, and Yes continues with FinishDeviceSave without re-running entity
                // validation. Any other problem is a toast. Either way the offending field is
                // focused and the callback returns false. A clean validation goes straight to
                // FinishDeviceSave.
                case Resource.Id.menu_ok:
                    DataHelper.FireAndForget(() =>
                    {
                        var d = GetDevice();
                        if (d.Validate(a =>
                        {
                            if (a.Severity == ErrorSeverity.Warning)
                            {
                                RunOnUiThread(() => new AlertDialog.Builder(this)
                                    .SetMessage(a.Message)
                                    .SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                                    {
                                        DataHelper.FireAndForget(FinishDeviceSave);
                                    })
                                    .SetNegativeButton(Translator.GetString("No"), (o, args) => { })
                                    .Show());
                            }
                            else
                                LongToast(a.Message);

                            FocusIncorrectField((Device.ValidationCodes)a.Code);
                            return false;
                        })) FinishDeviceSave();
                    });
                    break;
            }

			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Runs the connection test first when Validate requires one, and stops on failure. It then
		/// commits a freshly built Device and returns its Id in the "deviceId" extra, the same name
		/// OnCreate reads. Setting the result and finishing happen on the UI thread.
		/// </summary>
		void FinishDeviceSave()
		{
			if (!Validate(false))
				return;

			var intent = new Intent();
			intent.PutExtra("deviceId", GetDevice().CommitChanges().Id);
			
			RunOnUiThread(() =>
			{
				SetResult(Result.Ok, intent);
				Finish();
			});
		}


		/// <summary>
		/// Moves focus to the widget behind a validation code. Network port and network address
		/// errors both focus the address box, while CommunicationDeviceNotSelected and unlisted
		/// codes move focus nowhere.
		/// </summary>
		void FocusIncorrectField(Device.ValidationCodes code)
		{
			switch (code)
			{
				case Device.ValidationCodes.RatesDeviceName:
				case Device.ValidationCodes.RatesDeviceDuplicate:
					FocusOnUiThread(txtDeviceName);
					break;
				case Device.ValidationCodes.RatesDeviceAttributes:
					FocusOnUiThread(txtPrintStartCommand);
					break;
				case Device.ValidationCodes.RatesDeviceAttributes2:
					FocusOnUiThread(txtPrintEndCommand);
					break;
				case Device.ValidationCodes.RatesDeviceAttributes3:
					FocusOnUiThread(txtDrawerCommand);
					break;
				case Device.ValidationCodes.RatesDevicePassword:
					FocusOnUiThread(txtDevicePassword);
					break;
				case Device.ValidationCodes.RatesDeviceAdminPassword:
					FocusOnUiThread(txtDeviceAdminPassword);
					break;
				case Device.ValidationCodes.RatesDeviceOperatorCodeRequired:
					FocusOnUiThread(txtOperatorCode);
					break;
				case Device.ValidationCodes.RatesDeviceLogicalAddress:
					FocusOnUiThread(txtLogicalAddress);
					break;
				case Device.ValidationCodes.RatesDeviceNetworkPort:
				case Device.ValidationCodes.RatesDeviceNetworkAddress:
					FocusOnUiThread(txtNetworkAddress);
					break;
				case Device.ValidationCodes.RatesDeviceCommunicationDeviceNotSelected:
					break;
				case Device.ValidationCodes.RatesDeviceMacAddress:
					FocusOnUiThread(txtMacAddress);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Validation callbacks run on the background job, so the focus request is posted to the UI
		/// thread.
		/// </summary>
		void FocusOnUiThread(View v)
		{
			RunOnUiThread(() => v.RequestFocus());
		}
	}
}
