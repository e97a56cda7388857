/*
 * Login screen that authenticates a user and, depending on the integer "LoginAction" extra, either
 * starts a session, re-confirms the current user's password, or returns another user's id to the
 * caller. Users can be picked from a spinner and checked by password, or found directly by a card
 * read or barcode scan. Both paths run on a background action and end in SelectUser, which decides
 * the outcome from the shared action field. Hardware scanners are switched on in OnStart and off
 * in OnStop.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using System.Collections.Generic;
using Warehouse.Business.Entities;
using Warehouse.Business;
using System.Linq;
using System.Text;
using Warehouse.Data;
using Warehouse.Business.Devices;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/ic_action_accounts", WindowSoftInputMode = SoftInput.AdjustResize)]
    class Login : BaseActivity
    {
        #region Controls

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        private TextView lblLOGUser;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        private Spinner spnLOGUser;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        private EditText txtLOGPassword;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        private Button btnLOGLogin;

        #endregion

        /// <summary>
        /// Loaded by ReloadUsers; spinner positions index straight into this list, so its order
        /// must match the spinner's items. Stays null if loading threw.
        /// </summary>
        private List<User> users;
        /// <summary>
        /// Read once in OnCreate; defaults to Login when the intent carries no "LoginAction" extra.
        /// </summary>
        private LoginAction action;

        public enum LoginAction
        {
            Login,
            ConfirmPassword,
            Impersonate
        }

        protected override string PageName { get { return "Login"; } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Login);

            action = (LoginAction)this.Intent.GetIntExtra("LoginAction", (int)LoginAction.Login);

            // ConfirmPassword shows only a confirmation title; the other modes show the product
            // name followed by "Login".
            Title = action == LoginAction.ConfirmPassword ? Translator.GetString("Confirm Your Password") : "{0} - {1}".FormatStr(DataHelper.ProductName, Translator.GetString("Login"));

            lblLOGUser.Text = Translator.GetString("User");
            txtLOGPassword.Hint = Translator.GetString("Password");
            btnLOGLogin.Text = Translator.GetString("Login");

            btnLOGLogin.Click += btnLOGLogin_Click;

            // When confirming, the user cannot be changed, so the spinner and its label are
            // disabled and the screen closes itself after 15. A plain Login clears the session by
            // assigning an empty User before the list is built.
            if (action == LoginAction.ConfirmPassword)
            {
                lblLOGUser.Enabled = false;
                spnLOGUser.Enabled = false;
                StartAutoClose(15);
            }
            else if (action == LoginAction.Login) { BusinessDomain.LoggedInUser = new User(); }

            ReloadUsers();
        }

        private void ReloadUsers()
        {
            try
            {
                var locks = User.GetLockedOutUserIds();
                // Locked-out users are left out, and the rest are sorted by name so the spinner is
                // alphabetical.
                users = User.GetAll().Where(u => !locks.Contains(u.Id)).OrderBy(u => u.Name).ToList();

                // The user with Id 1 is hidden only when someone else is available. For example,
                // users {1, 2} leave only 2, while a list holding just user 1 keeps it.
                if (users.Count > 1)
                    for (int i = users.Count - 1; i >= 0; i--)
                        if (users[i].Id == 1)
                            users.RemoveAt(i);

                // Preselects the last user who logged in; if that user is locked out or hidden,
                // Find returns null and nothing is preselected.
                var lastLoggedInUser = users.Find(u => u.Id == BusinessDomain.AppConfiguration.LastLoggedInUserId);

                LoadSpinner(spnLOGUser, users.Select(u => u.Name), "", "", lastLoggedInUser?.Name);
            }
            catch(Exception) { Finish(); }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Paired with the disables in OnStop so the scanners are only active while this screen
            // is visible.
            EnableCardReader();
            EnableBarcodeScanner();
        }

        protected override void OnStop()
        {
            base.OnStop();

            DisableBarcodeScanner();
            DisableCardReader();
        }

        protected override void OnCardRecognized(object sender, CardReadArgs args)
        {
            TryFindPartner(args.CardId);
        }

        protected internal override void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
        {
            TryFindPartner(e.Barcode);
        }

        /// <summary>
        /// Card and barcode scans both look the user up by card value on a background action,
        /// skipping the password check done by the button.
        /// </summary>
        private void TryFindPartner(string value)
        {
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                var user = User.GetByCard(value);

                // A card match is rejected when no user has that card, the user is not available
                // on this workstation, or, in ConfirmPassword mode, the card belongs to someone
                // other than the logged-in user.
                if (user == null || !user.IsAvailableOnWorkstation ||
                    (action == LoginAction.ConfirmPassword && user.Id != BusinessDomain.LoggedInUser.Id))
                {
                    LongToast(Translator.GetString("The user was not found!"));
                    return;
                }

                try
                {
                    SelectUser(user);
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);

                    RunOnUiThread(() =>
                    {
                        ApplicationDomain.HideBackgroundActionDialog();
                        ShortToast(Translator.GetString("Login failed!"));
                    });
                }
            }, Translator.GetString("Logging in..."), 500);
        }

        private void btnLOGLogin_Click(object sender, EventArgs e)
        {
            var selPos = spnLOGUser.SelectedItemPosition;
            // Guards against a failed ReloadUsers or an empty spinner, where SelectedItemPosition
            // can be -1.
            if (users == null || selPos < 0 || selPos >= users.Count)
                return;

            // selUser keeps the spinner choice so a failed attempt is logged against it, even
            // after user is replaced by the card lookup below.
            var selUser = users[selPos];
            var user = selUser;
            var password = txtLOGPassword.Text;

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                try
                {
                    // A wrong password gets a second chance as a card value, so a card number
                    // typed into the password field logs in as that card's owner, even if another
                    // user is selected. An empty or blank password skips the lookup and fails.
                    if (!user.CheckPassword(password))
                    {
                        if (string.IsNullOrWhiteSpace(password))
                            user = null;
                        else
                            user = User.GetByCard(password);
                    }

                    if (user == null || !user.IsAvailableOnWorkstation || (action == LoginAction.ConfirmPassword && user.Id != BusinessDomain.LoggedInUser.Id))
                    {
                        RunOnUiThread(() =>
                        {
                            ApplicationDomain.HideBackgroundActionDialog();

                            // Failed logins are recorded only in Login and Impersonate modes; a
                            // failed confirmation just shows a message.
                            if (action == LoginAction.ConfirmPassword)
                                ShortToast(Translator.GetString("Invalid password!"));
                            else
                            {
                                selUser.LogFailedLogin();
                                ShortToast(Translator.GetString("Invalid user name or password!"));
                            }

                            txtLOGPassword.RequestFocus();
                        });

                        return;
                    }

                    SelectUser(user);
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);

                    RunOnUiThread(() =>
                    {
                        ApplicationDomain.HideBackgroundActionDialog();
                        ShortToast(Translator.GetString("Login failed!"));
                    });
                }
            }, Translator.GetString("Logging in..."), 500);
        }

        /// <summary>
        /// Runs on the background action's thread, called from both the button and the scan path.
        /// Impersonate returns the chosen user's id as "userId"; ConfirmPassword only reports Ok;
        /// Login makes the user the session user.
        /// </summary>
        private void SelectUser(User user)
        {
            Intent intent;

            if (action == LoginAction.Impersonate)
            {
                intent = new Intent();
                intent.PutExtra("userId", user.Id);

                SetResult(Result.Ok, intent);
                Finish();
            }
            else if (action == LoginAction.ConfirmPassword)
            {
                SetResult(Result.Ok);
                Finish();
            }
            else
            {
                // Both the last-user setting (for preselection next time) and LoggedUID are saved
                // before access restrictions are reloaded for the new user.
                BusinessDomain.LoggedInUser = user;

                var config = BusinessDomain.AppConfiguration;
                config.LastLoggedInUserId = user.Id;
                config.SaveSetting(() => config.LastLoggedInUserId);

                config.LoggedUID = user.Id;
                config.SaveSetting(() => config.LoggedUID);

                user.LogSuccessfulLogin();

                BaseActivity.ReloadAccessRestrictions();

                intent = null;

                // When this screen was not started for a result, it launches the startup screen in
                // a new task. Otherwise it just reports Ok to its caller.
                if (CallingActivity == null)
                {
                    intent = BaseActivity.GetOpenStartupIntent(this);
                    intent.AddFlags(ActivityFlags.NewTask);
                }

                RunOnUiThread(() =>
                {
                    if (intent != null)
                    {
                        ApplicationDomain.HideBackgroundActionDialog();
                        // If the startup activity cannot be started, the login screen stays open
                        // instead of finishing.
                        if (!StartVerifiedActivity(intent))
                            return;
                    }
                    else
                        SetResult(Result.Ok);

                    Finish();
                });
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.Login_Menu, menu);
            var miChangeDatabase = menu.FindItem(Resource.Id.MenuLOGChangeDatabase);

            ComponentHelper.SetTitle(miChangeDatabase, Translator.GetString("Database"));
            // Changing the database is offered only on a plain login, not while confirming or
            // impersonating.
            miChangeDatabase.SetVisible(action == LoginAction.Login);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.MenuLOGChangeDatabase:
                    StartActivity(ComponentHelper.DoChangeDatabase(this));
                    return true;
                default:
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // Both key-down and key-up of Enter are consumed, but only key-up submits, so one
            // press makes one login attempt.
            if (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter)
            {
                if (e.Action == KeyEventActions.Up)
                    btnLOGLogin_Click(null, null);
                return true;
            }

            return base.DispatchKeyEvent(e);
        }
    }
}
