using System;
using System.Net.Sockets;
using System.Threading;
using Warehouse.Business.Devices;

namespace Warehouse.Hardware
{
    /// <summary>
    /// A TCP connection to a network device at the address and port of the device settings.
    /// </summary>
    public class EthernetDeviceConnector : DeviceConnector
    {
        /// <summary>
        /// The client and the stream are set together in Connect and cleared together in
        /// CloseSocket, so a null client means there is no connection.
        /// </summary>
        private TcpClient client;
        private NetworkStream stream;
        private string networkAddress;
        private int networkPort;
        /// <summary>
        /// Both timeouts are in milliseconds. Connect copies them to each new stream, and the
        /// setters below also apply them at once to an open stream.
        /// </summary>
        private int readTimeout = 5000;
        private int writeTimeout = 5000;
        /// <summary>
        /// Connect resets this, so WaitBeforeFirstSend runs once per connection, including a
        /// reconnect during a retry.
        /// </summary>
        private bool firstSendDone;

        public EthernetDeviceConnector()
        {
            AutoDisconnect = true;
        }

        public string NetworkAddress
        {
            get { return networkAddress; }
            set { networkAddress = value; }
        }

        public int NetworkPort
        {
            get { return networkPort; }
            set { networkPort = value; }
        }

        /// <summary>
        /// Milliseconds to wait after connecting before the first bytes are sent; some devices
        /// drop data that arrives right after the connection opens.
        /// </summary>
        public uint WaitBeforeFirstSend { get; set; }

        /// <summary>
        /// When true, <see cref="Dispose"/> closes the socket; when false the caller manages the
        /// connection with Connect and Disconnect.
        /// </summary>
        public bool AutoDisconnect { get; set; }

