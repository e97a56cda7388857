/*
 * Edits one location record on an Android screen, starting either from a blank Location or from a
 * cached one whose id arrives as the "locationId" intent extra. OnCreate fills the code, name and
 * display-name fields and the price-group spinner from the entity. When the activity is recreated,
 * it restores only the spinner choice saved by OnSaveInstanceState. The Save menu item copies the
 * trimmed, emoji-filtered fields back into the entity and runs its validation. On success it
 * commits the entity and returns its id to the caller as a result extra.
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

using CustomProgressDialog = LanviTia.Controls.CustomProgressDialog;
using Helper = LanviTia.ComponentHelper;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/location")]
    class EditNewLocation: BaseActivity
    {
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblLocationCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtLocationCode;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtLocationName;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblLocationDisplayName;
        [AndroidView][Obfuscation(Feature = "renaming")] private EditText txtLocationDisplayName;
        [AndroidView][Obfuscation(Feature = "renaming")] private TextView lblLocationPriceGroup;
        [AndroidView][Obfuscation(Feature = "renaming")] private Spinner spnLocationPriceGroup;

        /// <summary>
        /// Stays this blank instance when the intent carries no locationId, so saving then commits
        /// a record built only from what the user typed.
        /// </summary>
        private Location location = new Location();

        protected override string PageName => "Edit New Location";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When this returns true, OnCreate stops before the layout is set, so none of the view
            // fields below are touched.
            if (AutoLoginUser())
                return;

            SetContentView(Resource.Layout.edit_new_location_layout);

            // The Up arrow appears only when the screen was opened from ChooseEditLocations;
            // pressing it reaches the Home case below, which finishes without saving.
            if (ApplicationDomain.PreviousActivity is ChooseEditLocations)
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            Title = Translator.GetString("Location");

            lblLocationCode.Text = Translator.GetString("Code:");
            txtLocationName.Hint = Translator.GetString("Name");
            lblLocationDisplayName.Text = Translator.GetString("Display name:");
            lblLocationPriceGroup.Text = Translator.GetString("Price group:");

            if (Intent.HasExtra("locationId"))
                location = Location.Cache.GetById(Intent.GetLongExtra("locationId", 1));

            // A non-null bundle means the activity is being recreated, so the text fields are not
            // refilled from the entity and text the user already typed is not overwritten; only
            // the spinner is rebuilt, selecting the value stored under "selectedPriceGroup".
            if (bundle != null)
            {
                LoadSpinner(spnLocationPriceGroup, Currency.GetAllSalePriceGroups(), "Key", "Value", bundle.GetInt("selectedPriceGroup"));
                return;
            }

            txtLocationName.Text = location.Name;
            txtLocationDisplayName.Text = location.Name2;
            txtLocationCode.Text = location.Code;

            LoadSpinner(spnLocationPriceGroup, Currency.GetAllSalePriceGroups(), "Key", "Value", (int)location.PriceGroup);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Stores the selected key rather than the position, matching how OnCreate passes a key
            // as the selection when it reloads the spinner.
            outState.PutInt("selectedPriceGroup", (int)Helper.GetSelectedValue(spnLocationPriceGroup));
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
                    location.Name = Str.FilterEmojis(txtLocationName.Text).Trim();
                    location.Name2 = Str.FilterEmojis(txtLocationDisplayName.Text).Trim();
                    location.Code = Str.FilterEmojis(txtLocationCode.Text).Trim();
                    // Indexes a fresh copy of the price-group list by spinner position, which
                    // relies on that list having the same order as the one the spinner was loaded
                    // with.
                    location.PriceGroup = (PriceGroup)Currency.GetAllSalePriceGroups()[spnLocationPriceGroup.SelectedItemPosition].Key;

                    // The callback handles each reported problem itself: a warning opens a Yes/No
                    // dialog whose Yes commits and closes with Ok but no locationId extra, and any
                    // other severity shows a long toast.
                    if (location.Validate((a) =>
                        {
                            if (a.Severity == ErrorSeverity.Warning)
                            {
                                var dialog = new AlertDialog.Builder(this);
                                dialog.SetMessage(a.Message);
                                dialog.SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                                {
                                    location.CommitChanges();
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
                        // Validation passed, so the entity is committed before its Id is read into
                        // the result intent.
                        location.CommitChanges();
                        var data = new Intent();
                        data.PutExtra("locationId", location.Id);
                        SetResult(Result.Ok, data);
                        Finish();
                    }
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
