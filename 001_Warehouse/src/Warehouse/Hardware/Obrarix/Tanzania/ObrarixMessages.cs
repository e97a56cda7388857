namespace Warehouse.Hardware.Obrarix.Tanzania
{
    /// <summary>
    /// Messages and markers of the Tanzanian virtual fiscal device driver.
    /// </summary>
    public static class ObrarixMessages
    {
        public const string InternalError = "The fiscal service returned an internal error.";
        public const string ThereIsNoDeclaredCertificate = "No certificate is declared for the fiscal device.";
        public const string BridgeValid = "connected";
        public const string BridgeInvalid = "not connected";

        /// <summary>The fiscal memory id a Z report record is stored with.</summary>
        public const string ZReport = "ZREPORT";

        /// <summary>The fiscal memory id of a Z report message record.</summary>
        public const string MessageZReport = "ZREPORT_MESSAGE";

        /// <summary>The fiscal memory id of a receipt that was not sent yet.</summary>
        public const string HasNotBeenSent = "NOT_SENT";

        /// <summary>
        /// Status text: {0} connection, {1} time of the last Z report sent, {2} Z reports, {3}
        /// receipts sent, {4} token payload.
        /// </summary>
        public const string DriverStatus = "Fiscal service: {0}. Last Z report sent: {1}. Z reports: {2}. Receipts sent: {3}. Token: {4}";

        public const string LastZReportSentTimeFormat = "yyyy-MM-dd HH:mm:ss";
    }
}
