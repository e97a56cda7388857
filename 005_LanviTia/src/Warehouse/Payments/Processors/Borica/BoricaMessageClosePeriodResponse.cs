/*
 * Reply to a close-period request, code 0x4A, laid out like the authorization message up to the
 * reference number. The layout is two ECR digits, a raw function byte, then an 8-character
 * terminal ID, a 6-character bookkeeping period, a 6-character authorization code and a
 * 15-character reference number. GetData writes the fields back in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Payments.Processors.Borica
{

    internal class BoricaMessageClosePeriodResponse : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x4A;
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


        public BoricaMessageClosePeriodResponse(byte[] data)
        {
            // The ECR number is two ASCII decimal digits at indices 2 and 3, so '1','2' gives 12.
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
            // The function is taken as the raw byte value, not as an ASCII digit.
            Function = (MessageFunction)data[4];
            Encoding encoding = Encoding.ASCII;
            // Read from offsets 5–12 and 13–18; a non-numeric value leaves the field 0 rather than
            // failing the parse.
            Int32.TryParse(encoding.GetString(data, 5, 8), out terminalId);
            Int32.TryParse(encoding.GetString(data, 13, 6), out bookkeepingPeriod);
            // Text fields are kept as received, padding included; a frame shorter than 40 bytes
            // throws an ArgumentException-derived error, which Create reports as malformed.
            authorizationCode = encoding.GetString(data, 19, 6);
            referenceNumber = encoding.GetString(data, 25, 15);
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
            // Numbers are padded with '0' and text fields with spaces, both through
            // Str.PadOrTrimLeft.
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(terminalId.ToString(CultureInfo.InvariantCulture), 8, '0')));
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(bookkeepingPeriod.ToString(CultureInfo.InvariantCulture), 6, '0')));
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(authorizationCode, 6, ' ')));
            data.AddRange(encoder.GetBytes(Str.PadOrTrimLeft(referenceNumber, 15, ' ')));
            return data.ToArray();
        }

        public override string ToString()
        {
            return $"Message: (Send Amount (Authorization: {EcrNumber}, Function: {Function}, Terminal ID: {terminalId}, Bookkeeping period: {bookkeepingPeriod}, Authorization code: {authorizationCode}, Reference number: {referenceNumber}))";
        }

    }

}
