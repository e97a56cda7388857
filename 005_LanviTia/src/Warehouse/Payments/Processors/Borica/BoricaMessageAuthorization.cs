/*
 * Parses and builds the authorization message, code 0x35. After the code comes a fixed-width ASCII
 * layout: two ECR digits, one raw function byte, terminal ID (8), bookkeeping period (6),
 * authorization code (6), reference number (15), amount in hundredths (12), a two-digit length and
 * then the cardholder ID. The byte[] constructor reads these at fixed frame offsets, and GetData
 * writes them back in the same order through Str.PadOrTrimLeft.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Payments.Processors.Borica
{

    internal class BoricaMessageAuthorization : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x35;
        int terminalId;
        int bookkeepingPeriod;
        string authorizationCode;
        string referenceNumber;


        public int EcrNumber { get; set; }
        public MessageFunction Function { get; set; }
        public int TerminalId
        { 
            get { return terminalId; } 
            set { terminalId = value; } 
        }
        public int BookkeepingPeriod
        {
            get { return bookkeepingPeriod; }
            set { bookkeepingPeriod = value; }
        }
        public string AuthorizationCode
        {
            get { return authorizationCode; }
            set { authorizationCode = value; }
        }
        public string ReferenceNumber
        {
            get { return referenceNumber; }
            set { referenceNumber = value; }
        }
        public double Amount { get; set; }
        public string CardholderId { get; set; }


        public BoricaMessageAuthorization(byte[] data)
        {
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
            Function = (MessageFunction)data[4];
            Encoding encoding = Encoding.ASCII;
            // TryParse sets the field to 0 when the text is not a number, so a bad numeric field
            // does not make the frame malformed.
            Int32.TryParse(encoding.GetString(data, 5, 8), out terminalId);
            Int32.TryParse(encoding.GetString(data, 13, 6), out bookkeepingPeriod);
            authorizationCode = encoding.GetString(data, 19, 6);
            referenceNumber = encoding.GetString(data, 25, 15);
            Int64 amount;
            // Example: "000000012345" gives 123.45; unparsable text leaves Amount at 0.
            if (Int64.TryParse(encoding.GetString(data, 40, 12), out amount))
                Amount = amount / (double)100;
            // The length comes from two ASCII digits at 52–53, so '1','6' gives 16; a length
            // running past the frame's end throws an ArgumentException-derived error, which Create
            // catches as malformed.
            int cardholderIdLen = (data[52] - 48) * 10;
            cardholderIdLen += (data[53] - 48);
            CardholderId = encoding.GetString(data, 54, cardholderIdLen);
        }

        protected override byte[] GetData()
        {
            List<byte> data = new List<byte>
            {
                MESSAGE_CODE,
                (byte)(EcrNumber / 10 % 10 + 48),
                (byte)(EcrNumber / 1 % 10 + 48),
                (byte)Function
            };
            var encoder = Encoding.ASCII;
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(terminalId.ToString(CultureInfo.InvariantCulture), 8, '0')));
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(bookkeepingPeriod.ToString(CultureInfo.InvariantCulture), 6, '0')));
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(authorizationCode, 6, ' ')));
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(referenceNumber, 15, ' ')));
            // The amount is scaled to hundredths and rounded, so 123.45 becomes "000000012345".
            data.AddRange(Encoding.ASCII.GetBytes(Str.PadOrTrimLeft(((int)Math.Round(Amount * 100)).ToString(CultureInfo.InvariantCulture), 12, '0')));
            // CardholderId must not be null; it is cut to 80 characters in place, which keeps its
            // length within the two-digit field.
            if (CardholderId.Length > 80)
                CardholderId = Str.First(CardholderId, 80);
            int len = CardholderId.Length;
            data.Add((byte)(len / 10 % 10 + 48));
            data.Add((byte)(len / 1 % 10 + 48));
            data.AddRange(Encoding.ASCII.GetBytes(CardholderId));
            return data.ToArray();
        }

        public override string ToString()
        {
            return $"Message: (Send Amount (Authorization: {EcrNumber}, Function: {Function}, Terminal ID: {terminalId}, Bookkeeping period: {bookkeepingPeriod}, Authorization code: {authorizationCode}, Reference number: {referenceNumber}, Amount: {Amount}, Cardholder ID: {CardholderId}))";
        }

    }

}
