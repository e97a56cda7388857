namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Attribute keys with which a cash register driver describes what its device does.
    /// </summary>
    public static class DeviceFacts
    {
        /// <summary>
        /// The values are the attribute keys themselves. Drivers and readers must use the same
        /// strings, so renaming a value breaks the lookup.
        /// </summary>
        public const string ManufacturerNameAttribute = "ManufacturerName";
        public const string ShouldDisplayDailyZReportInformation = "ShouldDisplayDailyZReportInformation";
        public const string CashReceiptPrinterSupportsCurrentDateTime = "CashReceiptPrinterSupportsCurrentDateTime";
        public const string CashReceiptPrinterCutterSupport = "CashReceiptPrinterCutterSupport";
        public const string IgnoreShortDailyZreport = "IgnoreShortDailyZreport";
        public const string CashReceiptPrinterAllowedSerialBaudRates = "CashReceiptPrinterAllowedSerialBaudRates";
        public const string CashReceiptPrinterSupportsASKTransaction = "CashReceiptPrinterSupportsASKTransaction";
    }
}
