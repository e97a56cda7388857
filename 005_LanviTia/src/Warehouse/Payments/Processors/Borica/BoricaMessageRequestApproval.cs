/*
 * Approval request, code 0x31, whose body is only the ECR number as two ASCII digits; it can be
 * parsed from a frame or built from a number.
 */
namespace Warehouse.Payments.Processors.Borica
{
    internal class BoricaMessageRequestApproval : BoricaMessage
    {

        internal const byte MESSAGE_CODE = 0x31;


        public int EcrNumber { get; set; }


        public BoricaMessageRequestApproval(byte[] data)
        {
            EcrNumber = (data[2] - 48) * 10;
            EcrNumber += data[3] - 48;
        }

        public BoricaMessageRequestApproval(int ecrNumber)
        {
            EcrNumber = ecrNumber;
        }


        /// <summary>
        /// ECR 5 is sent as '0','5'; a number of three or more digits keeps only its last two.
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
            return $"Message: (Request Approval (ECR Number: {EcrNumber}))";
        }

    }

}
