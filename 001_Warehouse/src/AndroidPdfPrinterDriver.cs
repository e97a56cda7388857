/*
 * Collects receipt output as an in-memory list of text and bitmap lines and, on flush, draws them
 * onto a single PDF page that is saved to external storage and opened in a viewer. Print calls add
 * items to _items, each carrying the alignment current at that moment, and text lines also carry
 * the current scale. OpenFiscal and OpenNonFiscal clear that list so each receipt starts empty.
 * FlushLines sizes the page from the summed item heights, draws the items top to bottom, saves the
 * file under the next numbered name and starts a view intent from a background task. The line
 * height and character width measured in the constructor set every size used in the layout.
 */
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.Support.V4.Content;
using Android.Text;
using QRCoder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Environments;
using Warehouse.Data;
using Warehouse.Hardware;
using Math = System.Math;
using Path = System.IO.Path;
using TextAlign = Warehouse.Business.Devices.DriverBase.TextAlign;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
sealed class AndroidPdfPrinterDriver : DeviceDriver<EmptyDeviceConnector>
{
    #region Constants and fields

    /// <summary>
    /// Height in pixels of one unscaled text line: font bottom minus top plus leading, rounded up.
    /// For example, top -10.2, bottom 2.6 and no leading give ceiling(12.8) = 13.
    /// </summary>
    private readonly int _lineHeight;
    /// <summary>
    /// Width of "W" in the asset font, rounded up; the page width is textCharsPerLine times this
    /// value.
    /// </summary>
    private readonly int _charWidth;
    private readonly TextPaint _painter;
    /// <summary>
    /// Built on the first read of SupportedCommands and then reused.
    /// </summary>
    private HashSet<DeviceCommands> _supportedCommands;
    /// <summary>
    /// Lines waiting to be drawn for the current receipt, in print order; cleared on open and after
    /// a flush.
    /// </summary>
    private readonly List<PrintLine> _items = new List<PrintLine>();
    /// <summary>
    /// Set by SetScale and copied into each TextLine as it is created, so a later scale change
    /// leaves lines already queued untouched.
    /// </summary>
    private int _scaleX = 1;
    private int _scaleY = 1;

    #endregion

    #region Constructors

    public AndroidPdfPrinterDriver()
    {
        // With no context or display metrics, the constructor returns early and the painter and
        // the metrics stay unset.
        var display = BusinessDomain.ContextRequest()?.Resources?.DisplayMetrics;
        if (display == null)
            return;

        _painter = new TextPaint();
        _painter.SetStyle(Paint.Style.Fill);
        // Eight density-independent units converted to pixels, e.g. 16 px at density 2.
        _painter.TextSize = 8 * display.Density;
        _painter.SetTypeface(Typeface.CreateFromAsset(BusinessDomain.ContextRequest().Assets, "6x12-normal.ttf"));
        _painter.Color = Color.Black;

        var fm = _painter.GetFontMetrics();
        _lineHeight = (int)Math.Ceiling(fm.Bottom - fm.Top + fm.Leading);
        _charWidth = (int)Math.Ceiling(_painter.MeasureText("W"));
    }

    #endregion

