/*
 * Body-less reply that Create returns when the first byte received is a single 0x06.
 */
namespace Warehouse.Payments.Processors.Borica
{
    internal class BoricaMessageAck : BoricaMessage
    {

        protected override byte[] GetData()
        {
            return new byte[0];
        }

        public override string ToString()
        {
            return $"Message: (ACK)";
        }

    }

}
