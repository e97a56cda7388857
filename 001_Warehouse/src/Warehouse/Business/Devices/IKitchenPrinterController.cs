namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A printer of kitchen and customer order slips.
    /// </summary>
    public interface IKitchenPrinterController : IConnectableDevice
    {
        int TextCharsPerLine { get; }

        /// <summary>
        /// The ICL printers print this as non-fiscal text, so a line of "---" alone becomes a
        /// full-width separator.
        /// </summary>
        void PrintFreeText (string text);

        void PaperFeed ();

        void PaperCut ();

        void KitchenPrinterStartDocument (string headerLine1, string headerLine2, string headerLine3, string headerLine4,
            string supplierNumberLine, string taxNumberLine);

        void KitchenPrinterPrintText (string left, string right, bool silent);

        void KitchenPrinterEndDocument (object notes, object footer, object closing, string details, object totals, object adjustments, string totalLine);
    }
}
