using System.IO.Ports;
using Android.Hardware.Usb;

namespace Warehouse.Hardware
{
    /// <summary>
    /// A CDC ACM serial device: data on the bulk endpoints of the data interface, the line set
    /// with the class requests on the communication interface.
    /// </summary>
    public class BulkTransferSerialPort : ActiveSerialPort
    {
        private const int CLASS_OUT = 0x21;
        private const int SET_LINE_CODING = 0x20;
        private const int SET_CONTROL_LINE_STATE = 0x22;

        private int controlInterfaceIndex;

        protected override void FindEndpoints(UsbDevice device)
        {
            base.FindEndpoints(device);
            controlInterfaceIndex = 0;
            for (int i = 0; i < device.InterfaceCount; i++)
            {
                if (device.GetInterface(i).InterfaceClass == UsbClass.Comm)
                {
                    controlInterfaceIndex = i;
                    break;
                }
            }
        }

        public override void ConfigureLine(int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            ControlOut(CLASS_OUT, SET_LINE_CODING, 0, controlInterfaceIndex, GetLineCoding(baudRate, dataBits, stopBits, parity));
            // DTR and RTS on.
            ControlOut(CLASS_OUT, SET_CONTROL_LINE_STATE, 0x03, controlInterfaceIndex, null);
        }
    }
}
