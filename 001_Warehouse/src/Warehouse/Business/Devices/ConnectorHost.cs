using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A driver that talks to its device through a connector of type <typeparamref name="TCon"/>.
    /// It holds the settings most printers share (line widths, passwords, the text encoding) and
    /// the framed command exchange of the ICL fiscal printers:
    /// host → device: 01 LEN SEQ CMD DATA 05 BCC 03;
    /// device → host: 01 LEN SEQ CMD DATA 04 STATUS 05 BCC 03, with 16 (SYN) sent while busy and 15
    /// (NAK) for a bad frame. LEN is 0x20 plus the count from LEN to 05; BCC is the sum of the bytes
    /// from LEN to 05 as four nibbles each offset by 0x30.
    /// </summary>
    public abstract class ConnectorHost<TCon> : DriverBase where TCon : DeviceConnector, new()
    {
        protected const byte PRE = 0x01;
        protected const byte PST = 0x05;
        protected const byte EOT = 0x03;
        protected const byte SEP = 0x04;
        protected const byte NAK = 0x15;
        protected const byte SYN = 0x16;
        protected const int STATUS_LENGTH = 6;

        private TCon connector;
        private byte sequence = 0x20;

        protected Encoding defaultEnc = GetEncoding(1252);
        protected int fiscalTextCharsPerLine = 30;
        protected int nonFiscalTextCharsPerLine = 32;
        protected int itemNameCharsPerLine = 22;
        protected int textCharsPerLine = 32;
        protected uint receiptWidth = 32;
        protected string password = string.Empty;
        protected string adminPassword = string.Empty;
        protected string operatorPassword = string.Empty;
        protected string operatorCode = "1";
        protected int commandTimeout = 5000;
        protected int responseTimeout = 60000;
        protected int linkReadTimeout = 500;
        protected int itemCount;
        protected double receiptTotal;
        protected double balance;
        protected string lastFiscalReceiptNumber;
        protected string priceDecimalSeparator = ".";
        protected byte[] lastResponse = new byte[0];
        protected byte[] receivedMessage = new byte[0];
        protected byte[] receivedArguments = new byte[0];
        protected byte[] lastStatus = new byte[STATUS_LENGTH];
        protected Warehouse.Business.Licensing.License license;
        protected DriverBase.TextAlign currentAlignment = DriverBase.TextAlign.Left;
        protected int graphicalLogoWidth;
        protected int graphicalLogoHeight;

        public TCon Connector
        {
            get { return connector ?? (connector = new TCon()); }
            protected set { connector = value; }
        }

        public override int NonFiscalTextCharsPerLine
        {
            get { return nonFiscalTextCharsPerLine; }
        }

        public override int FiscalTextCharsPerLine
        {
            get { return fiscalTextCharsPerLine; }
        }

        public override int TextCharsPerLine
        {
            get { return textCharsPerLine; }
        }

        public override bool IsConnected
        {
            get { return Connector.IsConnected; }
        }

        public string AdminPassword
        {
            get { return adminPassword; }
            set { adminPassword = value; }
        }

        public int CloseReceiptTimeout
        {
            get { return responseTimeout; }
            set { responseTimeout = value; }
        }

        #region Connection

        public override void Connect(ConnectParametersCollection parameters)
        {
            ApplyConnectParameters(parameters);
            if (!Connector.IsConnected)
                Connector.Connect();

            Initialize();
        }

        public override void Disconnect()
        {
            Connector.Disconnect();
        }

        public override void Dispose()
        {
            Connector.Dispose();
        }

        /// <summary>
        /// Takes the settings the driver uses from the connect parameters.
        /// </summary>
        protected virtual void ApplyConnectParameters(ConnectParametersCollection parameters)
        {
            SetConnectParameters(parameters);
        }

        protected void SetConnectParameters(ConnectParametersCollection parameters)
        {
            if (parameters == null)
                return;

            PreparePassword(parameters);
            object value;
            if (parameters.TryGetValue(ConnectParameters.OperatorCode, out value) && !string.IsNullOrEmpty(value as string))
                operatorCode = (string)value;
        }

        protected void LoadConnectParameters(ConnectParametersCollection parameters)
        {
            SetConnectParameters(parameters);
        }

        protected virtual void PreparePassword(ConnectParametersCollection parameters)
        {
            SetPassword(parameters);
        }

        protected virtual bool EstablishLink()
        {
            if (!Connector.IsConnected)
                Connector.Connect();

            return Connector.IsConnected;
        }

        /// <summary>
        /// Takes the operator and admin passwords from the device settings.
        /// </summary>
        protected void SetPassword(ConnectParametersCollection parameters)
        {
            object value;
            if (parameters.TryGetValue(ConnectParameters.Password, out value) && value != null)
                password = operatorPassword = Convert.ToString(value);
            if (parameters.TryGetValue(ConnectParameters.AdminPassword, out value) && value != null)
                adminPassword = Convert.ToString(value);
        }

        protected void SetPassword(string value)
        {
            password = operatorPassword = value ?? string.Empty;
        }

        /// <summary>
        /// Takes the text encoding from the device settings, falling back to the driver's default
        /// code page attribute.
        /// </summary>
        protected void SetEncoding(ConnectParametersCollection parameters)
        {
            object value;
            if (parameters != null && parameters.TryGetValue(ConnectParameters.Encoding, out value) && TrySetEncoding(value))
                return;

            object attr;
            if (GetAttributes().TryGetValue(ConnectParameters.EncodingCodePage, out attr))
                TrySetEncoding(attr);
        }

        /// <summary>
        /// Takes a code page number or an encoding name; 0, empty and unknown values are ignored.
        /// </summary>
        private bool TrySetEncoding(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(text))
                return false;

            int codePage;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out codePage))
            {
                if (codePage <= 0)
                    return false;

                SetEncoding(codePage);
                return true;
            }

            try
            {
                defaultEnc = Encoding.GetEncoding(text);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        protected void SetEncoding(int codePage)
        {
            defaultEnc = GetEncoding(codePage);
        }

        protected void SetEncoding(Encoding encoding)
        {
            defaultEnc = encoding ?? defaultEnc;
        }

        /// <summary>
        /// The text in the given encoding, or in the driver's encoding when none is given.
        /// </summary>
        protected byte[] GetTextBytes(string text, Encoding encoding = null)
        {
            return (encoding ?? defaultEnc).GetBytes(text ?? string.Empty);
        }

        #endregion

        #region Framed command exchange

        /// <summary>
        /// Sends a framed command and reads the reply into <see cref="receivedArguments"/> and the
        /// status. Errors the status reports are thrown as <see cref="HardwareErrorException"/>.
        /// </summary>
        protected virtual void SendMessage(byte command, DeviceCommands deviceCommand, params byte[] data)
        {
            SendCommand(command, deviceCommand, data);
        }

        protected virtual void SendCommand(byte command, DeviceCommands deviceCommand, params byte[] data)
        {
            ExchangeFrame(command, deviceCommand, data);
            ParseStatus(lastStatus);
            if (lastErrorState.Errors.Count > 0)
                throw new HardwareErrorException(lastErrorState, (Exception)null);
        }

        protected void SendCommand(CommandCode command, DeviceCommands deviceCommand, params byte[] data)
        {
            SendCommand((byte)command, deviceCommand, data);
        }

        /// <summary>
        /// Sends one framed command and reads its reply into <see cref="receivedArguments"/> and
        /// <see cref="lastStatus"/>; a frame the device refuses (NAK or a bad checksum) is sent
        /// again up to the connector's send retries.
        /// </summary>
        protected void ExchangeFrame(byte command, DeviceCommands deviceCommand, byte[] data)
        {
            if (!Connector.IsConnected)
                Connector.Connect();

            byte[] frame = BuildFrame(command, data ?? new byte[0]);
            lastErrorState.Clear();
            lastErrorState.DeviceCommand = deviceCommand;

            for (int attempt = 0; ; attempt++)
            {
                Connector.ClearReceiveBuffer();
                Connector.SendMessage(frame);
                byte[] reply = ReadFrame();
                if (reply != null)
                {
                    ParseReply(reply);
                    return;
                }

                if (attempt + 1 >= Math.Max(Connector.MaxSendRetries, 1))
                    throw new HardwareErrorException(new ErrorState("CommandNotAcknowledged", HardwareErrorSeverity.Error, Owner, deviceCommand), (Exception)null);
            }
        }

        protected byte[] BuildFrame(byte command, byte[] data)
        {
            sequence = (byte)(sequence >= 0x7F ? 0x20 : sequence + 1);
            var body = new List<byte>();
            body.Add((byte)(0x20 + 4 + data.Length));
            body.Add(sequence);
            body.Add(command);
            body.AddRange(data);
            body.Add(PST);

            var frame = new List<byte>();
            frame.Add(PRE);
            frame.AddRange(body);
            frame.AddRange(GetChecksum(body));
            frame.Add(EOT);
            return frame.ToArray();
        }

        /// <summary>
        /// The checksum of the bytes: their sum as four nibbles, high first, each plus 0x30.
        /// </summary>
        protected static byte[] GetChecksum(IEnumerable<byte> bytes)
        {
            int sum = 0;
            foreach (byte b in bytes)
                sum += b;

            return new[]
            {
                (byte) (((sum >> 12) & 0x0F) + 0x30),
                (byte) (((sum >> 8) & 0x0F) + 0x30),
                (byte) (((sum >> 4) & 0x0F) + 0x30),
                (byte) ((sum & 0x0F) + 0x30)
            };
        }

        /// <summary>
        /// Reads one reply frame. Returns null on NAK; waits while the device sends SYN.
        /// </summary>
        protected byte[] ReadFrame()
        {
            DateTime deadline = DateTime.Now.AddMilliseconds(responseTimeout);
            byte b;
            while (true)
            {
                b = Connector.ReceiveByte();
                if (b == PRE)
                    break;
                if (b == NAK)
                    return null;
                if (b == SYN && DateTime.Now < deadline)
                    continue;
                if (DateTime.Now >= deadline)
                    throw new TimeoutException();
            }

            // LEN counts the bytes from itself to the postamble (05), plus 0x20.
            var body = new List<byte>();
            byte len = Connector.ReceiveByte();
            body.Add(len);
            int remaining = len - 0x20 - 1;
            if (remaining < 3)
                return null;

            body.AddRange(Connector.ReceiveBytes(remaining));
            if (body[body.Count - 1] != PST)
                return null;

            byte[] checksum = Connector.ReceiveBytes(4);
            if (Connector.ReceiveByte() != EOT)
                throw new HardwareErrorException(new ErrorState("BadResponse", HardwareErrorSeverity.Error, Owner), (Exception)null);

            byte[] expected = GetChecksum(body);
            for (int i = 0; i < 4; i++)
                if (expected[i] != checksum[i])
                    return null;

            return body.ToArray();
        }

        /// <summary>
        /// Splits a reply body (LEN SEQ CMD DATA 04 STATUS 05) into data and status.
        /// </summary>
        protected virtual void ParseReply(byte[] body)
        {
            lastResponse = body;
            int sep = Array.LastIndexOf(body, SEP);
            if (sep < 3)
                sep = body.Length - 1;

            receivedMessage = body;
            receivedArguments = new byte[Math.Max(sep - 3, 0)];
            Array.Copy(body, 3, receivedArguments, 0, receivedArguments.Length);

            int statusLength = Math.Max(body.Length - 1 - (sep + 1), 0);
            lastStatus = new byte[Math.Max(statusLength, STATUS_LENGTH)];
            Array.Copy(body, Math.Min(sep + 1, body.Length), lastStatus, 0, statusLength);
        }

        /// <summary>
        /// Reads the status bytes of the last reply into <see cref="DriverBase.lastErrorState"/>.
        /// Byte 0 holds the general error flags, byte 2 the paper flags, byte 4 the fiscal memory
        /// flags.
        /// </summary>
        protected virtual void ParseStatus(byte[] status)
        {
            if (status == null || status.Length < STATUS_LENGTH)
                return;

            if ((status[0] & 0x02) != 0)
                lastErrorState.SetError("InvalidCommand");
            if ((status[0] & 0x01) != 0)
                lastErrorState.SetError("SyntaxError");
            if ((status[0] & 0x10) != 0)
                lastErrorState.SetError("PrinterMechanismError");
            if ((status[1] & 0x01) != 0)
                lastErrorState.SetError("Overflow");
            if ((status[1] & 0x02) != 0)
                lastErrorState.SetError("CommandNotAllowed");
            if ((status[2] & 0x01) != 0)
                lastErrorState.SetError("PrinterOutOfPaper");
            if ((status[2] & 0x02) != 0)
                lastErrorState.SetWarning("PrinterPaperLow");
            if ((status[4] & 0x10) != 0)
                lastErrorState.SetError("FiscalMemoryFull");
            if ((status[4] & 0x08) != 0)
                lastErrorState.SetWarning("FiscalMemoryAlmostFull");
            if ((status[4] & 0x01) != 0)
                lastErrorState.SetError("FiscalMemoryWriteError");
        }

        public override void GetStatus()
        {
            SendMessage(0x4A, DeviceCommands.GetStatus);
        }

        #endregion

        #region ESC/POS printing

        protected const byte ESC = 0x1B;
        protected const byte GS = 0x1D;
        protected const byte DLE = 0x10;
        protected const byte LF = 0x0A;

        /// <summary>
        /// Sends the bytes as they are. A connector that refuses them raises a hardware error.
        /// </summary>
        protected virtual void SendMessage(params byte[] data)
        {
            if (!Connector.IsConnected)
                Connector.Connect();

            if (!Connector.SendMessage(data))
                throw new HardwareErrorException(new ErrorState(CommonResources.ErrorMessage_PrintingDeviceIsNotConnected, HardwareErrorSeverity.Error, Owner), (Exception)null);
        }

        /// <summary>
        /// Sends the bytes and waits up to <paramref name="timeout"/> seconds for the reply bytes,
        /// which are kept in <see cref="receivedArguments"/>.
        /// </summary>
        protected virtual void SendMessageWithAnswer(int timeout, params byte[] data)
        {
            SendMessage(data);
            var reply = new List<byte>();
            DateTime deadline = DateTime.Now.AddSeconds(Math.Max(timeout, 1));
            do
            {
                try
                {
                    reply.Add(Connector.ReceiveByte());
                }
                catch (TimeoutException)
                {
                    if (reply.Count > 0)
                        break;
                }
            }
            while (Connector.BytesToRead > 0 || (reply.Count == 0 && DateTime.Now < deadline));

            if (reply.Count == 0)
                throw new HardwareErrorException(new ErrorState("PrinterNoResponse", HardwareErrorSeverity.Error, Owner), (Exception)null);

            receivedArguments = reply.ToArray();
        }

        public virtual void SetAlignment(DriverBase.TextAlign align)
        {
            currentAlignment = align;
            SendMessage(ESC, (byte)'a', (byte)align);
        }

        /// <summary>
        /// ESC ! : double width and/or double height text.
        /// </summary>
        public virtual void SetDoubleText(bool doubleWidth, bool doubleHeight)
        {
            SendMessage(ESC, (byte)'!', (byte)((doubleWidth ? 0x20 : 0) | (doubleHeight ? 0x10 : 0)));
        }

        /// <summary>
        /// GS ! : character size, width and height each 1..8 times.
        /// </summary>
        public virtual void SetTextSize(bool doubleWidth, bool doubleHeight)
        {
            SetCharacterScale(doubleWidth ? 2 : 1, doubleHeight ? 2 : 1);
        }

        /// <summary>
        /// GS ! : character width and height multipliers (1..8).
        /// </summary>
        protected virtual void SetCharacterSize(int width, int height)
        {
            SetCharacterScale(width, height);
        }

        protected virtual void SetCharacterScale(int width, int height)
        {
            width = Math.Max(1, Math.Min(width, 8));
            height = Math.Max(1, Math.Min(height, 8));
            SendMessage(GS, (byte)'!', (byte)(((width - 1) << 4) | (height - 1)));
        }

        public override void PrintFreeText(string text)
        {
            var data = new List<byte>(GetTextBytes(text));
            data.Add(LF);
            SendMessage(data.ToArray());
        }

        public void PrintKeyValue(string key, string value, char filler)
        {
            PrintFreeText(KeyValueLine(key, value, filler, TextCharsPerLine));
        }

        public void PrintLabelValue(string label, string value, char filler)
        {
            PrintFreeText(KeyValueLine(label, value, filler, TextCharsPerLine));
        }

        protected static string KeyValueLine(string key, string value, char filler, int width)
        {
            key = key ?? string.Empty;
            value = value ?? string.Empty;
            int pad = width - key.Length - value.Length;
            return pad > 0 ? key + new string(filler, pad) + value : key + " " + value;
        }

        public override void PaperFeed()
        {
            SendMessage(LF);
        }

        /// <summary>
        /// GS V 66 0: feed to the cutter and cut.
        /// </summary>
        public override void PaperCut()
        {
            SendMessage(GS, (byte)'V', 66, 0);
        }

        /// <summary>
        /// GS v 0: prints a monochrome raster image; each set bit is a black dot, rows of
        /// <paramref name="width"/> dots, <paramref name="height"/> rows.
        /// </summary>
        public virtual void PrintBitmap(System.Collections.BitArray bits, int width, int height, int lineHeight)
        {
            if (bits == null || width <= 0 || height <= 0)
                return;

            int bytesPerRow = (width + 7) / 8;
            var data = new List<byte> { GS, (byte) 'v', (byte) '0', 0,
                (byte) (bytesPerRow & 0xFF), (byte) (bytesPerRow >> 8), (byte) (height & 0xFF), (byte) (height >> 8) };
            for (int y = 0; y < height; y++)
                for (int xb = 0; xb < bytesPerRow; xb++)
                {
                    byte b = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int x = xb * 8 + bit;
                        int index = y * width + x;
                        if (x < width && index < bits.Length && bits[index])
                            b |= (byte)(0x80 >> bit);
                    }
                    data.Add(b);
                }

            SendMessage(data.ToArray());
        }

        /// <summary>
        /// GS ( k: stores the text as a QR code (model 2, module size 6, error level M) and prints it.
        /// </summary>
        public virtual void PrintQRCode(string text)
        {
            byte[] content = Encoding.UTF8.GetBytes(text ?? string.Empty);
            int len = content.Length + 3;
            var data = new List<byte>();
            data.AddRange(new byte[] { GS, (byte)'(', (byte)'k', 4, 0, 49, 65, 50, 0 });
            data.AddRange(new byte[] { GS, (byte)'(', (byte)'k', 3, 0, 49, 67, 6 });
            data.AddRange(new byte[] { GS, (byte)'(', (byte)'k', 3, 0, 49, 69, 49 });
            data.AddRange(new byte[] { GS, (byte)'(', (byte)'k', (byte)(len & 0xFF), (byte)(len >> 8), 49, 80, 48 });
            data.AddRange(content);
            data.AddRange(new byte[] { GS, (byte)'(', (byte)'k', 3, 0, 49, 81, 48 });
            data.Add(LF);
            SendMessage(data.ToArray());
        }

        /// <summary>
        /// DLE EOT 4: asks for the paper sensor status; bits 2-3 (near end) give a warning and bits
        /// 5-6 (paper end) an error.
        /// </summary>
        protected void CheckEscPosPaperStatus()
        {
            SendMessageWithAnswer(1, DLE, 0x04, 4);
            byte status = receivedArguments[receivedArguments.Length - 1];
            lastErrorState.Unset("PrinterOutOfPaper");
            lastErrorState.Unset("PrinterPaperLow");
            if ((status & 0x60) != 0)
                lastErrorState.SetError("PrinterOutOfPaper");
            else if ((status & 0x0C) != 0)
                lastErrorState.SetWarning("PrinterPaperLow");
        }

        #endregion

        #region Shared names

        /// <summary>
        /// Command bytes of the ICL fiscal printers.
        /// </summary>
        public static class CommandCodes
        {
            public const byte OpenNonFiscal = 0x26;
            public const byte CloseNonFiscal = 0x27;
            public const byte PrintNonFiscalText = 0x2A;
            public const byte PaperFeed = 0x2C;
            public const byte PaperCut = 0x2D;
            public const byte OpenFiscal = 0x30;
            public const byte AddItem = 0x31;
            public const byte SubTotal = 0x33;
            public const byte Payment = 0x35;
            public const byte PrintFiscalText = 0x36;
            public const byte CloseFiscal = 0x38;
            public const byte CancelFiscal = 0x3C;
            public const byte SetDateTime = 0x3D;
            public const byte GetDateTime = 0x3E;
            public const byte DailyReport = 0x45;
            public const byte CashInOut = 0x46;
            public const byte GetStatus = 0x4A;
            public const byte GetFiscalStatus = 0x4C;
            public const byte PrintBarcode = 0x54;
            public const byte GetDiagnosticData = 0x5A;
            public const byte GetVATRates = 0x61;
            public const byte OpenCashDrawer = 0x6A;
            public const byte PrintDuplicate = 0x6D;
            public const byte GetLastDocumentNumber = 0x71;
        }

        /// <summary>
        /// Attribute keys of fiscal devices.
        /// </summary>
        public static class FiscalDeviceAttributes
        {
            public const string CanCutPaper = "CanCutPaper";
            public const string HasCollectiveInvoice = "HasCollectiveInvoice";
            public const string HasDepartmentsM = "HasDepartmentsM";
            public const string MaxDepartmentCount = "MaxDepartmentCount";
            public const string HasPaidChange = "HasPaidChange";
            public const string MaxPaidChangeCount = "MaxPaidChangeCount";
        }

        /// <summary>
        /// Device makes and models shown in the device settings.
        /// </summary>
        public static class Strings
        {
            public const string FiscalDeviceManufacturer = "Sybedor";
            public const string FDrvDaisyAvant = "Daisy Avant";
            public const string FDrvSybedorAmico = "Amico";
            public const string FDrvSybedorComet = "Comet";
            public const string FDrvSybedorCometOld = "Comet (old)";
            public const string FDrvSybedorCommander = "Commander";
            public const string FDrvSybedorEthernet = "Ethernet";
            public const string FDrvSybedorFprint = "Fprint";
            public const string FDrvSybedorIris = "Iris";
            public const string FDrvSybedorNexus = "Nexus";
            public const string FDrvSybedorSprinter = "Sprinter";
            public const string FDrvSybedorThetaOld = "Theta (old)";
            public const string XDevice_NoBarcodeData = "The device returned no barcode data.";
        }

        public static class CodePageNames
        {
            public const int IBM866 = 866;
        }

        public static class BaudRates
        {
            public const int BAUD_RATE_115200 = 115200;
        }

        public static class ManufacturersNames
        {
            public const string SYBEDOR = "Sybedor";
        }

        #endregion

        #region Names sent to the device

        protected virtual string GetPaymentTypeName(BasePaymentType paymentType)
        {
            return PaymentTypeToString(paymentType);
        }

        protected virtual string PaymentTypeToString(BasePaymentType paymentType)
        {
            switch (paymentType)
            {
                case BasePaymentType.Card:
                    return "C";
                case BasePaymentType.BankTransfer:
                    return "D";
                case BasePaymentType.Coupon:
                    return "N";
                default:
                    return "P";
            }
        }

        protected virtual string TaxGroupToString(FiscalPrinterTaxGroup value)
        {
            return GetTaxGroupCode(value);
        }

        /// <summary>
        /// The letter the ICL devices use for a tax group (Cyrillic А..Е in the device code page).
        /// </summary>
        protected string GetTaxGroupCode(FiscalPrinterTaxGroup value)
        {
            switch (value)
            {
                case FiscalPrinterTaxGroup.A:
                    return "\u0410";
                case FiscalPrinterTaxGroup.B:
                    return "\u0411";
                case FiscalPrinterTaxGroup.V:
                    return "\u0412";
                case FiscalPrinterTaxGroup.G:
                    return "\u0413";
                case FiscalPrinterTaxGroup.D:
                    return "\u0414";
                case FiscalPrinterTaxGroup.E:
                    return "\u0415";
                default:
                    return "\u0411";
            }
        }

        protected string FormatPrice(double value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", priceDecimalSeparator);
        }

        protected string FormatQuantity(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture).Replace(".", priceDecimalSeparator);
        }

        #endregion
    }
}
