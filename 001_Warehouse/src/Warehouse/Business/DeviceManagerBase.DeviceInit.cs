/*
 * Connects, tracks and disconnects the shop hardware (kitchen printers, the default sales data
 * controller and the default barcode scanner) through driver objects created from the registered
 * driver types. Each Init method runs its Connect method in a retry loop, and the Connect methods
 * call ConnectDevice. ConnectDevice shares one driver instance per port assignment in
 * connectableDevices and counts references to it; DisconnectDevice lowers that count and
 * disconnects the driver only when it reaches zero. The devicesConnecting id set marks devices
 * whose connect has not finished, and ConnectDevice skips those while isInitializingAll is set.
 * Driver discovery is lazy: AllDriverTypes feeds GetAllDrivers, and AllDrivers caches the result
 * and raises DriversLoaded.
 */
using System;
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using System.Net.Sockets;
using Warehouse.Data;
using System.Linq;
using System.Threading;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase : IDisposable
    {
        /// <summary>
        /// Custom static accessors keep the backing field driversLoaded updated without a lock.
        /// Each one reads the delegate, builds the new combined list and publishes it with
        /// CompareExchange. If another thread changed the field in between, the returned value
        /// differs from previous and the loop retries with that newer value, so no concurrent
        /// subscription is lost.
        /// </summary>
        public static event EventHandler<DriversLoadedArgs> DriversLoaded
        {
            add
            {
                EventHandler<DriversLoadedArgs> current = driversLoaded;
                EventHandler<DriversLoadedArgs> previous;
                do
                {
                    previous = current;
                    var combined = (EventHandler<DriversLoadedArgs>)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref driversLoaded, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<DriversLoadedArgs> current = driversLoaded;
                EventHandler<DriversLoadedArgs> previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns null once the last handler is removed, which leaves
                    // driversLoaded null so the null-conditional invoke in AllDrivers does
                    // nothing.
                    var reduced = (EventHandler<DriversLoadedArgs>)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref driversLoaded, reduced, previous);
                }
                while (current != previous);
            }
        }

        public Semaphore FinalizeOperationLock => driverSemaphore;

        /// <summary>
        /// 连接厨房打印机
        /// </summary>
        /// <param name="silent">如果为true，则不显示任何窗口
        /// </param>
        /// <returns>如果没有出现硬件错误则返回true</returns>
        public bool InitKitchenPrinters(bool silent = false)
        {
            // The outer catch turns every exception, including the rethrows below, into a logged
            // error and a false result, so callers only ever see true or false.
            try
            {
                // A copy is taken before connecting so that the Except below can pick out only the
                // containers that this call added.
                var allPrinters = deviceContainers.ToList();
                bool retry;
                do
                {
                    retry = false;
                    try
                    {
                        ConnectKitchenPrinters();
                    }
                    catch (HardwareErrorException hex)
                    {
                        if (silent)
                        {
                            // In silent mode the user is never asked to retry; the rethrow reaches
                            // the outer catch and the method returns false.
                            throw;
                        }
                        retry = ShouldRetryHardwareError(hex);
                        if (!retry)
                        {
                            throw;
                        }
                        // ConnectDevice leaves a device id in devicesConnecting when its connect
                        // fails. Clearing every kitchen printer id here stops the next attempt
                        // from skipping those printers while isInitializingAll is set.
                        foreach (Device printer in Device.GetAllKitchenPrinters())
                        {
                            devicesConnecting.Remove(printer.Id);
                        }
                    }
                }
                while (retry);

                lock (kitchenPrinterLock)
                {
                    // Except compares by equality, so containers already present before this call
                    // are not tracked again; only new connections report their driver name.
                    foreach (var nonConnectedPrinter in deviceContainers.Except(allPrinters))
                    {
                        var connectable = nonConnectedPrinter.Value2;
                        if (connectable != null)
                            BusinessDomain.FeedbackProvider.TrackEvent("CustomKitchenPrinter", connectable.Owner.DriverName);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return false;
            }
        }
        /// <summary>
        /// Walks every kitchen printer entity and ensures each one with a driver has a container. A
        /// ConnectFailedException affects only its own printer: it is logged and the loop moves on.
        /// A HardwareErrorException leaves the loop, so the printers after it are not tried and
        /// InitKitchenPrinters can decide whether to retry.
        /// </summary>
        private void ConnectKitchenPrinters()
        {
            foreach (Device printer in Device.GetAllKitchenPrinters())
            {
                try
                {
                    if (printer.DriverInfo == null)
                    {
                        continue; // no printer installed
                    }
                    // A printer already in deviceContainers is not reconnected; only its stored
                    // error state is reset.
                    var kitchenPrinter = deviceContainers.FirstOrDefault(o => o.Value1.Id == printer.Id);
                    if (kitchenPrinter != null)
                    {
                        kitchenPrinter.Value2.LastErrorState.Clear();
                        continue;
                    }
                    if (!printer.DriverInfo.IsCustomerOrderPrinterDriver && !printer.DriverInfo.IsKitchenDriver)
                    {
                        // Caught by the catch at the end of this loop body, so a wrongly
                        // registered driver is logged and skipped rather than aborting the other
                        // printers.
                        throw new ConnectFailedException("Driver is not registered as kitchen printer driver");
                    }

                    lock (kitchenPrinterLock)
                    {
                        IConnectableDevice printerDevice;
                        try
                        {
                            // ConnectDevice returns null for a device still listed in
                            // devicesConnecting during a full initialization, and in that case no
                            // container is added.
                            printerDevice = ConnectDevice(printer);
                        }
                        catch (SocketException ex)
                        {
                            // A socket failure becomes a HardwareErrorException that names this
                            // printer, which is the exception type the retry loop in
                            // InitKitchenPrinters handles.
                            throw new HardwareErrorException(new ErrorState(Resources.FPConnectionRefused, HardwareErrorSeverity.Error, printer), ex);
                        }
                        if (printerDevice != null)
                        {
                            deviceContainers.Add(new ObjectsContainer<Device, IConnectableDevice>(printer, printerDevice));
                        }
                    }
                }
                catch (ConnectFailedException e)
                {
                    ErrorHandling.LogException(e);
                }
            }
        }

        /// <summary>
        /// 断开厨房打印机。
        /// 始终退出程序之前执行
        /// </summary>
        public void DeinitKitchenPrinters()
        {
            try
            {
                DisconnectKitchenPrinters();
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
        }

        /// <summary>
        /// Runs under kitchenPrinterLock for the whole sweep. A container whose driver is also the
        /// cash receipt printer or the customer order printer takes that role's lock first, so the
        /// role fields are cleared while no one else holds them.
        /// </summary>
        public void DisconnectKitchenPrinters()
        {
            lock (kitchenPrinterLock)
            {
                foreach (var printerContainer in deviceContainers)
                {
                    var printerDevice = printerContainer.Value2;
                    bool printerLocked = false;
                    bool logoLocked = false;
                    try
                    {
                        // The object cast makes this a reference comparison between the driver
                        // instance and the cash receipt printer field.
                        if ((object)printerDevice == cashReceiptPrinter)
                        {
                            Monitor.Enter(cashReceiptPrinterLock);
                            printerLocked = true;
                        }
                        if (printerDevice == customerOrderPrinter)
                        {
                            Monitor.Enter(customerOrderPrinterLock);
                            logoLocked = true;
                        }
                        // This only lowers the reference count, so a driver still shared with
                        // another device or role stays connected; the role fields below are
                        // cleared either way.
                        DisconnectDevice(printerDevice);
                        if (logoLocked)
                        {
                            customerOrderPrinter = null;
                            customerOrderPrinterDevice = null;
                        }
                        if (printerLocked)
                        {
                            cashReceiptPrinter = null;
                            cashReceiptDevice = null;
                        }
                    }
                    finally
                    {
                        // The locks are released in the finally block so that a failure inside
                        // DisconnectDevice does not leave either role lock held.
                        if (logoLocked)
                        {
                            Monitor.Exit(customerOrderPrinterLock);
                        }
                        if (printerLocked)
                        {
                            Monitor.Exit(cashReceiptPrinterLock);
                        }
                    }
                }
                // The list is cleared after the loop because changing it inside the foreach would
                // break the enumeration.
                deviceContainers.Clear();
            }
        }

        /// <summary>
        /// 获取销售数据控制器 (SDC) 驱动器
        /// </summary>
        public ISalesDataController SalesDataControllerDriver => salesDataController;
        /// <summary>
        /// 获取销售数据控制器（SDC）设备实体
        /// </summary>
        public Device SalesDataControllerDevice => device;
        /// <summary>
        /// True, 如果销售数据控制器与系统相连
        /// </summary>
        public bool SalesDataControllerConnected => salesDataController != null;

        /// <summary>
        /// 打开销售数据控制器
        /// </summary>
        /// <param name="silent">如果为true，则不显示任何窗口
        /// </param>
        /// <returns>如果没有硬件错误并且销售数据控制器正确初始化则返回true</returns>
        public bool InitSalesDataController(bool silent = false)
        {
            try
            {
                // When a controller is already connected, the method returns at once and the
                // configuration flag below is left unchanged.
                if (SalesDataControllerConnected)
                {
                    return true;
                }
                // On every call that gets this far, the enabled flag is rewritten from whether a
                // default controller entity exists.
                BusinessDomain.AppConfiguration.SalesDataControllerEnabled = Device.GetDefaultSalesDataController() != null;
                if (!BusinessDomain.AppConfiguration.SalesDataControllerEnabled)
                {
                    return true; // no sales data controller installed -> no failure
                }

                bool retry;
                do
                {
                    retry = false;
                    try
                    {
                        ConnectSalesDataController();
                    }
                    catch (HardwareErrorException hex)
                    {
                        if (silent)
                        {
                            throw;
                        }
                        retry = ShouldRetryHardwareError(hex);
                        if (!retry)
                        {
                            throw;
                        }
                        // Only the default controller's id is removed before retrying, because it
                        // is the only device this method connects.
                        devicesConnecting.Remove(Device.GetDefaultSalesDataController().Id);
                    }
                }
                while (retry);

                if (salesDataController != null)
                    BusinessDomain.FeedbackProvider.TrackEvent("SalesDataController", salesDataController.Owner.DriverName);

                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns without error when there is no default controller or it has no driver. Under
        /// barcodeScannerLock it either resets the error state of the existing controller or
        /// connects a new one and stores both the driver and its entity.
        /// </summary>
        private void ConnectSalesDataController()
        {
            var controllerDevice = Device.GetDefaultSalesDataController();
            if (controllerDevice?.DriverInfo == null)
            {
                return; // nothing to do...
            }

            lock (barcodeScannerLock)
            {
                if (salesDataController != null)
                {
                    salesDataController.LastErrorState.Clear();
                    return;
                }

                if (!controllerDevice.DriverInfo.IsSalesDataControllerDriver)
                {
                    throw new ConnectFailedException("Driver is not registered as SalesDataController driver");
                }
                IConnectableDevice barcode;
                try
                {
                    barcode = ConnectDevice(controllerDevice);
                }
                catch (SocketException ex)
                {
                    throw new HardwareErrorException(new ErrorState(Resources.ErrorSDC, HardwareErrorSeverity.Error), ex);
                }
                // The as cast yields null when the connected driver does not implement
                // ISalesDataController or ConnectDevice returned null, while device still records
                // the entity.
                salesDataController = barcode as ISalesDataController;
                device = controllerDevice;
            }
        }

        /// <summary>
        /// 断开销售数据控制器
        /// - 始终退出程序之前执行
        /// </summary>
        public void DeinitSalesDataController()
        {
            try
            {
                DisconnectSalesDataController();
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
        }

        /// <summary>
        /// The reference is released first and the field is cleared under barcodeScannerLock
        /// afterwards. The device field is left as it is.
        /// </summary>
        public void DisconnectSalesDataController()
        {
            if (salesDataController == null)
            {
                return;
            }
            DisconnectDevice(salesDataController);

            lock (barcodeScannerLock)
            {
                salesDataController = null;
            }
        }

        /// <summary>
        /// true, 如果条码扫描仪连接到系统
        /// </summary>
        public bool BarcodeScannerConnected => barcodeScanner != null;

        /// <summary>
        /// 打开默认的条码扫描仪。
        /// 当扫描仪已经连接或者没有配置扫描仪时返回 true
        /// </summary>
        /// <param name="silent">true to don't show any window
        /// </param>
        /// <returns>如果没有硬件错误并且条码扫描仪正确初始化，则返回 true</returns>
        public bool InitBarcodeScanner(bool silent = false)
        {
            try
            {
                if (BarcodeScannerConnected)
                {
                    return true;
                }
                // As with the sales data controller, the enabled flag is recomputed on each call
                // that finds no scanner connected.
                BusinessDomain.AppConfiguration.BarcodeScannerEnabled = Device.GetDefaultBarcodeScanner() != null;
                if (!BusinessDomain.AppConfiguration.BarcodeScannerEnabled)
                {
                    return true; // no barcode scanner installed -> no failure
                }

                bool retry;
                do
                {
                    retry = false;
                    try
                    {
                        ConnectBarcodeScanner();
                    }
                    catch (HardwareErrorException hex)
                    {
                        if (silent)
                        {
                            throw;
                        }
                        retry = ShouldRetryHardwareError(hex);
                        if (!retry)
                        {
                            throw;
                        }
                        devicesConnecting.Remove(Device.GetDefaultBarcodeScanner().Id);
                    }
                }
                while (retry);

                if (barcodeScanner != null)
                    BusinessDomain.FeedbackProvider.TrackEvent("BarcodeScanner", barcodeScanner.Owner.DriverName);

                return true;
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns without error when there is no default scanner or it has no driver. Under
        /// barcodeScannerLock2 it reuses an existing scanner by resetting its error state, or
        /// connects a new one and subscribes to its scans.
        /// </summary>
        private void ConnectBarcodeScanner()
        {
            var scannerDevice = Device.GetDefaultBarcodeScanner();
            if (scannerDevice?.DriverInfo == null)
            {
                return; // nothing to do...
            }

            lock (barcodeScannerLock2)
            {
                if (barcodeScanner != null)
                {
                    barcodeScanner.LastErrorState.Clear();
                    return;
                }

                if (!scannerDevice.DriverInfo.IsBarcodeScannerDriver)
                {
                    throw new ConnectFailedException("Driver is not registered as barcode scanner driver");
                }
                IConnectableDevice barcode;
                try
                {
                    barcode = ConnectDevice(scannerDevice);
                }
                catch (SocketException ex)
                {
                    throw new HardwareErrorException(new ErrorState(Resources.ErrorBarcode, HardwareErrorSeverity.Error), ex);
                }
                barcodeScanner = barcode as IBarcodeScannerController;
                if (barcodeScanner != null)
                {
                    // Scans only reach OnBarcodeScanned when the driver implements
                    // IBarcodeScannerController.
                    barcodeScanner.BarcodeScanned += OnBarcodeScanned;
                }
                // The counter used by EnableBarcodeScanner and DisableBarcodeScanner starts again
                // at zero for a newly connected scanner.
                barcodeRetryCount = 0;
            }
        }

        /// <summary>
        /// 关闭条码扫描仪。
        /// 始终退出程序之前执行
        /// </summary>
        public void DeinitBarcodeScanner()
        {
            try
            {
                DisconnectBarcodeScanner();
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
        }

        public void DisconnectBarcodeScanner()
        {
            if (barcodeScanner == null)
            {
                return;
            }
            DisconnectDevice(barcodeScanner);

            lock (barcodeScannerLock2)
            {
                // The handler is detached before the field is cleared so the old driver no longer
                // calls into this manager.
                barcodeScanner.BarcodeScanned -= OnBarcodeScanned;
                barcodeScanner = null;
            }
        }

        /// <summary>
        /// 启用条码扫描功能
        /// </summary>
        public void EnableBarcodeScanner()
        {
            // barcodeRetryCount counts enable requests here, and the driver is enabled only on the
            // change from 0 to 1. For example, two Enable calls make it 2 but call the driver
            // once. The count changes even when no scanner is connected.
            if (barcodeRetryCount++ == 0)
            {
                barcodeScanner?.EnableBarcodeScanning();
            }
        }

        /// <summary>
        /// 禁用条码扫描功能
        /// </summary>
        public void DisableBarcodeScanner()
        {
            // The driver is disabled only when the count falls back to exactly 0. An unmatched
            // Disable call at 0 gives -1, which skips the driver call and is then reset to 0, so a
            // later Enable turns scanning on again.
            if (--barcodeRetryCount == 0)
            {
                barcodeScanner?.DisableBarcodeScanning();
            }
            if (barcodeRetryCount < 0)
            {
                barcodeRetryCount = 0;
            }
        }

        /// <summary>
		/// 告诉驱动器它在程序中找不到扫描的条码
		/// </summary>
		public void BarcodeScannerItemNotFound()
        {
            // Does nothing when no scanner is connected.
            barcodeScanner?.OnScannedItemNotFound();
        }

        private void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
        {
            // Only the last entry of barcodeScannedHandlers receives the scan, and nothing happens
            // when that collection is null or empty.
            barcodeScannedHandlers?.LastOrDefault()?.Invoke(sender, e);
        }

        private object CreateDriverInstance(DriverInfo drv)
        {
            // Type.GetType resolves the name directly. When it cannot, the name is matched against
            // the assembly-qualified names of the known driver types, and a null type gives a null
            // instance. Activator needs a parameterless constructor, and any constructor exception
            // passes to the caller.
            var type = System.Type.GetType(drv.DriverTypeName) ?? AllDriverTypes.FirstOrDefault(t => t.AssemblyQualifiedName == drv.DriverTypeName);
            return type == null ? null : Activator.CreateInstance(type);
        }

        /// <summary>
        /// 连接驱动设备并返回对应的实例
        /// </summary>
        /// <param name="device">设备实体使用驱动程序</param>
        /// <returns>返回 <see cref="IConnectableDevice"/> 类型的对象，或者如果设备正在连接则返回 null。</returns>
        public IConnectableDevice ConnectDevice(Device device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            // if the device is in our ignore list simply return null, no error
            if (isInitializingAll && devicesConnecting.Contains(device.Id))
            {
                return null;
            }
            // Devices with the same port assignment share one driver instance. A device with no
            // assignment always gets a new instance and is never stored in connectableDevices.
            var assignment = device.GetPortAssignment();
            var driverInfo = device.DriverInfo;
            IConnectableDevice connectable;
            if (assignment != null && connectableDevices.TryGetValue(assignment, out connectable))
            {
                // Reuse requires the existing instance's assembly-qualified type name to match the
                // device's driver name exactly.
                if (connectable.GetType().AssemblyQualifiedName != driverInfo.DriverTypeName)
                {
                    throw new ConnectFailedException("A device with different driver is already connected");
                }
                // 一切正常，只需将另一个引用添加到连接的设备...
            }
            else
            {
                connectable = CreateDriverInstance(driverInfo) as IConnectableDevice;
                if (connectable == null)
                {
                    throw new ConnectFailedException("Driver name was not found");
                }
                try
                {
                    // The id is removed only after a successful Connect. On failure it stays in
                    // devicesConnecting, which is why the Init methods remove ids before retrying.
                    devicesConnecting.Add(device.Id);
                    connectable.Owner = device;
                    TryDeviceCommand(() => connectable.Connect(), false, true);
                    devicesConnecting.Remove(device.Id);
                }
                catch (ArgumentException argex)
                {
                    // Each failure path first disconnects the partly connected instance before
                    // rethrowing, so that the instance is not left half open.
                    TryDeviceCommand(connectable.Disconnect, false, true);
                    throw new HardwareErrorException(new ErrorState(Resources.DriverHardwareDisconnected, HardwareErrorSeverity.Error), argex);
                }
                catch (HardwareErrorException hex)
                {
                    TryDeviceCommand(connectable.Disconnect, false, true);
                    // A wrapped ArgumentException is reported as an incorrect interface, a wrapped
                    // SocketException as disconnected hardware, and a wrapped
                    // HardwareErrorException is rethrown with its inner error. Anything else is
                    // rethrown unchanged.
                    if (hex.InnerException is ArgumentException)
                    {
                        throw new HardwareErrorException(new ErrorState(Resources.ErrorIncorrectInterface, HardwareErrorSeverity.Error), hex);
                    }
                    if (hex.InnerException is SocketException)
                    {
                        throw new HardwareErrorException(new ErrorState(Resources.DriverHardwareDisconnected, HardwareErrorSeverity.Error), hex);
                    }
                    if (hex.InnerException is HardwareErrorException)
                    {
                        throw new HardwareErrorException(hex.InnerException);
                    }
                    throw;
                }
                catch (Exception)
                {
                    TryDeviceCommand(connectable.Disconnect, false, true);
                    throw;
                }
                if (assignment != null)
                {
                    connectableDevices.Add(assignment, connectable);
                }
            }
            // The count rises for both shared and new instances. For example, two devices on one
            // port assignment share one instance with a count of 2.
            connectable.ReferenceCount++;
            return connectable;
        }

        /// <summary>
        /// 断开连接设备。请注意，引用计数不允许为负数，0 是最小值
        /// </summary>
        public void DisconnectDevice(IConnectableDevice connectable)
        {
            // The count is clamped at zero. For example, 2 becomes 1 and the method returns, while
            // 1 becomes 0 and the driver is removed and disconnected. A count that is already 0
            // stays 0 and the driver is disconnected again.
            connectable.ReferenceCount = Math.Max(connectable.ReferenceCount - 1, 0);
            if (connectable.ReferenceCount != 0)
            {
                return;
            }

            foreach (var kvp in connectableDevices)
            {
                if (connectable == kvp.Value)
                {
                    // Breaking right after the removal keeps the foreach from going on over a
                    // dictionary that was just changed.
                    connectableDevices.Remove(kvp.Key);
                    break;
                }
            }

            TryDeviceCommand(() => connectable.Disconnect(), false, true);
        }

        /// <summary>
        /// 删除设备。先让驱动程序删除设备，然后删除设备实体。
        /// </summary>
        public void DeleteDevice(Device device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            // A new driver instance is created for the deletion rather than any connected one, and
            // the driver's delete runs before the entity's own delete.
            var connectable = CreateDriverInstance(device.DriverInfo) as IConnectableDevice;
            if (connectable == null)
            {
                throw new ConnectFailedException("Driver name was not found");
            }
            connectable.Owner = device;
            TryDeviceCommand(() => connectable.Delete(), false, true);
            device.Delete();
        }

        /// <summary>
        /// 所有可用的驱动程序检索为 <see cref="List{DriverInfo}"/>.
        /// 只要事件“DriversLoaded”尚未被处理，每次都会触发它
        /// </summary>
        public List<DriverInfo> AllDrivers
        {
            get
            {
                // The driver list is built once, on first access, and then reused.
                if (driverInfoCache == null)
                {
                    driverInfoCache = GetAllDrivers();
                }
                // The event is raised on every access until some handler sets Processed. Handlers
                // receive the cached list object itself, so any change they make to it stays in
                // the cache.
                if (!driversLoadedProcessed)
                {
                    DriversLoadedArgs listFrm = new DriversLoadedArgs
                    {
                        AllDrivers = driverInfoCache
                    };
                    driversLoaded?.Invoke(null, listFrm);
                    driversLoadedProcessed = listFrm.Processed;
                }
                return driverInfoCache;
            }
        }

        public Type[] AllDriverTypes
        {
            get
            {
                // Scanned lazily on first use. Setting null makes the next get scan again, but it
                // does not rebuild a driverInfoCache that was already built.
                return mDriverTypes ?? (mDriverTypes = GetAllDriverTypes());
            }
            set
            {
                mDriverTypes = value;
            }
        }

        /// <summary>
        /// Instantiates every driver type and keeps only DriverBase instances that report
        /// IsAvailable. A type whose constructor throws, or that is not a DriverBase, is left out
        /// without an error.
        /// </summary>
        protected virtual List<DriverInfo> GetAllDrivers()
        {
            var lst = new List<DriverInfo>();
            foreach (Type t in AllDriverTypes)
            {
                DriverBase driver = null;
                try
                {
                    driver = Activator.CreateInstance(t) as DriverBase;
                }
                catch (Exception)
                {
                    continue;
                }
                if (driver != null && driver.IsAvailable)
                {
                    lst.Add(new DriverInfo(driver));
                }
            }
            return lst;
        }
    }
}
