/*
 * Lets the device either name itself as a new workstation or pick an existing workstation from a
 * spinner. On a fresh start it preselects the workstation matched by this device's network
 * interface. If none matches, it suggests a name for a new one. When no workstations exist yet, a
 * one-second timer polls until some appear and then enables the load option. Saving creates or
 * loads the workstation and marks it current. It then reloads configuration and hardware in the
 * background before starting the login activity.
 */
using Android.App;
using Android.Bluetooth;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Threading;
using System.Timers;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;
using Timer = System.Timers.Timer;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/ic_action_accounts", WindowSoftInputMode = SoftInput.AdjustResize)]
    class ChooseWorkstation : BaseActivity
    {
        protected override string PageName => "Choose Workstation";

        [AndroidView]
        private RadioButton rbnCreateNew;
        [AndroidView]
        private EditText txtCreateNew;
        [AndroidView]
        private RadioButton rbnLoad;
        [AndroidView]
        private Spinner spnLoad;
        [AndroidView]
        private TextView lblExplanation;

        /// <summary>
        /// Created only when the list was empty at start; it keeps polling until at least one
        /// workstation exists.
        /// </summary>
        private Timer timer;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ChooseWorkstation);

            Title = Translator.GetString("Current device");

            rbnCreateNew.Text = Translator.GetString("Choose a name for this device");
            rbnCreateNew.CheckedChange += RadioButtonToggled;
            rbnLoad.Text = Translator.GetString("Or select it from the list", "Workstation");
            rbnLoad.CheckedChange += RadioButtonToggled;
            lblExplanation.Text = Translator.GetString("Your settings will be backed up automatically and you can restore them later using that name");

            // On recreation the data loading below is skipped; OnRestoreInstanceState restores the
            // radio choice and spinner instead.
            if (bundle != null)
            {
                return;
            }

            var workstation = Workstation.GetByNetworkInterface();
            IManageableListModel<Workstation> workstations = Workstation.GetAll();
            // The selected id is the workstation matched by this device's network interface, or -1
            // when none matches.
            LoadSpinner(spnLoad, workstations, "Id", "Name", workstation?.Id ?? -1);

            if (workstation == null)
            {
                rbnCreateNew.Checked = true;

                // The name suggestion is the Bluetooth adapter name. If reading it throws, the
                // device model is used. If there is no adapter, the box stays empty.
                try
                {
                    var adapter = BluetoothAdapter.DefaultAdapter;
                    if (adapter != null)
                    {
                        txtCreateNew.Text = adapter.Name;
                    }
                }
                catch
                {
                    txtCreateNew.Text = Android.OS.Build.Model;
                }
            }
            else
            {
                rbnLoad.Checked = true;
            }

            // With nothing to load, the load option stays disabled until the timer finds
            // workstations.
            if (workstations.Count == 0)
            {
                rbnLoad.Enabled = false;
                spnLoad.Enabled = false;

                timer = new Timer(1000);
                timer.Elapsed += timer_Elapsed;
                timer.Start();
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped before querying so ticks do not overlap. It is restarted only
            // while the list is still empty.
            timer.Stop();

            IManageableListModel<Workstation> workstations = Workstation.GetAll();
            if (workstations.Count == 0)
            {
                timer.Start();
                return;
            }

            // System.Timers fires on a thread-pool thread, so the spinner and radio updates are
            // passed through Invoke.
            Invoke(() =>
            {
                var workstation = Workstation.GetByNetworkInterface();
                LoadSpinner(spnLoad, workstations, "Id", "Name", workstation?.Id ?? -1L);
                rbnLoad.Enabled = true;
                spnLoad.Enabled = true;
            });
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            if (savedInstanceState.GetBoolean("rbnLoadChecked"))
            {
                // Setting Checked fires RadioButtonToggled, which sets the enabled state of the
                // text box and spinner to match.
                rbnLoad.Checked = true;
            }
            else
            {
                rbnCreateNew.Checked = true;
            }

            rbnLoad.Enabled = savedInstanceState.GetBoolean("rbnLoadEnabled");
            spnLoad.LoadState(savedInstanceState, "spnLoad", this);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean("rbnLoadChecked", rbnLoad.Checked);
            outState.PutBoolean("rbnLoadEnabled", rbnLoad.Enabled);
            spnLoad.SaveState(outState, "spnLoad");
        }

        private void RadioButtonToggled(object sender, EventArgs e)
        {
            // Exactly one input is enabled at a time: the name box for a new workstation, or the
            // spinner for an existing one.
            if (rbnCreateNew.Checked)
            {
                txtCreateNew.Enabled = true;
                spnLoad.Enabled = false;
            }
            else
            {
                txtCreateNew.Enabled = false;
                spnLoad.Enabled = true;
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MenuDone, menu);

            menu.FindItem(Resource.Id.mnuDone).SetTitle(Translator.GetString("Save"));

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId != Resource.Id.mnuDone)
            {
                return base.OnOptionsItemSelected(item);
            }

            // Polling stops before saving so the timer cannot change the controls during the save.
            timer?.Stop();

            Workstation workstation = null;
            if (rbnLoad.Checked)
            {
                workstation = Workstation.GetById((long)spnLoad.GetSelectedValue());
            }

            // This branch is reached either when creating a new workstation or when the selected
            // id finds nothing. Either way, a workstation is built from the typed name.
            if (workstation == null)
            {
                workstation = new Workstation() { Name = txtCreateNew.Text.FilterEmojis() };
                // Any validation problem ends in the same single toast, and nothing is saved.
                if (!workstation.Validate((a) => false))
                {
                    LongToast(Translator.GetString("Invalid device name!"));
                    return false;
                }

                // The new workstation is given this device's network interfaces before it is
                // committed.
                workstation.AssignCurrentNetworkInterfaces();
                workstation.CommitChanges();
            }

            workstation.SetAsCurrent();

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                var config = BusinessDomain.AppConfiguration as Android.Business.AndroidConfigurationHolder;
                // LastLoggedInUserId is captured before DatabaseLoad, then written back and saved,
                // so reloading the configuration does not lose it.
                long lastLoggedInUserId = config.LastLoggedInUserId;
                config.DatabaseLoad();
                config.LastLoggedInUserId = lastLoggedInUserId;
                config.SaveSetting(() => config.LastLoggedInUserId);

                // The hardware flags are reset so InitBasicHardware runs again for the newly
                // current workstation.
                BusinessDomain.DeviceManager.HardwareInitialized = false;
                BusinessDomain.DeviceManager.BasicHardwareInitialized.Reset();

                BusinessDomain.InitBasicHardware();

                BusinessDomain.OnWorkstationInitialized();

                StartActivity(LoginUser(this));

                SetResult(Result.Ok);
                Finish();
            }, Translator.GetString("Logging in..."), 500, false);

            return true;
        }
    }
}
