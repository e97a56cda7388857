using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using Android.Hardware.Usb;
using Warehouse.Business;

namespace Warehouse.Hardware
{
    /// <summary>
    /// A serial port on a USB-to-serial adapter reached through the Android USB host. The port
    /// name is a key of the USB manager's device list. A reader thread moves the bytes of the
    /// bulk-in endpoint into a queue; <see cref="ReceiveByte"/> takes them from there and throws
    /// <see cref="TimeoutException"/> when none arrives within <see cref="ReadTimeout"/>. The chip
    /// classes set the line and strip what the chip adds to the data.
    /// </summary>
    public abstract class ActiveSerialPort : IDisposable
    {
        protected const int USB_TIMEOUT = 5000;

        /// <summary>The bulk packet size of full-speed USB adapters.</summary>
        protected const int PACKET_SIZE = 64;

        private readonly Queue<byte> received = new Queue<byte>();
        private readonly ManualResetEvent dataEvent = new ManualResetEvent(false);
        private Thread readThread;
        private volatile bool reading;
        private string portName;

        protected UsbDevice Device;
        protected UsbDeviceConnection Connection;
        protected UsbInterface DataInterface;
        protected UsbEndpoint InEndpoint;
        protected UsbEndpoint OutEndpoint;

        protected ActiveSerialPort()
        {
            ReadTimeout = 5000;
            WriteTimeout = 5000;
        }

        public int ReadTimeout { get; set; }

        public int WriteTimeout { get; set; }

        public bool IsConnected
        {
            get { return Connection != null && reading; }
        }

        public int BytesToRead
        {
            get
            {
                lock (received)
                    return received.Count;
            }
        }

        public void AssignPortName(string name)
        {
            portName = name;
        }

        /// <summary>
        /// Set whenever bytes arrive; the connector resets it when the line is idle.
        /// </summary>
        public ManualResetEvent GetDataEvent()
        {
            return dataEvent;
        }

        /// <summary>
        /// Opens the device, claims its data interface and starts reading.
        /// </summary>
        public void Connect()
        {
            if (Connection != null)
                return;

            UsbManager manager = BusinessDomain.GetUsbManager();
            UsbDevice device;
            if (string.IsNullOrWhiteSpace(portName) || !manager.DeviceList.TryGetValue(portName, out device))
                throw new System.IO.IOException("The serial port " + portName + " is not available.");

            if (!BusinessDomain.UsbDeviceConnectRequest(device))
                throw new UnauthorizedAccessException("Access to the serial port " + portName + " was not granted.");

            Device = device;
            FindEndpoints(device);
            if (DataInterface == null || InEndpoint == null || OutEndpoint == null)
                throw new System.IO.IOException("The serial port " + portName + " has no data endpoints.");

            Connection = manager.OpenDevice(device);
            if (Connection == null)
                throw new System.IO.IOException("The serial port " + portName + " could not be opened.");

            if (!Connection.ClaimInterface(DataInterface, true))
            {
                Connection.Close();
                Connection = null;
                throw new System.IO.IOException("The serial port " + portName + " is in use.");
            }

            InitializeChip();
            StartReading();
        }

        /// <summary>
        /// Sets speed, data bits, stop bits and parity.
        /// </summary>
        public abstract void ConfigureLine(int baudRate, int dataBits, StopBits stopBits, Parity parity);

        public bool SendMessage(params byte[] data)
        {
            if (Connection == null)
                return false;

            int offset = 0;
            while (offset < data.Length)
            {
                int chunkLength = Math.Min(data.Length - offset, PACKET_SIZE);
                var chunk = new byte[chunkLength];
                Array.Copy(data, offset, chunk, 0, chunkLength);
                int sent = Connection.BulkTransfer(OutEndpoint, chunk, chunkLength, WriteTimeout);
                if (sent < 0)
                    throw new TimeoutException("The serial port write timed out.");

                offset += Math.Max(sent, 0);
            }

            return true;
        }

        public byte ReceiveByte()
        {
            DateTime deadline = DateTime.Now.AddMilliseconds(ReadTimeout);
            while (true)
            {
                lock (received)
                {
                    if (received.Count > 0)
                        return received.Dequeue();
                }

                if (DateTime.Now >= deadline)
                    throw new TimeoutException();

                Thread.Sleep(5);
            }
        }

