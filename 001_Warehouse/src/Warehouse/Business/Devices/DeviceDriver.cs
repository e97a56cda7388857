using System;
using System.Globalization;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A receipt printer that lays out the lines itself (a virtual printer, an SDK printer): text,
    /// images and QR codes are given to <see cref="DriverBase.PrintFreeText"/>,
    /// <see cref="ConnectorHost{TCon}.PrintBitmap"/> and <see cref="ConnectorHost{TCon}.PrintQRCode"/>
    /// of the driver, and the receipt is output by <see cref="FlushLines"/> when it closes.
    /// </summary>
    public abstract class DeviceDriver<TCon> : ConnectorHost<TCon>, ICashReceiptPrinterController where TCon : DeviceConnector, new()
    {
        /// <summary>
        /// Takes the passwords, the operator and the line width from the device settings.
        /// </summary>
        protected void InitializeConnect(ConnectParametersCollection parameters)
        {
            SetConnectParameters(parameters);
            object value;
            if (parameters != null && parameters.TryGetValue(ConnectParameters.CharactersInLine, out value) && value != null)
            {
                int width = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                if (width > 0)
                    textCharsPerLine = nonFiscalTextCharsPerLine = fiscalTextCharsPerLine = width;
                receiptWidth = (uint)width;
            }
        }

        public override void Connect(ConnectParametersCollection parameters)
        {
            if (!Connector.IsConnected)
                Connector.Connect();

            Initialize();
        }

        public override void GetStatus()
        {
        }

        /// <summary>
        /// Outputs the lines of the receipt.
        /// </summary>
        public virtual void FlushLines()
        {
        }

        /// <summary>
        /// The text scale (width and height multipliers) of the next lines.
        /// </summary>
        protected virtual void SetScale(int x, int y)
        {
        }

        protected override void SetCharacterScale(int width, int height)
        {
            SetScale(width, height);
        }

        public override void SetAlignment(TextAlign align)
        {
            currentAlignment = align;
        }

        public override void SetDoubleText(bool doubleWidth, bool doubleHeight)
        {
            SetScale(doubleWidth ? 2 : 1, doubleHeight ? 2 : 1);
        }

        public override void PrintFreeText(string text)
        {
        }

        public override void PaperFeed()
        {
            PrintFreeText(string.Empty);
        }

        public override void PaperCut()
        {
        }

        public override void OpenNonFiscal(bool printHeader)
        {
        }

        public override void PrintTextNonFiscal(string text)
        {
            PrintFreeText(text == "---" ? GetSeparatorLine(TextCharsPerLine) : text);
        }

        public override void CloseNonFiscal()
        {
            FlushLines();
        }

        public override void OpenFiscal()
        {
            balance = 0;
            itemCount = 0;
        }

        public override void AddItem(string itemCode, string itemName, double quantity, string measUnit, double price, double vatRate,
            double discount, FiscalPrinterTaxGroup taxGroup)
        {
            double total = Math.Round(quantity * price * (100 - discount) / 100, 2);
            PrintFreeText(itemName);
            PrintKeyValueNonFiscal(FormatQuantity(quantity) + " x " + FormatPrice(price), FormatPrice(total), " ");
            balance += total;
            itemCount++;
        }

        public override void Payment(double amount, BasePaymentType paymentType, long paymentTypeId = 0)
        {
            PrintKeyValueNonFiscal(paymentType.ToString(), FormatPrice(amount), " ");
            balance -= amount;
        }

        public override void PrintTextFiscal(string text, TextAlign alignment)
        {
            SetAlignment(alignment);
            PrintFreeText(text);
            SetAlignment(TextAlign.Left);
        }

        public override void CloseFiscal(out string receiptNumber)
        {
            FlushLines();
            receiptNumber = string.Empty;
            balance = 0;
        }

        public override void CancelFiscalOperation(out bool isCancelled)
        {
            isCancelled = true;
            balance = 0;
        }
    }
}
