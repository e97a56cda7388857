/*
 * Close-period message, code 0x49: two ECR digits, a raw function byte and a four-digit operator
 * number. The parameterless constructor leaves every field at its default for the caller to set
 * before Send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Warehouse.Data;

namespace Warehouse.Payments.Processors.Borica
{

    internal class BoricaMessageClosePeriod : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x49;
        int operatorNumber;


        public int EcrNumber { get; set; }
        public MessageFunction Function { get; set; }
        public int OperatorNumber 
        { 
            get { return operatorNumber; }
            set { operatorNumber = value; }
        }


        public BoricaMessageClosePeriod()
        {
        }

        public BoricaMessageClosePeriod(byte[] data)
        {
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
            Function = (MessageFunction)data[4];
            Encoding encoding = Encoding.ASCII;
            // Parsing takes the operator number from frame offsets 20–23; non-numeric text leaves
            // it 0.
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
            // The operator number is zero-padded to four characters, so 7 becomes "0007".
            data.AddRange(Encoding.ASCII.GetBytes(Str.PadOrTrimLeft(operatorNumber.ToString(CultureInfo.InvariantCulture), 4, '0')));
            return data.ToArray();
        }

        public override string ToString()
        {
            return $"Message: (Send Amount (ECR Number: {EcrNumber}, Function: {Function}, Operator number: {operatorNumber}))";
        }
    }

}
