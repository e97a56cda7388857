using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Business.Hardware;
using Android.Content;
using Android.Content.PM;
using Android.Hardware.Usb;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using LanviTia.Controls;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace LanviTia.Activities
{
    /// <summary>
    /// Base of the app's screens: binds the [AndroidView] fields, keeps ApplicationDomain's current
    /// activity, offers the navigation drawer, the scanner and card reader hooks, toasts, and a
    /// blocking start-for-result for worker threads.
    /// </summary>
    internal abstract class BaseActivity : AppCompatActivity
    {
        private const int ProxyCallRequestCode = 0x7F01;
        private const int BluetoothEnableRequestCode = 0x7F02;
        private const int CameraPermissionRequestCode = 0x7F03;
        private const int BluetoothScanPermissionRequestCode = 0x7F04;

        /// <summary>
        /// Set when a screen is closed with the back key; read by the screen that resumes next.
        /// </summary>
        private static bool backPressed;

        private readonly ManualResetEvent proxyCallActivityResultEvent = new ManualResetEvent(false);
        private readonly Dictionary<int, Action> pendingPermissionActions = new Dictionary<int, Action>();
        private System.Threading.Timer autoCloseTimer;
        private DrawerLayout drawerLayout;
        private ListView drawerList;
        private CustomActionBarDrawerToggle drawerToggle;
        private NavigationAdapter navigationAdapter;
        private int selectedNavigationRadioId = -1;
        private bool barcodeScannerEnabled;
        private bool cardReaderEnabled;

        /// <summary>
        /// The name of the screen for the feedback service (the router Root has none of its own).
        /// </summary>
        protected virtual string PageName => GetType().Name;

        /// <summary>
        /// True while this screen resumes after the screen above it was closed with the back key.
        /// </summary>
        public bool BackPressed => backPressed;

        /// <summary>
        /// True between OnStart and OnStop.
        /// </summary>
        public bool IsStarted { get; private set; }

        public WaitHandle ProxyCallActivityResultEvent => proxyCallActivityResultEvent;

        public Result ProxyCallResultCode { get; private set; } = Result.Canceled;

        public Intent ProxyCallResultData { get; private set; }

        /// <summary>
        /// Raised when the user answered the request to turn Bluetooth on.
        /// </summary>
        public event EventHandler<RequestBluetoothEnableEventArgs> BluetoothEnabled;

        #region Lifecycle

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetAsCurrent();

            try
            {
                BusinessDomain.FeedbackProvider?.TrackPageOpened(PageName);
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            drawerToggle?.SyncState();
        }

        protected override void OnStart()
        {
            base.OnStart();
            IsStarted = true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            backPressed = false;
            SetAsCurrent();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Brought back on top (ClearTop | SingleTop) it is current at once, as the work that the
            // new intent starts (Root's routing) reads the current screen before OnResume.
            SetAsCurrent();
        }

        protected override void OnStop()
        {
            IsStarted = false;
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            StopAutoClose();

            DisableBarcodeScanner();
            DisableCardReader();

            // Until the screen below resumes, the screen that was current before this one is.
            if (ApplicationDomain.CurrentActivity == this)
            {
                var previous = ApplicationDomain.PreviousActivity;
                ApplicationDomain.CurrentActivity = previous != null && previous != this && !previous.IsFinishing && !previous.IsDestroyed ? previous : null;
            }
            if (ApplicationDomain.PreviousActivity == this)
                ApplicationDomain.PreviousActivity = null;

            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (drawerLayout != null && drawerList != null && drawerLayout.IsDrawerOpen(drawerList))
            {
                drawerLayout.CloseDrawer(drawerList);
                return;
            }

            backPressed = true;
            base.OnBackPressed();
        }

        private void SetAsCurrent()
        {
            var current = ApplicationDomain.CurrentActivity;
            if (current == this)
                return;

            if (current != null)
                ApplicationDomain.PreviousActivity = current;
            ApplicationDomain.CurrentActivity = this;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case ProxyCallRequestCode:
                    ProxyCallResultCode = resultCode;
                    ProxyCallResultData = data;
                    proxyCallActivityResultEvent.Set();
                    break;

                case BluetoothEnableRequestCode:
                    BluetoothEnabled?.Invoke(this, new RequestBluetoothEnableEventArgs { Success = resultCode == Result.Ok });
                    break;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            Action action;
            if (!pendingPermissionActions.TryGetValue(requestCode, out action))
                return;

            pendingPermissionActions.Remove(requestCode);
            if (grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted))
                action();
            else
                LongToast(Translator.GetString("The permission was not granted."));
        }

        #endregion

        #region Content views

        public override void SetContentView(int layoutResID)
        {
            base.SetContentView(layoutResID);
            LinkAllWidgets();
        }

        /// <summary>
        /// Shows the layout inside the navigation drawer frame and fills the drawer.
        /// </summary>
        public void SetNavigatedContentView(int layoutResID)
        {
            base.SetContentView(Resource.Layout.navigation_drawer);

            var frame = FindViewById<FrameLayout>(Resource.Id.content_frame);
            LayoutInflater.Inflate(layoutResID, frame, true);

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            drawerList = FindViewById<ListView>(Resource.Id.left_drawer);
            drawerList.ItemClick += DrawerList_ItemClick;

            drawerToggle = new CustomActionBarDrawerToggle(this, drawerLayout, Resource.String.drawer_open, Resource.String.drawer_close);
            drawerToggle.DrawerOpened += (sender, e) =>
            {
                var config = BusinessDomain.AppConfiguration;
                if (config.NavigationDrawerOpenedManually)
                    return;

                config.NavigationDrawerOpenedManually = true;
                config.SaveSetting(() => config.NavigationDrawerOpenedManually);
            };
            drawerLayout.AddDrawerListener(drawerToggle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            RefreshNavigationAdapter();
            LinkAllWidgets();

            // Until the user has found the drawer himself, it opens once on the first screen.
            var configuration = BusinessDomain.AppConfiguration;
            if (!configuration.NavigationDrawerOpenedManually && !configuration.NavigationDrawerOpenedOnStartup)
            {
                configuration.NavigationDrawerOpenedOnStartup = true;
                drawerLayout.OpenDrawer(drawerList);
            }
        }

        /// <summary>
        /// ComponentHelper.LinkWidgets binds the members declared by the screen's own class; the
        /// members of its base classes (e.g. BaseListActivity) are bound here the same way.
        /// </summary>
        private void LinkAllWidgets()
        {
            this.LinkWidgets();

            for (Type type = GetType().BaseType; type != null && type != typeof(BaseActivity); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    if (!field.IsDefined(typeof(AndroidViewAttribute), false))
                        continue;

                    FieldInfo idField = typeof(Resource.Id).GetField(field.Name);
                    if (idField == null)
                        continue;

                    View view = FindViewById((int)idField.GetValue(null));
                    if (view == null || field.FieldType.IsInstanceOfType(view))
                        field.SetValue(this, view);
                }
            }
        }

        #endregion

        #region Navigation drawer

        /// <summary>
        /// Extra entries a screen shows in its drawer below the main ones; null for none.
        /// </summary>
        protected virtual NavigationAdapter.Action[] GetAdditionalNavigationActions()
        {
            return null;
        }

        /// <summary>
        /// Called for the drawer entries that are not one of the main screens.
        /// </summary>
        protected virtual void OnNavigationItemSelected(NavigationAdapter.Action action)
        {
        }

        public void SelectNavigationRadioId(int id)
        {
            selectedNavigationRadioId = id;
            if (navigationAdapter == null)
                return;

            foreach (var radio in navigationAdapter.Actions.OfType<NavigationAdapter.Radio>())
                radio.Checked = radio.Id == id;
            navigationAdapter.NotifyDataSetChanged();
        }

        public void RefreshNavigationAdapter()
        {
            if (drawerList == null)
                return;

            var actions = new List<NavigationAdapter.Action>();
            foreach (var target in GetNavigationTargets())
                actions.Add(new NavigationAdapter.Label(target.Icon, target.Text, target.Key));

            var additional = GetAdditionalNavigationActions();
            if (additional != null)
                actions.AddRange(additional);

            navigationAdapter = new NavigationAdapter(this, actions.ToArray(), IsNavigationItemChecked);
            drawerList.Adapter = navigationAdapter;
        }

        private bool IsNavigationItemChecked(int position)
        {
            var action = navigationAdapter?.Actions[position];
            if (action is NavigationAdapter.Radio radio)
                return radio.Id == selectedNavigationRadioId;

            var label = action as NavigationAdapter.Label;
            return label?.Id != null && label.Id == CurrentNavigationKey;
        }

        /// <summary>
        /// The key of the drawer entry of this screen: its class name, or for the operation
        /// screens the operation started.
        /// </summary>
        private string CurrentNavigationKey => GetType().Name;

        private void DrawerList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var action = navigationAdapter?.Actions[e.Position];
            if (action == null)
                return;

            drawerLayout?.CloseDrawer(drawerList);

            var label = action as NavigationAdapter.Label;
            var target = label?.Id == null ? null : GetNavigationTargets().FirstOrDefault(t => t.Key == label.Id);
            if (target == null)
            {
                OnNavigationItemSelected(action);
                return;
            }

            if (target.Key == CurrentNavigationKey)
                return;

            StartVerifiedActivity(target.GetIntent(this));
        }

        private sealed class NavigationTarget
        {
            public string Key;
            public int Icon;
            public string Text;
            public Func<Context, Intent> GetIntent;
        }

        private static NavigationTarget RootTarget(string key, int icon, string text, string extra, string restriction)
        {
            if (restriction != null && !BusinessDomain.RestrictionTree.HasAccess(restriction))
                return null;

            return new NavigationTarget
            {
                Key = key,
                Icon = icon,
                Text = text,
                GetIntent = context =>
                {
                    var intent = new Intent(context, typeof(Root));
                    intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    intent.PutExtra(extra, true);
                    return intent;
                }
            };
        }

        private static NavigationTarget OperationTarget(Type activity, int icon, string text, OperationType type, string restriction)
        {
            if (restriction != null && !BusinessDomain.RestrictionTree.HasAccess(restriction))
                return null;

            return new NavigationTarget
            {
                Key = activity.Name,
                Icon = icon,
                Text = text,
                GetIntent = context => GetOpenOperationIntent(context, type, false)
            };
        }

        /// <summary>
        /// The main screens, reached through Root, that the logged-in user may open.
        /// </summary>
        private static IEnumerable<NavigationTarget> GetNavigationTargets()
        {
            var targets = new[]
            {
                OperationTarget ( typeof ( OperationSale ), Resource.Drawable.sale, Translator.GetString ( "Sale" ), OperationType.Sale, "mnuOperSales" ),
                OperationTarget ( typeof ( OperationPurchase ), Resource.Drawable.purchase, Translator.GetString ( "Purchase" ), OperationType.Purchase, "mnuOperDeliveries" ),
                OperationTarget ( typeof ( OperationSalesOrder ), Resource.Drawable.salesorder, Translator.GetString ( "Sales Order" ), OperationType.SalesOrder, "mnuOperManagementOrders" ),
                OperationTarget ( typeof ( OperationPurchaseOrder ), Resource.Drawable.purchaseorder, Translator.GetString ( "Purchase Order" ), OperationType.PurchaseOrder, "mnuOperManagementRequests" ),
                OperationTarget ( typeof ( OperationTransfer ), Resource.Drawable.transfer, Translator.GetString ( "Transfer" ), OperationType.Transfer, "mnuOperTransfer" ),
                OperationTarget ( typeof ( OperationWaste ), Resource.Drawable.waste, Translator.GetString ( "Waste" ), OperationType.Waste, "mnuOperWaste" ),
                OperationTarget ( typeof ( OperationStockTaking ), Resource.Drawable.stocktaking, Translator.GetString ( "Stock-taking" ), OperationType.StockTaking, null ),
                RootTarget ( nameof ( PriceChecker ), Resource.Drawable.barcode, Translator.GetString ( "Price Checker" ), "doPriceChecker", null ),
                RootTarget ( nameof ( ReportsList ), Resource.Drawable.report, Translator.GetString ( "Reports" ), "doReports", "mnuReports" ),
                RootTarget ( nameof ( ChooseEditItems ), Resource.Drawable.item, Translator.GetString ( "Items" ), "doInventory", "mnuEditGoods" ),
                RootTarget ( nameof ( ChooseEditVATGroups ), Resource.Drawable.vatgroup, Translator.GetString ( "VAT Groups" ), "doVATGroups", null ),
                RootTarget ( nameof ( ChooseEditUsers ), Resource.Drawable.ic_action_accounts, Translator.GetString ( "Users" ), "doUsers", null ),
                RootTarget ( nameof ( ChooseEditDevices ), Resource.Drawable.device, Translator.GetString ( "Devices" ), "doDevices", null ),
                RootTarget ( nameof ( ChooseEditPayments ), Resource.Drawable.ic_credit_card_outline, Translator.GetString ( "Payments" ), "doPayments", "mnuEditPaysPayments" ),
                RootTarget ( nameof ( Settings ), Resource.Drawable.ic_action_settings, Translator.GetString ( "Settings" ), "doSettings", null ),
                RootTarget ( nameof ( ArchiveDatabase ), Resource.Drawable.database, Translator.GetString ( "Database" ), "doArchiveDatabase", "mnuEditAdminServiceMenuDatabaseCopy" ),
                RootTarget ( "SeldaNex", Resource.Drawable.seldanex, "SeldaNex", "doSeldaNex", "mnuEditAdminSeldaNex" ),
                RootTarget ( nameof ( About ), Resource.Drawable.ic_action_help, Translator.GetString ( "About" ), "doAbout", null ),
                RootTarget ( nameof ( Login ), Resource.Drawable.ic_action_accounts, Translator.GetString ( "Log out" ), "doLogin", null )
            };

            return targets.Where(t => t != null);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (drawerToggle != null && drawerToggle.OnOptionsItemSelected(item))
                return true;

            return base.OnOptionsItemSelected(item);
        }

        #endregion

        #region Helpers used by the screens

        public void LongToast(string text)
        {
            ComponentHelper.LongToast(this, text);
        }

        public void ShortToast(string text)
        {
            ComponentHelper.ShortToast(this, text);
        }

        /// <summary>
        /// Runs the action on the UI thread: at once when already there, posted otherwise.
        /// </summary>
        public void Invoke(Action action)
        {
            if (Thread.CurrentThread.ManagedThreadId == ApplicationDomain.UIThreadId)
                action();
            else
                RunOnUiThread(action);
        }

        public void LoadSpinner(Spinner spinner, object source, string valueMember, string textMember, object selected = null)
        {
            spinner.Load(this, source, valueMember, textMember, selected);
        }

        /// <summary>
        /// Starts the screen of the intent; false when there is none or it cannot be started, so
        /// the caller stays where it is.
        /// </summary>
        public bool StartVerifiedActivity(Intent intent)
        {
            if (intent == null)
                return false;

            try
            {
                StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException ex)
            {
                ErrorHandling.LogException(ex);
                LongToast(Translator.GetString("The screen could not be opened!"));
                return false;
            }
        }

        /// <summary>
        /// Starts the intent for a result from a worker thread; the caller waits on
        /// ProxyCallActivityResultEvent and then reads ProxyCallResultCode and ProxyCallResultData.
        /// </summary>
        public void ProxyCallStartActivityForResult(Intent intent)
        {
            proxyCallActivityResultEvent.Reset();
            ProxyCallResultCode = Result.Canceled;
            ProxyCallResultData = null;
            RunOnUiThread(() => StartActivityForResult(intent, ProxyCallRequestCode));
        }

        /// <summary>
        /// Closes the screen after the given seconds; the button closes it sooner and the progress
        /// bar shows the time left.
        /// </summary>
        public void StartAutoClose(int seconds, Button closeButton = null, ProgressBar progressBar = null)
        {
            StopAutoClose();

            const int tick = 100;
            int total = seconds * 1000;
            int elapsed = 0;

            if (closeButton != null)
                closeButton.Click += (sender, e) =>
                {
                    StopAutoClose();
                    Finish();
                };

            if (progressBar != null)
            {
                progressBar.Max = total;
                progressBar.Progress = total;
            }

            autoCloseTimer = new System.Threading.Timer(state =>
            {
                elapsed += tick;
                RunOnUiThread(() =>
                {
                    if (IsFinishing || autoCloseTimer == null)
                        return;

                    if (progressBar != null)
                        progressBar.Progress = Math.Max(0, total - elapsed);

                    if (elapsed < total)
                        return;

                    StopAutoClose();
                    Finish();
                });
            }, null, tick, tick);
        }

        private void StopAutoClose()
        {
            var timer = autoCloseTimer;
            autoCloseTimer = null;
            timer?.Dispose();
        }

        /// <summary>
        /// Full screen without the action bar, for the kiosk screens.
        /// </summary>
        public void EnterImmersiveMode()
        {
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            SupportActionBar.Hide();
        }

        #endregion

        #region Devices

        /// <summary>
        /// Scanned barcodes come to OnBarcodeScanned until DisableBarcodeScanner (the screens
        /// enable it in OnStart and disable it in OnStop).
        /// </summary>
        public void EnableBarcodeScanner()
        {
            if (barcodeScannerEnabled)
                return;

            barcodeScannerEnabled = true;
            BusinessDomain.DeviceManager.BarcodeScanned += DeviceManager_BarcodeScanned;
        }

        public void DisableBarcodeScanner()
        {
            if (!barcodeScannerEnabled)
                return;

            barcodeScannerEnabled = false;
            BusinessDomain.DeviceManager.BarcodeScanned -= DeviceManager_BarcodeScanned;
        }

        /// <summary>
        /// Cards read come to OnCardRecognized until DisableCardReader.
        /// </summary>
        public void EnableCardReader()
        {
            if (cardReaderEnabled)
                return;

            cardReaderEnabled = true;
            BusinessDomain.DeviceManager.CardRecognized += DeviceManager_CardRecognized;
        }

        public void DisableCardReader()
        {
            if (!cardReaderEnabled)
                return;

            cardReaderEnabled = false;
            BusinessDomain.DeviceManager.CardRecognized -= DeviceManager_CardRecognized;
        }

        private void DeviceManager_BarcodeScanned(object sender, BarcodeScannedArgs e)
        {
            RunOnUiThread(() => OnBarcodeScanned(sender, e));
        }

        private void DeviceManager_CardRecognized(object sender, CardReadArgs e)
        {
            RunOnUiThread(() => OnCardRecognized(sender, e));
        }

        /// <summary>
        /// A barcode from the scanner or the camera, on the UI thread.
        /// </summary>
        protected internal virtual void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
        {
        }

        /// <summary>
        /// A card from the card reader, on the UI thread.
        /// </summary>
        protected virtual void OnCardRecognized(object sender, CardReadArgs args)
        {
        }

        public void EnsureCameraPermissions(Action action)
        {
            EnsurePermissions(CameraPermissionRequestCode, action, "android.permission.CAMERA");
        }

        public void EnsureBluetoothScanPermissions(Action action)
        {
            if ((int)Build.VERSION.SdkInt >= 31)
                EnsurePermissions(BluetoothScanPermissionRequestCode, action, "android.permission.BLUETOOTH_SCAN", "android.permission.BLUETOOTH_CONNECT");
            else
                EnsurePermissions(BluetoothScanPermissionRequestCode, action, "android.permission.ACCESS_FINE_LOCATION");
        }

        private void EnsurePermissions(int requestCode, Action action, params string[] permissions)
        {
            var missing = permissions.Where(p => CheckSelfPermission(p) != Permission.Granted).ToArray();
            if (missing.Length == 0)
            {
                action();
                return;
            }

            pendingPermissionActions[requestCode] = action;
            RequestPermissions(missing, requestCode);
        }

        /// <summary>
        /// Asks the user to turn Bluetooth on; BluetoothEnabled tells the answer.
        /// </summary>
        public void RequestBluetoothEnable()
        {
            RunOnUiThread(() => StartActivityForResult(new Intent(BluetoothAdapter.ActionRequestEnable), BluetoothEnableRequestCode));
        }

        /// <summary>
        /// True when the USB device is attached to this phone and can be used.
        /// </summary>
        public bool RequestUsbDeviceConnect(UsbDevice device)
        {
            if (device == null)
                return false;

            var manager = GetSystemService(UsbService) as UsbManager;
            return manager != null && manager.DeviceList.Values.Any(d => d.DeviceName == device.DeviceName);
        }

        #endregion

        #region Session

        /// <summary>
        /// True when the app was started on this screen without its start-up (e.g. Android
        /// restored the screen after the process ended): the start-up screen, which connects the
        /// database and logs the user in, is opened instead and this one closes, so the caller
        /// stops. Screens reached in the app's own flow go on (some, such as SeldaNex management
        /// while a database is restored, are reached before anyone logs in).
        /// </summary>
        protected bool AutoLoginUser()
        {
            if (ApplicationDomain.Initialized.WaitOne(0))
                return false;

            var intent = new Intent(this, typeof(Splash));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            RunOnUiThread(() =>
            {
                StartActivity(intent);
                Finish();
            });

            return true;
        }

        /// <summary>
        /// Picks the workstation and the user for the connected database and opens the next
        /// screen, e.g. after a new database was created.
        /// </summary>
        protected void InitializeWorkstation()
        {
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                var intent = DBConnect.AutoSelect(this, -1);
                RunOnUiThread(() =>
                {
                    if (intent != null)
                        StartActivity(intent);
                    SetResult(Result.Ok);
                    Finish();
                });
            });
        }

        public static Intent LoginUser(Context context)
        {
            return new Intent(context, typeof(Login));
        }

        /// <summary>
        /// The start-up page chosen in the settings, the sale when none is.
        /// </summary>
        public static Intent GetOpenStartupIntent(Context context)
        {
            var pages = ApplicationDomain.StartupPages;

            // A page the user left auto-saved (e.g. an imported autosave) opens first, directly, and continues.
            var saved = AutoSavePageState.GetAllCurrent().FirstOrDefault(s => pages.Any(p => p.ClassName == s.ClassName));
            if (saved != null)
                return pages.First(p => p.ClassName == saved.ClassName).GetLaunchIntent(context, true).PutExtra("autosaveId", saved.Id.ToString());

            string className = BusinessDomain.AppConfiguration.StartupPageClass;
            var page = pages.FirstOrDefault(p => p.ClassName == className) ??
                pages.FirstOrDefault(p => p.ClassName == StartupPages.SPSale.CLASS_NAME) ??
                new StartupPages.SPSale();

            return page.GetLaunchIntent(context, false);
        }

        /// <summary>
        /// Opens an operation through Root: directly in its screen, or after choosing locations.
        /// </summary>
        public static Intent GetOpenOperationIntent(Context context, OperationType operationType, bool direct)
        {
            var intent = new Intent(context, typeof(Root));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("operationType", (int)operationType);
            intent.PutExtra("direct", direct);
            return intent;
        }

        /// <summary>
        /// Where to go after an operation was saved: a new operation of the same type.
        /// </summary>
        public static Intent GetOperationFinishedIntent(Context context, OperationType operationType)
        {
            return GetOpenOperationIntent(context, operationType, false);
        }

        /// <summary>
        /// Reads the logged-in user's restrictions again.
        /// </summary>
        public static void ReloadAccessRestrictions()
        {
            ApplicationDomain.RefreshMainFormRestrictions(true);
        }

        #endregion
    }
}
