using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Warehouse.Business.Devices;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A device set up on this workstation (printer, display, scale, scanner, …): its driver, its
    /// connection settings and the roles it fills. The devices of a workstation are kept together as
    /// one JSON list in a custom config entry of category <see cref="ConfigCategory"/>.
    /// </summary>
    public class Device
    {
        #region Nested types

        /// <summary>
        /// Passed as the code of the ValidationErrorArgs, so the settings screen can tell which field
        /// is wrong.
        /// </summary>
        public enum ValidationCodes
        {
            RatesDeviceName,
            RatesDeviceDuplicate,
            RatesDeviceAttributes,
            RatesDeviceAttributes2,
            RatesDeviceAttributes3,
            RatesDevicePassword,
            RatesDeviceAdminPassword,
            RatesDeviceOperatorCodeRequired,
            RatesDeviceLogicalAddress,
            RatesDeviceNetworkAddress,
            RatesDeviceNetworkPort,
            RatesDeviceCommunicationDeviceNotSelected,
            RatesDeviceMacAddress
        }

        #endregion

        /// <summary>
        /// Custom config category of the device lists.
        /// </summary>
        public const string ConfigCategory = "devices";

        private static readonly object cacheLock = new object();
        private static Device[] cache;
        private static long? cacheWorkstationId;
        private static DateTime cacheBuilt = DateTime.MinValue;
        private static DateTime lastRefreshRequestDateTime = DateTime.MinValue;

        private DriverInfo driverInfo;
        private string driverInfoFor;

        #region Properties

        public long Id { get; set; } = -1;

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Assembly-qualified type name of the driver. When empty, the driver is the first one that
        /// supports <see cref="DeviceMake"/> and <see cref="DeviceModel"/>.
        /// </summary>
        public string DriverName { get; set; }

        public string DeviceMake { get; set; }

        public string DeviceModel { get; set; }

        public bool Enabled { get; set; } = true;

        #region Connection

        public string SerialPort { get; set; }

        public int SerialPortBaudRate { get; set; }

        public int SerialPortHandshaking { get; set; }

        /// <summary>
        /// Bluetooth address.
        /// </summary>
        public string MacAddress { get; set; }

        public string NetworkAddress { get; set; }

        public int NetworkPort { get; set; }

        public string Password { get; set; }

        public string AdminPassword { get; set; }

        public string OperatorCode { get; set; }

        public string LogicalAddress { get; set; }

        public string CertificateThumbprint { get; set; }

        public string CertificateFriendlyName { get; set; }

        /// <summary>
        /// Code page of the text sent to the device.
        /// </summary>
        public int Encoding { get; set; }

        #endregion

        #region Printing

        public int CharactersInLine { get; set; }

        public int BlankLinesBeforeCut { get; set; }

        public bool UseCustomLineWidth { get; set; }

        public int LineWidth { get; set; }

        /// <summary>
        /// Bytes sent before printing, as comma separated decimal values (for example "27,64").
        /// </summary>
        public string PrintStartCommand { get; set; }

        /// <summary>
        /// Bytes sent after printing, as comma separated decimal values.
        /// </summary>
        public string PrintEndCommand { get; set; }

        /// <summary>
        /// Bytes that open the cash drawer, as comma separated decimal values.
        /// </summary>
        public string DrawerCommand { get; set; }

        public bool PrintDateAndTime { get; set; }

        public bool DoubleTextWidth { get; set; }

        public bool DoubleTextHeight { get; set; }

        public string HeaderText { get; set; }

        public string FooterText { get; set; }

        /// <summary>
        /// Receipt titles printed instead of the default ones.
        /// </summary>
        public Dictionary<ReceiptTitleType, string> CustomReceiptTitles { get; set; }

        #endregion

        #region Roles

        public bool PrintCashReceipts { get; set; }

        /// <summary>
        /// Print a cash receipt for every sale that may have one, even when it was not asked for.
        /// </summary>
        public bool AlwaysPrintCashReceipts { get; set; }

        public bool PrintCustomerOrders { get; set; }

        public bool PrintKitchenOrders { get; set; }

        public bool DisplaySaleInfo { get; set; }

        public bool ReadIdCards { get; set; }

        public bool MeasureWeight { get; set; }

        public bool ScanBarcodes { get; set; }

        public bool CollectSalesData { get; set; }

        public bool OpenDrawer { get; set; }

        #endregion

        #region Kitchen printing

        /// <summary>
        /// The kitchen printer that prints the orders when this one fails; 0 for none.
        /// </summary>
        public long BackupKitchenPrinterId { get; set; }

        /// <summary>
        /// True when the kitchen printer prints the items of every group; else only the items of
        /// <see cref="KitchenItemGroups"/>.
        /// </summary>
        public bool AllItemGroups { get; set; } = true;

        /// <summary>
        /// The item groups (by id) whose items the kitchen printer prints.
        /// </summary>
        public Dictionary<long, string> KitchenItemGroups { get; set; } = new Dictionary<long, string>();

        /// <summary>
        /// When set, the kitchen printer prints only the items with this tag.
        /// </summary>
        public long? KitchenItemTag { get; set; }

        /// <summary>
        /// True when the kitchen printer prints each item of an order on a receipt of its own.
        /// </summary>
        public bool PrintItemsOnSeparateReceipts { get; set; }

        #endregion

        /// <summary>
        /// The driver of the device, or null when it is not known on this installation.
        /// </summary>
        [JsonIgnore]
        public DriverInfo DriverInfo
        {
            get
            {
                string key = DriverName + "|" + DeviceMake + "|" + DeviceModel;
                if (driverInfo != null && driverInfoFor == key)
                    return driverInfo;

                DriverInfo info = DriverInfo.FromTypeName(DriverName);
                if (info == null && !string.IsNullOrEmpty(DeviceModel) && BusinessDomain.DeviceManager != null)
                    info = BusinessDomain.DeviceManager.AllDrivers.FirstOrDefault(d => d.SupportedDevices.Any(s => s.Make == DeviceMake && s.Model == DeviceModel));

                driverInfo = info;
                driverInfoFor = key;
                return info;
            }
        }

        /// <summary>
        /// The time devices were last changed; the hardware set up before it must be set up again.
        /// </summary>
        public static DateTime LastRefreshRequestDateTime
        {
            get
            {
                lock (cacheLock)
                {
                    DateTime requested = CustomConfig.GetLastRefreshRequest(ConfigCategory);
                    if (requested > lastRefreshRequestDateTime)
                        lastRefreshRequestDateTime = requested;

                    return lastRefreshRequestDateTime;
                }
            }
        }

        #endregion

        #region Connection parameters

        /// <summary>
        /// The settings the driver connects with, by the names of <see cref="ConnectParameters"/>.
        /// </summary>
        public ConnectParametersCollection GetParameters()
        {
            return new ConnectParametersCollection
            {
                { ConnectParameters.SerialPortName, SerialPort },
                { ConnectParameters.BaudRate, SerialPortBaudRate },
                { ConnectParameters.Handshaking, SerialPortHandshaking },
                { ConnectParameters.MacAddress, MacAddress },
                { ConnectParameters.NetworkAddress, NetworkAddress },
                { ConnectParameters.NetworkPort, NetworkPort },
                { ConnectParameters.Password, Password },
                { ConnectParameters.AdminPassword, AdminPassword },
                { ConnectParameters.OperatorCode, OperatorCode },
                { ConnectParameters.LogicalAddress, LogicalAddress },
                { ConnectParameters.CertificateThumbprint, CertificateThumbprint },
                { ConnectParameters.CharactersInLine, CharactersInLine },
                { ConnectParameters.BlankLinesBeforeCut, BlankLinesBeforeCut },
                { ConnectParameters.DrawerCommand, DrawerCommand },
                { ConnectParameters.OpenDrawer, OpenDrawer },
                { ConnectParameters.PrintStartCommand, PrintStartCommand },
                { ConnectParameters.PrintEndCommand, PrintEndCommand },
                // The device has no setting for it: the whole receipt is printed.
                { ConnectParameters.PrintTotalOnly, false },
                { ConnectParameters.Encoding, Encoding },
                { ConnectParameters.UseCustomLineWidth, UseCustomLineWidth },
                { ConnectParameters.LineWidth, LineWidth },
                { ConnectParameters.HeaderText, HeaderText },
                { ConnectParameters.FooterText, FooterText },
                { ConnectParameters.PrintDateAndTime, PrintDateAndTime },
                { ConnectParameters.DoubleTextWidth, DoubleTextWidth },
                { ConnectParameters.DoubleTextHeight, DoubleTextHeight }
            };
        }

        /// <summary>
        /// The port the device is reached through (serial port, Bluetooth address or network
        /// address and port); devices on the same port share one connection. Null when the device
        /// needs no port.
        /// </summary>
        public string GetPortAssignment()
        {
            if (!string.IsNullOrWhiteSpace(SerialPort))
                return "serial:" + SerialPort;

            if (!string.IsNullOrWhiteSpace(MacAddress))
                return "bt:" + MacAddress.ToUpperInvariant();

            if (!string.IsNullOrWhiteSpace(NetworkAddress))
                return "net:" + NetworkAddress + ":" + NetworkPort.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return null;
        }

        #endregion

        #region Storage

        private static long? CurrentWorkstationId
        {
            get
            {
                Workstation workstation = BusinessDomain.CurrentWorkstation;
                return workstation != null && workstation.Id > 0 ? workstation.Id : (long?)null;
            }
        }

        private static Device[] LoadAll()
        {
            lock (cacheLock)
            {
                long? workstationId = CurrentWorkstationId;
                if (cache != null && cacheWorkstationId == workstationId && CustomConfig.GetLastRefreshRequest(ConfigCategory) <= cacheBuilt)
                    return cache;

                Device[] devices = new Device[0];
                if (BusinessDomain.DataAccessProvider != null)
                {
                    CustomConfig config = CollectionHelpers.FirstItemOrDefault(CustomConfig.Get(ConfigCategory, string.Empty, string.Empty, string.Empty, null, workstationId, false));
                    if (config?.Data != null)
                        devices = config.GetJsonData<Device[]>() ?? new Device[0];
                }

                cache = devices;
                cacheWorkstationId = workstationId;
                cacheBuilt = DateTime.Now;
                return cache;
            }
        }

        private static void SaveAll(Device[] devices)
        {
            lock (cacheLock)
            {
                long? workstationId = CurrentWorkstationId;
                CustomConfig config = CustomConfig.GetOrNew(ConfigCategory, string.Empty, string.Empty, string.Empty, null, workstationId, CustomConfig.FormatNames.JSON, false);
                config.SetJsonData(devices);
                config.CommitChanges();

                cache = devices;
                cacheWorkstationId = workstationId;
                cacheBuilt = DateTime.Now;
                lastRefreshRequestDateTime = cacheBuilt;
            }
        }

        /// <summary>
        /// Saves the device: a new one (Id 0 or less) gets the next free id, else the device with the
        /// same id is replaced.
        /// </summary>
        public Device CommitChanges()
        {
            lock (cacheLock)
            {
                List<Device> devices = LoadAll().ToList();
                if (Id <= 0)
                    Id = devices.Count == 0 ? 1 : Math.Max(devices.Max(d => d.Id), 0) + 1;

                if (string.IsNullOrEmpty(DriverName) && DriverInfo != null)
                    DriverName = DriverInfo.DriverTypeName;

                int index = devices.FindIndex(d => d.Id == Id);
                if (index >= 0)
                    devices[index] = this;
                else
                    devices.Add(this);

                SaveAll(devices.ToArray());
            }

            return this;
        }

        public void Delete()
        {
            lock (cacheLock)
            {
                Device[] devices = LoadAll();
                if (devices.All(d => d.Id != Id))
                    return;

                SaveAll(devices.Where(d => d.Id != Id).ToArray());
            }
        }

        public static Device[] GetAll()
        {
            return LoadAll().ToArray();
        }

        public static Device GetById(long id)
        {
            return LoadAll().FirstOrDefault(d => d.Id == id);
        }

        private static Device GetDefault(Func<Device, bool> role)
        {
            return LoadAll().FirstOrDefault(d => d.Enabled && role(d));
        }

        public static Device GetDefaultCashReceiptPrinter()
        {
            return GetDefault(d => d.PrintCashReceipts);
        }

        public static Device GetDefaultCustomerOrderPrinter()
        {
            return GetDefault(d => d.PrintCustomerOrders);
        }

        public static IEnumerable<Device> GetAllKitchenPrinters()
        {
            return LoadAll().Where(d => d.Enabled && d.PrintKitchenOrders).ToArray();
        }

        public static Device GetDefaultDisplay()
        {
            return GetDefault(d => d.DisplaySaleInfo);
        }

        public static Device GetDefaultCardReader()
        {
            return GetDefault(d => d.ReadIdCards);
        }

        public static Device GetDefaultElectronicScale()
        {
            return GetDefault(d => d.MeasureWeight);
        }

        public static Device GetDefaultBarcodeScanner()
        {
            return GetDefault(d => d.ScanBarcodes);
        }

        public static Device GetDefaultSalesDataController()
        {
            return GetDefault(d => d.CollectSalesData);
        }

        public static Device GetDefaultCashDrawer()
        {
            return GetDefault(d => d.OpenDrawer);
        }

        #endregion

        #region Validation

        public bool Validate(ValidateCallback callback, StateHolder state = null)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            if (string.IsNullOrWhiteSpace(Name))
            {
                if (!callback(new ValidationErrorArgs(Translator.GetString("Device name cannot be empty!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceName, state)))
                    return false;
            }
            else
            {
                Device duplicate = GetAll().FirstOrDefault(d => d.Id != Id && string.Equals(d.Name?.Trim(), Name.Trim(), StringComparison.CurrentCultureIgnoreCase));
                if (duplicate != null &&
                    !callback(new ValidationErrorArgs(string.Format(Translator.GetString("Device with name \"{0}\" already exists!"), Name), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceDuplicate, state, duplicate)))
                    return false;
            }

            if (!IsValidCommand(PrintStartCommand) &&
                !callback(new ValidationErrorArgs(Translator.GetString("The print start command must be a list of byte values separated by commas!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceAttributes, state)))
                return false;

            if (!IsValidCommand(PrintEndCommand) &&
                !callback(new ValidationErrorArgs(Translator.GetString("The print end command must be a list of byte values separated by commas!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceAttributes2, state)))
                return false;

            if (!IsValidCommand(DrawerCommand) &&
                !callback(new ValidationErrorArgs(Translator.GetString("The drawer command must be a list of byte values separated by commas!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceAttributes3, state)))
                return false;

            // The fields below are checked only when the driver uses them.
            var attributes = DriverInfo?.Attributes;
            if (attributes != null && !ValidateDriverSettings(attributes, callback, state))
                return false;

            return BusinessDomain.WorkflowManager.DeviceValidate(this, callback, state);
        }

        private bool ValidateDriverSettings(IDictionary<string, object> attributes, ValidateCallback callback, StateHolder state)
        {
            bool usesSerial = attributes.ContainsKey("USES_SERIAL_PORT");
            bool usesBluetooth = attributes.ContainsKey("USES_BLUETOOTH") || attributes.ContainsKey("USES_BLUETOOTH_LE");
            bool usesNetwork = attributes.ContainsKey("USES_NETWORK_ADDRESS");
            bool hasSerial = !string.IsNullOrWhiteSpace(SerialPort);
            bool hasBluetooth = !string.IsNullOrWhiteSpace(MacAddress);
            bool hasNetwork = !string.IsNullOrWhiteSpace(NetworkAddress);

            if ((usesSerial && hasSerial) || (usesBluetooth && hasBluetooth))
            {
                // The device is reached through the selected port.
            }
            else if (usesNetwork && (hasNetwork || (!usesSerial && !usesBluetooth)))
            {
                if (!hasNetwork &&
                    !callback(new ValidationErrorArgs(Translator.GetString("Please enter the network address of the device!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceNetworkAddress, state)))
                    return false;

                if (attributes.ContainsKey("USES_NETWORK_PORT") && (NetworkPort <= 0 || NetworkPort > 65535) &&
                    !callback(new ValidationErrorArgs(Translator.GetString("Please enter a valid network port of the device!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceNetworkPort, state)))
                    return false;
            }
            else if (usesBluetooth && !usesSerial)
            {
                if (!callback(new ValidationErrorArgs(Translator.GetString("Please select the Bluetooth device!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceMacAddress, state)))
                    return false;
            }
            else if (usesSerial || usesBluetooth)
            {
                if (!callback(new ValidationErrorArgs(Translator.GetString("Please select the port the device is connected to!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceCommunicationDeviceNotSelected, state)))
                    return false;
            }

            if (attributes.ContainsKey("USES_PASSWORD") && string.IsNullOrEmpty(Password) &&
                !callback(new ValidationErrorArgs(Translator.GetString("Please enter the password of the device!"), ErrorSeverity.Warning, (int)ValidationCodes.RatesDevicePassword, state)))
                return false;

            if (attributes.ContainsKey("USES_ADMIN_PASSWORD") && string.IsNullOrEmpty(AdminPassword) &&
                !callback(new ValidationErrorArgs(Translator.GetString("Please enter the administrator password of the device!"), ErrorSeverity.Warning, (int)ValidationCodes.RatesDeviceAdminPassword, state)))
                return false;

            if (attributes.ContainsKey("USES_OPERATOR_CODE") && string.IsNullOrWhiteSpace(OperatorCode) &&
                !callback(new ValidationErrorArgs(Translator.GetString("Please enter the operator code!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceOperatorCodeRequired, state)))
                return false;

            if (attributes.ContainsKey("USES_LOGICAL_ADDRESS") && string.IsNullOrWhiteSpace(LogicalAddress) &&
                !callback(new ValidationErrorArgs(Translator.GetString("Please enter the logical address of the device!"), ErrorSeverity.Error, (int)ValidationCodes.RatesDeviceLogicalAddress, state)))
                return false;

            return true;
        }

        /// <summary>
        /// An empty command, or comma separated byte values (0 to 255), as the drivers send them.
        /// </summary>
        private static bool IsValidCommand(string command)
        {
            if (string.IsNullOrWhiteSpace(command))
                return true;

            return command.Split(',').All(part => byte.TryParse(part.Trim(), out _));
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