        /// <summary>
        /// True while the socket is open and the peer has not closed it.
        /// </summary>
        public bool IsSocketConnected
        {
            get
            {
                Socket socket = client?.Client;
                if (socket == null || !socket.Connected)
                    return false;

                try
                {
                    // Readable with nothing to read means the peer closed the connection.
                    return !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
                }
                catch (SocketException)
                {
                    return false;
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Socket.Connected reflects the last operation and stays true after the peer has closed.
        /// Connect and SendMessage check IsSocketConnected instead.
        /// </summary>
        public override bool IsConnected
        {
            get { return client != null && client.Connected; }
        }

        public override int BytesToRead
        {
            get
            {
                try
                {
                    return client?.Client != null ? client.Client.Available : 0;
                }
                catch (ObjectDisposedException)
                {
                    return 0;
                }
            }
        }

        public override int ReadTimeout
        {
            get { return readTimeout; }
            set
            {
                readTimeout = value;
                if (stream != null)
                    stream.ReadTimeout = value;
            }
        }

        public override int WriteTimeout
        {
            get { return writeTimeout; }
            set
            {
                writeTimeout = value;
                if (stream != null)
                    stream.WriteTimeout = value;
            }
        }

        public void SetNetworkAddress(ConnectParametersCollection parameters)
        {
            NetworkAddress = Convert.ToString(parameters[ConnectParameters.NetworkAddress]);
        }

        public void SetNetworkPort(ConnectParametersCollection parameters)
        {
            NetworkPort = Convert.ToInt32(parameters[ConnectParameters.NetworkPort]);
        }

        public override void ConfigureFromParameters(ConnectParametersCollection parameters)
        {
            SetNetworkAddress(parameters);
            SetNetworkPort(parameters);
        }

        public override void Connect()
        {
            // Connect returns here while the link is live, so calling it on every send only costs
            // a poll.
            if (IsSocketConnected)
                return;

            // A stale client is dropped before the checks, so when a check throws, no socket is
            // left open.
            CloseSocket();
            if (string.IsNullOrWhiteSpace(networkAddress))
                throw new ArgumentException("No network address is set.");
            // Only ports 1 to 65535 pass.
            if (networkPort <= 0 || networkPort > 65535)
                throw new ArgumentException("The network port is not valid.");

            var newClient = new TcpClient { NoDelay = true };
            // Because of Math.Max below, the connect waits at least 1000 ms. A write timeout of
            // 200 waits 1000 ms, and one of 5000 waits 5000 ms.
            IAsyncResult result = newClient.BeginConnect(networkAddress, networkPort, null, null);
            // The connect waits as long as a write may take; a device that does not answer in that
            // time counts as not reachable.
            if (!result.AsyncWaitHandle.WaitOne(Math.Max(writeTimeout, 1000)))
            {
                // The unfinished client is closed so the pending connect leaves no socket behind.
                newClient.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            // EndConnect rethrows a failed connect, such as a refused one, which the wait alone
            // does not report.
            newClient.EndConnect(result);

            // The fields are set only after the connect succeeded, so a failure keeps them null.
            client = newClient;
            stream = client.GetStream();
            stream.ReadTimeout = readTimeout;
            stream.WriteTimeout = writeTimeout;
            firstSendDone = false;
        }

        public override void Disconnect()
        {
            CloseSocket();
        }

        public override bool SendMessage(params byte[] data)
        {
            // Null or empty data counts as sent. Nothing is written and OnDataSent is not raised.
            if (data == null || data.Length == 0)
                return true;

            // Each failed attempt closes the socket and the next one reconnects. A maxSendRetries
            // of 0 or less still gives one attempt, and the last failure is rethrown with its own
            // stack.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (!IsSocketConnected)
                        Connect();

                    if (!firstSendDone && WaitBeforeFirstSend > 0)
                        Thread.Sleep((int)WaitBeforeFirstSend);

                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                    // This is set only after the flush, so a failed first write waits again on the
                    // retry.
                    firstSendDone = true;
                    OnDataSent(data);
                    return true;
                }
                catch (Exception ex) when (ex is System.IO.IOException || ex is SocketException || ex is ObjectDisposedException)
                {
                    // Closing here makes the next attempt open a new connection instead of reusing
                    // a broken one.
                    CloseSocket();
                    if (attempt + 1 >= Math.Max(maxSendRetries, 1))
                        throw;

                    Thread.Sleep(sendRetryWait);
                }
            }
        }

        public override byte ReceiveByte()
        {
            // No open stream is reported the same way as every other read failure here: as a
            // TimeoutException.
            if (stream == null)
                throw new TimeoutException();

            // Only a read timeout is retried, and the connection stays open for it. Any other
            // error ends the call.
            for (int attempt = 0; ; attempt++)
            {
                int value;
                try
                {
                    value = stream.ReadByte();
                }
                catch (System.IO.IOException ex)
                {
                    // The stream wraps the socket error in an IOException. TimedOut means no byte
                    // arrived within ReadTimeout.
                    var socketError = ex.InnerException as SocketException;
                    if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut)
                    {
                        if (attempt + 1 < Math.Max(maxReceiveRetries, 1))
                        {
                            Thread.Sleep(receiveRetryWait);
                            continue;
                        }
                        throw new TimeoutException(CommonResources.ErrorMessage_ReadTimeoutExpired, ex);
                    }

                    // Any other I/O error leaves the link broken, so it is closed and the next
                    // send reconnects.
                    CloseSocket();
                    throw new TimeoutException(CommonResources.ErrorMessage_ReadTimeoutExpired, ex);
                }
                catch (ObjectDisposedException ex)
                {
                    throw new TimeoutException(CommonResources.ErrorMessage_ReadTimeoutExpired, ex);
                }

                // ReadByte returns -1 at the end of the stream.
                if (value < 0)
                {
                    // The peer closed the connection.
                    CloseSocket();
                    throw new TimeoutException(CommonResources.ErrorMessage_ReadTimeoutExpired);
                }

                byte b = (byte)value;
                // Each byte is raised on its own, so a listener sees every byte of a reply
                // separately.
                OnDataReceived(new[] { b });
                return b;
            }
        }

        public override void Dispose()
        {
            // With AutoDisconnect false, the socket stays open after Dispose until Disconnect is
            // called.
            if (AutoDisconnect)
                CloseSocket();
        }

        private void CloseSocket()
        {
            // Errors while closing are swallowed, so CloseSocket never throws.
            try
            {
                stream?.Dispose();
                client?.Close();
            }
            catch (Exception)
            {
            }
            // The fields are cleared even when closing threw, so the next Connect always starts
            // fresh.
            stream = null;
            client = null;
        }
    }
}
