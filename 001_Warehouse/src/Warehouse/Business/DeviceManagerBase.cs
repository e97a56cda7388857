using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase : IDisposable
    {
        /// <summary>
        /// Set to true only while InitAllHardware runs, and cleared again in its finally block even
        /// when an initializer throws.
        /// </summary>
        private bool isInitializingAll;
        private Type[] mDriverTypes;
        private DateTime? hardwareInitializedAt;
        private EventHandler advertisementRefreshed;
        private EventHandler<CardReadArgs> cardRecognized;
        private EventHandler<ProgressStartEventArgs> progressStarted;
        private EventHandler<ProgressStepEventArgs> receiptPrintStep;
        private EventHandler printPhaseCompleted;
        private EventHandler receiptPrintEnd;
        private EventHandler<HandleHardwareErrorArgs> hardwareErrorHandler;
        private EventHandler<FinalizeOperationEventArgs> afterOperationFinalized;
        private ICashReceiptPrinterController cashReceiptPrinter;
        private Device cashReceiptDevice;
        private IConnectableDevice customerOrderPrinter;
        private Device customerOrderPrinterDevice;
        private IExternalDisplayController externalDisplay;
        private ICashDrawerController cashDrawer;
        private Device cashDrawerDevice;
        private ICardReaderController cardReader;
        private int cardReaderRetryCount;
        private IElectronicScaleController electronicScale;
        private ISalesDataController salesDataController;
        private Device device;
        private IBarcodeScannerController barcodeScanner;
        private int barcodeRetryCount;
        private List<DriverInfo> driverInfoCache;
        private bool driversLoadedProcessed;
        /// <summary>
        /// Static, so all DeviceManagerBase instances in the process share this one subscriber
        /// list.
        /// </summary>
        private static EventHandler<DriversLoadedArgs> driversLoaded;
        private EventHandler clientDisplayWelcomeMessage;
        private EventHandler clientDisplayRegisterClosed;
        private EventHandler<DisplaySaleDetailEventArgs> clientDisplaySaleDetail;
        private EventHandler<DisplayTotalEventArgs> clientDisplayTotal;
        private EventHandler<DisplayPaymentEventArgs> displayPayment;
        private Action pendingCommand;
        private TransactionContext mDriverContext;
        private Thread worker;
        private bool isDisposed;
        private Exception lastException;
        private bool externalDisplayReady;
        private bool externalDisplayClearPending;
        private EventHandler hardwareResponseWaitHandler;

        protected abstract Type[] GetAllDriverTypes();

        public abstract bool TryFindInstalledX509Certificate(Predicate<X509Certificate2> filter, Action<X509Certificate2> action);

        /// <summary>
        /// Instance collections used for device bookkeeping; unlike the static lock objects below,
        /// each manager gets its own.
        /// </summary>
        private readonly Dictionary<string, IConnectableDevice> connectableDevices = new Dictionary<string, IConnectableDevice>();
        private readonly List<PendingOperation> pendingOperations = new List<PendingOperation>();
        /// <summary>
        /// InitAllHardware empties this set both before and after its initializer sequence, so no
        /// ids carry over from one full initialization to the next.
        /// </summary>
        private readonly HashSet<long> devicesConnecting = new HashSet<long>();
        /// <summary>
        /// Both labels are looked up through Translator once per instance, during construction,
        /// rather than on each use.
        /// </summary>
        private readonly string localizedLabelPrimary = Translator.GetString(StringTable.GetString2(-1981907776), null);
        private readonly string localizedLabelSecondary = Translator.GetString(StringTable.GetString2(-1981907758), null);
        private readonly HashSet<IConnectableDevice> connectedDevices = new HashSet<IConnectableDevice>();
        /// <summary>
        /// BarcodeScanned keeps its handlers in this list instead of a delegate field; the event
        /// accessors below manage it.
        /// </summary>
        private readonly List<EventHandler<BarcodeScannedArgs>> barcodeScannedHandlers = new List<EventHandler<BarcodeScannedArgs>>();
        /// <summary>
        /// Created unsignaled; InitBasicHardware signals it, and it is never reset in the code
        /// shown.
        /// </summary>
        private readonly ManualResetEvent basicHardwareReady = new ManualResetEvent(false);
        /// <summary>
        /// Both InitBasicHardware and InitAllHardware hold this lock, so the two initialization
        /// sequences never run at the same time on one instance.
        /// </summary>
        private readonly object mElectronicScaleControllerInitializeLock = new object();
        private readonly object deviceLock = new object();
        private readonly List<ObjectsContainer<Device, IConnectableDevice>> deviceContainers = new List<ObjectsContainer<Device, IConnectableDevice>>();
        private readonly AutoResetEvent readerSignal = new AutoResetEvent(false);
        private readonly AutoResetEvent commandDone = new AutoResetEvent(false);
        /// <summary>
        /// Both timestamps start at the moment the instance is constructed.
        /// </summary>
        private DateTime advertisementDueTime = DateTime.Now;
        private DateTime lastCheckTime = DateTime.Now;

        public DeviceManagerBase()
        {
            // The worker is started from the base constructor, which runs before the body of any
            // derived-class constructor.
            StartWorker();
        }

        /// <summary>
        /// These locks and the semaphore are static, so they serialize access across every
        /// DeviceManagerBase instance in the process, not only within one.
        /// </summary>
        private static readonly object cashReceiptPrinterLock2 = new object();
        private static readonly object cashReceiptPrinterLock = new object();
        private static readonly object customerOrderPrinterLock = new object();
        private static readonly object cashDrawerLock = new object();
        private static readonly object cardReaderLock = new object();
        private static readonly object externalDisplayLock = new object();
        private static readonly object electronicScaleLock = new object();
        private static readonly object kitchenPrinterLock = new object();
        private static readonly object barcodeScannerLock = new object();
        private static readonly object barcodeScannerLock2 = new object();
        /// <summary>
        /// The initial count and the maximum count are both 1, so at most one holder can be inside
        /// the semaphore at a time.
        /// </summary>
        private static readonly Semaphore driverSemaphore = new Semaphore(1, 1);
        private static readonly object connectionsLock = new object();
        private static readonly object reconnectLock = new object();
        private static readonly object commandLock = new object();

        /// <summary>
        /// Subscribers to ElectronicScaleChanged are stored in the advertisementRefreshed field.
        /// </summary>
        public event EventHandler ElectronicScaleChanged { add => advertisementRefreshed += value; remove => advertisementRefreshed -= value; }

        public event EventHandler<CardReadArgs> CardRecognized { add => cardRecognized += value; remove => cardRecognized -= value; }

        public event EventHandler<BarcodeScannedArgs> BarcodeScanned
        {
            // Any equal delegate (same target and method) is removed before the add. Subscribing
            // the same handler twice therefore leaves one entry, and it fires once per raise.
            add { barcodeScannedHandlers.RemoveAll(x => x == value); barcodeScannedHandlers.Add(value); }
            // Removes every equal entry. Because add keeps at most one, a single remove fully
            // unsubscribes a handler.
            remove { barcodeScannedHandlers.RemoveAll(x => x == value); }
        }

        public event EventHandler<ProgressStartEventArgs> ReceiptPrintStart { add => progressStarted += value; remove => progressStarted -= value; }

        public event EventHandler<ProgressStepEventArgs> ReceiptPrintStep { add => receiptPrintStep += value; remove => receiptPrintStep -= value; }

        /// <summary>
        /// Subscribers to ReceiptPrintDialogShown are stored in the printPhaseCompleted field.
        /// </summary>
        public event EventHandler ReceiptPrintDialogShown { add => printPhaseCompleted += value; remove => printPhaseCompleted -= value; }

        public event EventHandler ReceiptPrintEnd { add => receiptPrintEnd += value; remove => receiptPrintEnd -= value; }

        public event EventHandler<HandleHardwareErrorArgs> HardwareErrorMessage { add => hardwareErrorHandler += value; remove => hardwareErrorHandler -= value; }

        public event EventHandler<FinalizeOperationEventArgs> AfterOperationFinalized { add => afterOperationFinalized += value; remove => afterOperationFinalized -= value; }

        /// <summary>
        /// Returns the same event object each time, so callers can block on WaitOne until
        /// InitBasicHardware has finished.
        /// </summary>
        public ManualResetEvent BasicHardwareInitialized => basicHardwareReady;

        public bool HardwareInitialized
        {
            // True only if a time was recorded and it is not older than the current
            // Device.LastRefreshRequestDateTime. Example: set to true when that value is T1; a
            // later refresh request moves it to T2 > T1, and the getter now returns false without
            // any write here.
            get => hardwareInitializedAt.HasValue && hardwareInitializedAt.Value >= Device.LastRefreshRequestDateTime;
            // Setting true stores the current refresh-request time, and setting false clears it.
            // The flag therefore goes stale on its own once a newer refresh request is recorded.
            set => hardwareInitializedAt = value ? Device.LastRefreshRequestDateTime : (DateTime?)null;
        }

        public void InitBasicHardware()
        {
            // Each of the six basic controllers is torn down and then rebuilt with true, in a
            // fixed order. The boolean results of the Init calls are ignored here.
            lock (mElectronicScaleControllerInitializeLock)
            {
                try
                {
                    DeinitCardReader();
                    InitCardReader(true);
                    DeinitCashReceiptPrinter();
                    InitCashReceiptPrinter(true);
                    DeinitCustomerOrderPrinter();
                    InitCustomerOrderPrinter(true);
                    DeinitKitchenPrinters();
                    InitKitchenPrinters(true);
                    DeinitSalesDataController();
                    InitSalesDataController(true);
                    DeinitBarcodeScanner();
                    InitBarcodeScanner(true);
                }
                finally
                {
                    // Signalled in finally, so threads waiting on BasicHardwareInitialized are
                    // released even if an initializer throws; the exception still propagates to
                    // the caller.
                    basicHardwareReady.Set();
                }
            }
        }

        /// <summary>
        /// Unlike InitBasicHardware, this sequence calls no Deinit methods first. It also covers
        /// the display, cash drawer and scale, and passes false to the initializers that take a
        /// flag.
        /// </summary>
        public void InitAllHardware()
        {
            lock (mElectronicScaleControllerInitializeLock)
            {
                try
                {
                    isInitializingAll = true;
                    devicesConnecting.Clear();

                    InitCashReceiptPrinter(false);
                    InitCustomerOrderPrinter(false);
                    InitExternalDisplay();
                    InitCashDrawer();
                    InitCardReader(false);
                    InitElectronicScale();
                    InitKitchenPrinters(false);
                    InitSalesDataController(false);
                    InitBarcodeScanner(false);
                }
                finally
                {
                    isInitializingAll = false;
                    devicesConnecting.Clear();
                    // Runs even after an exception, so HardwareInitialized becomes true, stamped
                    // with the current refresh-request time, whether or not every device came up.
                    HardwareInitialized = true;
                }
            }
        }

        /// <summary>
        /// A category is reinitialized when either the old or the new device has that capability; a
        /// null device counts as having none. Every affected category is torn down first, then
        /// rebuilt in the same order. Each error callback is invoked without a null check, so every
        /// callback for a reachable category must be non-null.
        /// </summary>
        public void ReinitializeHardware(
            Device oldItem,
            Device newItem,
            Action onCashReceiptPrinterError,
            Action onCustomerOrderPrinterError,
            Action onDisplayError,
            Action onCashDrawerError,
            Action onCardReaderError,
            Action onScaleError,
            Action onSDCError,
            Action onKitchenPrinterError,
            Action onBarcodeScannerError)
        {
            // Cleared by the first failing initializer; the finally block reads it to decide
            // whether to disable the new device.
            bool ok = true;

            try
            {
                if (oldItem?.PrintCashReceipts == true || newItem?.PrintCashReceipts == true) DeinitCashReceiptPrinter();
                if (oldItem?.PrintCustomerOrders == true || newItem?.PrintCustomerOrders == true) DeinitCustomerOrderPrinter();
                if (oldItem?.DisplaySaleInfo == true || newItem?.DisplaySaleInfo == true) DeinitExternalDisplay();
                if (oldItem?.OpenDrawer == true || newItem?.OpenDrawer == true) DeinitCashDrawer();
                if (oldItem?.ReadIdCards == true || newItem?.ReadIdCards == true) DeinitCardReader();
                if (oldItem?.MeasureWeight == true || newItem?.MeasureWeight == true) DeinitElectronicScale();
                if (oldItem?.CollectSalesData == true || newItem?.CollectSalesData == true) DeinitSalesDataController();
                if (oldItem?.PrintKitchenOrders == true || newItem?.PrintKitchenOrders == true) DeinitKitchenPrinters();
                if (oldItem?.ScanBarcodes == true || newItem?.ScanBarcodes == true) DeinitBarcodeScanner();

                // The first Init that returns false runs its callback and returns, and later
                // categories stay deinitialized. Example: old device prints receipts, new device
                // opens the drawer; if the printer fails, the drawer is never reinitialized.
                if (oldItem?.PrintCashReceipts == true || newItem?.PrintCashReceipts == true) if (!InitCashReceiptPrinter(false)) { onCashReceiptPrinterError(); ok = false; return; }
                if (oldItem?.PrintCustomerOrders == true || newItem?.PrintCustomerOrders == true) if (!InitCustomerOrderPrinter(false)) { onCustomerOrderPrinterError(); ok = false; return; }
                if (oldItem?.DisplaySaleInfo == true || newItem?.DisplaySaleInfo == true) if (!InitExternalDisplay()) { onDisplayError(); ok = false; return; }
                if (oldItem?.OpenDrawer == true || newItem?.OpenDrawer == true) if (!InitCashDrawer()) { onCashDrawerError(); ok = false; return; }
                if (oldItem?.ReadIdCards == true || newItem?.ReadIdCards == true) if (!InitCardReader(false)) { onCardReaderError(); ok = false; return; }
                if (oldItem?.MeasureWeight == true || newItem?.MeasureWeight == true) if (!InitElectronicScale()) { onScaleError(); ok = false; return; }
                if (oldItem?.CollectSalesData == true || newItem?.CollectSalesData == true) if (!InitSalesDataController(false)) { onSDCError(); ok = false; return; }
                if (oldItem?.PrintKitchenOrders == true || newItem?.PrintKitchenOrders == true) if (!InitKitchenPrinters(false)) { onKitchenPrinterError(); ok = false; return; }
                // There is no return here because the barcode scanner is the last category in the
                // sequence.
                if (oldItem?.ScanBarcodes == true || newItem?.ScanBarcodes == true) if (!InitBarcodeScanner(false)) { onBarcodeScannerError(); ok = false; }
            }
            finally
            {
                // Only the new device is disabled and committed; the old one is left as it is.
                // This also runs when an Init or a callback throws, but then ok is still true, so
                // nothing is disabled.
                if (!ok && newItem != null)
                {
                    newItem.Enabled = false;
                    newItem.CommitChanges();
                }
            }
        }
    }
}
