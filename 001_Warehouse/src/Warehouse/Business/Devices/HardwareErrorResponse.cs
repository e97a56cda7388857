namespace Warehouse.Business.Devices
{
    /// <summary>
    /// What the user chose when a device error was shown: the button pressed and what to do next.
    /// </summary>
    public struct HardwareErrorResponse
    {
        public MessageButtons Button { get; set; }

        public bool Retry { get; set; }

        public bool RetryWithoutPrint { get; set; }

        public bool CancelLastReceipt { get; set; }

        public bool AskForPayment { get; set; }

        public bool RunZReport { get; set; }
    }
}
