/*
 * Holds the fixed 12-byte header of a BGBank message, in which every value is written as ASCII
 * decimal digits: three for the version, one for the message class, two for the type, three for
 * the error code and three for the transmission number. The default constructor prepares a request
 * header and GetBytes encodes it for sending. The reading constructor blocks on the connector
 * until all twelve bytes arrive and then decodes them.
 */
using System.Collections.Generic;
using System.Threading;
using Warehouse.Business.Devices;

namespace Warehouse.Payments.Processors.BGBank
{
    internal class BGBankHeader
    {
        public const int HEADER_SIZE = 12;

        private int version;
        public int Version { get { return version; } set { version = value; } }

        private MessageClass messageClass;
        public MessageClass MessageClass { get { return messageClass; } set { messageClass = value; } }

        private MessageType messageType;
        public MessageType MessageType { get { return messageType; } set { messageType = value; } }

        private ErrorCode errorCode;
        public ErrorCode ErrorCode { get { return errorCode; } set { errorCode = value; } }

        private int transmissionNumber;
        public int TransmissionNumber { get { return transmissionNumber; } set { transmissionNumber = value; } }

        public BGBankHeader()
        {
            version = 101;
            messageClass = MessageClass.Request;
            errorCode = ErrorCode.NA;
        }

        public BGBankHeader(DeviceConnector connector, List<byte> globalAnswer, ManualResetEvent exitEvent)
        {
            var answer = new List<byte>();

            // If exitEvent is set before twelve bytes arrive, the constructor returns with every
            // field at its default and globalAnswer left unchanged.
            while (answer.Count < HEADER_SIZE)
            {
                if (exitEvent.WaitOne(0)) return;

                answer.Add(connector.ReceiveByte());
            }

            // Subtracting 48 turns an ASCII digit into its value, so the bytes '1','0','1' give
            // 1*100 + 0*10 + 1 = 101.
            version = (answer[0] - 48) * 100;
            version += (answer[1] - 48) * 10;
            version += answer[2] - 48;

            messageClass = (MessageClass)(answer[3] - 48);

            var type = (answer[4] - 48) * 10;
            type += answer[5] - 48;
            messageType = (MessageType)type;

            var err = (answer[6] - 48) * 100;
            err += (answer[7] - 48) * 10;
            err += answer[8] - 48;
            errorCode = (ErrorCode)err;

            transmissionNumber = (answer[9] - 48) * 100;
            transmissionNumber += (answer[10] - 48) * 10;
            transmissionNumber += answer[11] - 48;

            // The raw header bytes are appended to the caller's buffer only after a complete
            // header has been read.
            globalAnswer.AddRange(answer);
        }

        public IEnumerable<byte> GetBytes()
        {
            var type = (int)messageType;
            var err = (int)errorCode;

            // Each value is split into decimal digits with / and % 10, so only the low digits are
            // kept: a transmission number of 1234 is sent as '2','3','4'.
            return new[]
                {
                    (byte)(version / 100 % 10 + 48),
                    (byte)(version / 10 % 10 + 48),
                    (byte)(version / 1 % 10 + 48),
                    (byte)((int)messageClass % 10 + 48),
                    (byte)(type / 10 % 10 + 48),
                    (byte)(type / 1 % 10 + 48),
                    (byte)(err / 100 % 10 + 48),
                    (byte)(err / 10 % 10 + 48),
                    (byte)(err / 1 % 10 + 48),
                    (byte)(transmissionNumber / 100 % 10 + 48),
                    (byte)(transmissionNumber / 10 % 10 + 48),
                    (byte)(transmissionNumber / 1 % 10 + 48)
                };
        }

        public override string ToString()
        {
            return string.Format("Header: (Version: {0}, Class: {1}, Type: {2}, Error code: {3}, Transmission number: {4})", version, messageClass, messageType, errorCode, transmissionNumber);
        }
    }
}
