namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Keys of the device settings. The same keys name a driver's attributes (its defaults and the
    /// settings it uses) and the values in a <see cref="ConnectParametersCollection"/> filled from
    /// the saved device.
    /// </summary>
    public static class ConnectParameters
    {
        // Values taken from the saved device.
        public const string SerialPortName = "SerialPortName";
        /// <summary>
        /// Looked up in the collection by these keys; a missing key keeps the driver's current
        /// value, as SetPassword shows.
        /// </summary>
        public const string BaudRate = "BaudRate";
        public const string Handshaking = "Handshaking";
        /// <summary>
        /// The BLE connector reads this with the indexer, so a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public const string MacAddress = "MacAddress";
        public const string NetworkAddress = "NetworkAddress";
        public const string NetworkPort = "NetworkPort";
        /// <summary>
        /// Password fills both password and operatorPassword of ConnectorHost; AdminPassword fills
        /// only adminPassword.
        /// </summary>
        public const string Password = "Password";
        public const string AdminPassword = "AdminPassword";
        /// <summary>
        /// Only a non-empty string is taken; otherwise the code stays "1".
        /// </summary>
        public const string OperatorCode = "OperatorCode";
        public const string LogicalAddress = "LogicalAddress";
        public const string CertificateThumbprint = "CertificateThumbprint";
        public const string CharactersInLine = "CharactersInLine";
        public const string BlankLinesBeforeCut = "BlankLinesBeforeCut";
        public const string DrawerCommand = "DrawerCommand";
        public const string OpenDrawer = "OpenDrawer";
        public const string PrintStartCommand = "PrintStartCommand";
        public const string PrintEndCommand = "PrintEndCommand";
        public const string PrintTotalOnly = "PrintTotalOnly";
        /// <summary>
        /// A code page number or an encoding name; 0, empty or unknown names fall back to the
        /// DEFAULT_ENCODING attribute.
        /// </summary>
        public const string Encoding = "Encoding";
        public const string UseCustomLineWidth = "UseCustomLineWidth";
        public const string LineWidth = "LineWidth";
        public const string HeaderText = "HeaderText";
        public const string FooterText = "FooterText";
        public const string PrintDateAndTime = "PrintDateAndTime";
        public const string DoubleTextWidth = "DoubleTextWidth";
        public const string DoubleTextHeight = "DoubleTextHeight";

        // Driver attributes: what the device settings screen shows and fills in.
        public const string UsesSerialPort = "USES_SERIAL_PORT";
        /// <summary>
        /// These upper-case attribute keys differ from the value keys above, e.g. PortBaudRate is
        /// not BaudRate.
        /// </summary>
        public const string PortBaudRate = "DEFAULT_BAUD_RATE";
        public const string SupportsBluetoothConnection = "USES_BLUETOOTH";
        public const string SupportsNetworkConnection = "USES_NETWORK_ADDRESS";
        public const string PortNetworkPort = "USES_NETWORK_PORT";
        public const string UsesPassword = "USES_PASSWORD";
        public const string UsesCustomEncoding = "USES_ENCODING";
        /// <summary>
        /// Read by SetEncoding only when the Encoding setting is missing or rejected.
        /// </summary>
        public const string EncodingCodePage = "DEFAULT_ENCODING";
        public const string UsesCustomDrawerCommand = "USES_DRAWER_COMMAND";
        public const string HasCharsPerLine = "USES_CHARS_IN_LINE";
        public const string CharsPerLine = "DEFAULT_CHARS_IN_LINE";

        // Driver attributes read by the drivers and the business layer.
        public const string APIRequireManualInputOfOptions = "APIRequireManualInputOfOptions";
        public const string ManualInputOptionsFormat = "ManualInputOptionsFormat";
        public const string HasSettingsDialog = "HasSettingsDialog";
        public const string HasCashDrawer = "HasCashDrawer";
        public const string HasCustomerDisplay = "HasCustomerDisplay";
        public const string HasCutter = "HasCutter";
        public const string HasFiscalCloseSubtotalResult = "HasFiscalCloseSubtotalResult";
        public const string HasFiscalPaymentSubtotalResult = "HasFiscalPaymentSubtotalResult";
        public const string HasGetStatusMethod = "HasGetStatusMethod";
        public const string HasPrintCashInOutMethod = "HasPrintCashInOutMethod";
        public const string LeftMargin = "LeftMargin";
        public const string UsesLeftMargin = "UsesLeftMargin";
        public const string MaxCharacterSize = "MaxCharacterSize";
        public const string PortAsksSendSignal = "PortAsksSendSignal";
        public const string PortReadBufferSize = "PortReadBufferSize";
        public const string PrintVersion = "PrintVersion";
        public const string PurchaseItemTextPrintingMode = "PurchaseItemTextPrintingMode";
        public const string PurchaseSalesMode = "PurchaseSalesMode";
        public const string ShowFiscalReports = "ShowFiscalReports";
        public const string ShowFiscalText = "ShowFiscalText";
        public const string ShowNonfiscalText = "ShowNonfiscalText";
        public const string ShowPaymentDetails = "ShowPaymentDetails";
        public const string ShowRemoteMachineName = "ShowRemoteMachineName";
        public const string ShowTotalTaxSum = "ShowTotalTaxSum";
        public const string UsePercentOnNonFiscalText = "UsePercentOnNonFiscalText";
        public const string UsePurchaseItemText = "UsePurchaseItemText";
    }
}
