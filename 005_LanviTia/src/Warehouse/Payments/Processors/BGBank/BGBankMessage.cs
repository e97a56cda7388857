using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Warehouse.Business.Devices;

namespace Warehouse.Payments.Processors.BGBank
{
    /// <summary>
    /// A terminal frame: STX, the 12-digit header, each field as FS (28), tag and data, ETX, then a
    /// one-byte XOR check of everything after STX up to and including ETX. A lone 0x06 is an
    /// acknowledgement (read as a message of type <see cref="MessageType.ACK"/>), a lone 0x15 a
    /// negative one.
    /// </summary>
    internal class BGBankMessage
    {
        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        private const byte ACK = 0x06;
        private const byte NACK = 0x15;
        private const byte FS = 28;

        private readonly List<BGBankDataField> fields = new List<BGBankDataField>();

        public BGBankHeader Header { get; private set; }

        public IEnumerable<BGBankDataField> Fields => fields;

        public BGBankMessage()
        {
            Header = new BGBankHeader();
        }

        private BGBankMessage(BGBankHeader header)
        {
            Header = header;
        }

        /// <summary>
        /// Sets a field, replacing an earlier value of the same field.
        /// </summary>
        public BGBankMessage SetField(DataFieldId id, string value)
        {
            BGBankDataField field = fields.FirstOrDefault(f => f.Tag == id);
            if (field == null)
            {
                field = new BGBankDataField(id);
                fields.Add(field);
            }

            field.SetData(value ?? string.Empty);
            return this;
        }

        public bool HasField(DataFieldId id)
        {
            return fields.Any(f => f.Tag == id);
        }

        /// <summary>
        /// The data of a field as text; null when the message has no such field.
        /// </summary>
        public string GetStringData(DataFieldId id)
        {
            return fields.FirstOrDefault(f => f.Tag == id)?.GetStringData();
        }

        public void Send(DeviceConnector connector)
        {
            var frame = new List<byte> { STX };
            frame.AddRange(Header.GetBytes());
            foreach (BGBankDataField field in fields)
            {
                frame.Add(FS);
                frame.AddRange(field.GetBytes());
            }

            frame.Add(ETX);
            frame.Add(CalculateCrc(frame, frame.Count - 1));

            connector.SendMessage(frame.ToArray());
            connector.LogTextData("SND: " + this);
        }

        public static void SendAck(DeviceConnector connector)
        {
            connector.SendMessage(ACK);
            connector.LogTextData("SND: ACK");
        }

        /// <summary>
        /// Reads one frame. Returns null when the exit event is set first. A frame whose check does
        /// not match is answered with NACK and returned as null; a good one is answered with ACK.
        /// A NACK from the terminal throws <see cref="CommandNotAcknowledgedException"/>; a read
        /// timeout of the connector passes as <see cref="TimeoutException"/>.
        /// </summary>
        public static BGBankMessage Receive(DeviceConnector connector, ManualResetEvent exitEvent)
        {
            byte first;
            do
            {
                if (exitEvent.WaitOne(0))
                    return null;

                first = connector.ReceiveByte();
                if (first == ACK)
                {
                    connector.LogTextData("RCV: ACK");
                    return new BGBankMessage(new BGBankHeader { MessageType = MessageType.ACK });
                }

                if (first == NACK)
                {
                    connector.LogTextData("RCV: NACK");
                    throw new CommandNotAcknowledgedException();
                }
            } while (first != STX);

            var frame = new List<byte> { STX };
            var header = new BGBankHeader(connector, frame, exitEvent);
            if (frame.Count < 1 + BGBankHeader.HEADER_SIZE)
                return null;

            while (true)
            {
                if (exitEvent.WaitOne(0))
                    return null;

                byte b = connector.ReceiveByte();
                frame.Add(b);
                if (b == ETX)
                    break;
            }

            byte crc = connector.ReceiveByte();
            if (crc != CalculateCrc(frame, frame.Count - 1))
            {
                connector.SendMessage(NACK);
                connector.LogTextData("SND: NACK");
                return null;
            }

            var message = new BGBankMessage(header);
            var body = frame.Skip(1 + BGBankHeader.HEADER_SIZE).ToList();
            int start = 0;
            while (start < body.Count && body[start] == FS)
                message.fields.Add(new BGBankDataField(body, ref start));

            connector.LogTextData("RCV: " + message);
            SendAck(connector);
            return message;
        }

        /// <summary>
        /// XOR of bytes 1 through lastIndex inclusive; index 0 (STX) is skipped.
        /// </summary>
        private static byte CalculateCrc(List<byte> frame, int lastIndex)
        {
            byte crc = 0;
            for (int i = 1; i <= lastIndex; i++)
                crc ^= frame[i];
            return crc;
        }

        public override string ToString()
        {
            return Header + (fields.Count > 0 ? ", " + string.Join(", ", fields) : string.Empty);
        }
    }
}
