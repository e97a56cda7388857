using System;
using Warehouse.Business.Devices;
using Warehouse.Hardware.Drivers;

/// <summary>
/// The ESC/POS thermal printer base: the model type, the line feeds around a print and the
/// document width come from the device settings and the driver attributes.
/// </summary>
internal abstract class DeviceDriverForTelverio<TCon> : EscPOSPrinter<TCon> where TCon : DeviceConnector, new()
{
    protected bool lineFeedBeforePrint;
    protected bool lineFeedAfterPrint;
    protected string printerModelType;

    /// <summary>
    /// The model the device is saved with, for drivers that change behaviour per model.
    /// </summary>
    protected void SetPrinterModelType(ConnectParametersCollection parameters)
    {
        printerModelType = Owner != null ? Owner.DeviceModel : null;
    }

    /// <summary>
    /// Line feeds before and after a print, from the LineFeedBeforePrint and LineFeedAfterPrint
    /// attributes.
    /// </summary>
    protected void SetLineFeedOptions(ConnectParametersCollection parameters)
    {
        var attributes = GetAttributes();
        object value;
        lineFeedBeforePrint = attributes.TryGetValue("LineFeedBeforePrint", out value) && value is bool && (bool)value;
        lineFeedAfterPrint = attributes.TryGetValue("LineFeedAfterPrint", out value) && value is bool && (bool)value;
    }

    /// <summary>
    /// The characters per line; a saved line width (characters in line) wins over the default.
    /// </summary>
    protected void SetDocumentWidth(ConnectParametersCollection parameters)
    {
        object value;
        if (parameters != null && parameters.TryGetValue(ConnectParameters.CharactersInLine, out value) && value != null)
        {
            int width = Convert.ToInt32(value);
            if (width > 0)
                textCharsPerLine = nonFiscalTextCharsPerLine = fiscalTextCharsPerLine = width;
            receiptWidth = (uint)width;
        }
    }

    protected void SetPrintSettings(ConnectParametersCollection parameters)
    {
        SetDocumentWidth(parameters);
        SetLineFeedOptions(parameters);
    }

    public override void OpenNonFiscal(bool isServiceReceipt)
    {
        if (lineFeedBeforePrint)
            PaperFeed();
    }

    public override void CloseNonFiscal()
    {
        if (lineFeedAfterPrint)
            PaperFeed();
        PaperCut();
    }
}
