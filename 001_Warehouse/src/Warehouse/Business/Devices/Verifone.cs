using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A fiscal printer with the receipt command set of <see cref="CommandCode"/>: items are
    /// registered one by one, payments are collected and sent with the closing command. The
    /// reply data of a command is kept in <see cref="answer_params"/>; the driver reads the
    /// status itself.
    /// </summary>
    public abstract class Verifone<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
        /// <summary>
        /// Text constants of the device protocol.
        /// </summary>
        public static class Env
        {
            /// <summary>The line break inside texts sent to the device.</summary>
            public const string NL = "\n";
        }

        protected readonly List<ObjectsContainer<PaymentKind, double>> _PaymentLines = new List<ObjectsContainer<PaymentKind, double>>();
        protected byte[] answer_params = new byte[0];
        protected double totalAmount;

        protected void SetCommonConnectionParameters(ConnectParametersCollection parameters)
        {
            SetConnectParameters(parameters);
            SetEncoding(parameters);
        }

        protected void SetAdminPassword(ConnectParametersCollection parameters)
        {
            object value;
            if (parameters.TryGetValue(ConnectParameters.AdminPassword, out value) && value != null)
                adminPassword = Convert.ToString(value);
        }

        /// <summary>
        /// Sends a command and keeps the reply data; errors of the transport are thrown, the
        /// status is left to the driver.
        /// </summary>
        protected void SendARBCommand(CommandCode command, DeviceCommands deviceCommand, byte[] data)
        {
            ExchangeFrame((byte)command, deviceCommand, data);
            answer_params = receivedArguments;
        }

        /// <summary>
        /// Refuses a line whose quantity or price is beyond what the device takes.
        /// </summary>
        protected void ItemCheckLimits(double quantity, double price)
        {
            if (quantity > maxItemQuantity)
                throw new HardwareErrorException(new ErrorState("QuantityTooBig", HardwareErrorSeverity.Error, Owner), (Exception)null);
            if (price > maxItemPrice)
                throw new HardwareErrorException(new ErrorState("PriceTooBig", HardwareErrorSeverity.Error, Owner), (Exception)null);
        }

        /// <summary>
        /// Closes the open receipt with the collected payments (kind and amount per line), the
        /// discount and the surcharge on the subtotal.
        /// </summary>
        protected void ReceiptCompletion(double discount, double surcharge)
        {
            var sb = new StringBuilder();
            sb.Append(discount.ToString("0.00", CultureInfo.InvariantCulture));
            sb.Append(',').Append(surcharge.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (var line in _PaymentLines)
                sb.Append(',').Append((int)line.Value1).Append(':').Append(line.Value2.ToString("0.00", CultureInfo.InvariantCulture));

            SendARBCommand(CommandCode.CloseReceipt, DeviceCommands.CloseFiscal, GetTextBytes(sb.ToString()));
            _PaymentLines.Clear();
            totalAmount = 0;
        }

        public override void CloseFiscal(out string receiptNumber)
        {
            ReceiptCompletion(0, 0);
            receiptNumber = defaultEnc.GetString(answer_params).Trim();
        }

        public override void PrintTextNonFiscal(string text)
        {
            PrintNonFiscalLine(text == "---" ? GetSeparatorLine(nonFiscalTextCharsPerLine) : text);
        }

        protected virtual void PrintNonFiscalLine(string line)
        {
            SendARBCommand(CommandCode.PrintNonFiscalText, DeviceCommands.NonFiscalPrintText, GetTextBytes(line));
        }
    }
}
