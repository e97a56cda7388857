using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The byte transport a driver talks through (serial, Bluetooth, USB, TCP, a vendor socket).
    /// <see cref="ReceiveByte"/> throws <see cref="TimeoutException"/> when nothing arrives within
    /// <see cref="ReadTimeout"/>. While data logging is on, the bytes sent and received are kept
    /// and written to the log when logging finishes.
    /// </summary>
    public abstract class DeviceConnector : IDisposable
    {
        protected int maxSendRetries = 3;
        protected int maxReceiveRetries = 3;
        protected int sendRetryWait = 100;
        protected int receiveRetryWait = 100;
        protected Thread receiveThread;

        private readonly object logLock = new object();
        private StringBuilder dataLog;

        public event EventHandler<DataTransferEventArgs> DataSent;

        public event EventHandler<DataTransferEventArgs> DataReceived;

        public abstract bool IsConnected { get; }

        public abstract int BytesToRead { get; }

        public abstract int ReadTimeout { get; set; }

        public abstract int WriteTimeout { get; set; }

        public int MaxSendRetries
        {
            get { return maxSendRetries; }
            set { maxSendRetries = value; }
        }

        public int MaxReceiveRetries
        {
            get { return maxReceiveRetries; }
            set { maxReceiveRetries = value; }
        }

        public int SendRetryWait
        {
            get { return sendRetryWait; }
            set { sendRetryWait = value; }
        }

        public int ReceiveRetryWait
        {
            get { return receiveRetryWait; }
            set { receiveRetryWait = value; }
        }

        public abstract void Connect();

        public abstract void Disconnect();

        public abstract bool SendMessage(params byte[] data);

        public abstract byte ReceiveByte();

        public virtual void Dispose()
        {
            Disconnect();
        }

        /// <summary>
        /// Takes the transport settings (port, address, speed) from the device settings. The base
        /// transport has none.
        /// </summary>
        public virtual void ConfigureFromParameters(ConnectParametersCollection parameters)
        {
        }

        /// <summary>
        /// Reads bytes until <paramref name="count"/> have arrived; throws TimeoutException when
        /// one does not arrive in time.
        /// </summary>
        public byte[] ReceiveBytes(int count)
        {
            var ret = new byte[count];
            for (int i = 0; i < count; i++)
                ret[i] = ReceiveByte();

            return ret;
        }

        /// <summary>
        /// Reads and drops whatever is waiting.
        /// </summary>
        public void ClearReceiveBuffer()
        {
            try
            {
                while (BytesToRead > 0)
                    ReceiveByte();
            }
            catch (TimeoutException)
            {
            }
        }

        public void StartDataLogging()
        {
            lock (logLock)
                dataLog = new StringBuilder();
        }

        /// <summary>
        /// Stops logging and writes what was logged to the application log.
        /// </summary>
        public string FinishDataLogging()
        {
            string text;
            lock (logLock)
            {
                if (dataLog == null)
                    return string.Empty;

                text = dataLog.ToString();
                dataLog = null;
            }

            if (text.Length > 0)
                ErrorHandling.LogError(GetType().Name + " traffic:" + Environment.NewLine + text, ErrorSeverity.Information);

            return text;
        }

        public void LogTextData(string text)
        {
            lock (logLock)
                dataLog?.AppendLine(text);
        }

        protected void OnDataSent(byte[] data)
        {
            LogBytes(">> ", data);
            DataSent?.Invoke(this, new DataTransferEventArgs(data));
        }

        protected void OnDataReceived(byte[] data)
        {
            LogBytes("<< ", data);
            DataReceived?.Invoke(this, new DataTransferEventArgs(data));
        }

        private void LogBytes(string prefix, IEnumerable<byte> data)
        {
            lock (logLock)
            {
                if (dataLog == null || data == null)
                    return;

                dataLog.Append(prefix);
                foreach (byte b in data)
                    dataLog.Append(b.ToString("X2")).Append(' ');
                dataLog.AppendLine();
            }
        }
    }

    public class DataTransferEventArgs : EventArgs
    {
        public DataTransferEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
