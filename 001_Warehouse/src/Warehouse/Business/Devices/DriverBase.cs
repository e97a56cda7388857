using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The root of every device driver. The device manager creates drivers through it, asks for
    /// the devices and commands they support, and talks to them through the controller
    /// interfaces. A driver overrides what its device does; every controller member has a
    /// default here, so a driver can declare any controller interface and override only the
    /// commands it lists in <see cref="SupportedCommands"/>. Defaults of commands a device cannot
    /// carry out throw <see cref="NotSupportedException"/>.
    /// </summary>
    public abstract partial class DriverBase : IConnectableDevice, IDisposable
    {
        public enum TextAlign
        {
            Left,
            Center,
            Right
        }

        public const int WINDOWS_CEE_CODE_PAGE = 1250;
        public const int WINDOWS_CYR_CODE_PAGE = 1251;
        public const int DOS_RUS_CODE_PAGE = 866;
        public const int ISO_8859_5_CODE_PAGE = 28595;
        /// <summary>The Bulgarian DOS code page (MIK). It has no system encoding; see <see cref="GetEncoding"/>.</summary>
        public const int DOS_MIK_CODE_PAGE = 3021;

        protected ErrorState lastErrorState = new ErrorState();
        private HashSet<DeviceCommands> defaultCommands;

        public Device Owner { get; set; }

        public int ReferenceCount { get; set; }

        public virtual ErrorState LastErrorState
        {
            get { return lastErrorState; }
        }

        /// <summary>
        /// False hides the driver from the list of drivers, e.g. when the platform lacks what it
        /// needs.
        /// </summary>
        public virtual bool IsAvailable
        {
            get { return true; }
        }

        public virtual HashSet<DeviceCommands> SupportedCommands
        {
            // Created empty on first read and kept, so every read returns the same set; adding to
            // it changes what this driver reports. Drivers list their commands by overriding this.
            get { return defaultCommands ?? (defaultCommands = new HashSet<DeviceCommands>()); }
        }

        /// <summary>
        /// The driver's display name.
        /// </summary>
        public virtual string Name
        {
            get { return GetType().Name; }
        }

        public virtual string Description
        {
            get { return string.Empty; }
        }

        public virtual DeviceInfo[] GetSupportedDevices()
        {
            return new DeviceInfo[0];
        }

        public virtual SerializableDictionary<string, object> GetAttributes()
        {
            return new SerializableDictionary<string, object>();
        }

        #region Connection

        /// <summary>
        /// Connects with the settings of <see cref="Owner"/>.
        /// </summary>
        public virtual void Connect()
        {
            // Without an owner the driver connects with an empty parameter collection rather than
            // null.
            Connect(Owner != null ? Owner.GetParameters() : new ConnectParametersCollection());
        }

        public virtual void Connect(ConnectParametersCollection parameters)
        {
            // The base ignores the parameters and only initializes; an override that skips this
            // call must call Initialize itself.
            Initialize();
        }

        public virtual void Disconnect()
        {
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Re-reads what the driver caches between receipts (e.g. the licence).
        /// </summary>
        public virtual void Reinit()
        {
        }

        public virtual void Delete()
        {
            Delete(Owner != null ? Owner.GetParameters() : new ConnectParametersCollection());
        }

        public virtual void Delete(ConnectParametersCollection parameters)
        {
        }

        public virtual void GetStatus()
        {
        }

        /// <summary>
        /// Checks that the device answers; the default asks for its status.
        /// </summary>
        public virtual void Ping()
        {
            // The base GetStatus does nothing, so Ping succeeds without touching the device unless
            // GetStatus is overridden.
            GetStatus();
        }

        public virtual bool CheckHasFiscalMemory()
        {
            return false;
        }

        public virtual void Dispose()
        {
            // Disposing always disconnects; the base Disconnect does nothing.
            Disconnect();
        }

        #endregion

        #region Text helpers

        /// <summary>
        /// Pads or cuts the text to the width with the given alignment.
        /// </summary>
        public static string GetAlignedString(string text, int width, TextAlign align)
        {
            text = text ?? string.Empty;
            // A zero or negative width returns the text unchanged, with null turned into an empty
            // string.
            if (width <= 0)
                return text;

            // Text that is too long keeps its start and is cut to the width, whatever the
            // alignment.
            if (text.Length >= width)
                return text.Substring(0, width);

            switch (align)
            {
                case TextAlign.Center:
                    // An odd remainder goes to the right: width 10 and "abc" give 3 spaces before
                    // and 4 after.
                    int left = (width - text.Length) / 2;
                    return new string(' ', left) + text + new string(' ', width - text.Length - left);
                case TextAlign.Right:
                    return text.PadLeft(width);
                default:
                    return text.PadRight(width);
            }
        }

        public static string GetSeparatorLine(int width)
        {
            // A negative width gives an empty line rather than an exception.
            return new string('-', Math.Max(width, 0));
        }

        /// <summary>
        /// The encoding of a code page. The MIK code page has no system encoding; it is served by
        /// the Cyrillic DOS code page, which shares its Latin half.
        /// </summary>
        public static Encoding GetEncoding(int codePage)
        {
            if (codePage == DOS_MIK_CODE_PAGE)
                codePage = DOS_RUS_CODE_PAGE;

            try
            {
                return Encoding.GetEncoding(codePage);
            }
            catch (Exception)
            {
                // An unknown code page falls back to ASCII, so characters outside it are written
                // as '?'.
                return Encoding.ASCII;
            }
        }

        #endregion

        #region Cash receipt printer

        public virtual int NonFiscalTextCharsPerLine
        {
            get { return 32; }
        }

        public virtual int FiscalTextCharsPerLine
        {
            // The fiscal width follows the non-fiscal width (32 by default) unless a driver
            // overrides it.
            get { return NonFiscalTextCharsPerLine; }
        }

        public virtual FiscalPrinterTaxGroup DefaultTaxGroup
        {
            get { return FiscalPrinterTaxGroup.A; }
        }

        public virtual bool PrintTotalOnly
        {
            get { return false; }
        }

        private DeviceInfo deviceInfo;

        /// <summary>
        /// What is known about the connected device: the first supported model, and after
        /// <see cref="UpdateDeviceParameters"/> the last receipt number.
        /// </summary>
        public DeviceInfo DeviceInfo
        {
            get
            {
                // Built once and cached, so a later change in GetSupportedDevices is not seen. A
                // null or empty list gives a DeviceInfo with an empty name.
                if (deviceInfo == null)
                {
                    var supported = GetSupportedDevices();
                    deviceInfo = supported != null && supported.Length > 0 ?
                        new DeviceInfo(supported[0].Make, supported[0].Model) : new DeviceInfo(string.Empty);
                }
                return deviceInfo;
            }
        }

        public virtual void UpdateDeviceParameters()
        {
            string number;
            GetLastDocumentNumber(out number);
            // The base GetLastDocumentNumber throws NotSupportedException, so this works only on
            // drivers that override it.
            DeviceInfo.LastReceiptId = number;
        }

        public virtual void InitFiscal(int pointOfSale, int detailsCount, int serviceDetailsCount, int paymentsCount)
        {
        }

        public virtual void SetTitleFiscal(string title)
        {
        }

        /// <summary>
        /// Prints the receipt header: the cashier's name.
        /// </summary>
        public virtual void PrintReceipt(ReceiptHeader header)
        {
            // Without a cashier nothing is printed; otherwise the name goes through
            // PrintTextFiscal, which throws unless overridden.
            if (header != null && !string.IsNullOrEmpty(header.Cashier))
                PrintTextFiscal(header.Cashier, TextAlign.Left);
        }

        public virtual void FiscalReceiptPrintText(string text)
        {
            PrintTextFiscal(text, TextAlign.Left);
        }

        /// <summary>
        /// Marks the receipt as a copy; devices that print the copy marking themselves need nothing.
        /// </summary>
        public virtual void FiscalReceiptCopyText()
        {
        }

        public virtual void PrintSignature(SaleSignature signature)
        {
            if (signature == null)
                return;

            // Printed in this fixed order, centered; null or blank parts are skipped.
            foreach (string text in new[] { signature.InternalInfo, signature.ReceiptInfo, signature.DeviceId })
                if (!string.IsNullOrWhiteSpace(text))
                    PrintTextFiscal(text, TextAlign.Center);
        }

        public virtual void PrintBarcode(BarcodeType barcodeType, string data, bool printNumber)
        {
            throw new NotSupportedException();
        }

        public virtual bool CancelFiscalReceipt()
        {
            bool cancelled;
            // Depends on the driver overriding CancelFiscalOperation; the base throws.
            CancelFiscalOperation(out cancelled);
            return cancelled;
        }

        public virtual void RegisterCashExtended(double amount, string operatorName, string operatorPassword)
        {
            // The default drops the operator name and password.
            RegisterCash(amount);
        }

        public virtual void GetDateTime(out DateTime value)
        {
            throw new NotSupportedException();
        }

        public virtual void SetDateTime(DateTime value)
        {
            throw new NotSupportedException();
        }

        public virtual void SetOrderCode(long code)
        {
        }

        public virtual void SetReceiptCode(string code)
        {
        }

        public virtual void OpenNonFiscal(bool isServiceReceipt)
        {
            throw new NotSupportedException();
        }

        public virtual void PrintTitleNonFiscal(string title)
        {
            // Titles longer than NonFiscalTextCharsPerLine are cut to it.
            PrintTextNonFiscal(GetAlignedString(title, NonFiscalTextCharsPerLine, TextAlign.Center));
        }

        public virtual void PrintTextNonFiscal(string text)
        {
            throw new NotSupportedException();
        }

        public virtual void PrintFormattedTextNonFiscal(string text)
        {
            // CRLF and LF both end a line, so "a\r\nb\n" prints three lines: "a", "b" and an empty
            // one. Null text prints one empty line.
            foreach (string line in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
                PrintTextNonFiscal(line);
        }

        public virtual void PrintKeyValueNonFiscal(string key, string value, string filler)
        {
            key = key ?? string.Empty;
            value = value ?? string.Empty;
            // Only the first character of the filler is used; a null or empty filler means a
            // space.
            char fill = string.IsNullOrEmpty(filler) ? ' ' : filler[0];
            int width = NonFiscalTextCharsPerLine;
            int pad = width - key.Length - value.Length;
            // With width 32, "Total" and "12.50" get 22 fillers between them. When key and value
            // do not fit, they are joined by one space and the line is longer than the width, not
            // cut.
            PrintTextNonFiscal(pad > 0 ? key + new string(fill, pad) + value : key + " " + value);
        }

        public virtual void AddItemNonFiscal(long itemId, string itemCode, string itemName, long groupId, double quantity, string measUnit,
            double price, double vatRate, double discount, FiscalPrinterTaxGroup taxGroup, string note, string[] additionalLines)
        {
            throw new NotSupportedException();
        }

        public virtual void AddModifiedItemNonFiscal(long itemId, string itemCode, string itemName, long groupId, double modifiedQuantity,
            double quantity, string measUnit, double price, double vatRate, double discount, FiscalPrinterTaxGroup taxGroup,
            string modifierText, string note, string[] modifierLines, string[] additionalLines)
        {
            throw new NotSupportedException();
        }

        public virtual void CloseNonFiscal()
        {
            throw new NotSupportedException();
        }

        public virtual void OpenFiscal()
        {
            throw new NotSupportedException();
        }

        public virtual void OpenFiscalUSNSale(string extraData)
        {
            throw new NotSupportedException();
        }

        public virtual void OpenFiscalUSNAnnul(string extraData, string originalDocumentNumber, DateTime originalDocumentDate, string originalDeviceNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void OpenFiscalUSNReturn(string extraData, string originalDocumentNumber, DateTime originalDocumentDate, string originalDeviceNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void AddItem(string itemCode, string itemName, double quantity, string measUnit, double price, double vatRate,
            double discount, FiscalPrinterTaxGroup taxGroup)
        {
            throw new NotSupportedException();
        }

        public virtual void SubTotal(bool printText, bool display, double discountRate)
        {
        }

        public virtual void Payment(double amount, BasePaymentType paymentType, long paymentTypeId = 0)
        {
            throw new NotSupportedException();
        }

        public virtual void PrintTextFiscal(string text, TextAlign alignment)
        {
            throw new NotSupportedException();
        }

        public virtual void PrintFormattedTextFiscal(string text)
        {
            foreach (string line in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
                PrintTextFiscal(line, TextAlign.Left);
        }

        public virtual void CloseFiscal(out string receiptNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void CancelFiscalOperation(out bool isCancelled)
        {
            throw new NotSupportedException();
        }

        public virtual void PrintDuplicate()
        {
            throw new NotSupportedException();
        }

        public virtual void RegisterCash(double amount)
        {
            throw new NotSupportedException();
        }

        public virtual void GetVATRatesInfo(out Dictionary<FiscalPrinterTaxGroup, double> vatRates)
        {
            throw new NotSupportedException();
        }

        public virtual IDictionary<FiscalPrinterTaxGroup, double> GetTaxGroupValues()
        {
            // Works only where GetVATRatesInfo is overridden; the base throws.
            Dictionary<FiscalPrinterTaxGroup, double> rates;
            GetVATRatesInfo(out rates);
            return rates;
        }

        public virtual void GetSerialNumbers(out string serialNumber, out string fiscalMemorySerialNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void GetLastDocumentNumber(out string documentNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void GetDiagnosticInfo(bool taxPosReport, out string taxNumber, out DateTime fiscalMemoryDate, out string fiscalMemoryVersion,
            out int receiptsCount, out string fiscalMemorySerialNumber, out string taxDeviceSerialNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void DailyXReport(bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
        {
            throw new NotSupportedException();
        }

        public virtual void DailyZReport(bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
        {
            throw new NotSupportedException();
        }

        public virtual void DailyEJReport(bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
        {
            throw new NotSupportedException();
        }

        public virtual void DetailFMReportByNumbers(int firstNumber, int lastNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void ShortFMReportByNumbers(int firstNumber, int lastNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void DetailFMReportByDates(DateTime fromDate, DateTime toDate)
        {
            throw new NotSupportedException();
        }

        public virtual void ShortFMReportByDates(DateTime fromDate, DateTime toDate)
        {
            throw new NotSupportedException();
        }

        public virtual void OperatorsReport()
        {
            throw new NotSupportedException();
        }

        public virtual void RAMResetsReport()
        {
            throw new NotSupportedException();
        }

        public virtual void VATRateChangesReport()
        {
            throw new NotSupportedException();
        }

        public virtual void BeginPrint(bool isCopy)
        {
            // isCopy is not used by the default, which opens an ordinary non-fiscal receipt.
            OpenNonFiscal(false);
        }

        public virtual void EndPrint()
        {
            CloseNonFiscal();
        }

        public virtual void BeginReceipt()
        {
        }

        public virtual void PrintReceiptTitle()
        {
        }

        public virtual void PrintText(string text)
        {
            PrintTextNonFiscal(text);
        }

        public virtual void PrintFiscalText(string text)
        {
            PrintTextNonFiscal(text);
        }

        public virtual void PrintDocumentLine(string text)
        {
            PrintTextNonFiscal(text);
        }

        public virtual void StartReceiptDocument(string title, string headerLine1, string headerLine2, string headerLine3,
            string supplierNumberLine, string taxNumberLine)
        {
            // The receipt is opened before the title; null or empty header lines are skipped.
            OpenNonFiscal(false);
            PrintTitleNonFiscal(title);
            foreach (string line in new[] { headerLine1, headerLine2, headerLine3, supplierNumberLine, taxNumberLine })
                if (!string.IsNullOrEmpty(line))
                    PrintTextNonFiscal(line);
        }

        public virtual void PrintTwoColumnReceiptText(string left, string right)
        {
            PrintKeyValueNonFiscal(left, right, " ");
        }

        public virtual void EndNonFiscal(object notes, object footer, object closing, string details, object totals, object adjustments, string totalLine)
        {
            // Convert.ToString turns a null part into an empty string, and each empty part still
            // prints one blank line. The receipt is closed only after every part has printed.
            PrintFormattedTextNonFiscal(Convert.ToString(notes));
            PrintFormattedTextNonFiscal(details);
            PrintFormattedTextNonFiscal(FormatEntries(totals));
            PrintFormattedTextNonFiscal(FormatEntries(adjustments));
            PrintFormattedTextNonFiscal(totalLine);
            PrintFormattedTextNonFiscal(Convert.ToString(footer));
            PrintFormattedTextNonFiscal(Convert.ToString(closing));
            CloseNonFiscal();
        }

        public virtual bool CancelSalesDataReceipt()
        {
            return false;
        }

        /// <summary>
        /// Writes a list of entries (e.g. totals per VAT group) one per line.
        /// </summary>
        protected static string FormatEntries(object entries)
        {
            if (entries == null)
                return string.Empty;

            // Strings are checked before IEnumerable because a string is also a sequence of
            // characters and would otherwise print one character per line.
            var text = entries as string;
            if (text != null)
                return text;

            var list = entries as System.Collections.IEnumerable;
            if (list == null)
                return entries.ToString();

            var sb = new StringBuilder();
            // Every entry ends with a line break, so the formatted printers add an empty last line
            // after the list.
            foreach (object entry in list)
                sb.AppendLine(Convert.ToString(entry));

            return sb.ToString();
        }

        #endregion

        #region Kitchen printer

        public virtual int TextCharsPerLine
        {
            get { return NonFiscalTextCharsPerLine; }
        }

        public virtual void PrintFreeText(string text)
        {
            throw new NotSupportedException();
        }

        public virtual void PaperFeed()
        {
            // A feed is an empty line through PrintFreeText, which throws unless the driver
            // overrides it.
            PrintFreeText(string.Empty);
        }

        public virtual void PaperCut()
        {
        }

        public void PaperFeed(int count)
        {
            // A zero or negative count feeds nothing. This overload is not virtual; drivers change
            // the single feed instead.
            for (int i = 0; i < count; i++)
                PaperFeed();
        }

        public virtual void KitchenPrinterStartDocument(string headerLine1, string headerLine2, string headerLine3, string headerLine4,
            string supplierNumberLine, string taxNumberLine)
        {
            foreach (string line in new[] { headerLine1, headerLine2, headerLine3, headerLine4, supplierNumberLine, taxNumberLine })
                if (!string.IsNullOrEmpty(line))
                    PrintFreeText(line);
        }

        public virtual void KitchenPrinterPrintText(string left, string right, bool silent)
        {
            left = left ?? string.Empty;
            right = right ?? string.Empty;
            // Same column rule as PrintKeyValueNonFiscal; silent is not used by the default.
            int pad = TextCharsPerLine - left.Length - right.Length;
            PrintFreeText(pad > 0 ? left + new string(' ', pad) + right : left + " " + right);
        }

        public virtual void KitchenPrinterEndDocument(object notes, object footer, object closing, string details, object totals, object adjustments, string totalLine)
        {
            // Unlike EndNonFiscal, empty parts are skipped here, and a multi-line part goes to
            // PrintFreeText as one call.
            foreach (object part in new[] { notes, details, FormatEntries(totals), FormatEntries(adjustments), totalLine, footer, closing })
            {
                string text = Convert.ToString(part);
                if (!string.IsNullOrEmpty(text))
                    PrintFreeText(text);
            }
            // Feeds one line and then cuts; the base PaperCut does nothing.
            PaperFeed();
            PaperCut();
        }

        public virtual void PrintCashReceipt(Operations.Sale sale)
        {
        }

        #endregion

        #region Customer display

        public virtual int DisplayCharsPerLine
        {
            get { return 20; }
        }

        public virtual bool IsConnected
        {
            get { return true; }
        }

        public virtual void DisplayClear()
        {
            throw new NotSupportedException();
        }

        public virtual void DisplayClear(bool silent)
        {
            // silent is not used by the default.
            DisplayClear();
        }

        public virtual void DisplayUpperText(string text)
        {
            throw new NotSupportedException();
        }

        public virtual void DisplayLowerText(string text)
        {
            throw new NotSupportedException();
        }

        public virtual void DisplayText(string text)
        {
            text = text ?? string.Empty;
            int width = DisplayCharsPerLine;
            DisplayUpperText(text.Length > width ? text.Substring(0, width) : text);
            // The text runs across both lines: with width 20, a 45-character text shows characters
            // 0–19 on top and 20–39 below, and the rest is dropped.
            DisplayLowerText(text.Length > width ? text.Substring(width, Math.Min(width, text.Length - width)) : string.Empty);
        }

        public virtual void DisplayLine2(string text)
        {
            DisplayLowerText(text);
        }

        public virtual void DisplayNumber(string text)
        {
            DisplayLowerText(GetAlignedString(text, DisplayCharsPerLine, TextAlign.Right));
        }

        public virtual void DisplayTotal(string text)
        {
            DisplayUpperText(GetAlignedString(text, DisplayCharsPerLine, TextAlign.Right));
        }

        public virtual void DisplayTotalLower(string text)
        {
            DisplayLowerText(GetAlignedString(text, DisplayCharsPerLine, TextAlign.Right));
        }

        public virtual void DisplayStartNewSale(string message, bool silent)
        {
            // The display is always cleared, even when there is no message.
            DisplayClear();
            if (!string.IsNullOrEmpty(message))
                DisplayUpperText(message);
        }

        public virtual void DisplayStartPayment(double total, double totalReceived, string message, bool silent)
        {
            // The default does not show totalReceived and ignores silent.
            DisplayUpperText(message ?? string.Empty);
            DisplayLowerText(FormatAmount(total));
        }

        public virtual void DisplayStartPayment(double total, double totalReceived, double remaining, bool silent)
        {
            DisplayUpperText(FormatAmount(total));
            DisplayLowerText(FormatAmount(remaining));
        }

        public virtual void DisplayUpdatePayment(double total, string message, bool silent)
        {
            DisplayUpperText(message ?? string.Empty);
            DisplayLowerText(FormatAmount(total));
        }

        public virtual void DisplayUpdatePayment(double totalReceived, double remaining, bool silent)
        {
            DisplayUpperText(FormatAmount(totalReceived));
            DisplayLowerText(FormatAmount(remaining));
        }

        public virtual void DisplayPaymentReceived(double total, double totalReceived, double change, string message, bool silent)
        {
            // Only a null message falls back to the received amount; an empty message leaves the
            // upper line blank.
            DisplayUpperText(message ?? FormatAmount(totalReceived));
            DisplayLowerText(FormatAmount(change));
        }

        public virtual void DisplayPaymentReceived(double total, double totalReceived, string change, string message, bool silent)
        {
            DisplayUpperText(message ?? FormatAmount(totalReceived));
            DisplayLowerText(change ?? string.Empty);
        }

        private string FormatAmount(double amount)
        {
            // Always two decimals with a '.' separator, whatever the current culture: 12.5 shows
            // as "12.50", right-aligned to the display width.
            return GetAlignedString(amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), DisplayCharsPerLine, TextAlign.Right);
        }

        #endregion

        #region Electronic scale

        public virtual double GetWeight()
        {
            double weight;
            GetWeight(out weight);
            return weight;
        }

        public virtual void GetWeight(out double weight)
        {
            throw new NotSupportedException();
        }

        public virtual double GetWeightForPrice(double price)
        {
            // The price is set before weighing; the base SetPrice does nothing.
            SetPrice(price);
            return GetWeight();
        }

        public virtual void GetWeightAndSetPrice(out double weight, double price)
        {
            SetPrice(price);
            GetWeight(out weight);
        }

        public virtual void SetPrice(double price)
        {
        }

        #endregion

        #region Cash drawer, barcode scanner, card reader

        public virtual void OpenCashDrawer()
        {
            throw new NotSupportedException();
        }

        public virtual void EnableBarcodeScanning()
        {
        }

        public virtual void DisableBarcodeScanning()
        {
        }

        public virtual void OnScannedItemNotFound()
        {
        }

        public virtual void EnableCardReading()
        {
        }

        public virtual void DisableCardReading()
        {
        }

        public virtual void ReEnableCardReading()
        {
            // Disabling first makes the reader start over even if reading was already enabled.
            DisableCardReading();
            EnableCardReading();
        }

        #endregion
    }
}
