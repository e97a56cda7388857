/*
 * Boots the shared business layer for an Android app and connects its events to Android screens,
 * devices and system services. OnCreate records the UI thread id and screen size, then runs
 * Initialize on a background thread. Initialize sets product, platform and storage settings,
 * builds the restriction and report trees, subscribes the handlers and starts the autosave timer.
 * It signals Initialized at the end, so code that needs the business layer should wait on that
 * event. State is held in static fields that many threads share, chiefly the current activity, the
 * Please Wait dialog fields and the wake lock. Handlers raised on device, print or sync threads
 * post dialogs through RunOnUiThread, then block on a wait handle until the user answers or a
 * timeout passes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Runtime;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.TouchScreen;
using Warehouse.AdvancedOperations.Entities;
using Warehouse.AdvancedOperations.AddonProperties;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Business.Exchange;
using LanviTia.Payments;
using LanviTia.Sync;
using Android.Content;
using Android.Content.PM;
using Android.Bluetooth;
using Android.Nfc;
using Warehouse.Business.Devices;
using LanviTia.Suggestion;
using Android.Business.Hardware;
using Android.Business.Reporting;
using Android.Hardware.Usb;
using Android.Views;
using LanviTia.Activities;
using Android.Business;
using LanviTia.HotelLink;
using LanviTia.Reporting;
using Android.Widget;
using Environment = System.Environment;
using LanviTia.Workflow;
using Android.Net.Wifi;

namespace LanviTia
{
    /// <summary>
    /// Registers the class as the Android application object, so the runtime creates it before any
    /// activity. Both constructors publish the instance for the static members below.
    /// </summary>
    [Application(ResizeableActivity = true, Enabled = true, Debuggable = false)]
    class ApplicationDomain : Application
    {
        /// <summary>
        /// Set the first time CurrentActivity is assigned, even when it is assigned null. Nothing
        /// in this class resets it, so once it is set, later waiters return at once whatever the
        /// current activity is.
        /// </summary>
        static readonly ManualResetEvent currentActivitySet = new ManualResetEvent(false);
        /// <summary>
        /// Replaced with a new ItemTypeManager near the end of each Initialize run that gets that
        /// far without throwing.
        /// </summary>
        static Warehouse.AdvancedOperations.Entities.ItemTypeManagerBase itemTypeManager;
        /// <summary>
        /// Backing field that background code reads directly. Handlers copy it into a local first,
        /// because the UI can swap the activity between a null check and the call that follows it.
        /// </summary>
        static BaseActivity currentActivity;
        /// <summary>
        /// Assigned a freshly built tree by InitReportTree on every Initialize run, so a reference
        /// taken before ReInitialize still points at the old tree.
        /// </summary>
        public static Warehouse.Business.Reporting.ReportEntryNode ReportsTree
        {
            get;
            set;
        }

        public static BaseActivity PreviousActivity
        {
            get;
            set;
        }

        /// <summary>
        /// The setter signals CurrentActivitySet on every assignment, including null.
        /// </summary>
        public static BaseActivity CurrentActivity
        {
            get
            {
                return currentActivity;
            }

            set
            {
                currentActivity = value;
                currentActivitySet.Set();
            }
        }

        public static ManualResetEvent CurrentActivitySet
        {
            get
            {
                return currentActivitySet;
            }
        }

        /// <summary>
        /// Holds 0 until OnCreate runs. Invoke compares the calling thread's managed id against it
        /// to decide whether to run an action inline.
        /// </summary>
        static int uiThreadId;
        public static int UIThreadId
        {
            get
            {
                return uiThreadId;
            }
        }

        /// <summary>
        /// Null when the window-service lookup in OnCreate throws. Otherwise it holds the default
        /// display width in pixels as read once at startup, and this class never updates it.
        /// </summary>
        public static int? DisplayWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Filled by the same lookup as DisplayWidth, so either both are set or both stay null.
        /// </summary>
        public static int? DisplayHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Serialises Initialize runs, so the run started from OnCreate and a ReInitialize call
        /// cannot overlap. It is public, so other code that holds it also keeps Initialize out
        /// while it does.
        /// </summary>
        static readonly object initializationLock = new object();
        public static object InitializationLock
        {
            get
            {
                return initializationLock;
            }
        }

        /// <summary>
        /// Set in the finally block of Initialize, so it is signalled even when initialization
        /// throws. Waiters therefore learn that a run ended, not that it succeeded. ReInitialize
        /// resets it before running again.
        /// </summary>
        static readonly ManualResetEvent initialized = new ManualResetEvent(false);
        public static ManualResetEvent Initialized
        {
            get
            {
                return initialized;
            }
        }

        /// <summary>
        /// Set by whichever constructor Android calls. ReInitialize returns false while it is null,
        /// and AcquireWakeLock dereferences it.
        /// </summary>
        static ApplicationDomain instance;
        public static ApplicationDomain Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Cached UI workflow manager, replaced each time ReloadWorkflowManager runs.
        /// </summary>
        static LanviTia.Workflow.UIWorkflowManagerBase workflowManager;
        /// <summary>
        /// Created on the first Initialize run, and later runs only restart it. ClearAutoSave and
        /// AutoSaveNow dereference it, so they depend on Initialize having reached that step.
        /// </summary>
        private static System.Timers.Timer autoSaveTimer;

        static List<IDataExporter> dataExporters;
        /// <summary>
        /// Built on first read by InitDataExchangers and then kept as it is. Exporter types
        /// discovered afterwards are not added, because the getter checks only for null.
        /// </summary>
        public static List<IDataExporter> DataExporters
        {
            get
            {
                if (dataExporters == null)
                {
                    InitDataExchangers();
                }

                return dataExporters;
            }
        }

        static List<StartupPages.StartupPage> startupPages;
        static readonly Object startupPagesLock = new Object();
        /// <summary>
        /// The list is built once under startupPagesLock and then returned as is. The IsAvailable
        /// check runs only at that first read, so a page that becomes available later does not
        /// appear.
        /// </summary>
        public static List<StartupPages.StartupPage> StartupPages
        {
            get
            {
                lock (startupPagesLock)
                {
                    if (startupPages == null)
                    {
                        var list = new List<StartupPages.StartupPage>();

                        // Looks up every type in this assembly registered as an extension under
                        // the work-book path.
                        var types = Mono.Addins.ExtensionAttribute.GetAllTypes(typeof(LanviTia.ApplicationDomain).Assembly, "/Warehouse/Presentation/WorkBook");
                        foreach (var type in types)
                        {
                            LanviTia.StartupPages.StartupPage page;
                            // try catch prevents broken plugins from breaking the whole app
                            try
                            {
                                // The `as` cast gives null for a type that is not a StartupPage,
                                // and the next check skips those types. Activator needs a public
                                // parameterless constructor; without one it throws and the catch
                                // skips the type.
                                page = Activator.CreateInstance(type) as LanviTia.StartupPages.StartupPage;
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            if (page is null)
                            {
                                continue;
                            }

                            // Pages that report themselves unavailable on this device are left out
                            // for the life of the process.
                            if (!page.IsAvailable)
                            {
                                continue;
                            }

                            list.Add(page);
                        }

                        startupPages = list;
                    }
                }

                return startupPages;
            }
        }

        public ApplicationDomain() : base()
        {
            instance = this;
        }

        /// <summary>
        /// JNI constructor that Android uses when it wraps an existing Java object. It must publish
        /// the instance just as the default constructor does.
        /// </summary>
        public ApplicationDomain(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            instance = this;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Android calls OnCreate on the main thread, so this id marks the UI thread for
            // Invoke.
            uiThreadId = Thread.CurrentThread.ManagedThreadId;

            try
            {
                // Any failure here only leaves DisplayWidth and DisplayHeight null, so a missing
                // window service does not stop startup.
                IWindowManager wm = GetSystemService("window").JavaCast<IWindowManager>();
                Point screenSize = new Point();
                wm.DefaultDisplay.GetSize(screenSize);
                DisplayWidth = screenSize.X;
                DisplayHeight = screenSize.Y;
            }
            catch (Exception)
            {
            }

            // Initialize runs on another thread, so OnCreate returns quickly. Activities that need
            // the business layer must wait on Initialized or take InitializationLock.
            DataHelper.FireAndForget(Initialize);
        }

        /// <summary>
        /// Runs Initialize synchronously on the caller's thread, unlike OnCreate. It returns false
        /// only when no application instance exists. Resetting the event first defeats the early
        /// return inside Initialize, so the full sequence runs again.
        /// </summary>
        public static bool ReInitialize()
        {
            if (instance == null)
            {
                return false;
            }

            initialized.Reset();
            instance.Initialize();
            return true;
        }

        private void Initialize()
        {
            lock (initializationLock)
            {
                try
                {
                    // WaitOne(1) waits at most one millisecond, so it works as a test of whether
                    // an earlier run already finished. A second caller that blocked on the lock
                    // returns here once the first run has set the event.
                    if (initialized.WaitOne(1))
                    {
                        return;
                    }

                    // Product and company identity values that the shared business layer reads for
                    // titles, feedback and support.
                    DataHelper.ProductFullName = $"MineLor Android Universal";

                    Log.Info("MineLor", "ApplicationDomain Init Started");

                    DataHelper.ProductName = "MineLor";
                    DataHelper.ProductSupportEmail = "support@examplesoftware.example";
                    DataHelper.CompanyName = "Example Software";
                    DataHelper.CompanyWebSite = "https://examplesoftware.example";
                    DataHelper.FeedbackServiceUrl = "http://examplesoftware.example/feedback/Feedback.asmx";
                    // Platform and device details come from Android's Build class at run time.
                    PlatformHelper.Platform = PlatformTypes.Android;
                    PlatformHelper.PlatformVersionString = Build.VERSION.Release;
                    PlatformHelper.DeviceMake = Build.Manufacturer;
                    PlatformHelper.DeviceModel = Build.Model;
                    // Seeds the configuration defaults with the on-device SQLite data provider and
                    // verbose error logging, before InitAppConfiguration reads the configuration.
                    ConfigurationProvider.CustomDefaults["DbProvider"] = "Android.Data.SQLite.DataProvider";
                    ConfigurationProvider.CustomDefaults["DbServer"] = string.Empty;
                    ConfigurationProvider.CustomDefaults["DbUser"] = string.Empty;
                    ConfigurationProvider.CustomDefaults["DbPassword"] = string.Empty;
                    ConfigurationProvider.CustomDefaults["VerboseErrorLogging"] = "true";
                    // Both the per-user and the common data folders map to the app's private files
                    // directory.
                    StoragePaths.UserAppDataFolder = ApplicationContext.FilesDir.AbsolutePath;
                    StoragePaths.CommonAppDataFolder = ApplicationContext.FilesDir.AbsolutePath;

                    // The list is cleared first, so repeated Initialize runs do not pile up
                    // duplicate extenders.
                    BusinessDomain.DataAccessExtenders.Clear();
                    BusinessDomain.DataAccessExtenders.Add(new DataExtender());
                    BusinessDomain.DataAccessExtenders.Add(new MainDataExtenderBase());

                    // Runs after the storage paths and configuration defaults above are assigned.
                    BusinessDomain.InitAppConfiguration(this);

                    Translator.Init(new Android.Business.AndroidTranslationProvider());
                    // Inserts this app's permission nodes after keys that already exist in the
                    // base restriction tree.
                    InitRestrictionTree();

                    BusinessDomain.InitAddins();

                    // Registers the subscription-length item property type under its static type
                    // id, so lookups by that id resolve to this class.
                    ItemProperty.AllPropertyTypes[ItemSubscriptionLengthProperty.StaticTypeId] = typeof(ItemSubscriptionLengthProperty);

                    // Comes after InitRestrictionTree, which inserts nodes after this same key.
                    LayoutConfigurationBase.AdjustRestrictionTree("mnuOperTransfer", false);

                    // Assigns a factory rather than an instance, so the business layer creates the
                    // feedback provider when it needs one.
                    BusinessDomain.InitFeedbackProvider = () => new Feedback.Matomo.MatomoProvider();

                    // Each handler below is removed and then added, so repeated Initialize runs
                    // leave exactly one subscription per event.
                    BusinessDomain.WorkstationInitialized -= OnWorkstationInitialized;
                    BusinessDomain.WorkstationInitialized += OnWorkstationInitialized;
                    // Android raises this for managed exceptions that would otherwise crash the
                    // process.
                    AndroidEnvironment.UnhandledExceptionRaiser -= OnUnhandledExceptionRaiser;
                    AndroidEnvironment.UnhandledExceptionRaiser += OnUnhandledExceptionRaiser;

                    ErrorHandling.ExceptionOccurred -= OnExceptionOccurred;
                    ErrorHandling.ExceptionOccurred += OnExceptionOccurred;

                    ErrorHandling.ErrorOccurred -= OnErrorOccurred;
                    ErrorHandling.ErrorOccurred += OnErrorOccurred;

                    // init proxy services
                    ProxyServerControllerAndroid.Configure();
                    SyncHelperAndroid.Configure();
                    PaymentUIControllerAndroid.Configure();
                    HotelLinkUIControllerAndroid.Configure();
                    SuggestionProviderControllerAndroid.Configure();
                    EntityFromSeldaNexControllerAndroid.Configure();

                    // A database switch stops the sync service, and OnDatabaseConnected starts it
                    // again for the new database.
                    BusinessDomain.ChangingDatabase -= OnChangingDatabase;
                    BusinessDomain.ChangingDatabase += OnChangingDatabase;

                    BusinessDomain.DatabaseConnected -= OnDatabaseConnected;
                    BusinessDomain.DatabaseConnected += OnDatabaseConnected;

                    BusinessDomain.Deinitialized -= OnBusinessDomainOnDeinitialized;
                    BusinessDomain.Deinitialized += OnBusinessDomainOnDeinitialized;

                    #region Init report tree
                    // The report tree is rebuilt here, after the restriction tree and the add-ins
                    // are in place.
                    InitReportTree();
                    #endregion

                    #region Init device manager

                    // Static event on the device manager base type, raised once a driver list has
                    // been loaded.
                    DeviceManagerBase.DriversLoaded -= OnDriversLoaded;
                    DeviceManagerBase.DriversLoaded += OnDriversLoaded;

                    BusinessDomain.DeviceManager.ReceiptPrintStart -= OnReceiptPrintStart;
                    BusinessDomain.DeviceManager.ReceiptPrintStart += OnReceiptPrintStart;

                    BusinessDomain.DeviceManager.HardwareErrorMessage -= OnHardwareErrorMessage;
                    BusinessDomain.DeviceManager.HardwareErrorMessage += OnHardwareErrorMessage;

                    BusinessDomain.BluetoothEnableRequested -= OnBluetoothEnableRequested;
                    BusinessDomain.BluetoothEnableRequested += OnBluetoothEnableRequested;

                    BusinessDomain.RequestUsbManager -= OnRequestUsbManager;
                    BusinessDomain.RequestUsbManager += OnRequestUsbManager;

                    BusinessDomain.UsbDeviceConnectRequested -= OnUsbDeviceConnectRequested;
                    BusinessDomain.UsbDeviceConnectRequested += OnUsbDeviceConnectRequested;

                    BusinessDomain.CurrentActivityRequested -= OnCurrentActivityRequested;
                    BusinessDomain.CurrentActivityRequested += OnCurrentActivityRequested;

                    BusinessDomain.ContextRequested -= OnContextRequested;
                    BusinessDomain.ContextRequested += OnContextRequested;

                    // The general error-message event and the price-rule event share the same
                    // long-toast handler.
                    BusinessDomain.ErrorMessageReceived -= OnPriceRuleMessageReceived;
                    BusinessDomain.ErrorMessageReceived += OnPriceRuleMessageReceived;

                    BusinessDomain.PriceRuleMessageReceived -= OnPriceRuleMessageReceived;
                    BusinessDomain.PriceRuleMessageReceived += OnPriceRuleMessageReceived;

                    BusinessDomain.LicensingStatusRequested -= OnLicensingStatusRequested;
                    BusinessDomain.LicensingStatusRequested += OnLicensingStatusRequested;

                    BusinessDomain.ProLicensingStatusRequested -= OnProLicensingStatusRequested;
                    BusinessDomain.ProLicensingStatusRequested += OnProLicensingStatusRequested;

                    BusinessDomain.StarterLicensingStatusRequested -= OnStarterLicensingStatusRequested;
                    BusinessDomain.StarterLicensingStatusRequested += OnStarterLicensingStatusRequested;
                    #endregion

                    // The interval is 10 000 ms, and System.Timers.Timer repeats by default and
                    // raises Elapsed on a pool thread. The handler is attached only when the timer
                    // is created, so restarts add no second subscription.
                    if (autoSaveTimer == null)
                    {
                        autoSaveTimer = new System.Timers.Timer(10000);
                        autoSaveTimer.Elapsed += AutoSaveTimer_Elapsed;
                    }
                    autoSaveTimer.Start();

                    itemTypeManager = new ItemTypeManager();

                    Log.Info("MineLor", "ApplicationDomain Init Complete");
                }
                catch (Exception ex)
                {
                    // A failure is logged at critical severity, and the finally block still
                    // signals Initialized, so waiters are not stuck.
                    Log.Error("MineLor", "ApplicationDomain Init Error: " + ex);
                    ErrorHandling.LogException(ex, "ApplicationDomain Init Error", ErrorSeverity.Critical);
                }
                finally
                {
                    initialized.Set();
                }
            }
        }

        /// <summary>
        /// Unlike StartupPages, constructor exceptions are not caught here, so they reach whoever
        /// read DataExporters.
        /// </summary>
        static void InitDataExchangers()
        {
            // The field is assigned before the loop fills it, and the getter tests only for null.
            dataExporters = new List<IDataExporter>();

            // Scans the executing assembly for types registered under the exchange extension path.
            // Types that are not IDataExporter are dropped at the cast below.
            var extExps = Mono.Addins.ExtensionAttribute.GetAllTypes(Assembly.GetExecutingAssembly(), "/Warehouse/Business/Exchange");
            foreach (Type extExpType in extExps)
            {
                object expObj = Activator.CreateInstance(extExpType);
                IDataExporter exporter = expObj as IDataExporter;
                if (exporter != null)
                {
                    dataExporters.Add(exporter);
                }
            }
        }

        /// <summary>
        /// Reloads the business-layer workflow manager first, then creates and caches the UI-side
        /// manager.
        /// </summary>
        public static void ReloadWorkflowManager()
        {
            BusinessDomain.ReloadWorkflowManager();
            workflowManager = UIWorkflowManagerBase.Create();
        }

        private void OnWorkstationInitialized(object sender, EventArgs args)
        {
            // for touch screen entity, use selected profile
            Entity.StaticEntity.DatabaseProfile = LayoutConfiguration.Addin.TouchScreenLayoutProfile;

            // Runs after the profile is assigned above, so the workflow manager is created with
            // the selected layout profile in place.
            ReloadWorkflowManager();

            // Pending sync operations are switched on only after the workflow manager has been
            // reloaded.
            SyncClient.EnablePendingOperationsProcessing();
        }

        private void OnReceiptPrintStart(object sender, ProgressStartEventArgs e)
        {
            // Copied once, so a concurrent activity change cannot turn it null between the check
            // and its use below.
            var activity = CurrentActivity;
            if (activity == null)
            {
                return;
            }

            // Blocks the calling print thread until the dialog closes. This must never be raised on
            // the UI thread, because the dialog is posted to that same thread and would never be
            // shown.
            if (e.PauseRequested)
            {
                // There is no timeout. Dismissing the dialog in any way, OK included, releases the
                // printing thread.
                ManualResetEvent wait = new ManualResetEvent(false);

                activity.RunOnUiThread(() =>
                {
                    // An OK click or any other dismissal sets the handle. Setting a manual-reset
                    // event twice is harmless, since the OK click also dismisses the dialog.
                    new AlertDialog.Builder(activity).SetPositiveButton(Translator.GetString("OK"), (obj, a) =>
                    {
                        wait.Set();
                    }).SetMessage(Translator.GetString("Proceed with next receipt?")).Show().DismissEvent += (s, a) => wait.Set();
                });

                wait.WaitOne();
            }

            // The toast appears whether or not a pause was requested, and only after the user has
            // closed the pause dialog.
            ComponentHelper.ShortToast(activity, e.Message);
        }

        /// <summary>
        /// Logs at critical severity and marks the exception handled, so the Android runtime does
        /// not end the process for it.
        /// </summary>
        private void OnUnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs args)
        {
            ErrorHandling.LogException(args.Exception, null, ErrorSeverity.Critical);
            args.Handled = true;
        }

        /// <summary>
        /// Forwards every logged exception, with its full text and severity, to the feedback
        /// provider set up in Initialize.
        /// </summary>
        private void OnExceptionOccurred(Exception ex, ErrorSeverity severity)
        {
            BusinessDomain.FeedbackProvider.TrackException(ex.ToString(), severity);
        }

        /// <summary>
        /// Forwards plain error messages to the same feedback provider as exceptions.
        /// </summary>
        private void OnErrorOccurred(string error, ErrorSeverity severity)
        {
            BusinessDomain.FeedbackProvider.TrackError(error, severity);
        }

        /// <summary>
        /// Stops the sync service before the database changes underneath it.
        /// </summary>
        private void OnChangingDatabase(object sender, EventArgs args)
        {
            SyncAndroidService.Stop();
        }

        /// <summary>
        /// The three licensing handlers copy the matching LicenseHelper flag into the request
        /// arguments.
        /// </summary>
        private void OnLicensingStatusRequested(object sender, LicensingStatusRequestEventArgs args)
        {
            args.HasLicense = LicenseHelper.HasLicense;
        }

        private void OnProLicensingStatusRequested(object sender, LicensingStatusRequestEventArgs args)
        {
            args.HasLicense = LicenseHelper.HasProLicense;
        }

        private void OnStarterLicensingStatusRequested(object sender, LicensingStatusRequestEventArgs args)
        {
            args.HasLicense = LicenseHelper.HasStarterLicense;
        }

        /// <summary>
        /// With no current activity the message is dropped, because a toast needs a context.
        /// </summary>
        private void OnPriceRuleMessageReceived(object sender, MessageEventArgs args)
        {
            var activity = CurrentActivity;
            if (activity == null)
            {
                return;
            }

            ComponentHelper.LongToast(activity, args.Message);
        }

        /// <summary>
        /// Runs on the thread that raises DatabaseConnected and blocks it while it polls sync
        /// status and downloads data. Setting args.Cancelled is how the handler reports that the
        /// connection should not go ahead.
        /// </summary>
        private void OnDatabaseConnected(object sender, DatabaseConnectedArgs args)
        {
            // Licensing status is refreshed before sync starts for the newly connected database.
            LicenseHelper.RefreshLicensingStatus();

            SyncAndroidService.Start(this);

            // give 30 seconds during which sync should try to start
            DateTime timeout = DateTime.Now.AddSeconds(30);

            bool repeat;
            SyncClientStatus syncClientStatus;
            // Only Upgrading repeats, sleeping 50 ms between polls until the 30-second deadline.
            // Connecting, Connected and any status not listed leave the loop after one pass.
            do
            {
                repeat = false;
                syncClientStatus = SyncClient.GetStatus();
                switch (syncClientStatus)
                {
                    // Sync cannot be used in these states. The return leaves args.Cancelled
                    // unchanged, so the connection goes ahead without the mandatory-data and
                    // encryption checks below.
                    case SyncClientStatus.Disconnected:
                    case SyncClientStatus.NotProvisioned:
                    case SyncClientStatus.ReplicaIdNotSet:
                    case SyncClientStatus.HostingEnvironmentRequestFailed:
                    case SyncClientStatus.InvalidHostingEnvironmentName:
                        {
                            return;
                        }
                    case SyncClientStatus.Upgrading:
                        {
                            // give time to the database upgrade
                            Thread.Sleep(50);
                            repeat = true;
                            break;
                        }
                    // Both states end the loop, and the checks below then run.
                    case SyncClientStatus.Connecting:
                    case SyncClientStatus.Connected:
                        {
                            break;
                        }
                }
            }
            while (repeat && timeout > DateTime.Now);

            // NoSessionToken skips the mandatory download but not the encryption check. Example:
            // if the status is still Upgrading when 30 s run out, the loop ends, Upgrading is not
            // NoSessionToken, and so the download is attempted.
            if (syncClientStatus != SyncClientStatus.NoSessionToken)
            {
                bool result = SyncHelper.TryDownloadMandatoryData(null, true);
                if (!result)
                {
                    var activity = CurrentActivity;
                    // With no current activity the message is skipped, but the connection is still
                    // cancelled below.
                    activity?.RunOnUiThread(() =>
                    {
                        new AlertDialog.Builder(activity).SetPositiveButton(Translator.GetString("OK"), (obj, e) => { })
                            .SetMessage(Translator.GetString("Not all mandatory information was synchronized from SeldaNex! The download will be restarted the next time you try to login to that database."))
                            .Show();
                    });

                    // Cancels the connection. The message tells the user the download is retried
                    // on the next login to this database.
                    args.Cancelled = true;
                    return;
                }
            }

            // Runs for every status that reaches this point, including NoSessionToken. Failure
            // cancels the connection, and the message shown says the database content needs this
            // to be decrypted.
            if (!SyncHelper.SyncHelperBase.TryDownloadEncryptionInformation())
            {
                var activity = CurrentActivity;
                activity?.RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(activity).SetPositiveButton(Translator.GetString("OK"), (obj, e) => { })
                        .SetMessage(Translator.GetString("Unable to connect to SeldaNex! Connection with SeldaNex is required to decrypt the information in the database."))
                        .Show();
                });

                args.Cancelled = true;
                return;
            }
        }

        /// <summary>
        /// Passing true forces an attempt even when the app setting is off, while null or false
        /// defer to AutoReconnectWiFi. The method returns early on devices without Wi-Fi or without
        /// a WifiManager.
        /// </summary>
        internal static void TryReconnectWiFi(bool? autoReconnectWiFi = null)
        {
            if (autoReconnectWiFi != true && !BusinessDomain.AppConfiguration.AutoReconnectWiFi)
            {
                return;
            }

            var pm = Application.Context.PackageManager;
            if (!pm.HasSystemFeature(PackageManager.FeatureWifi))
            {
                return;
            }

            var wifiManager = (WifiManager)Application.Context.GetSystemService(Context.WifiService);
            if (wifiManager == null)
            {
                return;
            }

            // From API 29 on, ordinary apps cannot switch Wi-Fi on themselves, so the user is sent
            // to the Wi-Fi settings panel. On those versions Wi-Fi that is already on gets no
            // reconnect call.
            if ((int)Build.VERSION.SdkInt < 29)
            {
                if (wifiManager.IsWifiEnabled)
                {
                    wifiManager.Reconnect();
                }
                else
                {
                    wifiManager.SetWifiEnabled(true);
                }
            }
            else
            {
                if (!wifiManager.IsWifiEnabled)
                {
                    // Needs a current activity to start the panel. Without one, nothing happens.
                    CurrentActivity?.StartActivity(new Intent(Android.Provider.Settings.Panel.ActionWifi));
                }
            }
        }

        static readonly object invokeBackgroundActionLock = new object();
        /// <summary>
        /// Runs the action on a background thread and arms the debouncer, which shows the Please
        /// Wait dialog once waitBeforeMessage ms have passed. Example: with the default 500 ms, an
        /// action that finishes in 200 ms reaches HideBackgroundActionDialog, which stops the
        /// debouncer before the dialog appears.
        /// </summary>
        public static void InvokeBackgroundAction(Action action, string progressMessage = null, int waitBeforeMessage = 500, bool rerunOnError = false)
        {
            // A shared static field, so when calls overlap the dialog shows the message set by the
            // most recent call.
            backgroundActionProgressMessage = progressMessage;

            Log.Info("MineLor", $"Starting Please Wait timer for {waitBeforeMessage}ms");
            invokeBackgroundActionDebouncer.SetNextWait(waitBeforeMessage);
            invokeBackgroundActionDebouncer.Signal();

            DataHelper.FireAndForget(() =>
            {
                bool rerun;
                do
                {
                    rerun = false;
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        // Only a lost database connection gets the interruption dialog and the
                        // optional retry. Any other exception is logged and ends the loop.
                        if (DataHelper.HasException<DbConnectionLostException>(ex))
                        {
                            // Stops the pending timer, so the spinner does not appear over the
                            // interruption message.
                            invokeBackgroundActionDebouncer.Stop();

                            TryReconnectWiFi();

                            var activity = currentActivity;
                            if (activity != null)
                            {
                                // The background thread waits for OK for at most 20 seconds. The
                                // message is then dismissed whether or not the user answered.
                                ManualResetEvent waitHandle = new ManualResetEvent(false);

                                activity.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // The spinner is dismissed and cleared, so a retry pass
                                        // creates a fresh dialog.
                                        invokeBackgroundActionDialog?.Dismiss();
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    invokeBackgroundActionDialog = null;

                                    // Read again, because the activity may have changed between
                                    // posting this callback and running it.
                                    var activity = currentActivity;

                                    if (activity != null)
                                    {
                                        tryAgainMessage = new AlertDialog.Builder(activity)
                                            .SetMessage(Translator.GetString("Connection interrupted. Please try again."))
                                            .SetNeutralButton(Translator.GetString("OK"), (sender, args) =>
                                            {
                                                waitHandle.Set();
                                            })
                                            .Show();
                                    }
                                    else
                                    {
                                        // With no activity there is no dialog to wait for, so the
                                        // background thread is released at once.
                                        waitHandle.Set();
                                    }
                                });

                                // The timeout result is ignored, and the code below dismisses the
                                // message either way.
                                waitHandle.WaitOne(20000);

                                currentActivity?.RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        tryAgainMessage?.Dismiss();
                                    }
                                    catch (Exception)
                                    {
                                    }

                                    tryAgainMessage = null;
                                });
                            }

                            // With rerunOnError there is no retry limit, and each lost connection
                            // repeats the action after the user's answer or the 20-second wait.
                            // The continue passes through finally, which restarts the dialog
                            // timer, and then reaches the while check.
                            if (rerunOnError)
                            {
                                rerun = true;
                                continue;
                            }

                        }
                        else
                        {
                            Log.Info("MineLor", $"Exception while running InvokeBackgroundAction {ex}");
                            ErrorHandling.LogException(ex);
                        }
                    }
                    finally
                    {
                        // Only the final pass hides the dialog. A retry instead signals the
                        // debouncer again, so the spinner returns if the next attempt is slow.
                        if (rerun)
                        {
                            Log.Info("MineLor", $"Restarting Please Wait timer due to retry");
                            invokeBackgroundActionDebouncer.Signal();
                        }
                        else
                        {
                            HideBackgroundActionDialog();
                        }
                    }
                } while (rerun);
            });
        }

        /// <summary>
        /// Default wait of 500 ms. InvokeBackgroundAction and AcquireWakeLock-style callers change
        /// it through SetNextWait before signalling.
        /// </summary>
        static readonly DebounceHelper invokeBackgroundActionDebouncer = new DebounceHelper(ShowBackgroundActionDialog, 500);

        /// <summary>
        /// Called from the debouncer, off the UI thread. It sets createBackgroundActionDialog
        /// before posting, and the UI callback checks it again, so a hide that runs in between
        /// stops the dialog from being created.
        /// </summary>
        static void ShowBackgroundActionDialog()
        {
            Log.Info("MineLor", "Called ShowBackgroundActionDialog");
            createBackgroundActionDialog = true;

            currentActivity?.RunOnUiThread(() =>
            {
                // Creates the dialog only when none exists and nothing has asked for it to be
                // hidden. The dialog cannot be cancelled, so only HideBackgroundActionDialog
                // removes it.
                if (invokeBackgroundActionDialog == null && currentActivity != null && createBackgroundActionDialog)
                {
                    Log.Info("MineLor", $"Creating Please Wait dialog");
                    invokeBackgroundActionDialog = new ProgressDialog(currentActivity);
                    invokeBackgroundActionDialog.SetMessage(backgroundActionProgressMessage ?? Translator.GetString("Please Wait"));
                    invokeBackgroundActionDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                    invokeBackgroundActionDialog.SetCancelable(false);
                }

                Log.Info("MineLor", invokeBackgroundActionDialog != null ? "Showing Please Wait dialog" : "Not showing Please Wait dialog since it is null");
                // When a dialog already exists it is shown again rather than created a second
                // time.
                invokeBackgroundActionDialog?.Show();
            });
        }

        /// <summary>
        /// Set by ShowBackgroundActionDialog and cleared by HideBackgroundActionDialog. It lets a
        /// hide that lands before the posted UI callback cancel the dialog's creation.
        /// </summary>
        static bool createBackgroundActionDialog;
        static string backgroundActionProgressMessage;
        /// <summary>
        /// The connection-interrupted dialog, kept in a field so the background thread can dismiss
        /// it after its wait.
        /// </summary>
        static AlertDialog tryAgainMessage;

        /// <summary>
        /// Returns true when a dialog was showing or its timer was still pending, so callers can
        /// bring the spinner back afterwards, as OnHardwareErrorMessage does.
        /// </summary>
        public static bool HideBackgroundActionDialog()
        {
            var wasRunning = invokeBackgroundActionDebouncer.IsRunning || invokeBackgroundActionDialog != null;

            Log.Info("MineLor", "Called HideBackgroundActionDialog. IsRunning: " + wasRunning);

            createBackgroundActionDialog = false;

            invokeBackgroundActionDebouncer.Stop();

            if (invokeBackgroundActionDialog != null)
            {
                // Dismissal goes through Invoke. It runs inline on the UI thread and is posted
                // from any other thread, where it is dropped if no activity exists, in which case
                // the field is not cleared.
                Invoke(() =>
                {
                    try
                    {
                        Log.Info("MineLor", $"Dismissing Please Wait dialog");
                        invokeBackgroundActionDialog?.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        Log.Info("MineLor", $"Exception while dismissing Please Wait dialog: " + ex);
                    }

                    invokeBackgroundActionDialog = null;
                });
            }

            return wasRunning;
        }

        /// <summary>
        /// Brings the spinner back after a blocking dialog hid it, using the last progress message
        /// set by InvokeBackgroundAction.
        /// </summary>
        public static void RestartBackgroundActionDialogTimer()
        {
            Log.Info("MineLor", $"Restarting Please Wait timer");
            invokeBackgroundActionDebouncer.Signal();
        }

        /// <summary>
        /// Runs synchronously when called on the UI thread, and otherwise posts the action and
        /// returns at once. With no current activity, an action from a background thread is dropped
        /// silently.
        /// </summary>
        public static void Invoke(Action action)
        {
            if (Thread.CurrentThread.ManagedThreadId == UIThreadId)
            {
                action();
                return;
            }

            currentActivity?.RunOnUiThread(action);
        }

        /// <summary>
        /// Created, shown and cleared inside UI-thread callbacks. Other threads read it only to
        /// decide whether a dismissal needs posting.
        /// </summary>
        static ProgressDialog invokeBackgroundActionDialog;

        /// <summary>
        /// Sync service and helper are torn down when the business layer deinitialises, in the same
        /// order as on a database change, plus helper cleanup.
        /// </summary>
        private void OnBusinessDomainOnDeinitialized(object sender, EventArgs args)
        {
            SyncAndroidService.Stop();
            SyncHelper.Deinitialize();
        }

        /// <summary>
        /// Blocks the device thread until the dialog closes. Retry is false unless the Retry
        /// button is chosen, and with no current activity the handler returns at once without
        /// retry.
        /// </summary>
        static void OnHardwareErrorMessage(object sender, HandleHardwareErrorArgs args)
        {
            // The response object is taken from args and assigned back at the end, so the button
            // the user picked reaches the device code.
            var response = args.Response;
            response.Retry = false;

            var activity = CurrentActivity;
            if (activity != null)
            {
                ManualResetEvent syncEnd = new ManualResetEvent(false);

                // Captured by the UI lambda and read after syncEnd is signalled, so its value
                // reflects what the callback recorded.
                bool backgroundActionDialogWasRunning = false;
                activity.RunOnUiThread(() =>
                {
                    // Read again on the UI thread. If the activity has gone, the device thread is
                    // released without any dialog or Retry.
                    var activity = CurrentActivity;

                    if (activity == null)
                    {
                        syncEnd.Set();
                        return;
                    }

                    // Hides the Please Wait spinner so it does not cover the error, and remembers
                    // whether it was running so it can be restarted below.
                    backgroundActionDialogWasRunning = HideBackgroundActionDialog();

                    AlertDialog.Builder alert = new AlertDialog.Builder(activity).SetMessage(args.Message);

                    string buttonLabel;
                    // OK and Restart share the positive button, so when both flags are set only OK
                    // is offered. Labels come from args.ButtonLabels, falling back to translated
                    // defaults.
                    if ((args.Buttons & MessageButtons.OK) == MessageButtons.OK)
                    {
                        if (!args.ButtonLabels.TryGetValue(MessageButtons.OK, out buttonLabel))
                        {
                            buttonLabel = Translator.GetString("OK");
                        }

                        alert.SetPositiveButton(buttonLabel, (s, a) =>
                        {
                            response.Button = MessageButtons.OK;
                            syncEnd.Set();
                        });
                    }
                    else if ((args.Buttons & MessageButtons.Restart) == MessageButtons.Restart)
                    {
                        if (!args.ButtonLabels.TryGetValue(MessageButtons.Restart, out buttonLabel))
                        {
                            buttonLabel = Translator.GetString("Restart");
                        }

                        alert.SetPositiveButton(buttonLabel, (s, a) =>
                        {
                            response.Button = MessageButtons.Restart;
                            syncEnd.Set();
                        });
                    }

                    // Cancel uses the negative button and Retry the neutral one, so both can
                    // appear next to OK or Restart.
                    if ((args.Buttons & MessageButtons.Cancel) == MessageButtons.Cancel)
                    {
                        if (!args.ButtonLabels.TryGetValue(MessageButtons.Cancel, out buttonLabel))
                        {
                            buttonLabel = Translator.GetString("Cancel");
                        }

                        alert.SetNegativeButton(buttonLabel, (s, a) =>
                        {
                            response.Button = MessageButtons.Cancel;
                            syncEnd.Set();
                        });
                    }

                    if ((args.Buttons & MessageButtons.Retry) == MessageButtons.Retry)
                    {
                        if (!args.ButtonLabels.TryGetValue(MessageButtons.Retry, out buttonLabel))
                        {
                            buttonLabel = Translator.GetString("Retry");
                        }

                        alert.SetNeutralButton(buttonLabel, (s, a) =>
                        {
                            response.Button = MessageButtons.Retry;
                            response.Retry = true;
                            syncEnd.Set();
                        });
                    }

                    // Dismissal also fires after a button click. Setting the event twice is
                    // harmless, and dismissal without a click leaves Button unset and Retry false.
                    alert.Show().DismissEvent += (s, a) => syncEnd.Set();
                });

                // There is no timeout. Dismissing the dialog in any way releases this thread, but it
                // stays blocked if the posted callback never runs.
                syncEnd.WaitOne();

                // Restarts the spinner timer only if this handler hid a running spinner.
                if (backgroundActionDialogWasRunning)
                {
                    RestartBackgroundActionDialogTimer();
                }
            }

            // The exception is logged whether or not a dialog was shown.
            ErrorHandling.LogException(args.Exception);

            args.Response = response;
        }

        /// <summary>
        /// Filters e.AllDrivers in place on the UI thread, removing drivers whose attribute keys
        /// name hardware this device lacks. With no current activity the list is left untouched and
        /// Processed is not set.
        /// </summary>
        static void OnDriversLoaded(object sender, DriversLoadedArgs e)
        {
            var activity = currentActivity;
            if (activity == null)
            {
                return;
            }

            ManualResetEvent ev = new ManualResetEvent(false);

            activity.RunOnUiThread(() =>
            {
                var allDrivers = e.AllDrivers;

                // if device has no Bluetooth adapter, remove drivers that use Bluetooth
                bool hasBluetooth = BluetoothAdapter.DefaultAdapter != null;
                if (!hasBluetooth)
                {
                    // Walks backwards, so RemoveAt does not shift indices that are still to be
                    // visited. A driver matching any of the three Bluetooth keys is removed.
                    for (int index = allDrivers.Count - 1; index >= 0; index--)
                    {
                        var attributes = allDrivers[index].Attributes;
                        if (attributes.ContainsKey("USES_BLUETOOTH")
                            || attributes.ContainsKey("USES_BLUETOOTH_LE")
                            || attributes.ContainsKey("USES_VIRTUAL_BLUETOOTH"))
                        {
                            allDrivers.RemoveAt(index);
                        }
                    }
                }

                // if device has no NFC adapter
                var defaultNfcAdapter = NfcAdapter.GetDefaultAdapter(activity);
                // NfcAdapter.GetDefaultAdapter returns null on devices without NFC hardware.
                bool hasNfc = defaultNfcAdapter != null;
                if (!hasNfc)
                {
                    for (int index = allDrivers.Count - 1; index >= 0; index--)
                    {
                        var attributes = allDrivers[index].Attributes;
                        if (attributes.ContainsKey("USES_NFC"))
                        {
                            allDrivers.RemoveAt(index);
                        }
                    }
                }

                // if device has no USB host
                bool hasUsbHost = activity.PackageManager?.HasSystemFeature(PackageManager.FeatureUsbHost) == true;
                if (!hasUsbHost)
                {
                    for (int index = allDrivers.Count - 1; index >= 0; index--)
                    {
                        var attributes = allDrivers[index].Attributes;
                        if (attributes.ContainsKey("USES_USB"))
                        {
                            allDrivers.RemoveAt(index);
                        }
                    }
                }

                ev.Set();
            });

            // Processed is false when the UI thread did not finish filtering within 3 seconds.
            e.Processed = ev.WaitOne(3000);
        }

        /// <summary>
        /// Blocks the caller with no timeout until the activity raises BluetoothEnabled. With no
        /// current activity, e.Success is left as it was.
        /// </summary>
        private static void OnBluetoothEnableRequested(object sender, RequestBluetoothEnableEventArgs e)
        {
            var activity = CurrentActivity;
            if (activity == null)
            {
                return;
            }

            activity.RequestBluetoothEnable();

            AutoResetEvent ev = new AutoResetEvent(false);

            EventHandler<RequestBluetoothEnableEventArgs> callback = (o, args) =>
            {
                e.Success = args.Success;
                ev.Set();
            };

            try
            {
                activity.BluetoothEnabled += callback;
                ev.WaitOne();
            }
            finally
            {
                // Unsubscribes in finally, so the handler does not outlive this request and answer
                // a later one.
                activity.BluetoothEnabled -= callback;
            }
        }

        /// <summary>
        /// Hands the system USB service to the business layer's device code.
        /// </summary>
        void OnRequestUsbManager(object sender, RequestUsbManagerEventArgs e)
        {
            e.UsbManager = (UsbManager)GetSystemService(Context.UsbService);
        }

        /// <summary>
        /// Leaves e.Success unchanged when there is no current activity.
        /// </summary>
        private static void OnUsbDeviceConnectRequested(object sender, RequestUsbDeviceConnectEventArgs e)
        {
            var activity = CurrentActivity;
            if (activity != null)
            {
                e.Success = activity.RequestUsbDeviceConnect(e.UsbDevice);
            }
        }

        void OnCurrentActivityRequested(object sender, RequestCurrentActivityEventArgs e)
        {
            // Gives the business layer the current activity. The value may be null before the
            // first activity starts.
            e.Activity = currentActivity;
        }

        void OnContextRequested(object sender, RequestContextEventArgs e)
        {
            // Gives the application context, which, unlike the activity, outlives individual
            // screens.
            e.Context = Android.App.Application.Context;
        }

        /// <summary>
        /// Each AcquireWakeLock call pushes the release back, so the lock is released only after
        /// the interval passes with no new call.
        /// </summary>
        static readonly DebounceHelper wakeLockReleaseDebouncer = new DebounceHelper(ReleaseWakeLock, 500);
        static readonly object wakeLockSync = new object();
        static PowerManager.WakeLock currentWakeLock;

        /// <summary>
        /// Runs from the debouncer. The lock makes it safe against an AcquireWakeLock call on
        /// another thread.
        /// </summary>
        static void ReleaseWakeLock()
        {
            lock (wakeLockSync)
            {
                if (currentWakeLock != null)
                {
                    currentWakeLock.Release();
                    currentWakeLock = null;
                }
            }
        }

        /// <summary>
        /// Keeps the CPU awake for interval ms after the latest call. Example: calls at 0 s and 20
        /// s with the default 30000 hold the lock until about 50 s. The release is rescheduled
        /// before the lock is taken, so an early release cannot slip in between.
        /// </summary>
        public static void AcquireWakeLock(int interval = 30000)
        {
            wakeLockReleaseDebouncer.SetNextWait(interval);
            wakeLockReleaseDebouncer.Signal();

            lock (wakeLockSync)
            {
                if (currentWakeLock == null)
                {
                    // Uses the application instance, so this needs the application to have been
                    // constructed.
                    var powerManager = (PowerManager)instance.GetSystemService(Context.PowerService);
                    // A partial wake lock keeps the CPU running while the screen may turn off. If
                    // PowerManager is null, no lock is taken and the next call tries again.
                    currentWakeLock = powerManager?.NewWakeLock(WakeLockFlags.Partial, DataHelper.ProductName);
                    currentWakeLock?.Acquire();
                }
            }
        }

        #region Configuration methods
        /// <summary>
        /// Adds this app's permission nodes after existing keys of the base tree. Labels are
        /// lambdas, so the text is translated when shown rather than at startup.
        /// </summary>
        static void InitRestrictionTree()
        {
            RestrictionNode restrictionTreeRoot = BusinessDomain.RestrictionTree;
            restrictionTreeRoot.InsertAfter(
                "mnuOperTransfer",
                new RestrictionNode("mnuOperWaste", () => Translator.GetString("Waste")),
                new RestrictionNode("mnuOperInvoice", () => Translator.GetString("Invoicing"), new RestrictionNode[]{
                    new RestrictionNode("mnuOperInvoicePublish", () => Translator.GetString("Issue Invoice...")),
                    new RestrictionNode("mnuOperInvoiceEditNumber", () => Translator.GetString("Edit document number")),
                    new RestrictionNode("mnuOperInvoiceEditDate", () => Translator.GetString("Edit document date"))
                }),
                new RestrictionNode("mnuOperManagementOrders", () => Translator.GetString("Sales Order")),
                new RestrictionNode("mnuOperManagementRequests", () => Translator.GetString("Purchase Order"))
            );

            // RestrictByDefaultFor marks the listed access levels as restricted unless stored
            // permissions say otherwise. Here Regular users lose the addon-property and
            // document-transform commands.
            restrictionTreeRoot.InsertAfter(
                "mnuOperEditDate",
                new RestrictionNode("mnuOperChangeAddonProperties", () => Translator.GetString("Change Addon Properties")).RestrictByDefaultFor(
                    UserAccessLevel.Regular
                ),
                new RestrictionNode("mnuOperDocTransform", () => Translator.GetString("Transform Document..."), new RestrictionNode[]{
                    new RestrictionNode("mnuOperTransformFulfilled", () => Translator.GetString("Transform Fulfilled Operations")).RestrictByDefaultFor(UserAccessLevel.Regular),
                    new RestrictionNode("mnuOperTransformDenied", () => Translator.GetString("Transform Denied Operations")).RestrictByDefaultFor(UserAccessLevel.Regular),
                    new RestrictionNode("mnuOperTransformInProcessing", () => Translator.GetString("Transform In Processing Operations")).RestrictByDefaultFor(UserAccessLevel.Regular),
                    new RestrictionNode("mnuOperTransformReadyForProcessing", () => Translator.GetString("Transform Ready For Processing Operations")).RestrictByDefaultFor(UserAccessLevel.Regular),
                    new RestrictionNode("mnuOperTransformUnprocessed", () => Translator.GetString("Transform Unprocessed Operations")).RestrictByDefaultFor(UserAccessLevel.Regular),
                    }).RestrictByDefaultFor(UserAccessLevel.Regular)
                );

            restrictionTreeRoot.InsertAfter(
                "mnuEditDocsTransfer",
                new RestrictionNode(
                    "mnuEditDocsWaste",
                    () => Translator.GetString("Waste..."),
                    new RestrictionNode("mnuEditDocsWastebtnExport", () => Translator.GetString("Export")).RestrictByDefaultFor(
                        UserAccessLevel.Regular
                    )
                ),
                new RestrictionNode(
                    "mnuEditDocsWriteOut",
                    () => Translator.GetString("Write-off..."),
                    new RestrictionNode(
                        "mnuEditDocsWriteOutbtnExport",
                        () => Translator.GetString("Export")
                    ).RestrictByDefaultFor(UserAccessLevel.Regular)
                ),
                new RestrictionNode(
                    "mnuEditDocsRefund",
                    () => Translator.GetString("Return..."),
                    new RestrictionNode(
                        "mnuEditDocsRefundbtnExport",
                        () => Translator.GetString("Export")
                    ).RestrictByDefaultFor(UserAccessLevel.Regular)
                ),
                new RestrictionNode(
                    "mnuEditDocsPurchaseRefund",
                    () => Translator.GetString("Purchase Return..."),
                    new RestrictionNode(
                        "mnuEditDocsPurchaseRefundbtnExport",
                        () => Translator.GetString("Export")
                    ).RestrictByDefaultFor(UserAccessLevel.Regular)
                ),
                new RestrictionNode(
                    "mnuEditDocsManagment",
                    () => Translator.GetString("Management"),
                    new RestrictionNode(
                        "mnuEditDocsOrders",
                        () => Translator.GetString("Sales Order..."),
                        new RestrictionNode(
                            "mnuEditDocsOrdersbtnExport",
                            () => Translator.GetString("Export")
                        ).RestrictByDefaultFor(UserAccessLevel.Regular)
                    ),
                    new RestrictionNode(
                        "mnuEditDocsRequests",
                        () => Translator.GetString("Purchase Order..."),
                        new RestrictionNode(
                            "mnuEditDocsRequestsbtnExport",
                            () => Translator.GetString("Export")
                        ).RestrictByDefaultFor(UserAccessLevel.Regular)
                    )
                )
            );

            // Database copy is restricted by default for Manager, Administrator and Regular alike.
            restrictionTreeRoot.InsertAfter(
                "mnuEditAdminDocumentNumbersPerLocation",
                new RestrictionNode(
                    "mnuEditAdminSeldaNex",
                    () => "SeldaNex..."
                ).RestrictByDefaultFor(UserAccessLevel.Regular),
                new RestrictionNode(
                    "mnuEditAdminServiceMenuDatabaseCopy",
                    () => Translator.GetString("Copy Database...")
                ).RestrictByDefaultFor(UserAccessLevel.Manager, UserAccessLevel.Administrator, UserAccessLevel.Regular)
            );

            // The report keys inserted here match ReportsTree entries built in InitReportTree.
            restrictionTreeRoot.InsertAfter(
                "mnuRepRevision",
                new RestrictionNode("mnuRepWaste", () => Translator.GetString("Wastes...")),
                new RestrictionNode("mnuRepManagementOrders", () => Translator.GetString("Sales Orders...")),
                new RestrictionNode("mnuRepManagementRequest", () => Translator.GetString("Purchase Orders..."))
            );
        }
        #endregion

        #region Report tree initialization
        /// <summary>
        /// Maps each menu key to the report query type that opens for it. Nodes with a null type
        /// are groups, and the fiscal group at the end nests the device report entries.
        /// </summary>
        static void InitReportTree()
        {
            ReportsTree = new ReportEntryNode(
                "mnuReports",
                null,
                new ReportEntryNode("mnuRepSale", typeof(ReportQuerySales)),
                new ReportEntryNode("mnuRepDelivery", typeof(ReportQueryPurchases)),
                new ReportEntryNode("mnuRepTransfer", typeof(ReportQueryTransfers)),
                new ReportEntryNode("mnuRepRevision", typeof(ReportQueryStockTakings)),
                new ReportEntryNode("mnuRepWaste", typeof(Android.Business.AdvancedOperations.Reporting.ReportWastes)),
                new ReportEntryNode("mnuRepManagementOrders", typeof(Android.Business.AdvancedOperations.Reporting.ReportSalesOrders)),
                new ReportEntryNode("mnuRepManagementRequest", typeof(Android.Business.AdvancedOperations.Reporting.ReportPurchaseOrders)),
                new ReportEntryNode("mnuRepGoodsSale", typeof(ReportQuerySalesByItems)),
                new ReportEntryNode("mnuRepPartnersSales", typeof(ReportQuerySalesByPartners)),
                new ReportEntryNode("mnuRepObjectsSales", typeof(ReportQuerySalesByLocations)),
                new ReportEntryNode("mnuRepBusinessDateTurnover", typeof(ReportQueryBusinessDateTurnover)),
                new ReportEntryNode("mnuRepAdministrationAppLog", typeof(ReportQueryAppLogEntries)),
                new ReportEntryNode(
                    "mnuEditAdminFReports",
                    null,
                    new ReportEntryNode("mnuEditAdminFReportsDailyXReport", typeof(ReportFiscalDailyX)),
                    new ReportEntryNode("mnuEditAdminFReportsDailyZReport", typeof(ReportFiscalDailyZ)),
                    new ReportEntryNode("mnuEditAdminFReportsDailyEJReport", typeof(ReportFiscalDailyEJ)),
                    new ReportEntryNode("mnuEditAdminFReportsOperatorsReport", typeof(ReportFiscalOperatorsReport)),
                    new ReportEntryNode("mnuEditAdminFReportsVATRateChangesReport", typeof(ReportFiscalVATRateChangesReport)),
                    new ReportEntryNode("mnuEditAdminFReportsRAMResetsReport", typeof(ReportFiscalRAMResetsReport)),
                    new ReportEntryNode("mnuEditAdminFReportsShortFMReportByDates", typeof(ReportFiscalShortFMReportByDates)),
                    new ReportEntryNode("mnuEditAdminFReportsDetailFMReportByDates", typeof(ReportFiscalDetailFMReportByDates)),
                    new ReportEntryNode("mnuEditAdminFReportsShortFMReportByNumbers", typeof(ReportFiscalShortFMReportByNumbers)),
                    new ReportEntryNode("mnuEditAdminFReportsDetailFMReportByNumbers", typeof(ReportFiscalDetailFMReportByNumbers))
                )
            );

            Warehouse.Business.BusinessDomain.RestrictionTree.InsertAfter(
                "mnuRepRevision",
                new RestrictionNode("mnuRepWaste", () => Translator.GetString("Wastes..."))
            );

            // The children are appended on every Initialize call.
            // The base tree's keys are hidden strings (StringTable), so without them the node is not found: it is then
            // added to the tree under its own name, so the per-device restrictions below still reach the fiscal reports.
            RestrictionNode reports = BusinessDomain.RestrictionTree.FindNode("mnuEditAdminFReports");
            if (reports == null)
                BusinessDomain.RestrictionTree.Children.Add(reports = new RestrictionNode("mnuEditAdminFReports", null));

            // These keys match the fiscal entries in ReportsTree and the nodes that
            // RefreshMainFormRestrictions restricts according to what the connected device
            // supports.
            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsDailyXReport", () => Translator.GetString("X Report..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsDailyZReport", () => Translator.GetString("Z Report..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsDailyEJReport", () => Translator.GetString("Electronic Journal Report..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsOperatorsReport", () => Translator.GetString("Operators Report..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsVATRateChangesReport", () => Translator.GetString("VAT Changes Report..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsRAMResetsReport", () => Translator.GetString("RAM Resets Report..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsShortFMReportByDates", () => Translator.GetString("Short Report by Dates..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsDetailFMReportByDates", () => Translator.GetString("Detailed Report by Dates..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsShortFMReportByNumbers", () => Translator.GetString("Short Report by Numbers..."))
            );

            reports.Children.Add(
                new RestrictionNode("mnuEditAdminFReportsDetailFMReportByNumbers", () => Translator.GetString("Detailed Report by Numbers..."))
            );
        }
        #endregion

        /// <summary>
        /// Runs on a background thread. Each lambda is the error callback for one kind of device
        /// and shows a toast on the current activity. Restrictions are refreshed afterwards, so the
        /// fiscal report menus follow the new device's capabilities.
        /// </summary>
        internal static void ReinitializeHardware(Device oldItem, Device newItem = null)
        {
            DataHelper.FireAndForget(() =>
            {
                BusinessDomain.ReinitializeHardware(
                    oldItem,
                    newItem,
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the cash receipt device. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the receipt device. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the external display. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the cash drawer. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the card reader device. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the electronic scale. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the sales data controller. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the kitchen printer. Check the input parameters.")),
                    () => ComponentHelper.LongToast(CurrentActivity, Translator.GetString("An error occurred while connecting to the barcode scanner. Check the input parameters.")));

                RefreshMainFormRestrictions(true);
            });
        }

        /// <summary>
        /// This method only ever restricts nodes. With reloadFromDb false, restrictions set by an
        /// earlier call stay in place even if the new device supports those reports.
        /// </summary>
        internal static void RefreshMainFormRestrictions(bool reloadFromDb)
        {
            if (reloadFromDb)
            {
                BusinessDomain.RestrictionTree.ReloadRestrictions();
            }

            var deviceManager = BusinessDomain.DeviceManager;
            // A sales data controller is used when it implements the printer controller interface,
            // and otherwise the cash receipt printer driver.
            ICashReceiptPrinterController controller = deviceManager.SalesDataControllerDriver as ICashReceiptPrinterController ??
                deviceManager.CashReceiptPrinterDriver;
            // When receipt printing is enabled but no driver is loaded, the printer is initialised
            // once here and its driver used.
            if (BusinessDomain.AppConfiguration.CashReceiptPrinterEnabled && controller == null)
            {
                deviceManager.InitCashReceiptPrinter(true);
                controller = deviceManager.CashReceiptPrinterDriver;
            }

            RestrictionNode root = BusinessDomain.RestrictionTree;
            // With no controller, the whole fiscal reports group is restricted and its children
            // are not examined.
            if (controller == null)
            {
                root.SetRestriction(-1, "mnuEditAdminFReports", UserRestrictionState.RestrictedInactive);
                return;
            }

            // Example: a controller that supports only PrintZDayReport has the other nine children
            // restricted, isAnyEnabled becomes true, and the group itself stays available.
            bool isAnyEnabled = false;
            if (!controller.SupportedCommands.Contains(DeviceCommands.PrintXDayReport))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsDailyXReport", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.PrintZDayReport))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsDailyZReport", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.PrintElectronicJournal))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsDailyEJReport", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.ReportByOperators))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsOperatorsReport", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.ReportVATRatesModifications))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsVATRateChangesReport", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.ReportMemoryAndResets))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsRAMResetsReport", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.ShortFiscalDatesReport))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsShortFMReportByDates", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.FullFiscalDatesReport))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsDetailFMReportByDates", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.ShortFiscalNumbersReport))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsShortFMReportByNumbers", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }
            if (!controller.SupportedCommands.Contains(DeviceCommands.FullFiscalNumbersReport))
            {
                root.SetRestriction(-1, "mnuEditAdminFReportsDetailFMReportByNumbers", UserRestrictionState.RestrictedInactive);
            }
            else
            {
                isAnyEnabled = true;
            }

            // When the device supports none of the ten commands, the parent group is restricted
            // too, so an empty menu is not shown.
            if (!isAnyEnabled)
            {
                root.SetRestriction(-1, "mnuEditAdminFReports", UserRestrictionState.RestrictedInactive);
            }
        }

        /// <summary>
        /// The timer is stopped around the write, so no tick starts during it. Starting again also
        /// restarts the 10-second interval.
        /// </summary>
        internal static void ClearAutoSave()
        {
            autoSaveTimer.Stop();

            AutoSavePageState.SetAllCurrent(new AutoSavePageState[] { });

            autoSaveTimer.Start();
        }
        /// <summary>
        /// Stores the one given state as current, with the same stop-write-start pattern as
        /// ClearAutoSave.
        /// </summary>
        internal static void AutoSaveNow(AutoSavePageState state)
        {
            autoSaveTimer.Stop();

            AutoSavePageState.SetAllCurrent(new AutoSavePageState[] { state });

            autoSaveTimer.Start();
        }
        /// <summary>
        /// Work is handed off to another thread. Nothing is saved when the logged-in user is not
        /// saved or the current activity is not started. Activities that do not implement
        /// IAutoSaveableActivity leave the stored state as it was.
        /// </summary>
        private static void AutoSaveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DataHelper.FireAndForget(() =>
            {
                if (!BusinessDomain.LoggedInUser.IsSaved
                    || currentActivity?.IsStarted != true)
                {
                    return;
                }

                if (currentActivity is IAutoSaveableActivity autoSaveableActivity)
                {
                    AutoSavePageState.SetAllCurrent(new AutoSavePageState[] { autoSaveableActivity.GetCurrentState() });
                }
            });
        }
    }
}
