/*
 * Message with code 0x33 whose body is only the ECR number as two ASCII decimal digits, read from
 * frame indices 2 and 3.
 */
namespace Warehouse.Payments.Processors.Borica
{
    internal class BoricaMessageAscAmount : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x33;


        public int EcrNumber { get; set; }


        public BoricaMessageAscAmount(byte[] data)
        {
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
        }

        /// <summary>
        /// Only the last two decimal digits are sent, so 123 goes out as '2','3'.
        /// </summary>
        protected override byte[] GetData()
        {
            return new byte[]
            {
                MESSAGE_CODE,
                (byte)(EcrNumber / 10 % 10 + 48),
                (byte)(EcrNumber / 1 % 10 + 48)
            };
        }

        public override string ToString()
        {
            return $"Message: (Asc Amount (ECR Number: {EcrNumber}))";
        }

    }

}
