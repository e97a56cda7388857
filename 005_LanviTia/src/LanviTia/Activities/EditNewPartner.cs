/*
 * Edits one partner record on an Android screen, starting from a blank Partner or from the cached
 * one named by the "partnerId" intent extra. OnCreate translates the labels and wires UIC and
 * VAT-number lookups that can fill several fields from a suggested partner. It then fills the text
 * fields and the price-group and partner-type spinners, and raises the static Displayed event.
 * When the activity is recreated, only the two spinner choices come back, from the bundle written
 * by OnSaveInstanceState. While the screen is started, a card reader and a barcode scanner can
 * write into the card-number field. Save copies the trimmed, emoji-filtered fields into the
 * entity, validates, commits and closes with an Ok result.
 */
using System;
using System.Reflection;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Suggestion;

using CustomProgressDialog = LanviTia.Controls.CustomProgressDialog;
using EntitySuggestionByProperty = LanviTia.Controls.EntitySuggestionByProperty;
using Helper = LanviTia.ComponentHelper;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/partner")]
    class EditNewPartner: BaseActivity
    {
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtName;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblLiablePerson;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtLiablePerson;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblCity;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtCity;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblAddress;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtAddress;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblTelephone;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtTelephone;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblFax;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtFax;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBulstat;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBulstat;
        [AndroidView][Obfuscation(Feature = "renaming")] private Button btnBulstat;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblTaxNo;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtTaxNo;
        [AndroidView][Obfuscation(Feature = "renaming")] private Button btnTaxNo;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblCardNo;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtCardNo;
        [AndroidView][Obfuscation(Feature = "renaming")] private Button btnScan;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblPartnerAdvanced;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblEmail;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtEmail;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBankName;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBankName;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBankCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBankCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBankAccount;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBankAccount;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBankVATName;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBankVATName;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBankVATCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBankVATCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblBankVATAccount;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtBankVATAccount;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblPartnerPriceGroup;
        [AndroidView][Obfuscation(Feature = "renaming")] private Spinner spnPartnerPriceGroup;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblPartnerType;
        [AndroidView][Obfuscation(Feature = "renaming")] private Spinner spnPartnerType;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblDisplayName;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtDisplayName;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblDisplayLiablePerson;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtDisplayLiablePerson;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblDisplayCity;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtDisplayCity;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblDisplayAddress;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtDisplayAddress;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblDisplayTelephone;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtDisplayTelephone;

        /// <summary>
        /// Remains this blank instance when no partnerId extra is present, so Save then commits a
        /// partner made only from the form.
        /// </summary>
        private Partner partner = new Partner();
        /// <summary>
        /// Static, so handlers stay attached across every instance of this screen, and each
        /// receives the partner being edited. It is raised only on a fresh start, not when the
        /// activity is recreated from a bundle or when AutoLoginUser stops OnCreate early.
        /// </summary>
        public static event EventHandler<EntityActionEventArgs<Partner>> Displayed;

        protected override string PageName => "Edit New Partner";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When this returns true, OnCreate stops before the layout is set, so none of the view
            // fields below are touched.
            if (AutoLoginUser())
                return;

            SetContentView(Resource.Layout.edit_new_partner_layout);

            // Up is shown only when arriving from ChooseEditPartners; the Home case below finishes
            // without saving.
            if (ApplicationDomain.PreviousActivity is ChooseEditPartners)
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            Title = Translator.GetString("Partner");

            txtName.Hint = Translator.GetString("Company");
            lblCode.Text = Translator.GetString("Code:");
            lblLiablePerson.Text = Translator.GetString("Contact Name:");
            lblCity.Text = Translator.GetString("City:");
            lblAddress.Text = Translator.GetString("Address:");
            lblTelephone.Text = Translator.GetString("Phone:");
            lblFax.Text = Translator.GetString("Fax:");
            lblBulstat.Text = Translator.GetString("UIC:");
            // Ties the UIC box and its button to a partner lookup on the Bulstat property, and a
            // found partner is handed to OnPartnerSuggestionFound. The VAT number lookup below
            // works the same way on TaxNumber.
            EntitySuggestionByProperty.AddEntrySuggestionLookup(txtBulstat, btnBulstat, "Bulstat", SuggestionEntityType.Partner, OnPartnerSuggestionFound);
            lblTaxNo.Text = Translator.GetString("VAT number:");
            EntitySuggestionByProperty.AddEntrySuggestionLookup(txtTaxNo, btnTaxNo, "TaxNumber", SuggestionEntityType.Partner, OnPartnerSuggestionFound);
            lblCardNo.Text = Translator.GetString("Card number:");
            btnScan.Text = Translator.GetString("Scan");
            btnScan.Click += btnScan_Click;
            lblPartnerAdvanced.Text = Translator.GetString("Additional information");
            lblEmail.Text = Translator.GetString("e-mail:");
            lblBankName.Text = Translator.GetString("Bank name:");
            lblBankCode.Text = Translator.GetString("BIC:");
            lblBankAccount.Text = Translator.GetString("IBAN:");
            lblBankVATName.Text = Translator.GetString("VAT bank name:");
            lblBankVATCode.Text = Translator.GetString("VAT BIC:");
            lblBankVATAccount.Text = Translator.GetString("VAT IBAN:");
            lblPartnerPriceGroup.Text = Translator.GetString("Price group:");
            lblPartnerType.Text = Translator.GetString("Partner type:");
            lblDisplayName.Text = Translator.GetString("Display name:");
            lblDisplayLiablePerson.Text = Translator.GetString("Display contact name:");
            lblDisplayCity.Text = Translator.GetString("Display city:");
            lblDisplayAddress.Text = Translator.GetString("Display address:");
            lblDisplayTelephone.Text = Translator.GetString("Display phone:");

            if (Intent.HasExtra("partnerId"))
                partner = Partner.Cache.GetById(Intent.GetLongExtra("partnerId", 1));

            // On recreation, returning here keeps the text the user already typed instead of
            // reloading it from the cached entity. Both spinners are rebuilt with the keys stored
            // under "selectedPriceGroup" and "selectedBusinessType".
            if (bundle != null)
            {
                LoadSpinner(spnPartnerPriceGroup, Currency.GetAllSalePriceGroups(), "Key", "Value", bundle.GetInt("selectedPriceGroup"));
                LoadSpinner(spnPartnerType, Partner.GetAllTypes(), "Key", "Value", bundle.GetInt("selectedBusinessType"));
                return;
            }

            txtName.Text = partner.Name;
            txtCode.Text = partner.Code;
            txtDisplayName.Text = partner.Name2;
            txtLiablePerson.Text = partner.LiablePerson;
            txtDisplayLiablePerson.Text = partner.LiablePerson2;
            txtCity.Text = partner.City;
            txtDisplayCity.Text = partner.City2;
            txtAddress.Text = partner.Address;
            txtDisplayAddress.Text = partner.Address2;
            txtTelephone.Text = partner.Telephone;
            txtDisplayTelephone.Text = partner.Telephone2;
            txtFax.Text = partner.Fax;
            txtBulstat.Text = partner.Bulstat;
            txtTaxNo.Text = partner.TaxNumber;
            txtCardNo.Text = partner.CardNumber;
            txtEmail.Text = partner.Email;
            txtBankName.Text = partner.BankName;
            txtBankCode.Text = partner.BankCode;
            txtBankAccount.Text = partner.BankAccount;
            txtBankVATName.Text = partner.BankVATName;
            txtBankVATCode.Text = partner.BankVATCode;
            txtBankVATAccount.Text = partner.BankVATAccount;

            LoadSpinner(spnPartnerPriceGroup, Currency.GetAllSalePriceGroups(), "Key", "Value", (int)partner.PriceGroup);
            // Only the lowest two bits of the type select the spinner entry; for example, a stored
            // type of 5 (binary 101) gives 5 & 3 = 1, selecting the entry whose key is 1.
            LoadSpinner(spnPartnerType, Partner.GetAllTypes(), "Key", "Value", (int)partner.Type & 3);

            Displayed?.Invoke(this, new EntityActionEventArgs<Partner>(partner));
        }

        /// <summary>
        /// Copies a suggested partner's name, UIC, VAT number, contact, city and address into the
        /// form, skipping any that are null, empty or whitespace so the current input stays for
        /// those. Display fields, phone, fax and the bank fields are left as they are.
        /// </summary>
        private void OnPartnerSuggestionFound(object obj)
        {
            // This local hides the partner field, so the edited entity itself is unchanged until
            // Save reads the text boxes.
            var partner = (Partner)obj;
            if (!string.IsNullOrWhiteSpace(partner.Name))
                txtName.Text = partner.Name;

            if (!string.IsNullOrWhiteSpace(partner.Bulstat))
                txtBulstat.Text = partner.Bulstat;

            if (!string.IsNullOrWhiteSpace(partner.TaxNumber))
                txtTaxNo.Text = partner.TaxNumber;

            if (!string.IsNullOrWhiteSpace(partner.LiablePerson))
                txtLiablePerson.Text = partner.LiablePerson;

            if (!string.IsNullOrWhiteSpace(partner.City))
                txtCity.Text = partner.City;

            if (!string.IsNullOrWhiteSpace(partner.Address))
                txtAddress.Text = partner.Address;
        }

        void btnScan_Click(object sender, EventArgs e)
        {
            BarcodeScanner.InitiateScan(this);
        }

        /// <summary>
        /// Saves the selected keys, not positions, because OnCreate passes keys as the selection
        /// when it rebuilds the spinners.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutInt("selectedPriceGroup", (int)Helper.GetSelectedValue(spnPartnerPriceGroup));
            outState.PutInt("selectedBusinessType", (int)Helper.GetSelectedValue(spnPartnerType));
            base.OnSaveInstanceState(outState);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.edit_menu, menu);
            Helper.SetTitle(menu.FindItem(Resource.Id.muSave), Translator.GetString("Save"));
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;

                case Resource.Id.muSave:
                    partner.Code = Str.FilterEmojis(txtCode.Text).Trim();
                    partner.Name = Str.FilterEmojis(txtName.Text).Trim();
                    partner.Name2 = Str.FilterEmojis(txtDisplayName.Text).Trim();
                    partner.LiablePerson = Str.FilterEmojis(txtLiablePerson.Text).Trim();
                    partner.LiablePerson2 = Str.FilterEmojis(txtDisplayLiablePerson.Text).Trim();
                    partner.City = Str.FilterEmojis(txtCity.Text).Trim();
                    partner.City2 = Str.FilterEmojis(txtDisplayCity.Text).Trim();
                    partner.Address = Str.FilterEmojis(txtAddress.Text).Trim();
                    partner.Address2 = Str.FilterEmojis(txtDisplayAddress.Text).Trim();
                    partner.Telephone = Str.FilterEmojis(txtTelephone.Text).Trim();
                    partner.Telephone2 = Str.FilterEmojis(txtDisplayTelephone.Text).Trim();
                    partner.Fax = Str.FilterEmojis(txtFax.Text).Trim();
                    partner.Bulstat = Str.FilterEmojis(txtBulstat.Text).Trim();
                    partner.TaxNumber = Str.FilterEmojis(txtTaxNo.Text).Trim();
                    partner.CardNumber = Str.FilterEmojis(txtCardNo.Text).Trim();
                    partner.Email = Str.FilterEmojis(txtEmail.Text).Trim().Replace(" ", "").Replace(";", ",");
                    partner.BankName = Str.FilterEmojis(txtBankName.Text).Trim();
                    partner.BankCode = Str.FilterEmojis(txtBankCode.Text).Trim();
                    partner.BankAccount = Str.FilterEmojis(txtBankAccount.Text).Trim();
                    partner.BankVATName = Str.FilterEmojis(txtBankVATName.Text).Trim();
                    partner.BankVATCode = Str.FilterEmojis(txtBankVATCode.Text).Trim();
                    partner.BankVATAccount = Str.FilterEmojis(txtBankVATAccount.Text).Trim();
                    // Both lookups index a fresh copy of their list by spinner position, which
                    // relies on the same order as the lists the spinners were loaded with. The
                    // type saved is the chosen key as it is, without the two-bit mask used when
                    // loading.
                    partner.PriceGroup = (PriceGroup)Currency.GetAllSalePriceGroups()[spnPartnerPriceGroup.SelectedItemPosition].Key;
                    partner.Type = (PartnerType)Partner.GetAllTypes()[spnPartnerType.SelectedItemPosition].Key;

                    // Each problem reported by validation is handled in the callback: a warning
                    // opens a Yes/No dialog whose Yes commits and closes with Ok while No only
                    // dismisses it, and any other severity shows a long toast. The callback
                    // returns false in every case.
                    if (partner.Validate((a) =>
                        {
                            if (a.Severity == ErrorSeverity.Warning)
                            {
                                var dialog = new AlertDialog.Builder(this);
                                dialog.SetMessage(a.Message);
                                dialog.SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                                {
                                    partner.CommitChanges();
                                    SetResult(Result.Ok);
                                    Finish();
                                });
                                dialog.SetNegativeButton(Translator.GetString("No"), (o, args) => { });
                                dialog.Show();
                            }
                            else
                                LongToast(a.Message);

                            return false;
                        }))
                    {
                        // Validation passed, so the partner is committed and the screen closes
                        // with Ok; unlike the location editor, no id is put into the result.
                        partner.CommitChanges();
                        SetResult(Result.Ok);
                        Finish();
                    }
                    break;
            }
            // The base handler still runs for both handled items, even after Finish has been
            // called.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The card reader and barcode scanner are enabled only while the screen is started; OnStop
        /// disables them again in reverse order.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            EnableCardReader();
            EnableBarcodeScanner();
        }

        protected override void OnStop()
        {
            base.OnStop();
            DisableBarcodeScanner();
            DisableCardReader();
        }

        /// <summary>
        /// Card reads and barcode scans both write into the same card-number field through Invoke,
        /// so whichever arrives last replaces what was there, including typed text.
        /// </summary>
        protected override void OnCardRecognized(object sender, Warehouse.Business.Devices.CardReadArgs args)
        {
            Invoke(() =>
            {
                txtCardNo.Text = args.CardId;
            });
        }

        protected internal override void OnBarcodeScanned(object sender, Warehouse.Business.Devices.BarcodeScannedArgs e)
        {
            Invoke(() =>
            {
                txtCardNo.Text = e.Barcode;
            });
        }
    }
}
