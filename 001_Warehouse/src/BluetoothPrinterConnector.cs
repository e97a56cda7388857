/*
 * Opens a Bluetooth socket to a printer by MAC address and passes raw bytes over it for the device
 * layer. ConfigureFromParameters or SetMacAddress must supply the address before Connect runs.
 * Connect tries up to four socket-creation strategies in turn and remembers the one it reached in
 * connectionMode. SendMessage writes whole buffers and ReceiveByte polls the input stream until
 * ReadTimeout elapses. Both call Disconnect on an I/O error, which clears isConnected and releases
 * the socket.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Android.Bluetooth;
using Warehouse.Business;
using Warehouse.Business.Devices;

sealed class BluetoothPrinterConnector : Warehouse.Business.Devices.DeviceConnector {
    BluetoothSocket socket;
    BluetoothAdapter adapter;
    /// <summary>
    /// Selects how Connect creates the socket, from 0 to 3. A successful connect does not reset it,
    /// so the next Connect starts with the strategy that last worked. It goes back to 0 only when
    /// strategy 3 also fails.
    /// </summary>
    int connectionMode;
    string macAddress;
    bool isConnected;
    int readTimeout = 2000;
    int writeTimeout = 2000;
    public BluetoothPrinterConnector() {
        sendRetryWait = 100;
        receiveRetryWait = 1000;
    }
    /// <summary>
    /// Service UUID read from the string table when the type loads; strategies 0 and 1 use it to
    /// find the service record.
    /// </summary>
    static readonly Java.Util.UUID serialPortUuid = Java.Util.UUID.FromString(StringTable.GetString2(-1981898489));
    public string GetMacAddress() {
        return macAddress;
    }
    public void SetMacAddress(string value) {
        macAddress = value;
    }
    public override bool IsConnected {
        get {
            return isConnected;
        }
    }
    /// <summary>
    /// Gives 1 when any byte is waiting and 0 otherwise or when not connected, so callers can test
    /// whether data is available but cannot get a count.
    /// </summary>
    public override int BytesToRead {
        get {
            return !IsConnected || !socket.InputStream.IsDataAvailable() ? 0 : 1;
        }
    }
    public override int ReadTimeout {
        get {
            return readTimeout;
        }
        set {
            readTimeout = value;
        }
    }
    public override int WriteTimeout {
        get {
            return writeTimeout;
        }
        set {
            writeTimeout = value;
        }
    }
    public override void Connect() {
        if (socket != null) {
            socket.Close();
            socket.Dispose();
            socket = null;
        }
        adapter = BluetoothAdapter.DefaultAdapter;
        // If the adapter is off and enabling it fails, the connect is abandoned with a
        // SocketException.
        if (!adapter.IsEnabled && !BusinessDomain.EnableBluetooth()) throw new SocketException();
        var remoteDevice = adapter.GetRemoteDevice(macAddress);
        adapter.CancelDiscovery();
        // Counts the extra attempts made in strategy 0 for one specific error; it is reset
        // whenever the strategy advances.
        var num1 = 0;
        bool flag;
        do {
            flag = false;
            switch (connectionMode) {
                case 0:
                    Android.Util.Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981896962));
                    socket = remoteDevice.CreateRfcommSocketToServiceRecord(serialPortUuid);
                    break;
                case 1:
                    Android.Util.Log.Info(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981897029));
                    socket = remoteDevice.CreateInsecureRfcommSocketToServiceRecord(serialPortUuid);
                    break;
                case 2:
                    Android.Util.Log.Warn(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981897152));
                    // Strategies 2 and 3 get the socket by reflectively invoking a device method
                    // named in the string table, passing the int 1.
                    socket = (BluetoothSocket) remoteDevice.Class.GetMethod(StringTable.GetString2(-1981897156), Java.Lang.Integer.Type).Invoke(remoteDevice, 1);
                    break;
                default:
                    Android.Util.Log.Warn(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981897197));
                    socket = (BluetoothSocket) remoteDevice.Class.GetMethod(StringTable.GetString2(-1981896745), new Java.Lang.Class[1] {
                        Java.Lang.Integer.Type
                    }).Invoke(remoteDevice, 1);
                    break;
            }
            try {
                socket.Connect();
            }
            catch (Java.IO.IOException ex) {
                try {
                    socket.Close();
                }
                catch (Java.IO.IOException) {
                }
                socket = null;
                // Failures are sorted by their lowercase message text. One message retries
                // strategy 0 up to two more times, three attempts in all. That message and two
                // others move on to the next strategy, and any other message is rethrown at once.
                // Example: three such failures in strategy 0 move to strategy 1; a recognized
                // failure in strategy 3 resets to 0 and throws.
                var lower = ex.Message.ToLower();
                if (lower.Contains(StringTable.GetString2(-1981896778)) && num1 < 2 && connectionMode == 0) {
                    flag = true;
                    ++num1;
                } else {
                    if (!lower.Contains(StringTable.GetString2(-1981896801)) && !lower.Contains(StringTable.GetString2(-1981896841)) && !lower.Contains(StringTable.GetString2(-1981896778))) throw new System.IO.IOException(StringTable.GetString2(-1981896883), ex);
                    Android.Util.Log.Error(StringTable.GetString2(-1981896980), StringTable.GetString2(-1981896905) + ex.Message);
                    if (connectionMode < 3) {
                        ++connectionMode;
                        flag = true;
                        num1 = 0;
                    } else {
                        connectionMode = 0;
                        throw new System.IO.IOException(StringTable.GetString2(-1981896883), ex);
                    }
                }
            }
        }
        while (flag);
        isConnected = true;
    }
    public override void Disconnect() {
        // The flag is cleared before the null check, so a connector that never connected or is
        // already closed still reports disconnected.
        isConnected = false;
        if (socket == null) return;
        socket.Close();
        socket.Dispose();
        socket = null;
    }
    public override bool SendMessage(params byte[] data) {
        // Returns false instead of throwing when there is no socket or the write fails; a failed
        // write also disconnects.
        if (socket == null) return false;
        try {
            socket.OutputStream.Write(data, 0, data.Length);
        }
        catch (Java.IO.IOException) {
            Disconnect();
            return false;
        }
        return true;
    }
    public override byte ReceiveByte() {
        // Polls every 10 ms until readTimeout milliseconds pass, about 200 checks with the default
        // 2000, then throws TimeoutException. An I/O error disconnects and is rethrown as a
        // TimeoutException that carries the cause.
        var dateTime = DateTime.Now.AddMilliseconds(readTimeout);
        do {
            try {
                if (socket.InputStream.IsDataAvailable()) return (byte) socket.InputStream.ReadByte();
            }
            catch (Java.IO.IOException ex) {
                Disconnect();
                throw new TimeoutException(StringTable.GetString2(-1981896949), ex);
            }
            Thread.Sleep(10);
        }
        while (dateTime > DateTime.Now);
        throw new TimeoutException();
    }
    public override void Dispose() {
        Disconnect();
    }
    public override void ConfigureFromParameters(ConnectParametersCollection parameters) {
        SetMacAddress((string) parameters[ConnectParameters.MacAddress]);
    }
}
