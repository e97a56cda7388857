/*
 * Drives an ESC/POS receipt printer over an Ethernet connector and registers itself as an add-in
 * driver. Connect sets the connector's address, port and encoding, opens the link and then hands
 * off to the base driver. GetStatus sends a query and reads one reply byte into the shared
 * receivedMessage buffer, and it updates lastErrorState from that byte. The remaining members
 * describe the driver and its default settings to the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Android.Content;
using Mono.Addins;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class EthernetPrinterDriver2 : EscPosPrinterDriverBase<Warehouse.Hardware.EthernetDeviceConnector>, IReceiptPrinterDriver
{
    /// <summary>
    /// Built on first read and then reused.
    /// </summary>
    private HashSet<DeviceCommands> supportedCommands;

    public EthernetPrinterDriver2()
    {

    }

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            if (supportedCommands == null)
            {
                // Copies the base set and adds Feed, so the base set is left unchanged; later
                // changes to the base list are not picked up after the first call.
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);

                supportedCommands.Add(DeviceCommands.Feed);
            }

            return supportedCommands;
        }
    }

    public override string Name
    {
        get { return StringTable.GetString2(-1982031380); }
    }

    public override string Description
    {
        get { return Translator.GetString(StringTable.GetString2(-1982031416), null); }
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1982031477), StringTable.GetString2(-1982031458)) };
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        // A new dictionary with 15 entries is built on every call, so callers may change it
        // freely.
        SerializableDictionary<string, object> data = new SerializableDictionary<string, object>();
        data.Add(StringTable.GetString2(-1981895408), true);
        data.Add(StringTable.GetString2(-1981893899), true);
        data.Add(StringTable.GetString2(-1981893939), 9100);
        data.Add(StringTable.GetString2(-1981897567), true);
        data.Add(StringTable.GetString2(-1981897539), ISO_8859_5_CODE_PAGE);
        data.Add(StringTable.GetString2(-1981895317), true);
        data.Add(StringTable.GetString2(-1981895359), StringTable.GetString2(-1981895388));
        data.Add(StringTable.GetString2(-1981897372), true);
        data.Add(StringTable.GetString2(-1981897351), false);
        data.Add(StringTable.GetString2(-1981897391), true);
        data.Add(StringTable.GetString2(-1981897676), true);
        data.Add(StringTable.GetString2(-1981897715), true);
        data.Add(StringTable.GetString2(-1981897420), true);
        data.Add(StringTable.GetString2(-1981897462), true);
        data.Add(StringTable.GetString2(-1981893683), 8);
        return data;
    }

    public override void Initialize()
    {
        // Assigned before the base call, so the value is already set while the base initialization
        // runs.
        textCharsPerLine = 32;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {

        // If the connector is already connected, the setup is skipped and only the base connect
        // runs.
        if (!Connector.IsConnected)
        {
            Connector.SetNetworkAddress(parameters);
            Connector.SetNetworkPort(parameters);
            SetEncoding(parameters);

            try
            {
                // Two kinds of exceptions are wrapped as hardware errors with the same message,
                // and any other exception passes through unchanged.
                try
                {
                    Connector.Connect();
                }
                catch (IOException ex)
                {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ex);
                }
            }
            catch (Exception)
            {
                // Closes any partly opened link before the exception is rethrown.
                Disconnect();
                throw;
            }
        }

        base.Connect(parameters);
    }

    public override void GetStatus()
    {
        SendMessageWithAnswer(1, new byte[] { 16, 4, 4, 16, 4, 4 });
        // The mask 96 tests bits 5 and 6 of the first reply byte, and if either bit is set, the
        // error is recorded and thrown.
        if ((receivedMessage[0] & 96) == 0)
        {
            lastErrorState.UnsetError(StringTable.GetString2(-1981919645));
        }
        else
        {
            lastErrorState.SetError(StringTable.GetString2(-1981919645));
            throw new HardwareErrorException(lastErrorState, null);
        }
    }

    protected override void SetCharacterSize(int width, int height)
    {
        // Each value is clamped to between 1 and 8.
        if (width > 8)
            width = 8;
        else if (width < 1)
            width = 1;

        if (height > 8)
            height = 8;
        else if (height < 1)
            height = 1;

        // The width minus one goes in the high nibble and the height minus one in the low nibble,
        // so a width of 2 and a height of 3 give 0x12, which is 18.
        byte size = (byte)(((width - 1) & 15) << 4);
        size |= (byte)((height - 1) & 15);

        SendMessage(new byte[] { GS, 33, size });
    }

}
