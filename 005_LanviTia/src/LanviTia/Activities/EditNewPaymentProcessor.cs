/*
 * Lets the user create or edit a payment processor. OnCreate loads the processor named by the
 * "paymentProcessorId" extra, or starts a new enabled one, and fills the widgets.
 * SpnProcessorTypeItemSelected then shows only the fields the chosen type uses, and applies that
 * type's defaults only when the spinner itself reports a change. The appliedProcessorType field,
 * shared by OnCreate, OnRestoreInstanceState and the handler, decides whether a selection event is
 * new. On Save, a background task copies the widgets into the processor with GetProcessor, runs
 * the business check and then the local Validate, and FinishSave commits the processor and returns
 * its id.
 */
#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.OS;
	using Android.Views;
	using Android.Widget;
	using LanviTia;
	using Warehouse.Business;
	using Warehouse.Business.Entities;
	using Warehouse.Data;
	using Warehouse.Hardware;

#endregion

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/device")]
	class EditNewPaymentProcessor : BaseActivity
	{
		protected override string PageName { get { return "Edit New Payment Processor"; } }

		/// <summary>
		/// The entity being edited, either loaded by id in OnCreate or a new instance; GetProcessor
		/// writes the widget values back into this same object, and FinishSave commits it.
		/// </summary>
		private PaymentProcessor processor;

		/// <summary>
		/// Processor type whose defaults were last applied. The handler compares the spinner's
		/// value with it to tell a real change from a repeated or initial selection event; for a
		/// new processor it stays null until the first spinner event.
		/// </summary>
		private string appliedProcessorType;

		#region Widgets

		#pragma warning disable 11414

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtName;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblProcessorType;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Spinner spnProcessorType;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblPaymentType;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Spinner spnPaymentType;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblSerialPort;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Spinner spnSerialPort;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblBaudRate;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Spinner spnBaudRate;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblEndpointUrl;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtEndpointUrl;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblMerchantId;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtMerchantId;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblMerchantKey;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtMerchantKey;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblLocationId;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtLocationId;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblCommunicationKey;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtCommunicationKey;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblCommunicationSecret;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtCommunicationSecret;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblTerminalId;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private EditText txtTerminalId;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblPrintReceipts;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Spinner spnPrintReceipts;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private CheckBox chkEnable;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblPaymentsView;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private CheckBox chkShowPhoneNumber;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private CheckBox chkShowConfirmation;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private CheckBox chkShowClientName;

		#pragma warning restore

		#endregion Widgets

		#region Events

		protected override void OnCreate(Bundle bundle)
		{
			#region Form Design
			base.OnCreate(bundle);

			// When AutoLoginUser returns true, the rest of setup is skipped, so no layout is set
			// and no processor is loaded.
			if (AutoLoginUser()) return;

			SetContentView(Resource.Layout.EditNewPaymentProcessor);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			txtName.Hint = Translator.GetString("Name");

			lblProcessorType.Text = Translator.GetString("Processor type:");
			lblPaymentType.Text = Translator.GetString("Payment type:");
			lblSerialPort.Text = Translator.GetString("Serial port:");
			lblBaudRate.Text = Translator.GetString("Baud rate:");
			lblPrintReceipts.Text = Translator.GetString("Print receipts:");

			chkEnable.Text = Translator.GetString("Enabled");

			lblPaymentsView.Text = Translator.GetString("Payment information");
			chkShowPhoneNumber.Text = Translator.GetString("Show phone number", "Mobile Money");
			chkShowConfirmation.Text = Translator.GetString("Show confirmation number", "Mobile Money");
			chkShowClientName.Text = Translator.GetString("Show client name", "Mobile Money");

			if (Intent.HasExtra("paymentProcessorId")) {
				// If GetById returns null, the next block treats it the same as a missing extra
				// and creates a new processor; the -1 default only applies when the extra holds no
				// long.
				processor = PaymentProcessor.GetById(Intent.GetLongExtra("paymentProcessorId", -1L));
			}

			if (processor == null) {
				processor = new PaymentProcessor() {
					Enabled = true,
				};
			}

			// Stored processors have a positive Id; a new one (Id 0 or less) gets the "New" title.
			Title = processor.Id > 0 ? Translator.GetString("Edit Payment Processor") : Translator.GetString("New Payment Processor");

			#endregion

			if (bundle != null) {
				// Skip data load on activity state restore
				// (Controls state is restored)
				return;
			}

			#region Data load

			txtName.Text = processor.Name;

			// Only selectable types are listed, sorted by display name. The key is TypeName, which
			// the handler and GetProcessor read back, and the processor's own TypeName is
			// preselected.
			ComponentHelper.Load(spnProcessorType, this,
				from p in BusinessDomain.AllPaymentProcessors
				where p.IsSelectable
				orderby p.DisplayTypeName
				select new KeyValuePair<string, string>(p.TypeName, p.DisplayTypeName),
				"Key", "Value", processor.TypeName);

			// Subscribed only on a fresh load; on a state restore OnCreate returns before this
			// point, and OnRestoreInstanceState subscribes instead.
			spnProcessorType.ItemSelected += SpnProcessorTypeItemSelected;

			// Only the first of the processor's payment type ids is shown; with none, -1 is passed
			// as the value to select.
			ComponentHelper.Load(spnPaymentType, this, PaymentType.GetAllPairs(), "Key", "Value",
				(object)(processor.PaymentTypeIds.Length > 0 ? processor.PaymentTypeIds[0] : -1L));

			ComponentHelper.Load(spnSerialPort, this, SerialDeviceConnector.GetSerialPortNames(), null, null, processor.SerialPort);
			ComponentHelper.Load(spnBaudRate, this, SerialDeviceConnector.GetAllSpeeds(), null, null, processor.BaudRate);

			txtEndpointUrl.Text = processor.EndpointUrl ?? String.Empty;
			txtMerchantId.Text = processor.MerchantId ?? String.Empty;
			txtMerchantKey.Text = processor.MerchantKey ?? String.Empty;
			txtLocationId.Text = processor.LocationId ?? String.Empty;
			txtCommunicationKey.Text = processor.CommunicationKey ?? String.Empty;
			txtCommunicationSecret.Text = processor.CommunicationSecret ?? String.Empty;
			txtTerminalId.Text = processor.TerminalId ?? String.Empty;

			// The enum is passed as a boxed int so it can match the spinner's int keys.
			ComponentHelper.Load(spnPrintReceipts, this, Translator.GetAllPaymentProcessorPrintedReceipts(), "Key", "Value",
				(object)(int)processor.PrintReceipts);

			chkEnable.Checked = processor.Enabled;
			chkShowPhoneNumber.Checked = processor.ShowPhoneNumber;
			chkShowConfirmation.Checked = processor.ShowConfirmation;
			chkShowClientName.Checked = processor.ShowClientName;

			// A null sender shows or hides fields for the loaded type and fills a blank name, but
			// applies no type defaults over the loaded values. It also records the type in
			// appliedProcessorType, so for a stored processor the spinner's first event for the
			// same type returns early.
			SpnProcessorTypeItemSelected(null, null);
			// A new processor still takes its type's defaults from the spinner's first selection event.
			if (processor.Id <= 0)
				appliedProcessorType = null;

			#endregion
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// The spinners are saved here because OnCreate skips loading their item lists when a
			// bundle is present. The keys must match those read in OnRestoreInstanceState.
			ComponentHelper.SaveState(spnProcessorType, outState, "spnProcessorType");
			ComponentHelper.SaveState(spnPaymentType, outState, "spnPaymentType");
			ComponentHelper.SaveState(spnSerialPort, outState, "spnSerialPort");
			ComponentHelper.SaveState(spnBaudRate, outState, "spnBaudRate");
			ComponentHelper.SaveState(spnPrintReceipts, outState, "spnPrintReceipts");
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			// Detaching first keeps the selections restored below from reaching the handler as
			// spinner events, which would apply type defaults over the restored values. On a
			// restore OnCreate never subscribed, so this removal may find nothing to remove.
			spnProcessorType.ItemSelected -= SpnProcessorTypeItemSelected;

			base.OnRestoreInstanceState(savedInstanceState);

			ComponentHelper.LoadState(spnProcessorType, savedInstanceState, "spnProcessorType", this);
			ComponentHelper.LoadState(spnPaymentType, savedInstanceState, "spnPaymentType", this);
			ComponentHelper.LoadState(spnSerialPort, savedInstanceState, "spnSerialPort", this);
			ComponentHelper.LoadState(spnBaudRate, savedInstanceState, "spnBaudRate", this);
			ComponentHelper.LoadState(spnPrintReceipts, savedInstanceState, "spnPrintReceipts", this);

			// A new activity instance starts with appliedProcessorType null. This null-sender call
			// sets field visibility for the restored type and records it, so a later event for the
			// same type is ignored.
			SpnProcessorTypeItemSelected(null, null);

			// The current event is still on process and can fire again
			spnProcessorType.Post(() => spnProcessorType.ItemSelected += SpnProcessorTypeItemSelected);
		}

		#endregion Events

		#region Methods

		private void SpnProcessorTypeItemSelected(object sender, EventArgs e)
		{
			string selectedType = (string)ComponentHelper.GetSelectedValue(spnProcessorType);

			// A selection event for the type that is already applied changes nothing.
			if (sender != null && selectedType == appliedProcessorType)
				return;
			appliedProcessorType = selectedType;

			// If no processor info has this TypeName, pi stays null and every optional field below
			// is hidden.
			PaymentProcessorInfo pi = (
				from p in BusinessDomain.AllPaymentProcessors
				where p.TypeName == selectedType
				select p).FirstOrDefault();

			// Only on programmatic calls (null sender) is a blank name prefilled from the
			// processor's display type name; a user's type change never touches the name.
			if (String.IsNullOrWhiteSpace(txtName.Text) && sender == null && processor != null)
				txtName.Text = processor.DisplayTypeName ?? String.Empty;

			// Each block below shows a label and its input only when the type uses that field and
			// hides both otherwise. Hidden fields keep their text, and GetProcessor still copies
			// them.
			if (pi != null && pi.UsesPaymentType) {
				lblPaymentType.Visibility = ViewStates.Visible;
				spnPaymentType.Visibility = ViewStates.Visible;
			} else {
				lblPaymentType.Visibility = ViewStates.Gone;
				spnPaymentType.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesSerialPort) {
				lblSerialPort.Visibility = ViewStates.Visible;
				spnSerialPort.Visibility  = ViewStates.Visible;
			} else {
				lblSerialPort.Visibility = ViewStates.Gone;
				spnSerialPort.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesBaudRate) {
				lblBaudRate.Visibility = ViewStates.Visible;
				spnBaudRate.Visibility = ViewStates.Visible;
				// Defaults are applied only for spinner events (non-null sender), so loading or
				// restoring a processor keeps its stored baud rate, endpoint URL, location id and
				// receipt setting.
				if (sender != null) {
					if (pi.DefaultBaudRate.HasValue)
						ComponentHelper.SetSelectedValue(spnBaudRate, pi.DefaultBaudRate.Value);
				}
			} else {
				lblBaudRate.Visibility = ViewStates.Gone;
				spnBaudRate.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesEndpointUrl) {
				// Captions for the text fields come from the processor info, so the same box can
				// carry a different label per type; a caption is only set while its field is
				// shown.
				lblEndpointUrl.Text = pi.EndpointUrlLabel;
				lblEndpointUrl.Visibility = ViewStates.Visible;
				txtEndpointUrl.Visibility = ViewStates.Visible;
				if (sender != null && pi.DefaultEndpointUrl != null) {
					txtEndpointUrl.Text = pi.DefaultEndpointUrl;
				}
			} else {
				lblEndpointUrl.Visibility = ViewStates.Gone;
				txtEndpointUrl.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesMerchantId) {
				lblMerchantId.Text = pi.MerchantIdLabel;
				lblMerchantId.Visibility = ViewStates.Visible;
				txtMerchantId.Visibility = ViewStates.Visible;
			} else {
				lblMerchantId.Visibility = ViewStates.Gone;
				txtMerchantId.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesMerchantKey) {
				lblMerchantKey.Text = pi.MerchantKeyLabel;
				lblMerchantKey.Visibility = ViewStates.Visible;
				txtMerchantKey.Visibility = ViewStates.Visible;
			} else {
				lblMerchantKey.Visibility = ViewStates.Gone;
				txtMerchantKey.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesLocationId) {
				lblLocationId.Text = pi.LocationIdLabel;
				lblLocationId.Visibility = ViewStates.Visible;
				txtLocationId.Visibility = ViewStates.Visible;
				if (sender != null && pi.DefaultLocationId != null) {
					txtLocationId.Text = pi.DefaultLocationId;
				}
			} else {
				lblLocationId.Visibility = ViewStates.Gone;
				txtLocationId.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesCommunicationKey) {
				lblCommunicationKey.Text = pi.CommunicationKeyLabel;
				lblCommunicationKey.Visibility = ViewStates.Visible;
				txtCommunicationKey.Visibility = ViewStates.Visible;
			} else {
				lblCommunicationKey.Visibility = ViewStates.Gone;
				txtCommunicationKey.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesCommunicationSecret) {
				lblCommunicationSecret.Text = pi.CommunicationSecretLabel;
				lblCommunicationSecret.Visibility = ViewStates.Visible;
				txtCommunicationSecret.Visibility = ViewStates.Visible;
			} else {
				lblCommunicationSecret.Visibility = ViewStates.Gone;
				txtCommunicationSecret.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesTerminalId) {
				lblTerminalId.Text = pi.TerminalIdLabel;
				lblTerminalId.Visibility = ViewStates.Visible;
				txtTerminalId.Visibility = ViewStates.Visible;
			} else {
				lblTerminalId.Visibility = ViewStates.Gone;
				txtTerminalId.Visibility = ViewStates.Gone;
			}

			if (pi != null && pi.UsesPrintReceiptTypes) {
				lblPrintReceipts.Visibility = ViewStates.Visible;
				spnPrintReceipts.Visibility = ViewStates.Visible;
				if (sender != null) {
					// The default receipt type is converted to int to match the spinner's int
					// keys.
					ComponentHelper.SetSelectedValue(spnPrintReceipts, Convert.ToInt32(pi.DefaultPrintReceiptType));
				}
			} else {
				lblPrintReceipts.Visibility = ViewStates.Gone;
				spnPrintReceipts.Visibility = ViewStates.Gone;
			}

			// The section header is shown when at least one of the three check boxes is.
			if (pi != null) {
				lblPaymentsView.Visibility =
					(pi.UsesShowPhoneNumber ||
					pi.UsesShowConfirmation ||
					pi.UsesShowClientName) ? ViewStates.Visible : ViewStates.Gone;

				chkShowPhoneNumber.Visibility = pi.UsesShowPhoneNumber ? ViewStates.Visible : ViewStates.Gone;
				chkShowConfirmation.Visibility = pi.UsesShowConfirmation ? ViewStates.Visible : ViewStates.Gone;
				chkShowClientName.Visibility = pi.UsesShowClientName ? ViewStates.Visible : ViewStates.Gone;
			} else {
				lblPaymentsView.Visibility = ViewStates.Gone;
				chkShowPhoneNumber.Visibility = ViewStates.Gone;
				chkShowConfirmation.Visibility = ViewStates.Gone;
				chkShowClientName.Visibility = ViewStates.Gone;
			}
		}

		private bool Validate()
		{
			// A disabled processor is saved without any field checks.
			if (!chkEnable.Checked) {
				return true;
			}

			// Only visible fields are checked, in this order, and only the first blank one is
			// reported and focused. The endpoint URL, communication key and communication secret
			// are never required here, and a hidden serial port spinner may be left empty.
			if (txtName.Visibility == ViewStates.Visible && String.IsNullOrWhiteSpace(txtName.Text)) {
				ShowEmptyFieldError();
				FocusOnUiThread(txtName);
				return false;
			}

			if (txtMerchantId.Visibility == ViewStates.Visible && String.IsNullOrWhiteSpace(txtMerchantId.Text)) {
				ShowEmptyFieldError();
				FocusOnUiThread(txtMerchantId);
				return false;
			}

			if (txtMerchantKey.Visibility == ViewStates.Visible && String.IsNullOrWhiteSpace(txtMerchantKey.Text)) {
				ShowEmptyFieldError();
				FocusOnUiThread(txtMerchantKey);
				return false;
			}

			if (txtLocationId.Visibility == ViewStates.Visible && String.IsNullOrWhiteSpace(txtLocationId.Text)) {
				ShowEmptyFieldError();
				FocusOnUiThread(txtLocationId);
				return false;
			}

			if (txtTerminalId.Visibility == ViewStates.Visible && String.IsNullOrWhiteSpace(txtTerminalId.Text)) {
				ShowEmptyFieldError();
				FocusOnUiThread(txtTerminalId);
				return false;
			}

			string selectedSerialPort = (string)ComponentHelper.GetSelectedValue(spnSerialPort);

			if (spnSerialPort.Visibility == ViewStates.Visible && String.IsNullOrWhiteSpace(selectedSerialPort)) {
				ShowEmptyFieldError();
				FocusOnUiThread(spnSerialPort);
				return false;
			}

			return true;
		}

		private void ShowEmptyFieldError()
		{
			// Posted to the UI thread because Validate can run inside the background save task;
			// the OK button only closes the dialog.
			RunOnUiThread(() => {
				var alert = new AlertDialog.Builder(this);
				alert.SetMessage(Translator.GetString("Please fill out all the fields!"));
				alert.SetPositiveButton(Translator.GetString("OK"), (o, args) => {});
				alert.Show();
			});
		}

		private PaymentProcessor GetProcessor()
		{
			// Copies every widget into the shared processor, including fields hidden for the
			// current type. It is called once for the business check and again in FinishSave, so
			// the committed values are read from the widgets a second time.
			processor.Enabled = chkEnable.Checked;
			processor.Name = txtName.Text.FilterEmojis();

			// Replaces the id list with a single id taken from the payment type spinner, whether
			// or not that spinner is shown.
			processor.PaymentTypeIds = new[] { (long)ComponentHelper.GetSelectedValue(spnPaymentType) };
			processor.TypeName = (string)ComponentHelper.GetSelectedValue(spnProcessorType);
			processor.DisplayTypeName = (string)ComponentHelper.GetSelectedText(spnProcessorType);

			processor.SerialPort = (string)ComponentHelper.GetSelectedValue(spnSerialPort);
			processor.BaudRate = (int)ComponentHelper.GetSelectedValue(spnBaudRate);
			processor.EndpointUrl = txtEndpointUrl.Text.FilterEmojis();
			processor.MerchantId = txtMerchantId.Text.FilterEmojis();
			processor.MerchantKey = txtMerchantKey.Text.FilterEmojis();
			processor.LocationId = txtLocationId.Text.FilterEmojis();
			processor.CommunicationKey = txtCommunicationKey.Text.FilterEmojis();
			processor.CommunicationSecret = txtCommunicationSecret.Text.FilterEmojis();
			processor.TerminalId = txtTerminalId.Text.FilterEmojis();

			// Converts the spinner's selected int value back to the enum.
			processor.PrintReceipts = (PaymentProcessorPrintReceipts)ComponentHelper.GetSelectedValue(spnPrintReceipts);
			processor.ShowPhoneNumber = chkShowPhoneNumber.Checked;
			processor.ShowConfirmation = chkShowConfirmation.Checked;
			processor.ShowClientName = chkShowClientName.Checked;

			return processor;
		}

		#endregion Methods

		#region Action Bar Menu

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.Save, menu);
			ComponentHelper.SetTitle(menu.FindItem(Resource.Id.mnuOpSave), Translator.GetString("Save"));
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId) {
				case Android.Resource.Id.Home:
					SetResult(Result.Canceled);
					Finish();
					break;

				case Resource.Id.mnuOpSave:
					// Save runs off the UI thread; the dialogs and the results below are posted
					// back with RunOnUiThread.
					DataHelper.FireAndForget(() => {
						// The business Validate reports problems through this callback, which
						// returns false for each one. FinishSave runs directly only when Validate
						// returns true; otherwise it can still run later from the Yes button of a
						// warning dialog.
						if (GetProcessor().Validate(a => {
							if (a.Severity == ErrorSeverity.Warning) {
								RunOnUiThread(() => {
									var alert = new AlertDialog.Builder(this);
									alert.SetMessage(a.Message);
									alert.SetPositiveButton(Translator.GetString("Yes"), (o, args) => FinishSave());
									alert.SetNegativeButton(Translator.GetString("No"), (o, args) => { });
									alert.Show();
								});
							} else {
								LongToast(a.Message);
							}

							// Focus moves only for name-related codes; other codes leave it where
							// it is.
							FocusIncorrectField((PaymentProcessor.ValidationCodes)a.Code);
							return false;
						}, null)) {
							FinishSave();
						}
					});
					break;
			}

			// The base handler is called for every item, including Home and Save.
			return base.OnOptionsItemSelected(item);
		}

		private void FinishSave()
		{
			// The local UI checks run after the business validation, and they also guard the
			// warning dialog's Yes path.
			if (!Validate()) {
				return;
			}

			var intent = new Intent();

			// The committed processor's id goes back under the same extra name that OnCreate
			// reads.
			intent.PutExtra("paymentProcessorId", GetProcessor().CommitChanges().Id);

			// SetResult and Finish are posted to the UI thread because FinishSave may run inside
			// the save task.
			RunOnUiThread(() => {
				SetResult(Result.Ok, intent);
				Finish();
			});
		}

		private void FocusIncorrectField(PaymentProcessor.ValidationCodes code)
		{
			switch (code) {
				case PaymentProcessor.ValidationCodes.EmptyName:
				case PaymentProcessor.ValidationCodes.NameExists:
					FocusOnUiThread(txtName);
					break;
			}
		}

		private void FocusOnUiThread(View v)
		{
			// RequestFocus is posted so that Validate and the save callback can call this from the
			// background task.
			RunOnUiThread(() => v.RequestFocus());
		}

		#endregion Action Bar Menu
	}
}
