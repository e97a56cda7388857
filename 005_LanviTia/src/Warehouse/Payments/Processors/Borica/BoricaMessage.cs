/*
 * Frames and parses messages exchanged with a Borica terminal over a DeviceConnector. Create reads
 * byte by byte. A lone 0x06 becomes an ACK object and a lone 0x15 throws. Anything else is
 * collected as a frame up to the first 0x03 plus one check byte; Create then builds the subclass
 * named by the code byte and answers ACK or NACK. Send wraps a subclass's GetData body in the same
 * framing, and both directions compute the check byte with CalculateCrc.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Warehouse.Business.Devices;
using Warehouse.Hardware.Drivers;

namespace Warehouse.Payments.Processors.Borica
{

    /// <summary>
    /// Subclasses parse a received frame in a byte[] constructor, where index 0 is the start byte,
    /// index 1 the message code and the last element the 0x03 end byte; the check byte is not
    /// included.
    /// </summary>
    internal abstract class BoricaMessage
    {

        private const int STX_LEN = 1;
        private const int CRC_LEN = 1;


        public static BoricaMessage Create(DeviceConnector connector, ManualResetEvent exitEvent)
        {
            List<byte> inMessage = new List<byte>();
            int crcIndex = -1;
            BoricaMessage message = null;
            bool malformed = false;
            while (true)
            {
                // Checked with a zero timeout before each byte, so on cancellation a partial frame
                // is dropped and null returned.
                if (exitEvent.WaitOne(0))
                    return null;
                byte b = connector.ReceiveByte();
                inMessage.Add(b);
                if (inMessage.Count == 1)
                {
                    if (b == 0x15)
                    {
                        connector.LogTextData("RCV: NACK");
                        throw new CommandNotAcknowledgedException();
                    }
                    else if (b == 0x06)
                    {
                        connector.LogTextData("RCV: ACK");
                        return new BoricaMessageAck();
                    }
                }
                else if (crcIndex < 0 && b == 0x03)
                {
                    // The first 0x03 after the first byte ends the body, so no body byte may equal
                    // 0x03; the next byte read is taken as the check byte and stops the loop.
                    crcIndex = inMessage.Count - 1;
                    var messageArray = inMessage.ToArray();
                    try
                    {
                        // An unknown code leaves message null without marking it malformed, so
                        // such a frame is still ACKed when its check byte matches.
                        switch (inMessage[1])
                        {
                            case BoricaMessageRequestApproval.MESSAGE_CODE:
                                message = new BoricaMessageRequestApproval(messageArray);
                                break;
                            case BoricaMessageAbort.MESSAGE_CODE:
                                message = new BoricaMessageAbort(messageArray);
                                break;
                            case BoricaMessageAscAmount.MESSAGE_CODE:
                                message = new BoricaMessageAscAmount(messageArray);
                                break;
                            case BoricaMessageSendAmount.MESSAGE_CODE:
                                message = new BoricaMessageSendAmount(messageArray);
                                break;
                            case BoricaMessageAuthorization.MESSAGE_CODE:
                                message = new BoricaMessageAuthorization(messageArray);
                                break;
                            case BoricaMessageClosePeriod.MESSAGE_CODE:
                                message = new BoricaMessageClosePeriod(messageArray);
                                break;
                            case BoricaMessageClosePeriodResponse.MESSAGE_CODE:
                                message = new BoricaMessageClosePeriodResponse(messageArray);
                                break;
                        }
                    }
                    catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentException || ex is FormatException || ex is OverflowException)
                    {
                        // A short frame, a bad length field or bad number text lands here; the
                        // frame is then NACKed and null returned.
                        message = null;
                        malformed = true;
                    }
                }
                else if (crcIndex >= 0 && inMessage.Count >= crcIndex + 1)
                    break;
            }
            connector.LogTextData("RCV: " + message);
            // Example: code 0x31, digits '0' '1' and end byte 0x03 give 0x31^0x30^0x31^0x03 =
            // 0x33, which must equal the byte received after 0x03.
            byte calculatedCrc = CalculateCrc(inMessage, crcIndex);
            byte providedCrc = inMessage[crcIndex + 1];
            // When only the check byte is wrong, NACK is sent but the parsed message is still
            // returned to the caller.
            if (!malformed && calculatedCrc == providedCrc)
            {
                connector.SendMessage(new byte[] { 0x06 });
                connector.LogTextData("SND: ACK");
            }
            else
            {
                connector.SendMessage(new byte[] { 0x15 });
                connector.LogTextData("SND: NACK");
            }
            return message;
        }

        public void Send(DeviceConnector connector)
        {
            List<byte> list = new List<byte> { 0x02 };
            list.AddRange(GetData());
            list.Add(0x03);
            // Index list.Count - 1 is the 0x03 just added, so the check covers code, body and end
            // byte but not the leading 0x02.
            list.Add(CalculateCrc(list, list.Count - 1));
            var buffer = list.ToArray();
            connector.SendMessage(buffer);
            connector.LogTextData("SND: " + ToString());
        }

        protected abstract byte[] GetData();

        /// <summary>
        /// XORs indices 1 through lastIndex inclusive, skipping the start byte at index 0.
        /// </summary>
        private static byte CalculateCrc(List<byte> message, int lastIndex)
        {
            byte crc = 0;
            for (int i = 1; i <= lastIndex; i++)
                crc ^= message[i];
            return crc;
        }

    }

}
