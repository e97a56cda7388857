using Warehouse.Business.Devices;
using Warehouse.Business.Operations;

/// <summary>
/// The receipt layout of the localization that prints a pre-footer (e.g. the fiscal signature
/// block) between the totals and the footer.
/// </summary>
internal class LocalizedReceiptPrinter<TConnector> : ReceiptPrinterBase<TConnector> where TConnector : DeviceConnector, new()
{
    public LocalizedReceiptPrinter(FiscalPrinterDriver3<TConnector> printer)
        : base(printer)
    {
    }

    /// <summary>
    /// Prints the pre-footer text centred, one line per text line.
    /// </summary>
    public virtual void PrintPreFooter(string text, Operation operation)
    {
        if (string.IsNullOrEmpty(text))
            return;

        Printer.SetAlignment(DriverBase.TextAlign.Center);
        Printer.PrintFormattedLines(text);
        Printer.SetAlignment(DriverBase.TextAlign.Left);
    }
}
