namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase
    {
        /// <summary>
        /// Error codes put into the ErrorState of a device that failed to connect.
        /// </summary>
        private static class Resources
        {
            public const string FPConnectionRefused = "FPConnectionRefused";
            public const string ErrorSDC = "ErrorSDC";
            public const string ErrorBarcode = "ErrorBarcode";
            public const string DriverHardwareDisconnected = "DriverHardwareDisconnected";
            public const string ErrorIncorrectInterface = "ErrorIncorrectInterface";
        }
    }
}
