using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// What is known about a driver without connecting it: its type, the devices it supports,
    /// its attributes, its commands and the device roles it can fill.
    /// </summary>
    public class DriverInfo
    {
        public DriverInfo(DriverBase driver)
        {
            if (driver == null)
                throw new ArgumentNullException("driver");

            DriverTypeName = driver.GetType().AssemblyQualifiedName;
            SupportedDevices = driver.GetSupportedDevices() ?? new DeviceInfo[0];
            Attributes = driver.GetAttributes() ?? new SerializableDictionary<string, object>();
            SupportedCommands = driver.SupportedCommands ?? new HashSet<DeviceCommands>();

            IsCashReceiptPrinterDriver = driver is ICashReceiptPrinterController;
            IsCustomerOrderPrinterDriver = driver is ICashReceiptPrinterController;
            IsKitchenDriver = driver is IKitchenPrinterController;
            IsDisplayDriver = driver is IExternalDisplayController;
            IsCashDrawerDriver = driver is ICashDrawerController;
            IsCardReaderDriver = driver is ICardReaderController;
            IsElectronicScaleMeasuringDriver = driver is IElectronicScaleController;
            IsSalesDataControllerDriver = driver is ISalesDataController;
            IsBarcodeScannerDriver = driver is IBarcodeScannerController;
        }

        /// <summary>
        /// The assembly-qualified name of the driver type.
        /// </summary>
        public string DriverTypeName { get; private set; }

        public DeviceInfo[] SupportedDevices { get; private set; }

        public SerializableDictionary<string, object> Attributes { get; private set; }

        public HashSet<DeviceCommands> SupportedCommands { get; private set; }

        public bool IsCashReceiptPrinterDriver { get; private set; }

        public bool IsCustomerOrderPrinterDriver { get; private set; }

        public bool IsKitchenDriver { get; private set; }

        public bool IsDisplayDriver { get; private set; }

        public bool IsCashDrawerDriver { get; private set; }

        public bool IsCardReaderDriver { get; private set; }

        public bool IsElectronicScaleMeasuringDriver { get; private set; }

        public bool IsSalesDataControllerDriver { get; private set; }

        public bool IsBarcodeScannerDriver { get; private set; }

        /// <summary>
        /// Finds the driver with the given assembly-qualified type name among the drivers the
        /// device manager knows, or creates its info from the type. Returns null when the name is
        /// empty or no such driver type exists.
        /// </summary>
        public static DriverInfo FromTypeName(string driverTypeName)
        {
            if (string.IsNullOrEmpty(driverTypeName))
                return null;

            var known = BusinessDomain.DeviceManager.AllDrivers.FirstOrDefault(d => d.DriverTypeName == driverTypeName);
            if (known != null)
                return known;

            Type type = Type.GetType(driverTypeName) ??
                BusinessDomain.DeviceManager.AllDriverTypes.FirstOrDefault(t => t.AssemblyQualifiedName == driverTypeName);
            if (type == null)
                return null;

            var driver = Activator.CreateInstance(type) as DriverBase;
            return driver == null ? null : new DriverInfo(driver);
        }
    }
}
