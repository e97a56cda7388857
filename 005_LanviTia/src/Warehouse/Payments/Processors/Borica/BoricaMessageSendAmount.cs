/*
 * Amount message, code 0x34: two ECR digits, a raw function byte, a 12-digit amount in hundredths,
 * a 3-character currency code and a 4-digit operator number. The byte[] constructor and GetData
 * use these same positions. The parameterless constructor leaves every field at its default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Payments.Processors.Borica
{

    internal class BoricaMessageSendAmount : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x34;
        string currencyCode;
        int operatorNumber;


        public int EcrNumber { get; set; }
        public MessageFunction Function { get; set; }
        public double Amount { get; set; }
        public string CurrencyCode
        {
            get { return currencyCode; }
            set { currencyCode = value; }
        }
        public int OperatorNumber
        { 
            get { return operatorNumber; }
            set { operatorNumber = value; }
        }


        public BoricaMessageSendAmount()
        {
        }

        public BoricaMessageSendAmount(byte[] data)
        {
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
            Function = (MessageFunction)data[4];
            Encoding encoding = Encoding.ASCII;
            Int64 amount;
            // Example: "000000001050" gives 10.50; unparsable text leaves Amount at 0.
            if (Int64.TryParse(encoding.GetString(data, 5, 12), out amount))
                Amount = amount / (double)100;
            // Read from frame offsets 17–19 and 20–23; a non-numeric operator number becomes 0.
            currencyCode = encoding.GetString(data, 17, 3);
            Int32.TryParse(encoding.GetString(data, 20, 4), out operatorNumber);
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
            // Amount × 100 is rounded and cast to int, so it must stay within int.MaxValue
            // hundredths, that is 21,474,836.47.
            data.AddRange(Encoding.ASCII.GetBytes(Str.PadOrTrimLeft(((int)Math.Round(Amount * 100)).ToString(CultureInfo.InvariantCulture), 12, '0')));
            // The currency code is padded with '0', not spaces.
            data.AddRange(Encoding.ASCII.GetBytes(Str.PadOrTrimLeft(currencyCode, 3, '0')));
            data.AddRange(Encoding.ASCII.GetBytes(Str.PadOrTrimLeft(operatorNumber.ToString(CultureInfo.InvariantCulture), 4, '0')));
            return data.ToArray();
        }

        public override string ToString()
        {
            return $"Message: (Send Amount (ECR Number: {EcrNumber}, Function: {Function}, Amount: {Amount}, Currency code: {currencyCode}, Operator number: {operatorNumber}))";
        }

    }

}
