/*
 * Parses and builds the abort message, code 0x32: the ECR number as two ASCII decimal digits, then
 * the reason as two ASCII hex digits.
 */
using System;
using System.Text;

namespace Warehouse.Payments.Processors.Borica
{

    internal class BoricaMessageAbort : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x32;


        public int EcrNumber { get; set; }
        public AbortReason Reason { get; set; }


        public BoricaMessageAbort(byte[] data)
        {
            // Each digit is its byte minus 48, so '0','7' gives 7; a non-digit byte yields an odd
            // value rather than an exception.
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
            Encoding encoding = Encoding.ASCII;
            string strReason = encoding.GetString(data, 4, 2);
            // Parsed as hex, so "1A" gives 26; text that is not hex throws FormatException, which
            // Create treats as malformed.
            Reason = (AbortReason)(Convert.ToInt32(strReason, 16));

        }

        protected override byte[] GetData()
        {
            // Only the first two hex characters are sent, and EcrNumber goes out as its last two
            // decimal digits.
            string strReason = ((int)Reason).ToString("X").PadLeft(2, '0');
            return new byte[]
            {
                MESSAGE_CODE,
                (byte)(EcrNumber / 10 % 10 + 48),
                (byte)(EcrNumber / 1 % 10 + 48),
                (byte)strReason[0],
                (byte)strReason[1]
            };
        }

        public override string ToString()
        {
            return $"Message: (Abort (ECR Number: {EcrNumber}, Reason: {Reason}))";
        }

    }

}
