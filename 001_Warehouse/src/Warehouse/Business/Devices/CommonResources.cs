namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Texts of the connector and driver traces and errors.
    /// </summary>
    public static class CommonResources
    {
        public const string TraceTag_SerialTraffic = "SerialTraffic";
        /// <summary>
        /// Also the exception message when a BLE connect fails or times out.
        /// </summary>
        public const string TraceMessage_ConnectFailed = "Connecting to the device failed.";
        public const string TraceMessage_ClearingReceiveBuffer = "Clearing receive buffer: ";
        public const string TraceMessage_RawReceivedInternal = "Received: ";
        /// <summary>
        /// The BLE connector throws this when the GATT write call returns false.
        /// </summary>
        public const string ErrorMessage_WriteTimeoutExpired = "The write timeout expired.";
        public const string ErrorMessage_ReadTimeoutExpired = "The read timeout expired.";
        public const string ErrorMessage_PrintingDeviceIsNotConnected = "The printing device is not connected.";
    }
}
