using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A fiscal printer that speaks the ICL command set over the framed exchange of
    /// <see cref="ConnectorHost{TCon}"/>. Replies carry comma separated fields in the device code
    /// page; the status bytes are read after every command.
    /// </summary>
    public abstract class IclPrinterBase<TCon> : ConnectorHost<TCon>, ICashReceiptPrinterController where TCon : DeviceConnector, new()
    {
        /// <summary>
        /// AddItem sends the smaller of the value and these limits instead of refusing a larger
        /// one.
        /// </summary>
        protected double maxItemPrice = 9999999.99;
        protected double maxItemQuantity = 99999.999;
        /// <summary>
        /// AddItem replaces priceDecimalSeparator in the formatted quantity with this separator.
        /// </summary>
        protected string quantityDecimalSeparator = ".";
        /// <summary>
        /// Counts lines added since OpenFiscal, which resets it to zero.
        /// </summary>
        protected int transactionNumber;
        /// <summary>
        /// When false, OpenCashDrawer sends nothing.
        /// </summary>
        protected bool openCashDrawerEnabled = true;

        private HashSet<DeviceCommands> iclCommands;

        public override HashSet<DeviceCommands> SupportedCommands
        {
            get
            {
                // Built once and reused; derived printers can override the property to offer a
                // different set.
                return iclCommands ?? (iclCommands = new HashSet<DeviceCommands>
                {
                    DeviceCommands.GetStatus,
                    DeviceCommands.OpenFiscal,
                    DeviceCommands.AddItem,
                    DeviceCommands.Payment,
                    DeviceCommands.CloseFiscal,
                    DeviceCommands.PrintTextFiscal,
                    DeviceCommands.OpenNonFiscal,
                    DeviceCommands.PrintTextNonFiscal,
                    DeviceCommands.CloseNonFiscal,
                    DeviceCommands.CancelFiscalOperation,
                    DeviceCommands.DailyXReport,
                    DeviceCommands.DailyZReport,
                    DeviceCommands.PrintDuplicate,
                    DeviceCommands.OpenCashDrawer,
                    DeviceCommands.RegisterCash,
                    DeviceCommands.GetSerialNumbers,
                    DeviceCommands.GetVATRatesInfo,
                    DeviceCommands.GetLastDocumentNumber,
                    DeviceCommands.DetailFMReportByDates,
                    DeviceCommands.DetailFMReportByNumbers,
                    DeviceCommands.ShortFMReportByDates,
                    DeviceCommands.ShortFMReportByNumbers,
                    DeviceCommands.Message
                });
            }
        }

        public override void Connect(ConnectParametersCollection parameters)
        {
            // The encoding is set before the connector is configured and opened, so it is in place
            // before any exchange.
            SetEncoding(parameters);
            Connector.ConfigureFromParameters(parameters);
            base.Connect(parameters);
        }

        public override void Initialize()
        {
            // Connects only if needed, then reads the status so that LastErrorState reflects the
            // device before any other command.
            if (!Connector.IsConnected)
                Connector.Connect();

            GetStatus();
        }

        /// <summary>
        /// The reply fields of the last command.
        /// </summary>
        protected string[] GetReplyFields()
        {
            // Split keeps empty fields, so indexes match the device's field order. An empty reply
            // gives one empty field, not none.
            return defaultEnc.GetString(receivedArguments).Split(',');
        }

        /// <summary>
        /// Refuses quantities and prices the device cannot print (more than 3 and 2 decimals).
        /// </summary>
        protected void AddItemAssertDecimalNumbers(double quantity, double price)
        {
            // A value within 1e-7 of its rounding counts as exact, absorbing double error. A
            // quantity of 1.2345 fails, while a price of 0.1 + 0.2 passes as 0.3.
            if (Math.Abs(Math.Round(quantity, 3) - quantity) > 0.0000001)
                throw new HardwareErrorException(new ErrorState("QuantityTooManyDecimals", HardwareErrorSeverity.Error, Owner), (Exception)null);
            if (Math.Abs(Math.Round(price, 2) - price) > 0.0000001)
                throw new HardwareErrorException(new ErrorState("PriceTooManyDecimals", HardwareErrorSeverity.Error, Owner), (Exception)null);
        }

        #region Fiscal receipt

        public override void OpenFiscal()
        {
            // The counters are reset after the open command is sent.
            SendMessage(CommandCodes.OpenFiscal, DeviceCommands.OpenFiscal,
                GetTextBytes(string.Format("{0},{1},1", operatorCode, operatorPassword)));
            balance = 0;
            itemCount = 0;
            transactionNumber = 0;
        }

        public override void AddItem(string itemCode, string itemName, double quantity, string measUnit, double price, double vatRate,
            double discount, FiscalPrinterTaxGroup taxGroup)
        {
            var sb = new StringBuilder();
            string name = itemName ?? string.Empty;
            // Names longer than itemNameCharsPerLine are cut; a width of zero or less sends the
            // name whole.
            sb.Append(name.Length > itemNameCharsPerLine && itemNameCharsPerLine > 0 ? name.Substring(0, itemNameCharsPerLine) : name);
            // The tab separates the name from the tax group and the price.
            sb.Append('\t');
            sb.Append(TaxGroupToString(taxGroup));
            sb.Append(FormatPrice(Math.Min(price, maxItemPrice)));
            sb.Append('*');
            sb.Append(FormatQuantity(Math.Min(quantity, maxItemQuantity)).Replace(priceDecimalSeparator, quantityDecimalSeparator));
            // A discount under 0.0001 in size is left out. Others are sent negated with two
            // decimals, so 10 becomes ",-10.00".
            if (Math.Abs(discount) > 0.0001)
                sb.Append(',').Append((-discount).ToString("0.00", CultureInfo.InvariantCulture));

            SendMessage(CommandCodes.AddItem, DeviceCommands.AddItem, GetTextBytes(sb.ToString()));
            // The amount is rounded to 2 decimals per line before it is added, so balance sums
            // already rounded lines.
            balance += Math.Round(price * quantity * (100 - discount) / 100, 2);
            itemCount++;
            transactionNumber++;
        }

        public override void SubTotal(bool printText, bool display, double discountRate)
        {
            // These are two flags of "1" or "0", print text first and display second: printing
            // without display sends "10".
            string data = (printText ? "1" : "0") + (display ? "1" : "0");
            // The subtotal discount is sent negated, in the same way as a line discount.
            if (Math.Abs(discountRate) > 0.0001)
                data += "," + (-discountRate).ToString("0.00", CultureInfo.InvariantCulture);

            SendMessage(CommandCodes.SubTotal, DeviceCommands.PrintSubtotal, GetTextBytes(data));
        }

        public override void Payment(double amount, BasePaymentType paymentType, long paymentTypeId = 0)
        {
            SendMessage(CommandCodes.Payment, DeviceCommands.Payment,
                GetTextBytes("\t" + PaymentTypeToString(paymentType) + FormatPrice(amount)));
            // An amount above what is due leaves the balance negative.
            balance -= amount;
        }

        /// <summary>
        /// Pays what is left of the receipt in cash (the payment command without an amount).
        /// </summary>
        protected void Payment()
        {
            // A tab with no amount is sent; balance is set to zero rather than reduced.
            SendMessage(CommandCodes.Payment, DeviceCommands.Payment, GetTextBytes("\t"));
            balance = 0;
        }

        public override void PrintTextFiscal(string text, DriverBase.TextAlign alignment)
        {
            // Trimming removes the padding that alignment adds on the right, so left-aligned text
            // goes unpadded.
            SendMessage(CommandCodes.PrintFiscalText, DeviceCommands.PrintTextFiscal,
                GetTextBytes(GetAlignedString(text, fiscalTextCharsPerLine, alignment).TrimEnd()));
        }

        public override void CloseFiscal(out string receiptNumber)
        {
            SendMessage(CommandCodes.CloseFiscal, DeviceCommands.CloseFiscal);
            string[] fields = GetReplyFields();
            receiptNumber = fields.Length > 1 ? fields[1].Trim() : fields[0].Trim();
            lastFiscalReceiptNumber = receiptNumber;
            balance = 0;
        }

        public override void CancelFiscalOperation(out bool isCancelled)
        {
            SendMessage(CommandCodes.CancelFiscal, DeviceCommands.CancelFiscalOperation);
            // The reply is not read; reaching this line is taken as success.
            isCancelled = true;
            balance = 0;
        }

        public virtual void GetFiscalReceiptStatus(bool requestDisplayVATRates, out bool isOpened, out int progress, out double sum, out double paid)
        {
            // Sends "T" only when VAT rates are asked for, otherwise no data.
            SendMessage(CommandCodes.GetFiscalStatus, DeviceCommands.GetStatus, GetTextBytes(requestDisplayVATRates ? "T" : string.Empty));
            string[] fields = GetReplyFields();
            // The receipt counts as open only when the first field is exactly "1" after trimming.
            // Missing or unparsable fields read as zero.
            isOpened = fields.Length > 0 && fields[0].Trim() == "1";
            progress = fields.Length > 1 ? ParseInt(fields[1]) : 0;
            sum = fields.Length > 2 ? ParseAmount(fields[2]) : 0;
            paid = fields.Length > 3 ? ParseAmount(fields[3]) : 0;
        }

        public override void PrintDuplicate()
        {
            SendMessage(CommandCodes.PrintDuplicate, DeviceCommands.PrintDuplicate, GetTextBytes("1"));
        }

        public override void RegisterCash(double amount)
        {
            SendMessage(CommandCodes.CashInOut, DeviceCommands.RegisterCash, GetTextBytes(FormatPrice(amount)));
        }

        public override void OpenCashDrawer()
        {
            if (openCashDrawerEnabled)
                SendMessage(CommandCodes.OpenCashDrawer, DeviceCommands.OpenCashDrawer);
        }

        public override void PrintBarcode(BarcodeType barcodeType, string data, bool largeSize)
        {
            SendMessage(CommandCodes.PrintBarcode, DeviceCommands.PrintBarcode, GetTextBytes(((int)barcodeType).ToString(CultureInfo.InvariantCulture) + "," + data));
        }

        #endregion

        #region Non-fiscal receipt

        public override void OpenNonFiscal(bool isServiceReceipt)
        {
            SendMessage(CommandCodes.OpenNonFiscal, DeviceCommands.OpenNonFiscal);
        }

        public override void PrintTextNonFiscal(string text)
        {
            SendMessage(CommandCodes.PrintNonFiscalText, DeviceCommands.PrintTextNonFiscal,
                GetTextBytes(text == "---" ? GetSeparatorLine(nonFiscalTextCharsPerLine) : text));
        }

        public override void CloseNonFiscal()
        {
            SendMessage(CommandCodes.CloseNonFiscal, DeviceCommands.CloseNonFiscal);
        }

        public override void PrintFreeText(string text)
        {
            PrintTextNonFiscal(text);
        }

        public override void PaperFeed()
        {
            SendMessage(CommandCodes.PaperFeed, DeviceCommands.Feed, GetTextBytes("1"));
        }

        #endregion

        #region Information and reports

        public override void GetLastDocumentNumber(out string documentNumber)
        {
            SendMessage(CommandCodes.GetLastDocumentNumber, DeviceCommands.GetLastDocumentNumber);
            // The whole reply, trimmed, is the number; it is not split into fields.
            documentNumber = defaultEnc.GetString(receivedArguments).Trim();
        }

        public override void GetSerialNumbers(out string serialNumber, out string fiscalMemorySerialNumber)
        {
            SendMessage(CommandCodes.GetDiagnosticData, DeviceCommands.GetSerialNumbers, GetTextBytes("1"));
            string[] fields = GetReplyFields();
            // The serial numbers are the seventh and eighth fields; a shorter reply gives empty
            // strings.
            serialNumber = fields.Length > 6 ? fields[6].Trim() : string.Empty;
            fiscalMemorySerialNumber = fields.Length > 7 ? fields[7].Trim() : string.Empty;
        }

        public override void GetVATRatesInfo(out Dictionary<FiscalPrinterTaxGroup, double> vatRates)
        {
            SendMessage(CommandCodes.GetVATRates, DeviceCommands.GetVATRatesInfo);
            vatRates = new Dictionary<FiscalPrinterTaxGroup, double>();
            // Reply fields map to groups in this order; fields past the sixth are ignored.
            var groups = new[] { FiscalPrinterTaxGroup.A, FiscalPrinterTaxGroup.B, FiscalPrinterTaxGroup.V, FiscalPrinterTaxGroup.G,
                FiscalPrinterTaxGroup.D, FiscalPrinterTaxGroup.E };
            string[] fields = GetReplyFields();
            for (int i = 0; i < groups.Length && i < fields.Length; i++)
            {
                double rate;
                // A trailing % is dropped. A field that does not parse leaves its group out
                // instead of adding zero.
                if (double.TryParse(fields[i].Trim().TrimEnd('%'), NumberStyles.Any, CultureInfo.InvariantCulture, out rate))
                    vatRates[groups[i]] = rate;
            }
        }

        public override void DailyXReport(bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
        {
            DailyReport("2", DeviceCommands.DailyXReport, out report, out taxTotals);
        }

        public override void DailyZReport(bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
        {
            DailyReport("0", DeviceCommands.DailyZReport, out report, out taxTotals);
        }

        /// <summary>
        /// Command 0x45; the reply is the report number followed by the totals of groups A..E.
        /// </summary>
        private void DailyReport(string option, DeviceCommands command, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
        {
            SendMessage(CommandCodes.DailyReport, command, GetTextBytes(option));
            string[] fields = GetReplyFields();
            // Field 0 is the report number and field 1 is skipped. For example, "12,x,1.00,2.00"
            // gives report 12, A 1.00 and B 2.00.
            report = fields.Length > 0 ? fields[0].Trim() : string.Empty;
            taxTotals = new Dictionary<FiscalPrinterTaxGroup, double>();
            // Only these five groups are read; totals past them are ignored.
            var groups = new[] { FiscalPrinterTaxGroup.A, FiscalPrinterTaxGroup.B, FiscalPrinterTaxGroup.V, FiscalPrinterTaxGroup.G, FiscalPrinterTaxGroup.D };
            for (int i = 0; i < groups.Length && i + 2 < fields.Length; i++)
                taxTotals[groups[i]] = ParseAmount(fields[i + 2]);
        }

        public override void DetailFMReportByDates(DateTime fromDate, DateTime toDate)
        {
            SendMessage(0x5E, DeviceCommands.DetailFMReportByDates, GetTextBytes(fromDate.ToString("ddMMyy") + "," + toDate.ToString("ddMMyy")));
        }

        public override void ShortFMReportByDates(DateTime fromDate, DateTime toDate)
        {
            SendMessage(0x4F, DeviceCommands.ShortFMReportByDates, GetTextBytes(fromDate.ToString("ddMMyy") + "," + toDate.ToString("ddMMyy")));
        }

        public override void DetailFMReportByNumbers(int firstNumber, int lastNumber)
        {
            SendMessage(0x49, DeviceCommands.DetailFMReportByNumbers, GetTextBytes(firstNumber.ToString(CultureInfo.InvariantCulture) + "," + lastNumber.ToString(CultureInfo.InvariantCulture)));
        }

        public override void ShortFMReportByNumbers(int firstNumber, int lastNumber)
        {
            SendMessage(0x5F, DeviceCommands.ShortFMReportByNumbers, GetTextBytes(firstNumber.ToString(CultureInfo.InvariantCulture) + "," + lastNumber.ToString(CultureInfo.InvariantCulture)));
        }

        public override bool CheckHasFiscalMemory()
        {
            // Every ICL printer is treated as having fiscal memory.
            return true;
        }

        protected static int ParseInt(string text)
        {
            int value;
            // Null, blank or unparsable text gives 0, the same as a real zero.
            return int.TryParse((text ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        protected static double ParseAmount(string text)
        {
            double value;
            // A comma is read as the decimal point, so "12,50" gives 12.5. Text with both a comma
            // and a point, such as "1,234.50", becomes "1.234.50" and reads as 0.
            return double.TryParse((text ?? string.Empty).Trim().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        #endregion
    }
}
