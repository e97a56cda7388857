namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Texts and event names of the device manager.
    /// </summary>
    public static class SR
    {
        public static class Device
        {
            public const string ErrorNoBudgetDisplay = "No customer display is set up.";
            public const string ErrorNoCardReader = "No card reader is set up.";
            public const string ErrorNoCashDrawer = "No cash drawer is set up.";
            public const string ErrorNoCustomerOrderPrinter = "No customer order printer is set up.";
            public const string ErrorNoElectronicScale = "No electronic scale is set up.";

            public static string ErrorDeviceNotSupported(string deviceType)
            {
                return string.Format("The device driver does not support the role: {0}.", deviceType);
            }

            /// <summary>
            /// Names of the device roles.
            /// </summary>
            public static class DeviceType
            {
                /// <summary>The customer order printer.</summary>
                public const string COP = "customer order printer";
            }
        }

        /// <summary>
        /// Device roles and the categories of the device events tracked.
        /// </summary>
        public static class Devices
        {
            public const string CashReceiptPrinter = "cash receipt printer";
            public const string CardReader = "card reader";
            public const string NoDefaultCashReceiptPrinter = "No cash receipt printer is set up.";
            public const string Automation = "Devices/Automation";
            public const string Hardware = "Devices/Hardware";
            public const string Services = "Devices/Services";
        }
    }
}
