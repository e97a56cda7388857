using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Android.Bluetooth;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A Bluetooth LE (GATT) link to the device at the saved MAC address. The driver picks the
    /// write characteristic and enables the notifications itself; bytes are written in chunks of
    /// the size the driver sets. The driver's GATT callback handler paces the writes: before a
    /// message its acknowledgement wait is armed (OnCharacteristicRead), each chunk is written after
    /// OnConnectionChanged and waited for with OnServicesFound, and the message is complete when
    /// OnCharacteristicWrite2 returns. Replies come through the callback, so nothing is read here.
    /// </summary>
    internal class BluetoothLeDeviceConnector : DeviceConnector
    {
        private const int CONNECT_TIMEOUT = 10000;

        private string macAddress;
        private BluetoothGatt gatt;
        private BluetoothGattCharacteristic writeCharacteristic;
        private int chunkSize = 20;
        private GattCallbackHandler callback;
        private int readTimeout = 2000;
        private int writeTimeout = 2000;

        public override bool IsConnected
        {
            get { return gatt != null; }
        }

        public override int BytesToRead
        {
            get { return 0; }
        }

        public override int ReadTimeout
        {
            get { return readTimeout; }
            set { readTimeout = value; }
        }

        public override int WriteTimeout
        {
            get { return writeTimeout; }
            set { writeTimeout = value; }
        }

        public void SetBluetoothAdress(ConnectParametersCollection parameters)
        {
            macAddress = Convert.ToString(parameters[ConnectParameters.MacAddress]);
        }

        public override void ConfigureFromParameters(ConnectParametersCollection parameters)
        {
            SetBluetoothAdress(parameters);
        }

        public void SetReadCallback(GattCallbackHandler handler)
        {
            callback = handler;
        }

        public BluetoothGatt GetGatt()
        {
            return gatt;
        }

        /// <summary>
        /// The characteristic messages are written to and the largest chunk written at once.
        /// </summary>
        public void SetWriteCharacteristic(BluetoothGattCharacteristic characteristic, int maxChunkSize)
        {
            writeCharacteristic = characteristic;
            chunkSize = Math.Max(maxChunkSize, 1);
        }

        /// <summary>
        /// Connects to the GATT server and waits until its services are discovered.
        /// </summary>
        public override void Connect()
        {
            if (gatt != null)
                return;

            if (string.IsNullOrWhiteSpace(macAddress))
                throw new ArgumentException("No Bluetooth address is set.");

            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter == null || (!adapter.IsEnabled && !BusinessDomain.EnableBluetooth()))
                throw new SocketException();

            adapter.CancelDiscovery();
            BluetoothDevice device = adapter.GetRemoteDevice(macAddress);
            BluetoothGatt newGatt = device.ConnectGatt(BusinessDomain.ContextRequest(), false, callback ?? new GattCallbackHandler());
            if (newGatt == null)
                throw new System.IO.IOException(CommonResources.TraceMessage_ConnectFailed);

            // Service discovery is refused until the link is up, so it is asked for again until
            // the services are there.
            DateTime deadline = DateTime.Now.AddMilliseconds(CONNECT_TIMEOUT);
            while (newGatt.Services == null || newGatt.Services.Count == 0)
            {
                if (DateTime.Now >= deadline)
                {
                    newGatt.Close();
                    throw new System.IO.IOException(CommonResources.TraceMessage_ConnectFailed);
                }

                newGatt.DiscoverServices();
                Thread.Sleep(500);
            }

            gatt = newGatt;
        }

        public override void Disconnect()
        {
            BluetoothGatt current = gatt;
            gatt = null;
            writeCharacteristic = null;
            if (current == null)
                return;

            try
            {
                current.Disconnect();
                current.Close();
            }
            catch (Exception)
            {
            }
        }

        public override bool SendMessage(params byte[] data)
        {
            if (gatt == null || writeCharacteristic == null)
                return false;

            callback?.OnCharacteristicRead();
            for (int offset = 0; offset < data.Length; offset += chunkSize)
            {
                byte[] chunk = data.Skip(offset).Take(chunkSize).ToArray();
                callback?.OnConnectionChanged();
                writeCharacteristic.SetValue(chunk);
                if (!gatt.WriteCharacteristic(writeCharacteristic))
                    throw new System.IO.IOException(CommonResources.ErrorMessage_WriteTimeoutExpired);

                callback?.OnServicesFound();
            }

            OnDataSent(data);
            callback?.OnCharacteristicWrite2();
            return true;
        }

        /// <summary>
        /// Replies arrive as notifications to the driver's callback; none are queued here.
        /// </summary>
        public override byte ReceiveByte()
        {
            throw new TimeoutException();
        }
    }
}
