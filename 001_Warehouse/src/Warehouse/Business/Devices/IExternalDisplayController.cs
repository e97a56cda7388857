namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A customer display with an upper and a lower line.
    /// </summary>
    public interface IExternalDisplayController : IConnectableDevice
    {
        int DisplayCharsPerLine { get; }

        bool IsConnected { get; }

        void DisplayClear ();

        void DisplayClear (bool silent);

        void DisplayText (string text);

        void DisplayUpperText (string text);

        void DisplayLowerText (string text);

        void DisplayLine2 (string text);

        void DisplayNumber (string text);

        void DisplayTotal (string text);

        void DisplayTotalLower (string text);

        void DisplayStartNewSale (string message, bool silent);

        void DisplayStartPayment (double total, double totalReceived, string message, bool silent);

        void DisplayStartPayment (double total, double totalReceived, double remaining, bool silent);

        void DisplayUpdatePayment (double total, string message, bool silent);

        void DisplayUpdatePayment (double totalReceived, double remaining, bool silent);

        void DisplayPaymentReceived (double total, double totalReceived, double change, string message, bool silent);

        /// <summary>
        /// As the other overload, with the change line already formatted for the display.
        /// </summary>
        void DisplayPaymentReceived (double total, double totalReceived, string change, string message, bool silent);
    }
}
