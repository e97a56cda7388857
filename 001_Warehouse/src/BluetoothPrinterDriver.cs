/*
 * Drives a receipt printer over Bluetooth Low Energy, wrapping each text, feed or cut request in a
 * small frame written to a GATT characteristic. Connect installs the nested waiter as the
 * connector's read callback, fixes a 32-column layout, opens the link, then scans the services to
 * enable notifications on one characteristic and choose another for writes. SetAlignment and
 * SendPrintMode only record state, which PrintFreeText later turns into a text prefix. Every send
 * goes through BuildMessage and then SendCommand.
 */
using Java.Interop;
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
using Android.Bluetooth;
using System.Linq;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Business;
using A = Android.Bluetooth;
using Mono.Addins;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class BluetoothPrinterDriver : FiscalPrinterDriver3<BluetoothLeDeviceConnector>
{
    #region private
    /// <summary>
    /// Copied into the third byte of every frame by BuildMessage; Connect sets it to 32, and it
    /// stays 0 until then.
    /// </summary>
    private uint receiptWidth;
    /// <summary>
    /// Set by SendPrintMode and read by PrintFreeText, so a size change holds for all later text.
    /// </summary>
    private bool doubleWidth;
    private bool doubleHeight;
    private HashSet<DeviceCommands> supportedCommands;
    #endregion
    #region public

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] { new DeviceInfo("DalvalinPo900", StringTable.GetString2(-1981897337)) };
    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // The base set is copied rather than edited, then PrintOperationalLine is dropped;
            // later reads return this same cached set.
            if (supportedCommands is null)
            {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Remove(DeviceCommands.PrintOperationalLine);
            }
            return supportedCommands;
        }
    }

    public override SerializableDictionary<String, Object> GetAttributes()
    {
        // A new dictionary is built on every call, so a caller's edits never reach later calls.
        SerializableDictionary<String, Object> attributes = new SerializableDictionary<string, Object>();
        attributes.Add(StringTable.GetString2(-1981897332), true);
        attributes.Add(StringTable.GetString2(-1981897372), true);
        attributes.Add(StringTable.GetString2(-1981897351), false);
        attributes.Add(StringTable.GetString2(-1981897391), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897420), true);
        attributes.Add(StringTable.GetString2(-1981897462), true);
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        return attributes;
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Setup runs only on a fresh connection; when already connected, earlier layout values and
        // characteristic choices stay and only base.Connect runs.
        if (!Connector.IsConnected)
        {
            Connector.SetBluetoothAdress(parameters);
            Connector.SetReadCallback(new GattResponseWaiter(Connector));

            receiptWidth = 32;
            textCharsPerLine = 32;
            blankLinesBeforeCut = 3;

            SetEncoding(parameters);

            // Inner catches wrap I/O and access failures as hardware errors; the outer catch
            // disconnects on any exception, wrapped or not, and rethrows it.
            try
            {
                try
                {
                    Connector.Connect();
                }
                catch (IOException exc)
                {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), exc);
                }
                catch (UnauthorizedAccessException exc)
                {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), exc);
                }
            }
            catch
            {
                Disconnect();
                throw;
            }

            // Services and characteristics are matched by substrings of their UUID text, and the
            // two characteristic checks are independent; if nothing matches, no write
            // characteristic is set.
            List<BluetoothGattService> services = Connector.GetGatt().Services.ToList();
            foreach (BluetoothGattService service in services)
            {
                if (service.Uuid.ToString().Contains(StringTable.GetString2(-1981895993)))
                {
                    foreach (BluetoothGattCharacteristic characteristic in service.Characteristics)
                    {
                        String uuid = characteristic.Uuid.ToString();
                        if (uuid.Contains(StringTable.GetString2(-1981897294)))
                        {
                            Connector.GetGatt().SetCharacteristicNotification(characteristic, true); // Здесь прием подтверждений идет.
                        }
                        if (uuid.Contains(StringTable.GetString2(-1981895987)))
                        {
                            characteristic.WriteType = GattWriteType.NoResponse;
                            Connector.SetWriteCharacteristic(characteristic, 19);
                        }
                    }
                }
            }
        }
        base.Connect(parameters);
    }

    public override void SetAlignment(TextAlign alignment)
    {
        currentAlignment = alignment;
    }

    protected override void SendPrintMode(Int32 width, Int32 height)
    {
        // Any factor above 1 counts as double, so 2 and 3 print alike; nothing is sent to the
        // printer here.
        doubleWidth = width > 1;
        doubleHeight = height > 1;
    }

    public override void PrintFreeText(String text)
    {
        text = text.Replace(StringTable.GetString2(-1981895982), StringTable.GetString2(-1981895975));
        text = text.Replace('\r', '\n');
        // The prefix is added only for text that is not plain, single-size and left-aligned:
        // opening part, height part, width part, right or center part (left adds none), closing
        // part, then the text. Double height centered gives opening, height, center, closing,
        // text.
        if ((doubleHeight || doubleWidth || currentAlignment != TextAlign.Left))
        {
            text = StringTable.GetString2(-1981896031) + (doubleHeight ? StringTable.GetString2(-1981896023) : String.Empty) + (doubleWidth ? StringTable.GetString2(-1981896015) : String.Empty) + (currentAlignment == TextAlign.Right ? StringTable.GetString2(-1981896063) : (currentAlignment == TextAlign.Center ? StringTable.GetString2(-1981896007) : String.Empty)) + StringTable.GetString2(-1981896055) + text;
        }

        // Command byte 42 carries the encoded text as the frame's data.
        SendCommand(42, GetTextBytes(text));
    }
    public override void PaperFeed()
    {
        // Feed is command 44 carrying a fixed encoded string from the table.
        SendCommand(44, GetTextBytes(StringTable.GetString2(-1981897511)));
    }
    public override void PaperCut()
    {
        // An empty array gives the same frame as null, since BuildMessage adds no data for either.
        SendCommand(45, new Byte[] { });
    }
    #endregion
    #region protected

    /// <summary>
    /// Frame: 1, length byte, receiptWidth, command, data, 5, 3. The length byte is data length
    /// plus 36 cast to a byte, so 220 bytes of data give 0. PaperCut at width 32 gives 1, 36, 32,
    /// 45, 5, 3.
    /// </summary>
    protected Byte[] BuildMessage(Byte command, Byte[] data)
    {
        List<Byte> message = new List<byte>();

        int length = data != null ? data.Length : 0;

        message.Add(1);
        message.Add((byte)(length + 4 + 32));
        message.Add((byte)receiptWidth);
        message.Add(command);
        if (data != null) { message.AddRange(data); }
        message.Add(5);
        message.Add(3);

        return message.ToArray();
    }

    /// <summary>
    /// Reopens the link through the connector if it is down, then frames and sends; I/O failures
    /// are logged as Error and wrapped, hardware errors logged as FatalError and rethrown.
    /// </summary>
    protected void SendCommand(Byte command, Byte[] data)
    {
        try
        {
            if (!Connector.IsConnected)
            {
                Connector.Connect();
            }

            Byte[] message = BuildMessage(command, data);

            Connector.SendMessage(message);
        }
        catch (IOException exc)
        {
            // The exception thrown below leaves the try statement, so the HardwareErrorException
            // clause does not catch it again.
            ErrorHandling.LogError(Connector.FinishDataLogging(), ErrorSeverity.Error);
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), exc);
        }
        catch (HardwareErrorException)
        {
            ErrorHandling.LogError(Connector.FinishDataLogging(), ErrorSeverity.FatalError);
            throw;
        }
    }
    #endregion
    #region GattResponseWaiter

    /// <summary>
    /// Two auto-reset events link GATT callbacks to the calling thread: one for acknowledgements
    /// and one for finished writes, each waited for up to the connector's timeouts.
    /// </summary>
    private sealed class GattResponseWaiter : GattCallbackHandler
    {
        private readonly AutoResetEvent ackReceived = new AutoResetEvent(false);
        private readonly AutoResetEvent writeCompleted = new AutoResetEvent(false);
        private readonly DeviceConnector connector;

        public GattResponseWaiter(DeviceConnector connector)
        {
            this.connector = connector;
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            base.OnCharacteristicChanged(gatt, characteristic);

            // An acknowledgement is any byte equal to 1 anywhere in the value: bytes 0, 1 signal,
            // bytes 0, 2 do not.
            if (characteristic.Uuid.ToString().Contains(StringTable.GetString2(-1981897294)))
            {
                Byte[] value = characteristic.GetValue();

                if (value.Any(item => item == 1))
                {
                    ackReceived.Set();
                }
            }
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicWrite(gatt, characteristic, status);

            // A failed write leaves the event unset, so the waiting side times out instead of
            // waking.
            if (status == GattStatus.Success)
            {
                writeCompleted.Set();
            }
        }

        public override void OnConnectionChanged()
        {
            // Drops a completion signaled before the connection changed, so the next wait needs a
            // fresh successful write.
            writeCompleted.Reset();
        }

        public override void OnServicesFound()
        {
            // Blocks until a write succeeds; if none arrives within the write timeout, the write
            // fails.
            if (!writeCompleted.WaitOne(connector.WriteTimeout))
                throw new IOException(CommonResources.ErrorMessage_WriteTimeoutExpired);
        }

        public override void OnCharacteristicRead()
        {
            // Drops an acknowledgement already signaled, so a later wait on ackReceived succeeds
            // only on a new one.
            ackReceived.Reset();
        }

        public override void OnCharacteristicWrite2()
        {
            // Blocks until a notification carries an acknowledgement; if none arrives within the
            // read timeout (the printer is off or out of reach), the message fails.
            if (!ackReceived.WaitOne(connector.ReadTimeout))
                throw new IOException(CommonResources.ErrorMessage_ReadTimeoutExpired);
        }
    }
    #endregion
}
