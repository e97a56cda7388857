/*
 * Collects a name and a choice of blank database, sample restaurant data or restore, then creates
 * the database in a background task. Each validation step stops at the first failure with a toast
 * and, for name problems, puts focus back on the name field. The restore choice installs Android
 * sync and proxy helpers and uses DatabaseCreator. The other two choices call
 * BusinessDomain.CreateDatabase behind a progress dialog, run the database customiser and set two
 * entity-view settings before InitializeWorkstation.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Controls;
using System;
using System.Reflection;
using Warehouse.Business;
using static Warehouse.Business.BusinessDomain;
using Warehouse.Data;
using Warehouse.Sync;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/database", WindowSoftInputMode = SoftInput.AdjustResize)]
    class NewDatabase : BaseActivity
    {
        [AndroidView, Obfuscation(Feature = "renaming")]
        private EditText txtNewDatabaseName;

        [AndroidView, Obfuscation(Feature = "renaming")]
        private RadioButton rbnBlankDatabase;

        [AndroidView, Obfuscation(Feature = "renaming")]
        private RadioButton rbnSampleRestaurant;

        [AndroidView, Obfuscation(Feature = "renaming")]
        private RadioButton rbnRestoreFromSeldaNex;

        [AndroidView, Obfuscation(Feature = "renaming")]
        private Button btnNewDatabaseOK;

        protected override string PageName
        {
            get { return "New Database"; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before the view fields below are used.
            SetContentView(Resource.Layout.new_database);

            Title = Translator.GetString("New Database");

            txtNewDatabaseName.Hint = Translator.GetString("Name");
            rbnBlankDatabase.Text = Translator.GetString("Blank database");
            rbnSampleRestaurant.Text = Translator.GetString("Sample restaurant database");
            rbnRestoreFromSeldaNex.Text = Translator.GetString("Restore from SeldaNex");
            btnNewDatabaseOK.Text = Translator.GetString("Create");

            btnNewDatabaseOK.Click += btnNewDatabaseOK_Click;
        }

        void btnNewDatabaseOK_Click(object sender, EventArgs e)
        {
            // With no data access provider there is no server connection, so nothing can be
            // created.
            if (BusinessDomain.DataAccessProvider == null)
            {
                ShortToast(Translator.GetString("The connection to the server failed!"));
                return;
            }

            // Trimmed so that a name of only spaces counts as empty.
            string newDb = txtNewDatabaseName.Text.Trim();

            if (newDb.Length == 0)
            {
                ShortToast(Translator.GetString("Please, enter the name of the new database!"));
                txtNewDatabaseName.RequestFocus();
                return;
            }

            if (!BusinessDomain.IsValidDatabaseName(newDb))
            {
                ShortToast(Translator.GetString("The entered database name contains invalid characters!"));
                txtNewDatabaseName.RequestFocus();
                return;
            }

            // SetCurrentDatabase returning true means a database with this name already exists, so
            // the name is rejected.
            if (BusinessDomain.SetCurrentDatabase(newDb))
            {
                ShortToast(string.Format(Translator.GetString("A database with the name of \"{0}\" already exists!"), newDb));
                txtNewDatabaseName.RequestFocus();
                return;
            }

            // The restore path sets the sync and proxy controllers to their Android versions
            // before DatabaseCreator runs, and it shows no progress dialog.
            if (rbnRestoreFromSeldaNex.Checked)
            {
                SyncHelper.SyncHelperBase = new SyncHelperAndroid();
                AdapterProxyServerRest.Controller = new ProxyServerControllerAndroid();

                DataHelper.FireAndForget(() =>
                {
                    bool created = new DatabaseCreator().Create(newDb, false);

                    RunOnUiThread(() =>
                    {
                        // On success, workstation setup continues; on failure the activity closes
                        // with Canceled.
                        if (created)
                            InitializeWorkstation();
                        else
                        {
                            SetResult(Result.Canceled);
                            Finish();
                        }
                    });
                });

                return;
            }

            var dialog = CustomProgressDialog.Create(this, string.Format(Translator.GetString("Creating database \"{0}\"..."), newDb));
            dialog.Show();

            // Blank when that button is checked; in every other case sample restaurant data is
            // used.
            CreateDatabaseType databaseType = rbnBlankDatabase.Checked ? CreateDatabaseType.Blank : CreateDatabaseType.SampleRestaurantData;

            // Throttles progress updates: while one UI update is queued, later percent callbacks
            // are dropped instead of each posting its own update.
            bool refreshingProgress = false;

            DataHelper.FireAndForget(() =>
            {
                BusinessDomain.CreateDatabase(newDb, databaseType, percent =>
                {
                    if (refreshingProgress)
                        return;

                    refreshingProgress = true;

                    RunOnUiThread(() =>
                    {
                        dialog.SetProgressWithText(percent);
                        refreshingProgress = false;
                    });
                });

                // After creation, the customiser receives the new database name and its type.
                var databaseCustomiser = new Warehouse.TouchScreen.DBCustomiserBase();
                databaseCustomiser.DbCreated(newDb, databaseType);

                var configuration = BusinessDomain.AppConfiguration;
                bool configurationChanged = false;

                // The configuration is set to the Long view for locations and the Medium view for
                // partners; it is saved only if either setting changed.
                if (configuration.LocationsEntityView != Android.Business.EntityView.Long)
                {
                    configuration.LocationsEntityView = Android.Business.EntityView.Long;
                    configurationChanged = true;
                }

                if (configuration.PartnersEntityView != Android.Business.EntityView.Medium)
                {
                    configuration.PartnersEntityView = Android.Business.EntityView.Medium;
                    configurationChanged = true;
                }

                if (configurationChanged)
                    configuration.Save(false, null);

                // The dialog is closed on the UI thread, while InitializeWorkstation is called
                // from the background task.
                RunOnUiThread(() => { dialog.Dismiss(); });
                InitializeWorkstation();
            });
        }
    }
}