        public void Disconnect()
        {
            reading = false;
            Thread thread = readThread;
            readThread = null;
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join(1000);

            if (Connection != null)
            {
                try
                {
                    Connection.ReleaseInterface(DataInterface);
                    Connection.Close();
                }
                catch (Exception)
                {
                }
                Connection = null;
            }
        }

        public void Dispose()
        {
            Disconnect();
            dataEvent.Dispose();
        }

        /// <summary>
        /// Picks the interface with a bulk-in and a bulk-out endpoint.
        /// </summary>
        protected virtual void FindEndpoints(UsbDevice device)
        {
            for (int i = 0; i < device.InterfaceCount; i++)
            {
                UsbInterface usbInterface = device.GetInterface(i);
                UsbEndpoint inEndpoint = null, outEndpoint = null;
                for (int j = 0; j < usbInterface.EndpointCount; j++)
                {
                    UsbEndpoint endpoint = usbInterface.GetEndpoint(j);
                    if ((endpoint.Type & UsbAddressing.XferTypeMask) != UsbAddressing.XferBulk)
                        continue;

                    if ((endpoint.Direction & UsbAddressing.In) == UsbAddressing.In)
                        inEndpoint = inEndpoint ?? endpoint;
                    else
                        outEndpoint = outEndpoint ?? endpoint;
                }

                if (inEndpoint != null && outEndpoint != null)
                {
                    DataInterface = usbInterface;
                    InEndpoint = inEndpoint;
                    OutEndpoint = outEndpoint;
                    return;
                }
            }
        }

        /// <summary>
        /// Chip set-up after the interface is claimed.
        /// </summary>
        protected virtual void InitializeChip()
        {
        }

        /// <summary>
        /// Returns the number of data bytes left at the start of the buffer after the chip's own
        /// bytes are removed.
        /// </summary>
        protected virtual int FilterReceived(byte[] buffer, int length)
        {
            return length;
        }

        protected int ControlOut(int requestType, int request, int value, int index, byte[] data)
        {
            return Connection.ControlTransfer((UsbAddressing)requestType, request, value, index, data, data == null ? 0 : data.Length, USB_TIMEOUT);
        }

        protected int ControlIn(int requestType, int request, int value, int index, int length)
        {
            var buffer = new byte[length];
            return Connection.ControlTransfer((UsbAddressing)requestType, request, value, index, buffer, length, USB_TIMEOUT);
        }

        /// <summary>
        /// The CDC line coding: speed (4 bytes, little endian), stop bits (0 = 1, 1 = 1.5, 2 = 2),
        /// parity (0 none, 1 odd, 2 even, 3 mark, 4 space) and data bits.
        /// </summary>
        protected static byte[] GetLineCoding(int baudRate, int dataBits, StopBits stopBits, Parity parity)
        {
            byte stop = (byte)(stopBits == StopBits.OnePointFive ? 1 : stopBits == StopBits.Two ? 2 : 0);
            return new[]
            {
                (byte) (baudRate & 0xFF), (byte) ((baudRate >> 8) & 0xFF), (byte) ((baudRate >> 16) & 0xFF), (byte) ((baudRate >> 24) & 0xFF),
                stop, (byte) parity, (byte) dataBits
            };
        }

        private void StartReading()
        {
            reading = true;
            readThread = new Thread(ReadLoop) { IsBackground = true, Name = "SerialPortReader" };
            readThread.Start();
        }

        private void ReadLoop()
        {
            var buffer = new byte[PACKET_SIZE];
            while (reading)
            {
                UsbDeviceConnection connection = Connection;
                if (connection == null)
                    break;

                int length;
                try
                {
                    length = connection.BulkTransfer(InEndpoint, buffer, buffer.Length, 100);
                }
                catch (Exception)
                {
                    break;
                }

                if (length <= 0)
                    continue;

                length = FilterReceived(buffer, length);
                if (length <= 0)
                    continue;

                lock (received)
                    for (int i = 0; i < length; i++)
                        received.Enqueue(buffer[i]);

                dataEvent.Set();
            }
            reading = false;
        }
    }
}
