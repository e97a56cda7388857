/*
 * Edits an existing VAT or sales tax group, or creates a new one, and returns the result to the
 * caller. OnCreate loads the group from the "vatGroupId" extra, or keeps a fresh empty group, and
 * fills the name, code spinner and value fields from it. The selected code is kept across
 * recreation through the saved-state bundle. Save copies the fields back into the group, validates
 * it, commits it and finishes with Result.Ok.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Warehouse.Business.Entities;
using Warehouse.Business;
using Warehouse.Data;
using Android.Views;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/vatgroup")]
    class EditNewVATGroup : BaseActivity
    {
        /// <summary>
        /// Replaced in OnCreate when the intent carries "vatGroupId"; otherwise this fresh instance
        /// is what Save commits, so a new group is created.
        /// </summary>
        private VATGroup vatGroup = new VATGroup();

        [AndroidView, System.Reflection.Obfuscation(Feature = "renaming")]
        private EditText txtName;
        [AndroidView, System.Reflection.Obfuscation(Feature = "renaming")]
        private TextView lblCode;
        [AndroidView, System.Reflection.Obfuscation(Feature = "renaming")]
        private Spinner spnCode;
        [AndroidView, System.Reflection.Obfuscation(Feature = "renaming")]
        private EditText txtValue;
        protected override string PageName => "Edit New VAT Group";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When AutoLoginUser returns true, setup stops here, before the layout is set or any
            // field is touched.
            if (AutoLoginUser())
                return;

            SetContentView(Resource.Layout.EditNewVATGroup);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The same screen serves both tax modes; only the title text changes with the
            // configuration flag.
            Title = BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("Tax Group") : Translator.GetString("VAT Group");

            txtName.Hint = Translator.GetString("Name");
            lblCode.Text = Translator.GetString("Code:");
            txtValue.Hint = Translator.GetString("Value");

            if (Intent.HasExtra("vatGroupId"))
                vatGroup = VATGroup.Cache.GetById(Intent.GetLongExtra("vatGroupId", VATGroup.DefaultId));

            // On recreation only the spinner is reloaded, from the code saved in
            // OnSaveInstanceState, so the name and value text are not overwritten with the group's
            // stored values.
            if (bundle != null)
            {
                LoadSpinner(spnCode, VATGroup.AllCodes, "Key", "Value", bundle.GetString("selectedCode"));
            }
            else
            {
                txtName.Text = vatGroup.Name;
                LoadSpinner(spnCode, VATGroup.AllCodes, "Key", "Value", vatGroup.Code);
                txtValue.Text = Percent.ToEditString(vatGroup.VatValue);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The null-conditional stores null when the spinner has no selection, instead of
            // throwing.
            outState.PutString("selectedCode", ComponentHelper.GetSelectedValue(spnCode)?.ToString());
            base.OnSaveInstanceState(outState);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.SaveCancelMenu, menu);
            ComponentHelper.SetTitle(menu.FindItem(Resource.Id.mnuSave), Translator.GetString("Save"));

            return base.OnCreateOptionsMenu(menu);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
                case Resource.Id.mnuSave:
                    {
                        vatGroup.Name = Str.FilterEmojis(txtName.Text).Trim();
                        // Indexes AllCodes by spinner position, which relies on LoadSpinner
                        // listing the codes in the same order as AllCodes.
                        vatGroup.Code = VATGroup.AllCodes[spnCode.SelectedItemPosition].Key;
                        vatGroup.VatValue = Percent.ParseExpression(txtValue.Text);

                        // Each problem goes to the callback. A warning opens a Yes/No dialog, and
                        // Yes commits and finishes with Ok but without the "vatGroupId" extra. Any
                        // other severity shows a long toast. The block below runs only when
                        // Validate itself returns true.
                        if (vatGroup.Validate(a =>
                        {
                            if (a.Severity == ErrorSeverity.Warning)
                            {
                                new AlertDialog.Builder(this).SetMessage(a.Message).SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                                {
                                    vatGroup.CommitChanges();
                                    SetResult(Result.Ok);
                                    Finish();
                                }).SetNegativeButton(Translator.GetString("No"), (o, args) => { }).Show();
                            }
                            else
                                LongToast(a.Message);
                            return false;
                        }))
                        {
                            vatGroup.CommitChanges();
                            var returnIntent = new Android.Content.Intent();
                            // Returns the group's id so the calling list can find the saved group.
                            returnIntent.PutExtra("vatGroupId", vatGroup.Id);
                            SetResult(Result.Ok, returnIntent);
                            this.Finish();
                        }
                        break;
                    }
            }

            // The base result is returned even for the items handled above.
            return base.OnOptionsItemSelected(item);
        }
    }
}
