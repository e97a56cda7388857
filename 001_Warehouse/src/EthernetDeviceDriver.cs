/*
 * Driver add-in for a network-attached device reached over TCP through an Ethernet connector.
 * GetAttributes returns a new default attribute set on each call, including port 23, a DOS code
 * page and 36 items per page. Connect sets address, port, password, encoding and page settings
 * only when the connector is not yet connected, then defers to the base driver.
 */
using System.Collections.Generic;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
sealed class EthernetDeviceDriver : TcpNontransmittingDriver<EthernetDeviceConnector>
{
    private HashSet<DeviceCommands> supportedCommands;

    public override DeviceInfo[] GetSupportedDevices() => new[] { new DeviceInfo("HVALA") };

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Cached on first access as a copy of the base set without image printing from a
            // stream. The base set is left unmodified, and later reads return the same instance.
            if (supportedCommands == null)
            {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Remove(DeviceCommands.PrintImageFromStream);
            }
            return supportedCommands;
        }
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> baseAttributes = new SerializableDictionary<string, object>();
        baseAttributes.Add(StringTable.GetString2(-1981895408), true);
        baseAttributes.Add(StringTable.GetString2(-1981893899), true);
        baseAttributes.Add("port", 23);
        baseAttributes.Add("use_close_method", true);
        baseAttributes.Add("code_page", DOS_MIK_CODE_PAGE);
        baseAttributes.Add(StringTable.GetString2(-1981895598), true);
        baseAttributes.Add("items_per_page", 36);
        baseAttributes.Add(StringTable.GetString2(-1981895186), true);
        baseAttributes.Add(StringTable.GetString2(-1981895220), 0);
        baseAttributes.Add(StringTable.GetString2(-1981895241), true);
        baseAttributes.Add(StringTable.GetString2(-1981895288), true);
        baseAttributes.Add(StringTable.GetString2(-1981895317), true);
        baseAttributes.Add(StringTable.GetString2(-1981895359), StringTable.GetString2(-1981895388));
        baseAttributes.Add(StringTable.GetString2(-1981897372), true);
        baseAttributes.Add(StringTable.GetString2(-1981897351), false);
        baseAttributes.Add(StringTable.GetString2(-1981897391), true);
        baseAttributes.Add("use_debug_port", true);
        baseAttributes.Add(StringTable.GetString2(-1981897420), true);
        baseAttributes.Add(StringTable.GetString2(-1981897462), true);
        return baseAttributes;
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // As in the other drivers, an open connection is reused without reconfiguration.
        if (!Connector.IsConnected)
        {
            Connector.SetNetworkAddress(parameters);
            Connector.SetNetworkPort(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
            // Unlike the fiscal drivers, page settings are also applied from the parameters here.
            SetPage(parameters);
        }

        base.Connect(parameters);
    }
}
