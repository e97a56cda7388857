/*
 * Drives a built-in printer through the Printer class instead of writing bytes to a connector,
 * which is an EmptyDeviceConnector here. OpenFiscal and OpenNonFiscal open the printer, the text,
 * alignment and font-zoom calls go to it, and PaperCut closes it. A receipt therefore runs as
 * open, print, then PaperCut. Initialize opens and closes the printer once and reads
 * Printer.Version. Connect sets a 32-character width and 3 blank lines before the cut.
 */
using Android.PT.Printer;
using Mono.Addins;
using System;
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

namespace Android.Business;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class ZCS520FP02Driver : FiscalPrinterDriver3<EmptyDeviceConnector>
{
    /// <summary>
    /// The field is static, so every instance shares one Printer, and each constructor replaces it
    /// with a new one.
    /// </summary>
    private static Printer printer;

    private HashSet<DeviceCommands> supportedCommands;

    public ZCS520FP02Driver()
    {
        printer = new Printer();
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[]
        {
            new DeviceInfo("ZCS520", "FP02"),
        };
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            if (supportedCommands == null)
            {
                // Like the other drivers, it caches the base command set without the test command,
                // built once on first read.
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Remove(DeviceCommands.Test);
            }
            return supportedCommands;
        }
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();
        attributes.Add("Cyrilic", true);
        attributes.Add("InternalBarcodePrintingSupported", true);
        attributes.Add("EAN128Supported", false);
        attributes.Add("CustomBarcodeStyleSupported", true);
        attributes.Add("ExecuteCommandsFromFiles", true);
        attributes.Add("NumberOfLineFeedsAfterText", true);
        attributes.Add("PrintLogoCommand", "IMAGE_PRINT {0} {1}");
        attributes.Add("InitTextBufferInsteadCutCommand", 2);
        return attributes;
    }

    public override void Initialize()
    {
        printer.Open();
        _ = Printer.Version;
        printer.Close();
    }

    public override void Connect(ConnectParametersCollection connectParameters)
    {
        // The width and blank-line count are set only when the connector is not yet open.
        if (!Connector.IsConnected)
        {
            textCharsPerLine = 32;
            blankLinesBeforeCut = 3;
        }

        base.Connect(connectParameters);
    }

    public override void OpenNonFiscal(bool setPassword)
    {
        // Opening the printer here pairs with PaperCut, which closes it at the end of the
        // document.
        printer.Open();
        base.OpenNonFiscal(setPassword);
    }

    public override void OpenFiscal()
    {
        printer.Open();
        base.OpenFiscal();
    }

    public override void SetAlignment(TextAlign textAlign)
    {
        switch (textAlign)
        {
            // Any alignment other than Center or Right, including Left, prints left-aligned.
            default:
                printer.SetAlignment(Printer.AlignMent.Alignleft);
                break;
            case TextAlign.Center:
                printer.SetAlignment(Printer.AlignMent.Aligncenter);
                break;
            case TextAlign.Right:
                printer.SetAlignment(Printer.AlignMent.Alignright);
                break;
        }
        // The chosen alignment is stored in currentAlignment, since only the Printer object holds
        // the real setting.
        currentAlignment = textAlign;
    }

    protected override void SendPrintMode(int widthMultiplier, int heightMultiplier)
    {
        printer.SetFontwidthZoomIn(widthMultiplier);
        printer.SetFontHeightZoomIn(heightMultiplier);
    }

    public override void PrintFreeText(string value)
    {
        // Backspaces are dropped and each CR becomes LF, so "a\r\nb" turns into "a\n\nb" with an
        // empty line between. The text is then wrapped by WrapLines using textCharsPerLine as the
        // width.
        value = value.Replace("\b", string.Empty);
        value = value.Replace('\r', '\n');
        var wrappedLines = value.WrapLines(textCharsPerLine, 100, true);
        foreach (string line in wrappedLines)
        {
            printer.PrintString(line);
        }
    }

    public override void PaperFeed()
    {
        // A paper feed is two newline characters printed as text.
        printer.PrintString("\n\n");
    }

    public override void PaperCut()
    {
        // Cutting only closes the printer. The blank lines before the cut come from
        // blankLinesBeforeCut, which Connect sets to 3.
        printer.Close();
    }

}
