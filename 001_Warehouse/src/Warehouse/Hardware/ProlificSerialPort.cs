using System.IO.Ports;

namespace Warehouse.Hardware
{
    /// <summary>
    /// A Prolific PL2303 adapter: the chip takes its vendor start-up sequence, then the CDC line
    /// coding and control line requests.
    /// </summary>
    public class ProlificSerialPort : ActiveSerialPort
    {
        /// <summary>
        /// These are standard USB request types: 0xC0 is a vendor read and 0x40 a vendor write,
        /// both on the device. 0x21 is a class request to an interface, as the CDC requests below
        /// need.
        /// </summary>
        private const int VENDOR_READ = 0xC0;
        private const int VENDOR_WRITE = 0x40;
        private const int VENDOR_REQUEST = 0x01;
        private const int CLASS_OUT = 0x21;
        private const int SET_LINE_CODING = 0x20;
        private const int SET_CONTROL_LINE_STATE = 0x22;

        protected override void InitializeChip()
        {
            // The vendor start-up runs in this fixed order. Each read asks for one byte, and its
            // value is not used.
            ControlIn(VENDOR_READ, VENDOR_REQUEST, 0x8484, 0, 1);
            ControlOut(VENDOR_WRITE, VENDOR_REQUEST, 0x0404, 0, null);
            ControlIn(VENDOR_READ, VENDOR_REQUEST, 0x8484, 0, 1);
            ControlIn(VENDOR_READ, VENDOR_REQUEST, 0x8383, 0, 1);
            ControlIn(VENDOR_READ, VENDOR_REQUEST, 0x8484, 0, 1);
            ControlOut(VENDOR_WRITE, VENDOR_REQUEST, 0x0404, 1, null);
            ControlIn(VENDOR_READ, VENDOR_REQUEST, 0x8484, 0, 1);
            ControlIn(VENDOR_READ, VENDOR_REQUEST, 0x8383, 0, 1);
            ControlOut(VENDOR_WRITE, VENDOR_REQUEST, 0, 1, null);
            ControlOut(VENDOR_WRITE, VENDOR_REQUEST, 1, 0, null);
            ControlOut(VENDOR_WRITE, VENDOR_REQUEST, 2, 0x44, null);
        }

        public override void ConfigureLine(int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            // The line coding goes first and the control lines after it, once the port speed and
            // framing are set.
            ControlOut(CLASS_OUT, SET_LINE_CODING, 0, 0, GetLineCoding(baudRate, dataBits, stopBits, parity));
            // DTR and RTS on.
            ControlOut(CLASS_OUT, SET_CONTROL_LINE_STATE, 0x03, 0, null);
        }
    }
}
