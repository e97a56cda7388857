/*
 * Connects to a fiscal device through a FiscalManager socket and turns its input stream into a
 * byte queue. A background thread moves bytes from the socket into bufferedData, and ReceiveByte
 * polls that queue under a lock until ReadTimeout passes. SendMessage discards leftover bytes
 * before it writes. Each send or receive sets sleepNotification and signals the debouncer built
 * around SleepMode; SleepMode resets the event, which holds the reader at WaitOne until the next
 * send or receive. AttachContext must run before Connect, because Connect uses fiscalManager.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Util;
using System.Collections.Generic;
using System.IO;
using Warehouse.Business.Devices;
using Warehouse.Business;
using Warehouse.Data;
using Com.Android.Fiscal;

namespace Android.Business;

internal sealed class FiscalSocketConnector : DeviceConnector
{
    private FiscalManager fiscalManager;
    private FiscalSocket fiscalSocket;
    private DebounceHelper debouncer;

    private bool isConnected;
    /// <summary>
    /// The field is volatile so the reader thread sees a stop request set by Dispose.
    /// </summary>
    private volatile bool stopRequested;
    private Thread dataListenerThread;
    /// <summary>
    /// The event starts signaled, so the reader runs as soon as it is started.
    /// </summary>
    private readonly ManualResetEvent sleepNotification = new(true);

    private int readTimeout = 5000;
    private int writeTimeout = 5000;

    private readonly Queue<byte> bufferedData = new();

    public FiscalSocketConnector()
    {
        debouncer = new DebounceHelper(SleepMode, 2000);
    }

    public override bool IsConnected
    {
        get { return isConnected; }
    }

    public override int BytesToRead
    {
        // Reports bytes already moved into bufferedData by the reader thread.
        get { lock (bufferedData) { return bufferedData.Count; } }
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

    public void AttachContext(Context context)
    {
        fiscalManager = FiscalManager.GetInstance(context);
    }

    public override void Connect()
    {
        // A reconnect closes any current socket first, so the new socket replaces it.
        Disconnect();
        try
        {
            // When Status reads 0, the manager is turned on before the device is opened.
            if (fiscalManager.Status == 0)
            {
                fiscalManager.TurnOn();
            }
            // Up to ten open attempts are made, 100 ms apart. If the third attempt succeeds, about
            // 200 ms has been spent waiting.
            for (int i = 0; i < 10; i++)
            {
                fiscalSocket = fiscalManager.OpenDevice();
                if (fiscalSocket != null)
                {
                    break;
                }
                Thread.Sleep(100);
            }
        }
        catch (Exception)
        {
            // Any exception from the manager becomes an IOException with the connect-failed
            // message, and the original exception is not attached.
            throw new IOException(CommonResources.TraceMessage_ConnectFailed);
        }

        if (fiscalSocket == null)
        {
            throw new IOException(CommonResources.TraceMessage_ConnectFailed);
        }

        isConnected = true;

        // Only one reader thread is ever started. After a reconnect, the running thread picks up
        // the new fiscalSocket on its next loop.
        if (dataListenerThread != null)
        {
            return;
        }

        dataListenerThread = new Thread(ReadDataThread)
        {
            Name = "ExpressPosDataListener",
            // The reader never ends on its own; as a background thread it does not keep the process alive.
            IsBackground = true,
        };
        dataListenerThread.Start();
    }

    public override void Disconnect()
    {
        isConnected = false;
        fiscalSocket?.Close();
        fiscalSocket = null;
    }

    public override bool SendMessage(params byte[] message)
    {
        if (fiscalSocket == null)
        {
            Connect();
        }
        if (fiscalSocket == null)
        {
            return false;
        }

        lock (bufferedData)
        {
            // Leftover bytes are logged and dropped before writing, so the reply read afterwards
            // does not start with data from an earlier exchange.
            if (bufferedData.Count > 0)
            {
                Log.Info(CommonResources.TraceTag_SerialTraffic, CommonResources.TraceMessage_ClearingReceiveBuffer + BitConverter.ToString(bufferedData.ToArray()));
                bufferedData.Clear();
            }
        }

        sleepNotification.Set();
        debouncer.Signal();

        try
        {
            fiscalSocket.OutputStream.Write(message);
            fiscalSocket.OutputStream.Flush();

            OnDataSent(message);
        }
        catch (Java.IO.IOException e)
        {
            // On a write error the socket is closed and the failure is reported as a write
            // timeout.
            Disconnect();
            throw new TimeoutException(CommonResources.ErrorMessage_WriteTimeoutExpired, e);
        }
        return true;
    }

    public override byte ReceiveByte()
    {
        if (fiscalSocket == null)
        {
            Connect();
        }

        sleepNotification.Set();
        debouncer.Signal();

        // The deadline uses wall-clock time, and the loop polls every 100 ms. The default 5000 ms
        // therefore gives about 50 checks, and the do-while makes at least one check even when
        // ReadTimeout is 0.
        DateTime timeout = DateTime.Now.AddMilliseconds(ReadTimeout);
        do
        {
            byte value;
            lock (bufferedData)
            {
                if (bufferedData.Count > 0)
                {
                    value = bufferedData.Dequeue();

                    OnDataReceived([value]);
                    return value;
                }
            }
            Thread.Sleep(100);
        } while (timeout > DateTime.Now);

        // The TimeoutException here is thrown without a message.
        throw new TimeoutException();
    }

    private void ReadDataThread()
    {
        // Each read takes at most 255 bytes.
        var buffer = new byte[255];
        FiscalSocket socket = null;
        while (!stopRequested)
        {
            try
            {
                sleepNotification.WaitOne();
                // The field is copied before reading, so the catch block can tell whether a
                // reconnect has replaced the socket in the meantime.
                socket = fiscalSocket;
                if (socket == null || !isConnected)
                {
                    Thread.Sleep(100);
                    continue;
                }

                int bytesRead = socket.InputStream.Read(buffer);
                // A result below 1 (0, or -1 at end of stream) means no data, so the thread waits
                // 100 ms and reads again.
                if (bytesRead < 1)
                {
                    Thread.Sleep(100);
                }
                else
                {
                    Log.Info(CommonResources.TraceTag_SerialTraffic, CommonResources.TraceMessage_RawReceivedInternal + BitConverter.ToString(buffer, 0, bytesRead));
                    lock (bufferedData)
                    {
                        for (int i = 0; i < bytesRead; i++)
                        {
                            bufferedData.Enqueue(buffer[i]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A read error on a socket that a reconnect already replaced is ignored; any other
                // read error ends the thread and clears the field, so the next Connect starts
                // a new reader.
                if (!stopRequested && !ReferenceEquals(socket, fiscalSocket))
                {
                    continue;
                }
                Disconnect();
                dataListenerThread = null;
                break;
            }
        }
    }

    public override void Dispose()
    {
        var runningThread = dataListenerThread;
        // Setting stopRequested, closing the socket and setting the event wakes a reader that is
        // waiting or blocked in Read. The reader then leaves the loop, either through the loop
        // condition or through the catch block.
        if (runningThread != null && !runningThread.ThreadState.IsIn(ThreadState.AbortRequested, ThreadState.Aborted))
        {
            stopRequested = true;
            Disconnect();
            sleepNotification.Set();
            dataListenerThread = null;
        }
        // The null-conditional call lets Dispose run a second time without failing.
        debouncer?.Dispose();
        debouncer = null;
    }

    private void SleepMode()
    {
        sleepNotification.Reset();
    }

}
