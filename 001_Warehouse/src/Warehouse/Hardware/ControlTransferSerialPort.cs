using System;
using System.IO.Ports;

namespace Warehouse.Hardware
{
    /// <summary>
    /// An FTDI FT232 adapter: the line is set with FTDI vendor requests and every bulk-in packet
    /// starts with two modem status bytes, which are dropped.
    /// </summary>
    public class ControlTransferSerialPort : ActiveSerialPort
    {
        private const int REQTYPE_HOST_TO_DEVICE = 0x40;
        private const int SIO_RESET = 0;
        private const int SIO_MODEM_CTRL = 1;
        private const int SIO_SET_FLOW_CTRL = 2;
        private const int SIO_SET_BAUD_RATE = 3;
        private const int SIO_SET_DATA = 4;
        private const int BASE_CLOCK = 3000000;
        private const int STATUS_LENGTH = 2;

        protected override void InitializeChip()
        {
            ControlOut(REQTYPE_HOST_TO_DEVICE, SIO_RESET, 0, 0, null);
            // DTR and RTS on.
            ControlOut(REQTYPE_HOST_TO_DEVICE, SIO_MODEM_CTRL, 0x0303, 0, null);
            ControlOut(REQTYPE_HOST_TO_DEVICE, SIO_SET_FLOW_CTRL, 0, 0, null);
        }

        /// <summary>
        /// The divisor of the 3 MHz clock is sent in eighths: the integer part in the low 14 bits,
        /// the fraction coded in bits 14-16.
        /// </summary>
        public override void ConfigureLine(int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            if (baudRate <= 0)
                throw new ArgumentOutOfRangeException("baudRate");

            int divisor8 = (BASE_CLOCK * 8 + baudRate / 2) / baudRate;
            int[] fractionCode = { 0, 3, 2, 4, 1, 5, 6, 7 };
            int encoded = (divisor8 >> 3) | (fractionCode[divisor8 & 7] << 14);
            ControlOut(REQTYPE_HOST_TO_DEVICE, SIO_SET_BAUD_RATE, encoded & 0xFFFF, (encoded >> 16) & 0xFF, null);

            int stop = stopBits == StopBits.OnePointFive ? 1 : stopBits == StopBits.Two ? 2 : 0;
            ControlOut(REQTYPE_HOST_TO_DEVICE, SIO_SET_DATA, (dataBits & 0xFF) | ((int)parity << 8) | (stop << 11), 0, null);
        }

        protected override int FilterReceived(byte[] buffer, int length)
        {
            int packetSize = PACKET_SIZE;
            int count = 0;
            for (int offset = 0; offset < length; offset += packetSize)
            {
                int end = Math.Min(offset + packetSize, length);
                for (int i = offset + STATUS_LENGTH; i < end; i++)
                    buffer[count++] = buffer[i];
            }

            return count;
        }
    }
}
