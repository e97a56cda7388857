using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace LanviTia.Activities
{
    /// <summary>
    /// Connects the database: AutoSelect finds the next screen for the start (database, device,
    /// user); as a screen it lists the databases on this phone to switch to, or to create one.
    /// </summary>
    [Activity(Icon = "@drawable/database")]
    internal class DBConnect : BaseListActivity
    {
        private const int REQUEST_CODE_NEW_DATABASE = 400;

        /// <summary>
        /// One dialog for the whole app, kept static so it can be hidden from whichever screen is
        /// current; null while none is shown.
        /// </summary>
        private static ProgressDialog upgradingDialog;

        private List<string> databases = new List<string>();

        protected override string PageName => "Database";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Title = Translator.GetString("Database");
            btnFab.Visibility = ViewStates.Visible;
            RefreshModelAndAdapterInBackground();
        }

        protected override void RefreshModel()
        {
            // Sorted by name; list positions index this list, so the adapter must show it in the
            // same order.
            databases = BusinessDomain.DataAccessProvider.GetDatabases().OrderBy(d => d).ToList();
        }

        protected override int GetModelCount()
        {
            return databases.Count;
        }

        protected override void SetEmptyAdapter()
        {
            ApplicationDomain.Invoke(() => ListAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, new List<string>()));
        }

        protected override void RefreshAdapter(bool modelRefreshed)
        {
            // The adapter gets its own copy, so a later RefreshModel replacing databases does not
            // change the list being shown.
            var list = databases.ToList();
            ApplicationDomain.Invoke(() =>
            {
                ListAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, list);
                lilLoading.Visibility = ViewStates.Gone;
                lblNoData.Visibility = list.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                lblNoData.Text = Translator.GetString("There are no databases yet. Create a new one.");
            });
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            // A click can arrive for a position the current list no longer has.
            if (position < 0 || position >= databases.Count)
                return;

            // The name is read on the UI thread, before the background work, so a refresh
            // meanwhile cannot change which database is connected.
            string name = databases[position];
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                bool connected;
                try
                {
                    // A failure, thrown or returned, leaves this screen open with a message.
                    connected = BusinessDomain.SetCurrentDatabase(name);
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                    connected = false;
                }

                if (!connected)
                {
                    LongToast(string.Format(Translator.GetString("Could not connect to database \"{0}\"!"), name));
                    return;
                }

                // -1: there is no user to restore, so the next screen is the workstation choice or
                // the login.
                var intent = AutoSelect(this, -1);
                RunOnUiThread(() =>
                {
                    if (intent != null)
                        StartActivity(intent);
                    // This list closes once a database is connected, even when no next screen is
                    // given.
                    Finish();
                });
            }, Translator.GetString("Connecting..."));
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(NewDatabase), REQUEST_CODE_NEW_DATABASE);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // NewDatabase opens the next screen itself once the database is made.
            if (requestCode == REQUEST_CODE_NEW_DATABASE && resultCode == Result.Ok)
                Finish();
        }

        /// <summary>
        /// Connects the configured database when none is connected and returns the screen to show
        /// next: the database list, the workstation choice, the login, or (with the id of a user
        /// who was logged in before a database upgrade) that user's start page. Null when the
        /// connection failed on the connection error screen, which then lets the user retry.
        /// Runs off the UI thread.
        /// </summary>
        public static Intent AutoSelect(Context context, long loggedUid)
        {
            if (!BusinessDomain.IsDatabaseConnected)
            {
                var provider = BusinessDomain.DataAccessProvider;
                string database = BusinessDomain.AppConfiguration.DbDatabase;
                try
                {
                    // Without a usable configured database, the phone's databases decide: none
                    // leads to creating one, several to choosing one, and exactly one is taken.
                    if (string.IsNullOrEmpty(database) || !provider.CheckDatabaseExists(database))
                    {
                        string[] all = provider.GetDatabases();
                        if (all.Length == 0)
                            return new Intent(context, typeof(NewDatabase));
                        if (all.Length > 1)
                            return new Intent(context, typeof(DBConnect));

                        database = all[0];
                    }

                    if (!BusinessDomain.SetCurrentDatabase(database))
                        return ConnectionFailed(context);
                }
                catch (DBVersionException ex) when (ex.Upgradeable)
                {
                    // The upgrade screen waits until the upgraded database is connected.
                    DataHelper.FireAndForget(BusinessDomain.UpgradeDatabase);
                    // The upgrade is not awaited; the user id is passed on so that user can return
                    // to the start page afterwards.
                    return context.DoUpgradeDatabase(loggedUid);
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                    return ConnectionFailed(context);
                }
            }

            // An unsaved workstation means none is chosen for this database yet. One found by the
            // stored setting or by the network interface is used; otherwise the user picks.
            if (!BusinessDomain.CurrentWorkstation.IsSaved)
            {
                var workstation = Workstation.GetCurrent() ?? Workstation.GetByNetworkInterface();
                if (workstation == null)
                    return new Intent(context, typeof(ChooseWorkstation));

                workstation.SetAsCurrent();

                var config = BusinessDomain.AppConfiguration;
                // DatabaseLoad reloads the settings from the database; the last logged-in user id
                // held before it is put back after it.
                long lastLoggedInUserId = config.LastLoggedInUserId;
                config.DatabaseLoad();
                config.LastLoggedInUserId = lastLoggedInUserId;

                // The flag is cleared and the event reset before the basic hardware starts again,
                // so both show "not initialized" until this workstation's devices are up.
                BusinessDomain.DeviceManager.HardwareInitialized = false;
                BusinessDomain.DeviceManager.BasicHardwareInitialized.Reset();
                BusinessDomain.InitBasicHardware();
                BusinessDomain.OnWorkstationInitialized();
            }

            // Only a positive id restores a user, and only one still saved in the cache; otherwise
            // the login screen follows.
            if (loggedUid > 0)
            {
                User user = User.Cache.GetById(loggedUid);
                if (user != null && user.IsSaved)
                {
                    BusinessDomain.LoggedInUser = user;
                    // Restrictions are reloaded for the restored user before the start page is
                    // chosen.
                    BaseActivity.ReloadAccessRestrictions();
                    return BaseActivity.GetOpenStartupIntent(context);
                }
            }

            return BaseActivity.LoginUser(context);
        }

        private static Intent ConnectionFailed(Context context)
        {
            // The connection error screen retries itself; everything else is sent there.
            return context is DBConnectError ? null : context.DoConnectError();
        }

        /// <summary>
        /// Shows or hides the "upgrading the database" message over the current screen.
        /// </summary>
        public static void DisplayUpgradingDatabaseProgress(bool show)
        {
            ApplicationDomain.Invoke(() =>
            {
                if (show)
                {
                    var activity = ApplicationDomain.CurrentActivity;
                    // Only one dialog at a time; with no current screen, nothing is shown.
                    if (upgradingDialog != null || activity == null)
                        return;

                    upgradingDialog = new ProgressDialog(activity);
                    upgradingDialog.SetMessage(Translator.GetString("Upgrading database..."));
                    upgradingDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    // Not cancelable, so the message stays until it is hidden from code.
                    upgradingDialog.SetCancelable(false);
                    upgradingDialog.Show();
                }
                else
                {
                    // Dismiss can throw once the screen behind it is gone. The error is logged and
                    // the field cleared either way, so the next show starts fresh.
                    try
                    {
                        upgradingDialog?.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex);
                    }

                    upgradingDialog = null;
                }
            });
        }
    }
}
