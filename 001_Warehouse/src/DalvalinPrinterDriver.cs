/*
 * Drives a receipt printer through a vendor device engine obtained in the constructor, turning the
 * base print-out calls into printer API calls. The constructor never throws: if getting the engine
 * fails, the error is kept and Initialize reports it as the inner exception. Text, QR codes and
 * bitmaps are appended to the printer's content using the alignment and zoom last set.
 * StartPrinting then prints that content and turns the returned status and the callback status
 * into hardware errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Business.Hardware.Dalvalin;
using Android.Graphics;
using Com.Dalvalin.Oaf.Apiv3;
using Com.Dalvalin.Oaf.Apiv3.Device.Printer;
using Mono.Addins;
using QRCoder;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;
using DeviceInfo = Warehouse.Business.Devices.DeviceInfo;

[Extension("/Warehouse/Business/Drivers")]
internal class DalvalinPrinterDriver : DriverPrintOutBase<EmptyDeviceConnector>, IReceiptPrinter
{
    protected readonly IDeviceEngine DeviceEngine;
    /// <summary>
    /// Set only when the engine lookup fails; Initialize passes it on as the inner exception.
    /// </summary>
    private Exception initializationError;
    private HashSet<DeviceCommands> supportedCommands;
    private AlignEnum textAlign = AlignEnum.Left;
    private int zoomX = 1;
    private int zoomY = 1;

    public DalvalinPrinterDriver()
    {
        try
        {
            DeviceEngine = APIProxy.GetDeviceEngine(BusinessDomain.ContextRequest());
        }
        catch (Exception ex)
        {
            initializationError = ex;
        }
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[]
        {
            new DeviceInfo(StringTable.GetString2(-1981894268), StringTable.GetString2(-1981894264)),
            new DeviceInfo(StringTable.GetString2(-1981894268), StringTable.GetString2(-1981894290)),
            new DeviceInfo(StringTable.GetString2(-1981894268), StringTable.GetString2(-1981894333))
        };
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Built once from the base set and then reused: barcode printing is dropped, and
            // status, paper cut and QR code are added.
            if (supportedCommands == null)
            {
                supportedCommands = base.SupportedCommands;
                supportedCommands.Remove(DeviceCommands.PrintBarcode);
                supportedCommands.Add(DeviceCommands.GetStatus);
                supportedCommands.Add(DeviceCommands.PaperCut);
                supportedCommands.Add(DeviceCommands.PrintQRCode);
            }
            return supportedCommands;
        }
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981896069), StringTable.GetString2(-1981894361));
        attributes.Add(StringTable.GetString2(-1981895598), true);
        attributes.Add(StringTable.GetString2(-1981895639), 32);
        attributes.Add(StringTable.GetString2(-1981897372), true);
        attributes.Add(StringTable.GetString2(-1981897351), false);
        attributes.Add(StringTable.GetString2(-1981897391), true);
        attributes.Add(StringTable.GetString2(-1981895186), true);
        attributes.Add(StringTable.GetString2(-1981895220), 0);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        return attributes;
    }

    public override void Initialize()
    {
        // If the engine or printer is null, the lifted comparison is null != 0, which is true, so
        // a missing device throws just as a non-zero init result does; base.Initialize runs only
        // on success.
        if (DeviceEngine?.Printer?.InitPrinter() != 0)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error), initializationError);
        }
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Parameters are applied only before the first connection; a driver that is already
        // connected goes straight to the base call.
        if (!Connector.IsConnected)
        {
            ApplyConnectParameters(parameters);
            ApplyPrintParameters(parameters);
        }
        base.Connect(parameters);
    }

    public override void SetAlignment(TextAlign align)
    {
        switch (align)
        {
            case TextAlign.Left:
                textAlign = AlignEnum.Left;
                break;
            case TextAlign.Center:
                textAlign = AlignEnum.Center;
                break;
            case TextAlign.Right:
                textAlign = AlignEnum.Right;
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString2(-1981894383), align, null);
        }
    }

    protected override void SetZoom(int width, int height)
    {
        zoomX = width;
        zoomY = height;
    }

    public override void PrepareForPrint()
    {
        // The getter adds GetStatus, so with this command set the status is read, and may throw,
        // before the base preparation runs.
        if (SupportedCommands.Contains(DeviceCommands.GetStatus))
        {
            GetStatus();
        }
        base.PrepareForPrint();
    }

    public override void PrintFreeText(string text)
    {
        // Carriage returns become newlines before wrapping, and the result is wrapped to
        // textCharsPerLine.
        text = text.Replace(StringTable.GetString2(-1981895982), StringTable.GetString2(-1981895975));
        text = text.Replace('\r', '\n');
        foreach (string line in Str.WrapLines(text, textCharsPerLine, 100, true))
        {
            bool zoomHeight = zoomY > 1;
            bool zoomWidth = zoomX > 1;
            // When both zoom factors are above 1, size 48 is used with no line options. When only
            // one is above 1, size 24 is used with that axis's zoom flag; for example, zoomX 2 and
            // zoomY 1 takes the ZoomX branch. Factors of 1 or less print plain at 24.
            if (zoomWidth && zoomHeight)
            {
                DeviceEngine.Printer.AppendPrnStr(line, 48, textAlign, false);
            }
            else if (zoomWidth)
            {
                DeviceEngine.Printer.AppendPrnStr(line, 24, textAlign, new LineOptionEntity.Builder().SetZoomX(true).Build());
            }
            else if (zoomHeight)
            {
                DeviceEngine.Printer.AppendPrnStr(line, 24, textAlign, new LineOptionEntity.Builder().SetZoomY(true).Build());
            }
            else
            {
                DeviceEngine.Printer.AppendPrnStr(line, 24, textAlign, false);
            }
        }
    }

    public override void PaperFeed()
    {
        DeviceEngine.Printer.FeedPaper(20);
    }

    public override void PaperCut()
    {
        DeviceEngine.Printer.CutPaper();
    }

    public override void StartPrinting()
    {
        // The listener stores the result it is called with. Both StartPrint's return value and
        // that stored result go through CheckStatus; a result not yet delivered stays 0, which
        // passes.
        base.StartPrinting();
        int status = 0;
        CheckStatus(DeviceEngine.Printer.StartPrint(true, new OnPrintListener(result => status = result)));
        CheckStatus(status);
    }

    public override void PrintQRCode(string data)
    {
        // QRCoder renders the data at error correction level Q with 4 pixels per module, and the
        // decoded Bitmap is disposed after it is appended.
        byte[] qrCode = BitmapByteQRCodeHelper.GetQRCode(data, QRCodeGenerator.ECCLevel.Q, 4);
        using (Bitmap bitmap = BitmapFactory.DecodeByteArray(qrCode, 0, qrCode.Length))
        {
            DeviceEngine.Printer.AppendImage(bitmap, textAlign);
        }
    }

    public override void PrintBitmap(BitArray pixels, int width, int height, int lineHeight)
    {
        Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888, false);
        int index = 0;
        // Bits are read row by row, so pixel (x, y) is bit y * width + x, and a set bit prints
        // black; for example, with width 3, pixel (0, 1) is bit 3.
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                bitmap.SetPixel(x, y, pixels[index++] ? Color.Black : Color.White);
            }
        }
        DeviceEngine.Printer.AppendImage(bitmap, textAlign);
    }

    public override void GetStatus()
    {
        // Unlike Initialize, this error carries no inner exception, even if the constructor
        // failed.
        if (DeviceEngine?.Printer == null)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error), (Exception) null);
        }
        CheckStatus(DeviceEngine.Printer.Status);
    }

    private static void CheckStatus(int status)
    {
        // The listed negative codes map onto three error messages, with -1, -1001, -1007 and -1009
        // sharing one; any other value, including 0, returns without error.
        switch (status)
        {
            case -1005:
                throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892890), HardwareErrorSeverity.Error), (Exception) null);
            case -1008:
                throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892888), HardwareErrorSeverity.Error), (Exception) null);
            case -1:
            case -1001:
            case -1007:
            case -1009:
                throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892928), HardwareErrorSeverity.Error), (Exception) null);
        }
    }
}
