/*
 * Talks to a PIN pad over a DeviceConnector using framed packets: a '>' start byte, a command or
 * event code, a status byte, a two-byte big-endian payload length, the payload and one XOR
 * checksum byte. Connect starts a background Receiver thread that rebuilds packets from single
 * received bytes. Packets with a non-zero code byte go to ProcessEvent, which raises the events;
 * packets with a zero code byte are command replies, stored in cmdBuf and signalled through
 * cmdAnswer. SendCommand retries while the device reports busy, and _sendCommand sends under
 * cmdLock and waits in CommWait for the reply. _sendCommand refuses to send while connected is
 * false, and connected is set by IsPresent and Connect.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Warehouse.Data;

namespace Warehouse.Payments.Processors.Sybedor;

class Pinpad
{
    /// <summary>
    /// Pass-through handlers run on the receiver thread itself, so a slow handler delays reading of
    /// later packets; the other three events are queued to the thread pool by ProcessEvent.
    /// </summary>
    public event PassThroughDataEventHandler? onPassThroughData;
    public event PassThroughDataEventHandler? onBoricaData;
    public event PassThroughDataEventHandler? onBoricaInternetData;
    public event PassThroughDataEventHandler? onEMVData;

    public delegate void BoricaDataEventHandler(byte[] data);
    public delegate void BoricaInternetDataEventHandler(byte[] data);
    public delegate void EMVDataEventHandler(byte[] data);
    public delegate void PassThroughDataEventHandler(byte[] data);

    /// <summary>
    /// Held by _sendCommand for a whole request and reply, so only one command is in flight at a
    /// time and cmdBuf belongs to that command.
    /// </summary>
    protected Object cmdLock = new Object();

    /// <summary>
    /// Cleared by Disconnect; CommWait and _sendCommand abort when it is false.
    /// </summary>
    public Boolean connected;
    /// <summary>
    /// Disconnect closes and drops the connector only when this is true; Connect sets it.
    /// </summary>
    protected Boolean internalCom;

    protected int loaderVersion;
    protected String loaderVersionString;

    protected int firmwareVersion;
    protected String firmwareVersionString;

    protected int appVersion;
    protected String appVersionString;

    protected String firmwareName;
    protected String modelNumber;

    protected Byte[] cpuSerial;
    protected String cpuSerialString;

    public Warehouse.Business.Devices.DeviceConnector connector;

    /// <summary>
    /// Header bytes before the payload: start marker, code, status, length high byte, length low
    /// byte.
    /// </summary>
    private const int HDR_SIZE_PPAD = 5;

    /// <summary>
    /// Compared with the first byte of the command 0x01 reply, stored in firmwareType; TurnOff and
    /// Restart choose their command by it.
    /// </summary>
    public const int FIRMWARE_TYPE_FIRMWARE = 17;
    public const int FIRMWARE_TYPE_APPLICATION = 18;
    public const int FIRMWARE_TYPE_LOADER = 19;
    public const int FIRMWARE_TYPE_HSM = 48;
    public const int FIRMWARE_TYPE_TEST_LOADER = 49;

    /// <summary>
    /// Matched against the code byte of unsolicited packets by ProcessEvent; a command reply has
    /// zero in that byte.
    /// </summary>
    const int EVENT_BTDATA = 9;
    const int EVENT_BORICA_DATA = 14;
    const int EVENT_EMV_DATA = 11;
    const int EVENT_BORICA_INTERNET_DATA = 15;

    /// <summary>
    /// First payload byte of the 0x36/0x16 commands sent by the Sys* methods, selecting which
    /// setting the following bytes change.
    /// </summary>
    private const int SETTINGS_MENU_MODE = 1;
    private const int SETTINGS_BATTERY_WARNING = 2;
    private const int SETTINGS_AUTO_OFF_TIME = 3;
    private const int SETTINGS_BACKLIGHT_ENABLE = 4;
    private const int SETTINGS_DISPLAY_INVERT = 5;
    private const int SETTINGS_CHARGE_CURRENT = 6;

    /// <summary>
    /// Collects the payloads of EVENT_BTDATA packets in arrival order.
    /// </summary>
    List<Byte> btReadBuf = new List<Byte>();

    /// <summary>
    /// Byte-exact layouts (Pack = 1, fixed 16-byte arrays) for device information records; the two
    /// structs differ in field order and field set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct sysInfoEx
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] usip_serial;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] ld_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] fw_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] ap_name;
        public uint hardware_ver;
        public uint usip_ver;
        public uint usip_loader_ver;
        public uint usip_hal_ver;
        public uint ld_ver;
        public uint fw_ver;
        public uint ap_ver;
        public uint pinpad_serial;
        public uint codesize;
        public uint datasize;
        public uint flashsize;
        public uint fldatavirt;
        public uint usbadd;
        public uint prompts_ver;
        public uint pkfa_ver;
        public uint pkaa_ver;
        public uint pkka_ver;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct sysInfoEx_
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] usip_serial;
        public uint usip_ver;
        public uint usip_loader_ver;
        public uint usip_hal_ver;
        public uint pinpad_serial;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] ld_name;
        public uint ld_ver;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Byte[] fw_name;
        public uint fw_ver;
        public uint hardware_ver;
        public uint prompts_ver;
        public uint emv1_ver;
        public uint pkfa_ver;
        public uint pkaa_ver;
        public uint pkka_ver;
    }

    /// <summary>
    /// serial is filled by GetDeviceInfo, but only when firmwareType is the application type;
    /// rsaKeyKeyVersion is filled the same way.
    /// </summary>
    public uint serial;
    public int firmwareType;
    public uint rsaFirmwareKeyVersion;
    public uint rsaApplicationKeyVersion;
    public uint rsaKeyKeyVersion;
    /// <summary>
    /// Any non-zero value makes _sendCommand refuse to send and makes CommWait abort a pending
    /// wait.
    /// </summary>
    public int activeSensors;

    /// <summary>
    /// Started once by Connect and cleared by Disconnect, so a later Connect starts a new receiver.
    /// </summary>
    private Thread? receiveWorker;
    /// <summary>
    /// Last complete reply packet, including header and checksum, published by the receiver thread.
    /// </summary>
    protected Byte[]? cmdBuf;

    /// <summary>
    /// The port is kept twice because Disconnect may null connector; Connect restores connector
    /// from initialConnector.
    /// </summary>
    public Pinpad(Warehouse.Business.Devices.DeviceConnector port)
    {
        connector = port;
        initialConnector = port;
    }

    private readonly Warehouse.Business.Devices.DeviceConnector initialConnector;

    public virtual void Connect()
    {
        // cpuSerial is cleared so the device information is read again from the device.
        connected = false;
        cpuSerial = null;
        connector ??= initialConnector;
        connector.Connect();
        Thread.Sleep(100);
        if (receiveWorker == null)
        {
            receiveWorker = new Thread(Receiver);
            receiveWorker.Name = "Sybedor Pinpad Message Receiver";
            receiveWorker.Start();
        }

        this.internalCom = true;
        // IsPresent already calls Disconnect on failure, which nulls connector because internalCom
        // is now true. The branch below therefore runs only if closing the port threw.
        if (!this.IsPresent())
        {
            if (connector != null)
            {
                this.Disconnect();
            }
            throw new TimeoutException("Failed to connect to device");
        }

        connected = true;
    }

    protected static String GetString(byte[] buf)
    {
        return GetString(buf, 0, buf.Length);
    }

    /// <summary>
    /// Decodes at most length ASCII bytes, stops at the first zero byte and trims whitespace.
    /// Example: bytes 'A','B',0,'C' with length 4 give "AB".
    /// </summary>
    public static String GetString(byte[] buf, int offset, int length)
    {
        int len = length;
        for (int i = 0; i < length; i++)
        {
            if (buf[offset + i] == 0)
            {
                len = i;
                break;
            }
        }
        return Encoding.ASCII.GetString(buf, offset, len).Trim();
    }

    public virtual void Disconnect()
    {
        Disconnect(false);
    }

    /// <summary>
    /// Optionally restarts the device, marks it disconnected and closes the port if this object
    /// owns it. It then pulses cmdAnswer so that a CommWait in progress wakes and throws "Operation
    /// aborted". Exceptions from these steps are swallowed, so the receiver thread is still stopped
    /// afterwards.
    /// </summary>
    protected void Disconnect(Boolean restart)
    {
        try
        {
            if (restart)
            {
                this.Restart();
            }

            this.connected = false;
            if (connector != null && internalCom)
            {
                connector.Disconnect();
                connector = null;
            }
            lock (cmdAnswer)
            {
                Monitor.Pulse(cmdAnswer);
            }
        }
        catch
        {
        }

        var rcvWorker = receiveWorker;
        if (rcvWorker != null)
        {
            rcvWorker.Abort();
            receiveWorker = null;
        }
    }

    /// <summary>
    /// A successful identification command through GetDeviceInfo counts as proof that the device
    /// answers; any exception disconnects and returns false. connected is set first because
    /// _sendCommand rejects commands otherwise.
    /// </summary>
    private Boolean IsPresent()
    {
        try
        {
            this.connected = true;
            GetDeviceInfo(force: true);
            return true;
        }
        catch (Exception)
        {
            this.Disconnect();
        }
        return false;
    }

    /// <summary>
    /// Dispatches an event payload by its code; unknown codes are ignored. Each payload is a new
    /// array built by Receiver.
    /// </summary>
    private void ProcessEvent(int code, byte[] packet)
    {
        if (code == EVENT_BORICA_DATA)
        {
            if (onBoricaData != null)
            {
                ThreadPool.QueueUserWorkItem(a => onBoricaData(packet), null);
            }
        }
        else if (code == EVENT_BORICA_INTERNET_DATA)
        {
            if (onBoricaInternetData != null)
            {
                ThreadPool.QueueUserWorkItem(a => onBoricaInternetData(packet), null);
            }
        }
        else if (code == EVENT_BTDATA)
        {
            btReadBuf.AddRange(packet);
        }
        else if (code == 0xA0)
        {
            onPassThroughData?.Invoke(packet);
        }
        else if (code == EVENT_EMV_DATA)
        {
            if (onEMVData != null)
            {
                ThreadPool.QueueUserWorkItem(a => onEMVData(packet), null);
            }
        }
    }

    /// <summary>
    /// Reads byte by byte until length bytes are stored or the first receive timeout occurs, and
    /// returns the number of bytes stored from buffer[offset].
    /// </summary>
    private int Read(Byte[] buffer, int offset, int length)
    {
        int off = offset;
        int i;
        for (i = 0; i < length; i++)
        {

            try
            {
                buffer[off] = connector.ReceiveByte();
            }
            catch (TimeoutException)
            {
                break;
            }
            off++;
        }
        return i;
    }

    private void Write(Byte[] buffer)
    {
        connector.SendMessage(buffer);
    }

    private object cmdAnswer = new object();

    /// <summary>
    /// Loops forever on the worker thread. Bytes before a '&gt;' are discarded. Once five header
    /// bytes have arrived, the big-endian length in bytes 3-4 fixes the packet size as header plus
    /// payload plus one checksum byte. Example: header 3E 00 00 00 02 gives fullLength 5 + 2 + 1 =
    /// 8. Any other exception drops the partial packet and sleeps 100 ms.
    /// </summary>
    private void Receiver()
    {
        while (true)
        {
            try
            {
                List<Byte> pak = new List<Byte>();
                int length = -1;
                int fullLength = -1;

                while (true)
                {
                    try
                    {
                        byte b = connector.ReceiveByte();
                        // 0x3E, '>', starts a packet and matches the first byte written by
                        // _sendCommand.
                        if (pak.Count > 0 || (b == '>'))
                        {
                            pak.Add(b);
                        }

                        if (pak.Count == HDR_SIZE_PPAD)
                        {
                            length = (pak[3] << 8) | pak[4];
                            fullLength = HDR_SIZE_PPAD + length + 1;     //has one CS byte at the end of packet
                        }

                        // fullLength stays -1 until the header is complete, and pak.Count never
                        // equals -1.
                        if (pak.Count == fullLength)
                        {
                            break;
                        }
                    }
                    catch (TimeoutException)
                    {
                        Thread.Sleep(connector.ReceiveRetryWait);
                        continue;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Thread.Sleep(connector.ReceiveRetryWait);
                        continue;
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        Thread.Sleep(connector.ReceiveRetryWait);
                        continue;
                    }
                }

                if (length < 0)
                {
                    continue;
                }

                // Payloads longer than 2048 bytes are read in full and then discarded.
                if (length > 2048)
                {
                    continue;
                }

                // A non-zero code byte marks an event; only the payload, without header and
                // checksum, is passed on.
                if (pak[1] != 0)
                {
                    byte[] packet = pak.Skip(HDR_SIZE_PPAD).Take(length).ToArray();
                    connector.LogTextData("Pinpad com_OnDataReceived event received=" + Str.ToString(packet, "0123456789ABCDEF", false));
                    ProcessEvent(pak[1], packet);
                }
                else
                {
                    // The whole reply is kept so that _sendCommand can read the status and length
                    // from its header.
                    cmdBuf = pak.Take(fullLength).ToArray();
                    connector.LogTextData("Pinpad com_OnDataReceived response received=" + Str.ToString(cmdBuf, "0123456789ABCDEF", false));
                    lock (this.cmdAnswer)
                    {
                        Monitor.Pulse(this.cmdAnswer);
                    }
                }
            }
            catch (Exception)
            {
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// Returns once cmdBuf holds at least count bytes, waking on each pulse of cmdAnswer or after
    /// time ms. It throws TimeoutException when sensors become active, when connected drops, or
    /// when the deadline passes. Receiver publishes cmdBuf only as a complete packet, so reaching
    /// the header size means the whole reply is present.
    /// </summary>
    private Boolean CommWait(int count, long time)
    {
        // Covers a reply that arrived between sending and the start of the wait.
        if (cmdBuf?.Length >= count)
        {
            return true;
        }

        int endTime = Environment.TickCount + (int) time;
        while (Environment.TickCount < endTime)
        {
            lock (cmdAnswer)
            {
                Monitor.Wait(cmdAnswer, TimeSpan.FromMilliseconds(time));
            }

            if (activeSensors != 0)
            {
                throw new TimeoutException("Operation aborted, sensor activated");
            }

            if (!this.connected)
            {
                throw new TimeoutException("Operation aborted");
            }

            if (cmdBuf?.Length >= count)
            {
                return true;
            }
        }

        throw new TimeoutException("Error waiting for data");
    }

    public byte[] SendCommand(int command, byte[] data)
    {
        return SendCommand(command, -1, data);
    }

    public byte[] SendCommand(int command, int subCommand)
    {
        return SendCommand(command, subCommand, null, 0, timeout: 5000);
    }

    public byte[] SendCommand(int command, byte[] data, int timeout)
    {
        return SendCommand(command, -1, data, data.Length, timeout);
    }

    public byte[] SendCommand(int command, int subCommand, byte[]? data)
    {
        int length = data != null ? data.Length : 0;
        return SendCommand(command, subCommand, data, length, timeout: 5000);
    }

    /// <summary>
    /// Retries every 100 ms while the device answers DT_PPAD_EDEVICE_BUSY, for about 30 seconds
    /// from the first try. Any other PinpadException, or a busy answer after the deadline, is
    /// rethrown. Other exception types are not caught. timeout applies to each attempt's reply
    /// wait.
    /// </summary>
    public byte[] SendCommand(int command, int subCommand, byte[]? data, int length, int timeout = 5000)
    {
        int endTime = Environment.TickCount + 30000;
        byte[]? result;
        while (true)
        {
            try
            {
                result = _sendCommand(command, subCommand, data, length, timeout);
                break;
            }
            catch (PinpadException e)
            {
                if (Environment.TickCount > endTime)
                {
                    throw;
                }

                if (e.errorCode != PPErrors.DT_PPAD_EDEVICE_BUSY)
                {
                    throw;
                }

                Thread.Sleep(100);
                continue;
            }
        }

        return result;
    }

    /// <summary>
    /// A subCommand of -1 means none; otherwise it becomes the first payload byte and is counted in
    /// the length. Example: command 0x36, subCommand 10 and no data give 3E 36 00 00 01 0A, and the
    /// checksum 3E^36^00^00^01^0A = 03.
    /// </summary>
    private byte[] _sendCommand(int command, int subCommand, byte[]? data, int length, int timeout)
    {
        lock (cmdLock)
        {
            try
            {
                // These are not PinpadException, so SendCommand does not retry them.
                if (activeSensors != 0)
                {
                    throw new MissingMemberException("Sensors activated");
                }

                if (!connected)
                {
                    throw new MissingMemberException("Device not connected");
                }

                int dataLength = length + (subCommand == (-1) ? 0 : 1);
                byte[] packet = new byte[HDR_SIZE_PPAD + dataLength + 1];
                int pos = 0;

                packet[pos++] = 0x3E;
                packet[pos++] = (byte) command;
                packet[pos++] = 0x00;
                packet[pos++] = (byte) (dataLength >> 8);
                packet[pos++] = (byte) dataLength;

                if (subCommand != (-1))
                {
                    packet[pos++] = (byte) subCommand;
                }

                if (length > 0)
                {
                    Array.Copy(data, 0, packet, pos, length);
                    pos += length;
                }

                byte cs = 0;
                for (int i = 0; i < pos; i++)
                {
                    cs ^= packet[i];
                }

                packet[pos++] = cs; //CS = xor of everything one cmd

                // Cleared before sending so that a reply left over from an earlier command cannot
                // satisfy CommWait.
                cmdBuf = null;
                connector.SendMessage(packet);

                this.CommWait(HDR_SIZE_PPAD, timeout); // wait for at least the the header

                // The reply length comes from header bytes 3-4; only the payload is copied out, so
                // the checksum byte is dropped.
                int replyLength = (cmdBuf[3] << 8) | cmdBuf[4];

                // A non-zero status byte becomes a PinpadException with that code, which
                // SendCommand retries if it is the busy code.
                if (cmdBuf[2] != 0)
                {
                    throw new PinpadException(cmdBuf[2] & 0xFF);
                }

                byte[] resultData = new byte[replyLength];
                Array.Copy(cmdBuf, HDR_SIZE_PPAD, resultData, 0, replyLength);

                return resultData;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    private byte[] GetHwInfo()
    {
        return SendCommand(0x36, 10, null);
    }

    /// <summary>
    /// Reinterprets the bits, so a negative value formats like its unsigned form.
    /// </summary>
    public static string Ver2String(int ver)
    {
        return Ver2String((UInt32) ver);
    }

    public static string Ver2String(UInt32 ver)
    {
        return ((ver >> 24) & 0xFF).ToString("D2") + "." + ((ver >> 16) & 0xFF).ToString("D2") + "." + ((ver >> 8) & 0xFF).ToString("D2") + "." + ((ver >> 0) & 0xFF).ToString("D2");
    }

    /// <summary>
    /// Sends command 0x01 with a 1 s reply wait when nothing is cached or force is set. The reply
    /// is parsed further only for the application firmware type; for any other type, firmwareType,
    /// the new cpuSerial array and the emptied modelNumber are the only changes.
    /// </summary>
    void GetDeviceInfo(bool force)
    {
        if ((cpuSerial == null) | force)
        {
            modelNumber = "";
            byte[] buf = SendCommand(0x01, -1, null, 0, timeout: 1000);

            cpuSerial = new byte[16];
            int offset = 0;
            firmwareType = buf[offset++] & 0xFF;
            if (firmwareType == FIRMWARE_TYPE_APPLICATION)
            {

                // Numbers in this reply are little-endian, unlike the big-endian packet length.
                // Example: bytes 03 0A 02 01 give 0x01020A03.
                appVersion = (buf[offset + 3] << 24) | (buf[offset + 2] << 16) | (buf[offset + 1] << 8) | (buf[offset + 0] << 0);
                appVersionString = Ver2String(appVersion);
                offset += 4;

                firmwareName = GetString(buf, offset, 16);
                offset += 16;

                Array.Copy(buf, offset, cpuSerial, 0, 16);
                offset += 16;

                this.serial = (UInt32) ((buf[offset + 3] << 24) | (buf[offset + 2] << 16) | (buf[offset + 1] << 8) | (buf[offset + 0] << 0));
                offset += 4;

                rsaKeyKeyVersion = (UInt32) ((buf[offset + 3] << 24) | (buf[offset + 2] << 16) | (buf[offset + 1] << 8) | (buf[offset + 0] << 0));
                offset += 4;

                // The model name is optional: it is read only if the reply goes past the fixed 45
                // bytes (1+4+16+16+4+4), and at most 16 bytes are taken.
                if (buf.Length > offset)
                {
                    int modelNumberLength = Math.Min(16, buf.Length - offset);
                    modelNumber = GetString(buf, offset, modelNumberLength);
                    offset += modelNumberLength;
                }
            }
            cpuSerialString = Utils.HexToString(cpuSerial);
        }
    }

    /// <summary>
    /// Loader firmware takes command 0x06 with payload 1; every other firmware type uses 0x36
    /// sub-command 11.
    /// </summary>
    public void TurnOff()
    {
        if (firmwareType == FIRMWARE_TYPE_LOADER)
        {
            byte[] data = { 1 };
            SendCommand(0x06, -1, data, data.Length, timeout: 5000);
        }
        else
        {
            SendCommand(0x36, 11);
        }
    }

    /// <summary>
    /// Loader, firmware and test-loader types take command 0x06 with payload 2; other types use
    /// 0x36 sub-command 12. Errors are swallowed so that Disconnect(true) can continue.
    /// </summary>
    public void Restart()
    {
        try
        {
            if (firmwareType == FIRMWARE_TYPE_LOADER || firmwareType == FIRMWARE_TYPE_FIRMWARE || firmwareType == FIRMWARE_TYPE_TEST_LOADER)
            {
                byte[] data = { 2 };
                SendCommand(0x06, -1, data, data.Length, timeout: 5000);
            }
            else
            {
                SendCommand(0x36, 12);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reply bytes are the year offset from 2000, then month, day, hour, minute and second; an
    /// invalid combination makes the DateTime constructor throw.
    /// </summary>
    public DateTime RTCGetDateTime()
    {
        byte[] r = SendCommand(0x36, 1);
        return new DateTime(r[0] + 2000, r[1], r[2], r[3], r[4], r[5]);
    }

    public void RTCSetCurrentDateTime()
    {
        RTCSetDateTime(DateTime.Now);
    }

    /// <summary>
    /// Uses the same six-byte layout that RTCGetDateTime reads, sent with command 0x3D sub-command
    /// 8; each value is truncated to a byte.
    /// </summary>
    public void RTCSetDateTime(DateTime date)
    {
        byte[] buf = new byte[6];
        buf[0] = (byte) (date.Year - 2000);
        buf[1] = (byte) date.Month;
        buf[2] = (byte) date.Day;

        buf[3] = (byte) date.Hour;
        buf[4] = (byte) date.Minute;
        buf[5] = (byte) date.Second;

        SendCommand(0x3D, 8, buf, buf.Length, timeout: 5000);
    }

    /// <summary>
    /// Frequency and duration are sent as two bytes each, low byte first, followed by a fixed 50.
    /// </summary>
    void PlayBeep(int freq, int duration)
    {
        SendCommand(0x36, 3, new byte[]
        {
            (byte) freq,
            (byte) (freq >> 8),
            (byte) duration,
            (byte) (duration >> 8),
            50
    });
    }

    /// <summary>
    /// Sends 0 to enable and 1 to disable, the reverse of SysSetBacklightEnabled.
    /// </summary>
    void SysSetMenuMode(bool enabled)
    {
        SendCommand(0x36, 0x16, new byte[] { SETTINGS_MENU_MODE, (byte) (enabled ? 0 : 1) });
    }

    /// <summary>
    /// Minutes are sent as two bytes, low byte first.
    /// </summary>
    void SysSetAutoOffTimeMin(int minutes)
    {
        SendCommand(0x36, 0x16, new byte[] { SETTINGS_AUTO_OFF_TIME, (byte) minutes, (byte) (minutes >> 8) });
    }

    /// <summary>
    /// The percentage is sent as a single byte, so values above 255 are truncated.
    /// </summary>
    void SysSetBatteryWarningLevelPercent(int percent)
    {
        SendCommand(0x36, 0x16, new byte[] { SETTINGS_BATTERY_WARNING, (byte) percent });
    }

    void SysSetBacklightEnabled(bool enabled)
    {
        SendCommand(0x36, 0x16, new byte[] { SETTINGS_BACKLIGHT_ENABLE, (byte) (enabled ? 1 : 0) });
    }
}

/// <summary>
/// Carries the device status byte as a PPErrors value; the int constructor takes its message from
/// Language.GetPinPadError for that code.
/// </summary>
public class PinpadException : Exception
{
    public PPErrors errorCode
    {
        get;
        private set;
    }

    public PinpadException(int nativeCode) : base(Language.GetPinPadError((PPErrors) nativeCode))
    {
        errorCode = ((PPErrors) nativeCode);
    }

    public PinpadException(String message, PPErrors code) : base(message)
    {
        errorCode = code;
    }
}
