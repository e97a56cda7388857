/*
 * Drives a network receipt printer that speaks ESC/POS, connecting by address and port and adding
 * cash drawer opening to the inherited commands. Connect configures address, port and encoding
 * only when not yet connected, wraps connection failures as hardware errors and disconnects on any
 * failure. GetStatus queries the printer and maps two status bits to a set or cleared error, and
 * SetCharacterScale clamps size factors and packs them into one command byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Mono.Addins;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class EthernetPrinterDriver4 : EscPosPrinterDriver<EthernetDeviceConnector>, IPrinterCashDrawerController
{
    private HashSet<DeviceCommands> supportedCommands;

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Copied once from the base set and extended with OpenCashDrawer, matching the cash
            // drawer interface the class declares.
            if (supportedCommands is null)
            {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Add(DeviceCommands.OpenCashDrawer);
            }
            return supportedCommands;
        }
    }
    public override String Name => "Citizen CDS";
    public override String Description => Translator.GetString("printer");

    public override DeviceInfo[] GetSupportedDevices()
    {
        return
            new[]
            {
            new DeviceInfo("Citizen", "CT-S310II"),
            new DeviceInfo("Citizen", "CT-S601II"),
            };
    }

    public override SerializableDictionary<String, Object> GetAttributes()
    {
        // Built fresh on each call, so a caller's edits never reach later calls.
        SerializableDictionary<String, Object> attributes = new SerializableDictionary<string, Object>();

        attributes.Add(StringTable.GetString2(-1981898282), true);
        attributes.Add(StringTable.GetString2(-1981895408), true);
        attributes.Add(StringTable.GetString2(-1981893899), true);
        attributes.Add(StringTable.GetString2(-1981893939), 9100);
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(StringTable.GetString2(-1981897539), ISO_8859_5_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981895317), true);
        attributes.Add(StringTable.GetString2(-1981895359), StringTable.GetString2(-1981895388));
        attributes.Add(StringTable.GetString2(-1981897372), true);
        attributes.Add(StringTable.GetString2(-1981897351), false);
        attributes.Add(StringTable.GetString2(-1981897391), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897420), true);
        attributes.Add(StringTable.GetString2(-1981897462), true);
        attributes.Add(StringTable.GetString2(-1981893683), 8);

        return attributes;
    }

    public override void Initialize()
    {
        // Set before base.Initialize, so the 48-column width is already in place while the base
        // initializes.
        textCharsPerLine = 48;

        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // When already connected, address, port and encoding keep their earlier values and only
        // base.Connect runs.
        if (!Connector.IsConnected)
        {
            Connector.SetNetworkAddress(parameters);
            Connector.SetNetworkPort(parameters);
            SetEncoding(parameters);

            // Any failure, including the wrapped ones thrown by the inner catches, disconnects
            // before being rethrown.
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
        }
        base.Connect(parameters);
    }

    public override void GetStatus()
    {
        SendMessageWithAnswer(1, new byte[] { 16, 4, 4, 16, 4, 4 });
        // Mask 96 tests bits 0x20 and 0x40 of the first reply byte, and either one raises the
        // error: a reply of 0x12 clears it, while 0x72 sets it and throws.
        if ((receivedMessage[0] & 96) == 0)
        {
            lastErrorState.UnsetError(StringTable.GetString2(-1981919645));
        }
        else
        {
            lastErrorState.SetError(StringTable.GetString2(-1981919645));
            throw new HardwareErrorException(lastErrorState);
        }
    }

    protected override void SetCharacterScale(Int32 width, Int32 height)
    {
        if (width > 8)
        {
            width = 8;
        }
        else if (width < 1)
        {
            width = 1;
        }
        if (height > 8)
        {
            height = 8;
        }
        else if (height < 1)
        {
            height = 1;
        }
        // After clamping to 1..8, width-1 fills the high nibble and height-1 the low nibble: width
        // 2, height 3 gives 0x12; width 12, height 0 clamp to 8 and 1, giving 0x70.
        Byte scale = (Byte) (((width - 1) & 15) << 4);
        scale |= (Byte) ((height - 1) & 15);
        SendMessage(new byte[] { 29, 33, scale });
    }
}
