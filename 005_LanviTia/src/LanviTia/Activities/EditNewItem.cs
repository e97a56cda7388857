/*
 * Provides an Android screen that creates or edits a warehouse item. OnCreate translates the
 * labels, loads the item from the database by the itemId extra or from JSON in the itemObject
 * extra, and copies its fields into the views unless the activity is being restored from a bundle.
 * The Save menu action copies the views back into the item and runs Validate, which checks the
 * price expressions, warns when a sale price is below cost, checks the measure unit and then calls
 * Item.Validate through OnValidateCallback; the item is committed only if Validate succeeds.
 * Dialogs raised during validation can also commit the item and finish the activity themselves.
 * Barcodes come from the Scan buttons, which record the target field in scanningBarcodeId, or from
 * the attached scanner, and are written into a field only when no existing item already uses them.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZXing;
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Resources;
using Warehouse.Data;
using System.Linq;

namespace LanviTia.Activities {

	[Activity(Icon = "@drawable/item")]
	class EditNewItem : BaseActivity {

		/// <summary>
		/// Starts as a new empty Item. OnCreate replaces it when the intent carries itemId or
		/// itemObject, and Save writes the view values into it before validating and committing.
		/// </summary>
		private Item item = new Item();
		/// <summary>
		/// Pairs of VAT group id and display text. On save, the spinner's selected position indexes
		/// this list, so the spinner must list the entries in the same order.
		/// </summary>
		private List<KeyValuePair<long, string>> vatList;
		/// <summary>
		/// Each price field paired with its invalid-value message. Validate walks the array in
		/// order, so the trade price is checked first and only the first bad field is reported.
		/// CheckPricesSaleLessThanPurchase reuses the same fields.
		/// </summary>
		private KeyValuePair<EditText, string>[] priceGroupWarnings;
		/// <summary>
		/// The barcode field a scan should fill: 1 or 2 after the matching Scan button, or 0 once
		/// any scan has been handled, so later scanner input goes to whichever barcode field has
		/// focus. It is saved in the bundle so it survives the activity being recreated while the
		/// camera scan is open.
		/// </summary>
		int scanningBarcodeId;


		protected override string PageName => "Edit New Item";

		[ObfuscationAttribute(Feature = "renaming")]
		[AndroidViewAttribute] TextView lblCode;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtCode;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtName;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblDisplayName;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtDisplayName;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblCatalogNumber1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtCatalogNumber1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblCatalogNumber2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtCatalogNumber2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblCatalogNumber3;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtCatalogNumber3;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblDescription;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtDescription;
		//Barcode
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblBarcodes;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblBarCode1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtBarCode1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] Button btnScan1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblBarCode2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtBarCode2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] Button btnScan2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblBarCode3;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtBarCode3;

		//Additional info
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblAdditionalInfo;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblMesUnit;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] AutoCompleteTextView txtMesUnit;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblMinimalQty;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtMinimalQty;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblNominalQty;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtNominalQty;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblVATGroup;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] Spinner spnVATGroup;

		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPrices;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblTradePrice;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtTradePrice;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblRegularPrice;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtRegularPrice;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup1;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup2;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup3;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup3;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup4;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup4;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup5;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup5;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup6;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup6;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup7;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup7;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblPriceGroup8;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] EditText txtPriceGroup8;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblSpecial;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] CheckBox chkVariablePrice;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblVariablePrice;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] CheckBox chkAutoProductionDisabled;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblAutoProductionDisabled;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] CheckBox chkNonInventory;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblNonInventory;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] CheckBox chkDistributedCharge;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblDistributedCharge;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] CheckBox chkDiscount;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblDiscount;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] CheckBox chkAutoWeighing;
		[AndroidViewAttribute] [ObfuscationAttribute(Feature = "renaming")] TextView lblAutoWeighing;


		/// <summary>
		/// Called when the activity is first created.
		/// </summary>
		protected override void OnCreate(Bundle bundle) {
			base.OnCreate(bundle);

			// When AutoLoginUser reports true, setup stops here, before the layout is set or any
			// view is touched.
			if (AutoLoginUser()) {
				return;
			}

			SetContentView(Resource.Layout.miniEditNewItem);

			// The Up arrow is shown only when the user came from ChooseEditItems; pressing it is
			// handled as Home in OnOptionsItemSelected, which just finishes.
			if (ApplicationDomain.PreviousActivity is ChooseEditItems) {
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			}

			// The presence of an itemId extra alone decides the title, so an item passed as
			// itemObject still gets the "New Item" title.
			Title = Intent.HasExtra("itemId") ? Translator.GetString("Edit Item") : Translator.GetString("New Item");

			lblCode.Text = Translator.GetString("Code:");
			txtName.Hint = Translator.GetString("Name");
			lblDisplayName.Text = Translator.GetString("Display name:");
			lblCatalogNumber1.Text = Translator.GetString("Catalogue 1:");
			lblCatalogNumber2.Text = Translator.GetString("Catalogue 2:");
			lblCatalogNumber3.Text = Translator.GetString("Catalogue 3:");
			lblDescription.Text = Translator.GetString("Description:");
			lblBarcodes.Text = Translator.GetString("Barcodes");

			lblBarCode1.Text = Translator.GetString("Barcode 1:");
			btnScan1.Text = Translator.GetString("Scan");
			btnScan1.Click += btnScan1_Click;
			lblBarCode2.Text = Translator.GetString("Barcode 2:");
			btnScan2.Text = Translator.GetString("Scan");
			btnScan2.Click += btnScan2_Click;
			lblBarCode3.Text = Translator.GetString("Additional barcodes:");

			lblAdditionalInfo.Text = Translator.GetString("Additional information");
			lblMesUnit.Text = Translator.GetString("Measure:");
			lblMinimalQty.Text = Translator.GetString("Minimal quantity:");
			lblNominalQty.Text = Translator.GetString("Nominal quantity:");
			lblVATGroup.Text = Translator.GetString("VAT Group:");
			lblPrices.Text = Translator.GetString("Prices");
			lblTradePrice.Text = Currency.GetPriceGroupLabel(PriceGroup.Wholesale);
			lblRegularPrice.Text = Currency.GetPriceGroupLabel(PriceGroup.Retail);
			lblPriceGroup1.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup1);
			lblPriceGroup2.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup2);
			lblPriceGroup3.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup3);
			lblPriceGroup4.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup4);
			lblPriceGroup5.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup5);
			lblPriceGroup6.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup6);
			lblPriceGroup7.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup7);
			lblPriceGroup8.Text = Currency.GetPriceGroupLabel(PriceGroup.PriceGroup8);
			lblSpecial.Text = Translator.GetString("Special");
			chkVariablePrice.Text = Translator.GetString("Variable price");
			lblVariablePrice.Text = Translator.GetString("The price of this item can be changed in the Touch Screen");
			chkAutoProductionDisabled.Text = Translator.GetString("No auto production");
			lblAutoProductionDisabled.Text = Translator.GetString("This item should not be produced automatically");
			chkNonInventory.Text = Translator.GetString("Non-inventory or service");
			lblNonInventory.Text = Translator.GetString("Availability for this item should not be tracked");
			chkDistributedCharge.Text = Translator.GetString("Distributed charge");
			lblDistributedCharge.Text = Translator.GetString("The cost of this charge will be distributed in the items above it");
			chkDiscount.Text = Translator.GetString("Discount");
			lblDiscount.Text = Translator.GetString("The price of this item will be deducted from the operation");
			chkAutoWeighing.Text = Translator.GetString("Auto weighing");
			lblAutoWeighing.Text = Translator.GetString("The weight of this item is automatically retrieved from the attached electronic scale");

			if (Intent.HasExtra("itemId")) {
				// The default of 1 is never used, because this branch runs only when itemId is
				// present.
				item = Item.GetById(Intent.GetLongExtra("itemId", 1));
			} else if (Intent.HasExtra("itemObject")) {
				// The item is read from JSON when no id is given; with neither extra, the empty
				// Item from the field initializer is kept.
				item = JsonConvert.DeserializeObject<Item>(Intent.GetStringExtra("itemObject"));
			}

			// The messages fill the price group's name into the translated "Invalid value for {0}"
			// text, once per price field.
			priceGroupWarnings = new KeyValuePair<EditText, string>[]
			{
				new KeyValuePair<EditText, string>(txtTradePrice, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.Wholesale))),
				new KeyValuePair<EditText, string>(txtRegularPrice, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.Retail))),
				new KeyValuePair<EditText, string>(txtPriceGroup1, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup1))),
				new KeyValuePair<EditText, string>(txtPriceGroup2, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup2))),
				new KeyValuePair<EditText, string>(txtPriceGroup3, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup3))),
				new KeyValuePair<EditText, string>(txtPriceGroup4, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup4))),
				new KeyValuePair<EditText, string>(txtPriceGroup5, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup5))),
				new KeyValuePair<EditText, string>(txtPriceGroup6, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup6))),
				new KeyValuePair<EditText, string>(txtPriceGroup7, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup7))),
				new KeyValuePair<EditText, string>(txtPriceGroup8, string.Format(Translator.GetString("Invalid value for {0}", "Price group"), Currency.GetPriceGroupName(PriceGroup.PriceGroup8)))
			};

			// The handlers are attached before the checkboxes are set from the item, so setting
			// Checked below can already fire them when a value changes.
			chkVariablePrice.CheckedChange += chkVariablePrice_CheckedChange;
			chkAutoProductionDisabled.CheckedChange += chkAutoProductionDisabled_CheckedChange;
			chkNonInventory.CheckedChange += chkNonInventory_CheckedChange;
			chkDistributedCharge.CheckedChange += chkDistributedCharge_CheckedChange;
			chkDiscount.CheckedChange += chkDiscount_CheckedChange;
			chkAutoWeighing.CheckedChange += ChkAutoWeighingOnCheckedChange;

			LoadMeasUnitSuggestions();

			// Display text is the group name followed by its total VAT in parentheses, formatted
			// by Percent.ToString.
			vatList = VATGroup.GetAll().Select(g => new KeyValuePair<long, string>(g.Id, string.Format("{0} ({1})", g.Name, Percent.ToString(g.TotalVatValue)))).ToList();

			// Each price field's Tag holds its PriceGroup as an int.
			// CheckPricesSaleLessThanPurchase reads it back to find the price group's label for
			// its warning.
			txtTradePrice.Tag = (int) PriceGroup.Wholesale;
			txtRegularPrice.Tag = (int) PriceGroup.Retail;
			txtPriceGroup1.Tag = (int) PriceGroup.PriceGroup1;
			txtPriceGroup2.Tag = (int) PriceGroup.PriceGroup2;
			txtPriceGroup3.Tag = (int) PriceGroup.PriceGroup3;
			txtPriceGroup4.Tag = (int) PriceGroup.PriceGroup4;
			txtPriceGroup5.Tag = (int) PriceGroup.PriceGroup5;
			txtPriceGroup6.Tag = (int) PriceGroup.PriceGroup6;
			txtPriceGroup7.Tag = (int) PriceGroup.PriceGroup7;
			txtPriceGroup8.Tag = (int) PriceGroup.PriceGroup8;

			// On recreation, the item fields are not copied back into the views. The spinner is
			// rebuilt with the VAT group saved in OnSaveInstanceState, and the pending scan target
			// is restored.
			if (bundle != null) {
				LoadSpinner(spnVATGroup, vatList, "Key", "Value", bundle.GetLong("selectedVATGroup"));
				scanningBarcodeId = bundle.GetInt("scanningBarcodeId");

				return;
			}

			// Only on a fresh start does the loaded item fill the views; quantities and prices go
			// through the Quantity and Currency edit formatters.
			txtCode.Text = item.Code;
			txtName.Text = item.Name;
			txtDisplayName.Text = item.Name2;
			txtBarCode1.Text = item.BarCode;
			txtBarCode2.Text = item.BarCode2;
			txtBarCode3.Text = item.BarCode3;
			txtCatalogNumber1.Text = item.Catalog;
			txtCatalogNumber2.Text = item.Catalog2;
			txtCatalogNumber3.Text = item.Catalog3;
			txtDescription.Text = item.Description;
			txtMesUnit.Text = item.MUnit;
			txtMinimalQty.Text = Quantity.ToEditString(item.MinimalQuantity);
			txtNominalQty.Text = Quantity.ToEditString(item.NominalQuantity);
			LoadSpinner(spnVATGroup, vatList, "Key", "Value", item.VatGroupId);
			txtTradePrice.Text = Currency.ToEditString(item.WholesalePrice);
			txtRegularPrice.Text = Currency.ToEditString(item.RetailPrice);
			txtPriceGroup1.Text = Currency.ToEditString(item.PriceGroup1);
			txtPriceGroup2.Text = Currency.ToEditString(item.PriceGroup2);
			txtPriceGroup3.Text = Currency.ToEditString(item.PriceGroup3);
			txtPriceGroup4.Text = Currency.ToEditString(item.PriceGroup4);
			txtPriceGroup5.Text = Currency.ToEditString(item.PriceGroup5);
			txtPriceGroup6.Text = Currency.ToEditString(item.PriceGroup6);
			txtPriceGroup7.Text = Currency.ToEditString(item.PriceGroup7);
			txtPriceGroup8.Text = Currency.ToEditString(item.PriceGroup8);

			chkVariablePrice.Checked = item.IsVariablePrice;
			chkAutoProductionDisabled.Checked = item.IsManualProductionOnly;
			chkNonInventory.Checked = item.IsNonInventory;
			chkDistributedCharge.Checked = item.IsDistributedCharge;
			chkDiscount.Checked = item.IsDiscount;
			chkAutoWeighing.Checked = item.IsAutoWeighing;

			// The handlers are called directly so that the hint labels and the enabled states
			// match the loaded values, including boxes that stay unchanged and so fire no change
			// event. The handlers ignore both arguments, so null is passed.
			chkVariablePrice_CheckedChange(null, null);
			chkAutoProductionDisabled_CheckedChange(null, null);
			chkNonInventory_CheckedChange(null, null);
			chkDistributedCharge_CheckedChange(null, null);
			chkDiscount_CheckedChange(null, null);
			ChkAutoWeighingOnCheckedChange(null, null);
		}

		/// <summary>
		/// The checkbox states come back only after OnCreate has returned, so the handlers are run
		/// again here to bring the labels and the enabled states in line with the restored checks.
		/// </summary>
		protected override void OnRestoreInstanceState(Bundle savedInstanceState) {

			base.OnRestoreInstanceState(savedInstanceState);

			chkVariablePrice_CheckedChange(null, null);
			chkAutoProductionDisabled_CheckedChange(null, null);
			chkNonInventory_CheckedChange(null, null);
			chkDistributedCharge_CheckedChange(null, null);
			chkDiscount_CheckedChange(null, null);
			ChkAutoWeighingOnCheckedChange(null, null);
		}

		protected override void OnStart() {
			base.OnStart();
			// The barcode scanner is enabled only while the activity is visible, between OnStart
			// and OnStop.
			EnableBarcodeScanner();
		}

		protected override void OnStop() {
			base.OnStop();
			DisableBarcodeScanner();
		}

		/// <summary>
		/// Records that the camera result belongs in the first barcode field before starting the
		/// scan; OnBarcodeScanned reads this value.
		/// </summary>
		private void btnScan1_Click(object sender, EventArgs e) {
			scanningBarcodeId = 1;
			BarcodeScanner.InitiateScan(this);
		}

		private void btnScan2_Click(object sender, EventArgs e) {
			scanningBarcodeId = 2;
			BarcodeScanner.InitiateScan(this);
		}

		private void chkVariablePrice_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {
			lblVariablePrice.Visibility = chkVariablePrice.Checked ? ViewStates.Visible : ViewStates.Gone;
		}

		private void chkAutoProductionDisabled_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {
			lblAutoProductionDisabled.Visibility = chkAutoProductionDisabled.Checked ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// A non-inventory item cannot also be marked "no auto production": checking it clears that
		/// box and locks it. Unchecking only unlocks the box and leaves it unchecked.
		/// </summary>
		private void chkNonInventory_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {

			if (chkNonInventory.Checked) {
				chkAutoProductionDisabled.Checked = false;
				chkAutoProductionDisabled.Enabled = false;
			} else {
				chkAutoProductionDisabled.Enabled = true;
			}

			lblNonInventory.Visibility = chkNonInventory.Checked ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Checking distributed charge forces non-inventory on and locks it. Setting Checked fires
		/// chkNonInventory_CheckedChange when the value changes, which in turn clears and locks the
		/// auto production box.
		/// </summary>
		private void chkDistributedCharge_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {

			if (chkDistributedCharge.Checked) {
				chkNonInventory.Checked = true;
				chkNonInventory.Enabled = false;
			} else {
				chkNonInventory.Enabled = true;
			}
			lblDistributedCharge.Visibility = chkDistributedCharge.Checked ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Works like the distributed charge handler. Unchecking discount unlocks the non-inventory
		/// box without looking at the distributed charge box.
		/// </summary>
		private void chkDiscount_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {

			if (chkDiscount.Checked) {
				chkNonInventory.Checked = true;
				chkNonInventory.Enabled = false;
			} else {
				chkNonInventory.Enabled = true;
			}

			lblDiscount.Visibility = chkDiscount.Checked ? ViewStates.Visible : ViewStates.Gone;
		}

		private void ChkAutoWeighingOnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs) {
			lblAutoWeighing.Visibility = chkAutoWeighing.Checked ? ViewStates.Visible : ViewStates.Gone;
		}

		private void LoadMeasUnitSuggestions() {

			// Suggestions for the measure field are the names of all stored measure units, with
			// blank names left out.
			string[] measUnitNames = MeasUnit.GetAll().Where(u => !string.IsNullOrWhiteSpace(u.Name)).Select(u => u.Name).ToArray();
			txtMesUnit.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleListItem1, measUnitNames);
		}

		protected override void OnSaveInstanceState(Bundle outState) {

			// Stores the value currently selected in the VAT spinner, which OnCreate passes back
			// to LoadSpinner when restoring.
			outState.PutLong("selectedVATGroup", (long) ComponentHelper.GetSelectedValue(spnVATGroup));
			outState.PutInt("scanningBarcodeId", scanningBarcodeId);

			base.OnSaveInstanceState(outState);
		}

		/// <summary>
		/// Checks run in this order: every price expression, then the sale-below-cost warning, then
		/// the measure unit, then Item.Validate. The first failure shows a dialog and returns
		/// false, and the later checks are skipped.
		/// </summary>
		private bool Validate() {

			foreach (var v in priceGroupWarnings) {

				EditText txtPrice = v.Key;
				// When a price expression is invalid, a dialog shows the message paired with that
				// field, and OK moves focus back to the field.
				if (!Currency.IsValidExpression(txtPrice.Text)) {
					new AlertDialog.Builder(this)
						.SetMessage(v.Value)
						.SetPositiveButton(Translator.GetString("OK"), (o, args) => {
							txtPrice.RequestFocus();
						})
						.Show();
					return false;
				}
			}

			// A false result here means the sale-below-cost dialog is open; its Yes button then
			// finishes the save on its own.
			if (!CheckPricesSaleLessThanPurchase()) {
				return false;
			}

			// A blank measure unit is reported through OnValidateCallback as an Error, which
			// always returns false, so Validate fails.
			if (string.IsNullOrWhiteSpace(item.MUnit) && !OnValidateCallback(new ValidationErrorArgs(Translator.GetString("Measurement unit cannot be empty!"), ErrorSeverity.Error, (int)Item.ErrorCodes.MesUnitEmpty))) {
				return false;
			}

			// Item.Validate reports each problem through OnValidateCallback, and that callback's
			// result decides whether validation goes on.
			return item.Validate(OnValidateCallback);
		}

		/// <summary>
		/// Both severities return without waiting for the user. A Warning returns true so
		/// validation can go on, and its Yes button commits the item and finishes with Ok. An Error
		/// returns false, and its OK button moves focus to the field behind the error code.
		/// </summary>
		private bool OnValidateCallback(ValidationErrorArgs a) {

			if (a.Severity == ErrorSeverity.Warning) {
				new AlertDialog.Builder(this)
					.SetMessage(a.Message)
					.SetPositiveButton(Translator.GetString("Yes"), (o, args) => {
						// Commits the item and closes the screen with Ok, without going back to
						// the validation that raised the warning.
						item.CommitChanges();
						SetResult(Result.Ok);
						Finish();
					})
					.SetNegativeButton(Translator.GetString("No"), (o, args) => {
						SelectFieldByCode((Item.ErrorCodes) a.Code);
					})
					.Show();
			} else {
				new AlertDialog.Builder(this)
					.SetMessage(a.Message)
					.SetPositiveButton(Translator.GetString("OK"), (o, args) => {
						SelectFieldByCode((Item.ErrorCodes)a.Code);
					})
					.Show();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Maps an error code to the field to focus. Duplicate code and duplicate first barcode
		/// both focus the code field, and duplicate second or third barcodes focus the first
		/// barcode field. Codes not listed here leave focus where it is.
		/// </summary>
		private void SelectFieldByCode(Item.ErrorCodes code) {

			switch (code) {
				case Item.ErrorCodes.NameEmpty:
				case Item.ErrorCodes.NameExists:
					txtName.RequestFocus();
					break;
				case Item.ErrorCodes.CodeEmpty:
				case Item.ErrorCodes.CodeExists:
				case Item.ErrorCodes.BarCodeExists:
					txtCode.RequestFocus();
					break;
				case Item.ErrorCodes.BarCode2Exists:
				case Item.ErrorCodes.BarCode3Exists:
					txtBarCode1.RequestFocus();
					break;
				case Item.ErrorCodes.MesUnitEmpty:
					txtMesUnit.RequestFocus();
					break;
			}
		}

		/// <summary>
		/// Returns true when the warning is turned off in the configuration or when no price is
		/// below cost. Otherwise it shows a dialog for the first offending field and returns false.
		/// Example: with a cost of 10, a retail price of 8 triggers the dialog, while a price of 0
		/// is skipped because only positive prices are compared.
		/// </summary>
		private bool CheckPricesSaleLessThanPurchase() {

			if (!BusinessDomain.AppConfiguration.WarnPricesSaleLowerThanPurchase) {
				return true;
			}

			foreach (var txtPrice in priceGroupWarnings.Select(p => p.Key)) {

				double priceSale = Currency.ParseExpression(txtPrice.Text);

				if (item.Cost > priceSale && priceSale > 0) {
					// Finds the label of the sale price group whose key equals the field's Tag,
					// which was set in OnCreate.
					string priceGroupSale = Currency.GetAllSalePriceGroups().Where(priceGroup => priceGroup.Key == (int)txtPrice.Tag).Select(priceGroup => priceGroup.Value).First();


					View dlgView = LayoutInflater.Inflate(Resource.Layout.DialogChangePriceLower, null);
					dlgView.FindViewById<TextView>(Resource.Id.Content).Text = String.Format(Translator.GetString("The value you entered for \"{0}\" is lower than the purchase price of {1}. Do you want to continue?"), priceGroupSale, item.Cost);
					dlgView.FindViewById<CheckBox>(Resource.Id.CheckBox1).Text = Translator.GetString("Do not warn me anymore");
					// Yes stores the dialog checkbox in the configuration, then repeats the
					// measure unit check and Item.Validate, and commits and finishes with Ok if
					// they pass. No only closes the dialog and leaves the form as it is.
					new AlertDialog.Builder(this)
						.SetTitle(Translator.GetString("Sale Price Lower than Purchase Price"))
						.SetView(dlgView)
						.SetPositiveButton(Translator.GetString("Yes"), (obj, args) => {

							BusinessDomain.AppConfiguration.WarnPricesSaleLowerThanPurchase = dlgView.FindViewById<CheckBox>(Resource.Id.CheckBox1).Checked;

							if (!string.IsNullOrWhiteSpace(item.MUnit) || OnValidateCallback(new ValidationErrorArgs(Translator.GetString("Measurement unit cannot be empty!"), ErrorSeverity.Error, (int)Item.ErrorCodes.MesUnitEmpty))) {
								// The commit is skipped when the activity is already finishing,
								// for example after a warning dialog's Yes has committed and
								// called Finish.
								if (item.Validate(OnValidateCallback) && !IsFinishing) {
									item.CommitChanges();
									SetResult(Result.Ok);
									Finish();
								}
							}
						})
						.SetNegativeButton(Translator.GetString("No"), (o, args) => {

						})
						.Show();
					return false;
				}
			}

			return true;
		}

		public override bool OnCreateOptionsMenu(IMenu menu) {

			MenuInflater.Inflate(Resource.Menu.mini, menu);
			// The Save entry comes from the shared mini menu and gets its title through
			// Translator.
			ComponentHelper.SetTitle(menu.FindItem(Resource.Id.Save), Translator.GetString("Save"));
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem menuItem) {

			switch (menuItem.ItemId) {
				case Android.Resource.Id.Home:
					Finish();
					break;
				case Resource.Id.Save:

					// Every text field is passed through FilterEmojis and trimmed before it is
					// stored on the item.
					item.Code = txtCode.Text.FilterEmojis().Trim();
					item.Name = txtName.Text.FilterEmojis().Trim();
					item.Name2 = txtDisplayName.Text.FilterEmojis().Trim();
					item.BarCode = txtBarCode1.Text.FilterEmojis().Trim();
					item.BarCode2 = txtBarCode2.Text.FilterEmojis().Trim();
					item.BarCode3 = txtBarCode3.Text.FilterEmojis().Trim();
					item.Catalog = txtCatalogNumber1.Text.FilterEmojis().Trim();
					item.Catalog2 = txtCatalogNumber2.Text.FilterEmojis().Trim();
					item.Catalog3 = txtCatalogNumber3.Text.FilterEmojis().Trim();
					item.Description = txtDescription.Text.FilterEmojis().Trim();
					item.MUnit = txtMesUnit.Text.FilterEmojis().Trim();

					item.MinimalQuantity = Quantity.ParseExpression(txtMinimalQty.Text);
					item.NominalQuantity = Quantity.ParseExpression(txtNominalQty.Text);
					// The VAT group id comes from vatList at the spinner's selected position.
					item.VatGroupId = vatList[spnVATGroup.SelectedItemPosition].Key;

					item.WholesalePrice = Currency.ParseExpression(txtTradePrice.Text);
					item.RetailPrice = Currency.ParseExpression(txtRegularPrice.Text);
					item.PriceGroup1 = Currency.ParseExpression(txtPriceGroup1.Text);
					item.PriceGroup2 = Currency.ParseExpression(txtPriceGroup2.Text);
					item.PriceGroup3 = Currency.ParseExpression(txtPriceGroup3.Text);
					item.PriceGroup4 = Currency.ParseExpression(txtPriceGroup4.Text);
					item.PriceGroup5 = Currency.ParseExpression(txtPriceGroup5.Text);
					item.PriceGroup6 = Currency.ParseExpression(txtPriceGroup6.Text);
					item.PriceGroup7 = Currency.ParseExpression(txtPriceGroup7.Text);
					item.PriceGroup8 = Currency.ParseExpression(txtPriceGroup8.Text);

					item.IsVariablePrice = chkVariablePrice.Checked;
					item.IsManualProductionOnly = chkAutoProductionDisabled.Checked;
					item.IsNonInventory = chkNonInventory.Checked;
					item.IsDistributedCharge = chkDistributedCharge.Checked;
					// A distributed charge or a discount always makes the item non-inventory,
					// whatever the non-inventory box shows.
					if (chkDistributedCharge.Checked) {
						item.IsNonInventory = true;
					}

					item.IsDiscount = chkDiscount.Checked;
					if (chkDiscount.Checked) {
						item.IsNonInventory = true;
					}

					item.IsAutoWeighing = chkAutoWeighing.Checked;

					// On success, the new or existing item id is returned to the caller in the
					// itemId extra.
					if (Validate()) {
						item.CommitChanges();

						Intent i = new Intent();
						i.PutExtra("itemId", item.Id);

						SetResult(Result.Ok, i);
						Finish();
					}

					break;
			}

			// Both handled items still fall through to the base implementation, and its result is
			// returned.
			return base.OnOptionsItemSelected(menuItem);
		}

		protected internal override void OnBarcodeScanned(object sender, BarcodeScannedArgs e) {

			// The duplicate barcode lookup runs in the background, and the views are changed only
			// from the UI thread.
			ApplicationDomain.InvokeBackgroundAction(() => {

				Item scannedItem = Item.GetByBarCode(e.Barcode);

				RunOnUiThread(() => {

					if (scannedItem != null) {
						// A barcode already used by another item is not written into any field; a
						// toast names that item instead.
						LongToast(string.Format(Translator.GetString("Barcode is already used by {0}"), scannedItem.Name));
					} else {

						switch (scanningBarcodeId) {

							case 1:
								txtBarCode1.Text = e.Barcode;
								break;

							case 2:
								txtBarCode2.Text = e.Barcode;
								break;

							default:

								// With no Scan button pending, the barcode goes to whichever
								// barcode field has focus. If none has focus, it is dropped.
								if (txtBarCode1.HasFocus) {
									txtBarCode1.Text = e.Barcode;
								} else if (txtBarCode2.HasFocus) {
									txtBarCode2.Text = e.Barcode;
								} else if (txtBarCode3.HasFocus) {
									txtBarCode3.Text = e.Barcode;
								}
								break;
						}
					}

					// Reset after every scan, including rejected ones, so only the first result
					// after a Scan button goes to that button's field.
					scanningBarcodeId = 0;
				});
			}, null, 500, false);
		}
	}
}