    #region Overrides of DeviceDriver

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] { new DeviceInfo("Nothing") };
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            if (_supportedCommands == null)
            {
                // Copies the base driver's command set and removes QRCode from the copy.
                _supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                _supportedCommands.Remove(DeviceCommands.QRCode);
            }
            return _supportedCommands;
        }
    }

    public override string Description
    {
        get { return Translator.GetString("Nothing device driver"); }
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        // A new dictionary of fixed constant values is built on every call.
        var attr = new SerializableDictionary<string, object>();
        attr.Add("DriverFileExt", ".DRIVER");
        attr.Add("EOJRequired", true);
        attr.Add("RoundingCodes", 48);
        attr.Add("SetNonFiscalForDepartamentVoida", true);
        attr.Add("SetNonFiscalForReceiptVoida", false);
        attr.Add("GetDVersionFromDriver", true);
        attr.Add("SetItemCodeFromSifraRobe", true);
        attr.Add("SetItemCodeForDepartmentFromProductCode", true);
        attr.Add("CenterWholeNonFiscalHeading", true);
        attr.Add("CharsPerLine", 8);
        return attr;
    }

    public override void Connect(ConnectParametersCollection cpc)
    {
        // Connection setup and the encoding are applied only when the connector is not already
        // connected; base.Connect runs in both cases.
        if (!Connector.IsConnected)
        {
            InitializeConnect(cpc);
            SetEncoding(Encoding.Default);
        }
        base.Connect(cpc);
    }

    public override void OpenNonFiscal(bool printHeader)
    {
        // Drops lines left from an earlier receipt before the base opens the new one.
        _items.Clear();
        base.OpenNonFiscal(printHeader);
    }

    public override void OpenFiscal()
    {
        _items.Clear();
        base.OpenFiscal();
    }

    protected override void SetScale(int x, int y)
    {
        // Only stores the factors; they take effect on text lines added afterwards.
        _scaleX = x;
        _scaleY = y;
    }

    public override void PrintFreeText(string line)
    {
        // Carriage returns become newlines so that WrapLines treats them as line breaks.
        line = line.Replace(ExecutionHelper.CP1250Sign, ExecutionHelper.FontPrintSign);
        line = line.Replace('\r', '\n');
        // Each wrapped piece becomes its own TextLine with the current scale and alignment.
        var lines = Str.WrapLines(line, textCharsPerLine, 100, true);
        foreach (var msg in lines)
        {
            var textLine = new TextLine();
            textLine.SetScaleX(_scaleX);
            textLine.SetScaleY(_scaleY);
            textLine.SetAlignment(currentAlignment);
            textLine.SetText(msg);
            _items.Add(textLine);
        }
    }

    public override void PaperFeed()
    {
        // A feed is a free-text line holding only a newline, so it takes one line of height at the
        // current vertical scale.
        PrintFreeText(Str.NewLineString());
    }

    public override void PrintQRCode(string qr)
    {
        // The QR image bytes are decoded into an Android bitmap and queued like any other image,
        // at the pixel size the helper produced.
        var bs = BitmapByteQRCodeHelper.GetQRCode(qr, QRCodeGenerator.ECCLevel.Q, 4);
        var bitmap = BitmapFactory.DecodeByteArray(bs, 0, bs.Length);
        var bitmapLine = new BitmapLine();
        bitmapLine.SetAlignment(currentAlignment);
        bitmapLine.SetBitmap(bitmap);
        _items.Add(bitmapLine);
    }

    public override void PrintBitmap(BitArray bits, int ItemWidth, int ItemHeight, int ItemPar)
    {
        // Bits are read row by row, left to right, so pixel (x, y) uses bit y * ItemWidth + x; a
        // set bit is black and a clear bit is white. For example, a 3x2 image takes bits 0 to 2
        // for its top row and bits 3 to 5 for its bottom row.
        var bitmap = Bitmap.CreateBitmap(ItemWidth, ItemHeight, Bitmap.Config.Argb8888, false);
        var i = 0;
        for (int y = 0; y < ItemHeight; y++)
        {
            for (int x = 0; x < ItemWidth; x++)
            {
                bitmap.SetPixel(x, y, bits[i++] ? Color.Black : Color.White);
            }
        }
        var bitmapLine = new BitmapLine();
        bitmapLine.SetAlignment(currentAlignment);
        bitmapLine.SetBitmap(bitmap);
        _items.Add(bitmapLine);
    }

    public override void FlushLines()
    {
        // With nothing queued, no PDF is made and only the base flush runs.
        if (_items.Count == 0)
        {
            base.FlushLines();
            return;
        }

        // The page height is the sum of the item heights, each including 2 px of padding, which
        // matches how far y advances in the loop below.
        var totalItemsHeight = _items.Sum(it => GetItemHeight(it));
        var pageWidth = textCharsPerLine * _charWidth;
        var document = new PdfDocument();
        // The page is one character wider than the text area, and each item is drawn half a
        // character in as a margin. For example, 32 characters of 7 px give pageWidth 224, a page
        // 231 px wide and an offset of 3.
        var pageInfo = new PdfDocument.PageInfo.Builder(pageWidth + _charWidth, totalItemsHeight, 1).Create();

        var page = document.StartPage(pageInfo);
        var canvas = page.Canvas;
        var y = 0;
        var horizontalOffset = _charWidth / 2;
        foreach (var item in _items)
        {
            // Left alignment keeps the shift at 0; only Center and Right change it.
            int shiftX = 0;

            //Handle text
            if (item is TextLine text)
            {
                switch (text.GetAlignment())
                {
                    case TextAlign.Center:
                        // The centering shift is measured on the text width times the line's
                        // horizontal scale, matching the scaled drawing below.
                        shiftX = (int)((pageWidth - _painter.MeasureText(text.GetText()) * text.GetScaleX()) / 2);
                        break;
                    case TextAlign.Right:
                        // Places the end of the scaled text at pageWidth, before the
                        // half-character margin is added.
                        shiftX = (int)(pageWidth - _painter.MeasureText(text.GetText()) * text.GetScaleX());
                        break;
                }

                // The layout wraps at pageWidth in unscaled pixels, and the canvas scale is
                // applied on top of it.
                var textLayout = StaticLayout.Builder.Obtain(text.GetText(), 0, text.GetText().Length, _painter, pageWidth)
                    .SetLineSpacing(0, 1)
                    .SetIncludePad(false)
                    .Build();

                // Save and Restore keep the translate and scale to this line, so the next item
                // starts from the unscaled origin.
                canvas.Save();
                canvas.Translate(shiftX + horizontalOffset, y);
                canvas.Scale(text.GetScaleX(), text.GetScaleY());

                textLayout.Draw(canvas);

                canvas.Restore();
                // Advances by the scaled line height plus the same 2 px that GetItemHeight adds,
                // so the drawing fills the page height computed above.
                y += text.GetHeight(_lineHeight) + 2; //+2 padding
            }
            //Handle image
            else if (item is BitmapLine bmp)
            {
                switch (bmp.GetAlignment())
                {
                    case TextAlign.Center:
                        // Bitmaps are not scaled, so their own pixel width is used; a 100 px image
                        // on a 224 px page gets a shift of 62.
                        shiftX = (pageWidth - bmp.GetBitmap().Width) / 2;
                        break;
                    case TextAlign.Right:
                        shiftX = pageWidth - bmp.GetBitmap().Width;
                        break;
                }
                canvas.DrawBitmap(bmp.GetBitmap(), shiftX + horizontalOffset, y, null);
                y += bmp.GetBitmap().Height + 2; //+2 padding
                // The bitmap is released right after it is drawn.
                bmp.GetBitmap().Dispose();
            }
        }
        // The page must be finished before WriteTo; the finally block closes the document even
        // when saving fails.
        document.FinishPage(page);
        try
        {
            var ctx = BusinessDomain.ContextRequest();
            // Uses the first external cache directory and falls back to the external Documents
            // files directory when there is none.
            Java.IO.File[] dirs = ctx.GetExternalCacheDirs();
            Java.IO.File externalDir = (dirs != null && dirs.Length > 0)
                                            ? dirs[0]
                                            : ctx.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments);
            string extPath = externalDir?.Path;

            // Stays 0 when no earlier files are found, so the first file gets index 00001.
            var largestInd = 0;
            foreach (var file in Directory.GetFiles(extPath, "dordeno-debug-*.pdf"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                // The index is taken from the last five characters of the file name. For example,
                // "dordeno-debug-00007" gives 7, so the next file is 00008. Names whose tail does
                // not parse are skipped.
                if (name.Length >= 5 && int.TryParse(name.Substring(name.Length - 5), out var ind))
                    if (ind > largestInd)
                        largestInd = ind;
            }

            // The index is padded to five digits with invariant-culture digits, so the tail parse
            // above reads it back.
            var path = Path.Combine(extPath, "dordeno-debug-" + (largestInd + 1).ToString(CultureInfo.InvariantCulture).PadLeft(5, '0') + ".pdf");
            using (var stream = File.OpenWrite(path))
            {
                document.WriteTo(stream);
            }

            // The viewer starts on a background task after a one-second wait; its errors are
            // logged there and never reach the caller.
            DataHelper.FireAndForget(() =>
            {
                System.Threading.Thread.Sleep(1000);
                try
                {
                    var file = new Java.IO.File(path);
                    // The file is shared as a content URI through the FileProvider whose authority
                    // is the package name plus ".FileProvider", and read permission is granted so
                    // a viewer can open it.
                    var uri = FileProvider.GetUriForFile(ctx, ctx.PackageName + ".FileProvider", file);
                    ctx.GrantUriPermission(ctx.PackageName, uri, Android.Content.ActivityFlags.GrantReadUriPermission);

                    var intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                    intent.SetDataAndType(uri, "application/pdf");
                    // NewTask lets the activity start from a context that is not an activity.
                    intent.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission | Android.Content.ActivityFlags.NewTask);

                    ctx.StartActivity(intent);
                }
                catch (System.Exception ex)
                {
                    ErrorHandling.LogException(ex);
                }
            });
        }
        catch (Exception ex)
        {
            // Errors while finding the folder or saving are logged and not rethrown, so the queue
            // is still cleared and the base flush still runs.
            ErrorHandling.LogException(ex);
        }
        finally
        {
            document.Close();
        }

        _items.Clear();
        base.FlushLines();
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// Sends nothing; output goes only to the PDF.
    /// </summary>
    protected override void SendMessageWithAnswer(int timeout, params byte[] messageParts)
    {
    }

    private int GetItemHeight(PrintLine item)
    {
        // Adds the same 2 px of padding that the drawing loop adds after each item.
        return item.GetHeight(_lineHeight) + 2;
    }

    #endregion

    #region Nested types

    /// <summary>
    /// One queued image; its height is the bitmap's pixel height and does not depend on the line
    /// height.
    /// </summary>
    private sealed class BitmapLine : PrintLine
    {
        private Bitmap _bitmap;

        /// <summary>Gets bitmap</summary>
        /// <returns>returns bitmap value</returns>
        public Bitmap GetBitmap()
        {
            return _bitmap;
        }

        /// <summary>Sets bitmap</summary>
        /// <param name="value">value to be assigned to bitmap</param>
        public void SetBitmap(Bitmap value)
        {
            _bitmap = value;
        }

        public override int GetHeight(int lineHeight)
        {
            return GetBitmap().Height;
        }
    }

    /// <summary>
    /// One wrapped text line with the scale it was created with; its height is scaleY times the
    /// base line height, e.g. 2 × 13 = 26.
    /// </summary>
    private sealed class TextLine : PrintLine
    {
        private int _scaleX;
        private int _scaleY;
        private string _text;

        public int GetScaleX()
        {
            return _scaleX;
        }

        public void SetScaleX(int value)
        {
            _scaleX = value;
        }

        public int GetScaleY()
        {
            return _scaleY;
        }

        public void SetScaleY(int value)
        {
            _scaleY = value;
        }

        public string GetText()
        {
            return _text;
        }

        public void SetText(string value)
        {
            _text = value;
        }

        public override int GetHeight(int lineHeight)
        {
            return this.GetScaleY() * lineHeight;
        }
    }

    /// <summary>
    /// Base of the queued items: an alignment, plus a height worked out from the base text line
    /// height. An item whose alignment is never set keeps the enum's default value.
    /// </summary>
    private abstract class PrintLine
    {
        private TextAlign _alignment;

        public abstract int GetHeight(int lineHeight);

        public TextAlign GetAlignment()
        {
            return _alignment;
        }

        public void SetAlignment(TextAlign value)
        {
            _alignment = value;
        }
    }

    #endregion
}
