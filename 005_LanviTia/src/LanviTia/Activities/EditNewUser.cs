/*
 * A form for creating or editing a user account. OnCreate fills the controls, either from a cached
 * user or with defaults for a new one. It also trims the access-level choices according to how
 * many users exist and who is logged in. Location and partner pickers run as child activities, and
 * OnActivityResult stores the ids they return. The card reader and barcode scanner both write into
 * the card field while the activity is started. The Save menu item copies the controls into the
 * user, runs validation, and then calls FinishUserSave, which commits the user and may log a level
 * change and reset permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Java.Lang;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Android.Widget;
using Exception = System.Exception;
using ActionBarDrawerToggle = Android.Support.V7.App.ActionBarDrawerToggle;
using Action = System.Action;
using User = Warehouse.Business.Entities.User;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/partner")]
    class EditNewUser : BaseActivity
    {
        /// <summary>
        /// Request codes passed to StartActivityForResult, so OnActivityResult can tell which
        /// picker returned a result.
        /// </summary>
        private const int SELECT_LOCATION_REQUEST_CODE = 400;
        private const int SELECT_PARTNER_REQUEST_CODE = 401;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private EditText txtName;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblCode;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private EditText txtCode;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblDisplayName;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private EditText txtDisplayName;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblPassword1;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private EditText txtPassword1;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblPassword2;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private EditText txtPassword2;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblAccessLevel;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private Spinner spnAccessLevel;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblCard;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private EditText txtCard;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private Button btnScan;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblAdditionalInfo;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblPartner;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private Button btnPartner;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblLocation;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private Button btnLocation;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private CheckBox chkShowPurchasePrices;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private CheckBox chkShowAvailability;
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private CheckBox chkAllowZeroPrices;

        /// <summary>
        /// Starts as a new, unsaved user and is replaced in OnCreate when a "userId" extra is
        /// present; Save writes every control value back into this object.
        /// </summary>
        private User user = new User();

        /// <summary>
        /// Set only by the password TextChanged handlers, so Save overwrites user.Password only
        /// after the user has typed in either password box.
        /// </summary>
        private bool passwordChanged;
        /// <summary>
        /// A value of -1 (or any id not above zero) means no selection, and SetSelectedLocation and
        /// SetSelectedPartner then show "All"; selectedCompanyId has no control here and is only
        /// carried from the loaded user into the saved one.
        /// </summary>
        private long selectedLocationId = -1;
        private long selectedPartnerId = -1;
        private long selectedCompanyId = -1;

        protected override string PageName
        {
            get { return "Edit New User"; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // When AutoLoginUser returns true, the method returns before the layout is set, so
            // none of the view setup below runs.
            if (AutoLoginUser())
                return;
            SetContentView(Resource.Layout.edit_new_user);
            // The Up arrow is shown only when this screen was opened from the user list.
            if (ApplicationDomain.PreviousActivity is ChooseEditUsers)
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = Translator.GetString("User");
            txtName.Hint = Translator.GetString("Name");
            lblCode.Text = Translator.GetString("Code:");
            lblDisplayName.Text = Translator.GetString("Display name:");
            lblPassword1.Text = Translator.GetString("Password:");
            lblPassword2.Text = Translator.GetString("Confirm password:");
            lblAccessLevel.Text = Translator.GetString("Access level:");
            lblCard.Text = Translator.GetString("Card number:");
            btnScan.Text = Translator.GetString("Scan");
            // The scan result comes back through OnBarcodeScanned, which writes it into the card
            // field.
            btnScan.Click += (sender, args) => { BarcodeScanner.InitiateScan(this); };
            lblAdditionalInfo.Text = Translator.GetString("Additional information");
            lblPartner.Text = Translator.GetString("Partner:");
            lblLocation.Text = Translator.GetString("Location:");
            chkShowPurchasePrices.Text = Translator.GetString("Show items purchase price");
            chkShowAvailability.Text = Translator.GetString("Show items available quantity");
            chkAllowZeroPrices.Text = Translator.GetString("Allow sales using zero prices");
            btnLocation.Click += (sender, args) =>
            {
                Intent intent = new Intent(this, typeof (ChooseEditLocations));
                intent.PutExtra("showAllLocations", true);
                StartActivityForResult(intent, SELECT_LOCATION_REQUEST_CODE);
            };
            btnPartner.Click += (sender, args) =>
            {
                Intent intent = new Intent(this, typeof (ChooseEditPartners));
                intent.PutExtra("showAllPartners", true);
                StartActivityForResult(intent, SELECT_PARTNER_REQUEST_CODE);
            };
            // The id is looked up in the cache; without the extra, the form edits the fresh User
            // created in the field initializer.
            if (Intent.HasExtra("userId"))
                user = User.Cache.GetById(Intent.GetLongExtra("userId", 1L));
            // On restore, only the spinner and the ids come back from the bundle, and the return
            // skips the user field setup. The password handlers are attached on this path too,
            // and passwordChanged is restored after the views in OnRestoreInstanceState.
            if (bundle != null)
            {
                ComponentHelper.LoadState(spnAccessLevel, bundle, "spnAccessLevel", this);
                selectedLocationId = bundle.GetLong("selectedLocationId");
                selectedPartnerId = bundle.GetLong("selectedPartnerId");
                selectedCompanyId = bundle.GetLong("selectedCompanyId");
                SetSelectedLocation();
                SetSelectedPartner();
                txtPassword1.TextChanged += (sender1, args1) => { passwordChanged = true; };
                txtPassword2.TextChanged += (sender2, args2) => { passwordChanged = true; };
                return;
            }
            var users = User.GetAll();
            var levels = new List<KeyValuePair<int, string>>(User.GetAllAccessLevels());
            // A non-positive id means a new user. The level list is cut to Owner alone when at
            // most one user exists, and for an existing user when at most two exist. Otherwise the
            // logged-in user's rank decides which levels remain.
            if (user.Id <= 0)
            {
                if (users.Count <= 1)
                    ClearAllButOwner(levels);
                else
                    ClearUnavailableAccessLevels(levels);
                ComponentHelper.Load(spnAccessLevel, this, levels, "Key",
                    "Value", 0);
                // A new user starts with all three permissions enabled, while an existing user's
                // checkboxes mirror its stored flags, which are inverted for the two hide
                // settings.
                chkShowPurchasePrices.Checked = true;
                chkShowAvailability.Checked = true;
                chkAllowZeroPrices.Checked = true;
            }
            else
            {
                if (users.Count <= 2)
                    ClearAllButOwner(levels);
                else
                    ClearUnavailableAccessLevels(levels);
                ComponentHelper.Load(spnAccessLevel, this, levels, "Key",
                    "Value", (int)user.UserLevel);
                // The stored password is not shown; both boxes get the same mask, so they match in
                // FinishUserSave unless one is edited.
                txtPassword1.Text = "******";
                txtPassword2.Text = "******";
                selectedLocationId = user.LockedLocationId;
                selectedPartnerId = user.LockedPartnerId;
                selectedCompanyId = user.DefaultCompanyId;
                chkShowPurchasePrices.Checked = !user.HideItemsPurchasePrice;
                chkShowAvailability.Checked = !user.HideItemsAvailability;
                chkAllowZeroPrices.Checked = user.AllowZeroPrices;
            }
            txtName.Text = user.Name;
            txtCode.Text = user.Code;
            txtDisplayName.Text = user.Name2;
            txtCard.Text = user.CardNo;
            // The handlers are attached only after the password boxes have been filled, so setting
            // the mask above does not count as a password change.
            txtPassword1.TextChanged += (sender1, args1) => { passwordChanged = true; };
            txtPassword2.TextChanged += (sender2, args2) => { passwordChanged = true; };
            SetSelectedLocation();
            SetSelectedPartner();
        }

        /// <summary>
        /// Shows the name of the cached location for a positive id; when the id is not positive or
        /// the cache has no match, it falls back to "All".
        /// </summary>
        private void SetSelectedLocation()
        {
            if (selectedLocationId > 0)
            {
                Location location = Location.Cache.GetById(selectedLocationId);
                if (location != null)
                {
                    btnLocation.Text = location.Name;
                    return;
                }
            }
            btnLocation.Text = Translator.GetString("All");
        }

        private void SetSelectedPartner()
        {
            if (selectedPartnerId > 0)
            {
                Partner partner = Partner.Cache.GetById(selectedPartnerId);
                if (partner != null)
                {
                    btnPartner.Text = partner.Name;
                    return;
                }
            }
            btnPartner.Text = Translator.GetString("All");
        }

        /// <summary>
        /// Walks from the end so that RemoveAt does not shift entries that have not been checked
        /// yet; an empty list stays empty.
        /// </summary>
        private static void ClearAllButOwner(IList<KeyValuePair<int, string>> levels)
        {
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                if (levels[i].Key != (int) UserAccessLevel.Owner)
                    levels.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes every level whose key is at or above the logged-in user's level. The limit is
        /// raised by one for an unsaved logged-in user (treated as Owner), for an Owner, or when
        /// users are editing themselves. For example, with a logged-in key of 3, keys 3 and up are
        /// removed; when editing themselves the limit becomes 4, so key 3 stays.
        /// </summary>
        private void ClearUnavailableAccessLevels(IList<KeyValuePair<int, string>> levels)
        {
            User loggedInUser = BusinessDomain.LoggedInUser;
            int loggedInLevel = loggedInUser.IsSaved ? (int) loggedInUser.UserLevel : (int) UserAccessLevel.Owner;
            if (loggedInLevel == (int) UserAccessLevel.Owner || loggedInUser.IsSaved && user.Id == loggedInUser.Id)
                loggedInLevel++;
            for (int i = levels.Count - 1; i >= 0; i--)
            {
                if (levels[i].Key >= loggedInLevel)
                    levels.RemoveAt(i);
            }
        }

        /// <summary>
        /// Saves the spinner choice, the three ids and the password flag. The restore path in
        /// OnCreate reads back the ids, and OnRestoreInstanceState reads back the flag.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            ComponentHelper.SaveState(spnAccessLevel, outState, "spnAccessLevel");
            outState.PutLong("selectedLocationId", selectedLocationId);
            outState.PutLong("selectedPartnerId", selectedPartnerId);
            outState.PutLong("selectedCompanyId", selectedCompanyId);
            outState.PutBoolean("passwordChanged", passwordChanged);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // This runs after OnCreate and the view-state restore, so it also overrides any
            // passwordChanged set by restored text firing the handlers.
            passwordChanged = savedInstanceState.GetBoolean("passwordChanged");
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                // A cancelled or failed pick resets the id to -1, which clears the restriction and
                // shows "All". On Ok, the id comes from the "locationId" extra (or "customerId"
                // for partners).
                case SELECT_LOCATION_REQUEST_CODE:
                    if (resultCode == Result.Ok)
                        selectedLocationId = data.GetLongExtra("locationId", 1L);
                    else
                        selectedLocationId = -1;
                    SetSelectedLocation();
                    break;
                case SELECT_PARTNER_REQUEST_CODE:
                    if (resultCode == Result.Ok)
                        selectedPartnerId = data.GetLongExtra("customerId", 1L);
                    else
                        selectedPartnerId = -1;
                    SetSelectedPartner();
                    break;
                default:
                    base.OnActivityResult(requestCode, resultCode, data);
                    break;
            }
        }

        /// <summary>
        /// Inflates a menu with a single Save item and sets its translated title.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.action_only_save, menu);
            ComponentHelper.SetTitle(menu.FindItem(Resource.Id.menu_save), Translator.GetString("Save"));
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                case Resource.Id.menu_save:
                    // Text fields are passed through FilterEmojis and trimmed. The password is
                    // only trimmed, and it is written only when it was edited.
                    user.Code = txtCode.Text.FilterEmojis().Trim();
                    user.Name = txtName.Text.FilterEmojis().Trim();
                    user.Name2 = txtDisplayName.Text.FilterEmojis().Trim();
                    if (passwordChanged)
                        user.Password = txtPassword1.Text.Trim();
                    user.UserLevel = (UserAccessLevel) ComponentHelper.GetSelectedValue(spnAccessLevel);
                    user.CardNo = txtCard.Text.FilterEmojis().Trim();
                    user.LockedLocationId = selectedLocationId;
                    user.LockedPartnerId = selectedPartnerId;
                    user.DefaultCompanyId = selectedCompanyId;
                    user.HideItemsPurchasePrice = !chkShowPurchasePrices.Checked;
                    user.HideItemsAvailability = !chkShowAvailability.Checked;
                    user.AllowZeroPrices = chkAllowZeroPrices.Checked;
                    // The callback returns false for each reported issue. An error shows a toast,
                    // while a warning opens a dialog whose Yes calls FinishUserSave. When
                    // validation fails the handler returns without saving, so a warning leads to a
                    // save only through that dialog.
                    if (!user.Validate(a =>
                    {
                        if (a.Severity == ErrorSeverity.Warning)
                        {
                            new AlertDialog.Builder(this)
                                .SetMessage(a.Message)
                                .SetPositiveButton(Translator.GetString("Yes"), delegate { FinishUserSave(); })
                                .SetNegativeButton(Translator.GetString("No"), delegate { })
                                .Show();
                        }
                        else
                            LongToast(a.Message);
                        return false;
                    }))
                        return true;
                    FinishUserSave();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void FinishUserSave()
        {
            // Compares the raw box texts before trimming, so boxes that differ only by surrounding
            // spaces block the save.
            if (txtPassword1.Text != txtPassword2.Text)
            {
                LongToast(Translator.GetString("Wrong password confirmation!"));
                return;
            }
            // The cached entry is looked up before CommitChanges. The comparison below treats its
            // UserLevel as the level before this save; a new user has no entry and skips the
            // level-change branch.
            User oldUser = null;
            if (user.IsSaved)
                oldUser = User.Cache.GetById(user.Id);
            user.CommitChanges();
            if (oldUser != null && oldUser.UserLevel != user.UserLevel)
            {
                // Level names come from GetAllAccessLevels via First, so both the old and new
                // levels need a matching key in that list.
                ApplicationLogEntry.AddNew(string.Format(
                    Translator.GetString("Access level for user {0} changed from {1} to {2}"),
                    user.Name,
                    User.GetAllAccessLevels().First(p => p.Key == (int) oldUser.UserLevel).Value,
                    User.GetAllAccessLevels().First(p => p.Key == (int) user.UserLevel).Value));
                // Both buttons set Result.Ok and close the form. Yes first resets this user's
                // restrictions to the defaults for the new level and saves the restriction tree.
                new AlertDialog.Builder(this)
                    .SetMessage(Translator.GetString("The access level of the user was changed. Do you " +
                                                     "want to reset the permissions of this user to the " +
                                                     "default ones for the new access level?"))
                    .SetPositiveButton(Translator.GetString("Yes"), delegate
                    {
                        BusinessDomain.RestrictionTree.ResetLevelRestrictions(user.Id, user.UserLevel);
                        BusinessDomain.RestrictionTree.SaveRestrictions();
                        SetResult(Result.Ok);
                        Finish();
                    })
                    .SetNegativeButton(Translator.GetString("No"), delegate
                    {
                        SetResult(Result.Ok);
                        Finish();
                    })
                    .Show();
                return;
            }
            SetResult(Result.Ok);
            Finish();
        }

        /// <summary>
        /// The card reader and scanner are enabled in OnStart and disabled in OnStop, so input
        /// reaches this form only while it is started.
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
        /// The card id goes through Invoke before txtCard is set, and it replaces any text already
        /// in the field.
        /// </summary>
        protected override void OnCardRecognized(object sender, CardReadArgs args)
        {
            Invoke(new Action(() =>
            {
                txtCard.Text = args.CardId;
            }));
        }

        /// <summary>
        /// A scanned barcode is also treated as a card number and overwrites txtCard the same way a
        /// card read does.
        /// </summary>
        protected internal override void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
        {
            Invoke(new Action(() =>
            {
                txtCard.Text = e.Barcode;
            }));
        }
    }
}
