/*
 * Fiscal printer driver over a Bluetooth connector, registered as an add-in, with one supported
 * model and a fixed set of default attributes that includes the Windows Cyrillic code page. It
 * narrows the inherited command set, fixes line widths before base initialization, and applies
 * connection settings only when the link is not yet open.
 */
using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class PosPrinterDriver : FiscalPrinterBase<BluetoothPrinterConnector> {
    public PosPrinterDriver() { }

    private HashSet<DeviceCommands> m_SupportedCommands;
    /// <summary>
    /// A cached copy of the base set, built on first read, that adds duplicate printing, warehouse
    /// and cancel commands and removes display text and message.
    /// </summary>
    public override HashSet<DeviceCommands> SupportedCommands {
        get {
            if (this.m_SupportedCommands == null) {
                this.m_SupportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                this.m_SupportedCommands.Add(DeviceCommands.PrintDuplicate);
                this.m_SupportedCommands.Add(DeviceCommands.OpenWarehousetln);
                this.m_SupportedCommands.Add(DeviceCommands.CancelFiscalOperation);
                this.m_SupportedCommands.Remove(DeviceCommands.DisplayText);
                this.m_SupportedCommands.Remove(DeviceCommands.Message);
            }

            return this.m_SupportedCommands;
        }
    }

    public override DeviceInfo[] GetSupportedDevices() {
        return new DeviceInfo[] {
            new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981896523))
        };
    }

    public override SerializableDictionary<string, object> GetAttributes() {
        SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981896935), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(
            StringTable.GetString2(-1981897536),
            StringTable.GetString2(-1981896157));
        attributes.Add(StringTable.GetString2(-1981897567), true);
        attributes.Add(
            StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        return attributes;
    }

    public override void Initialize() {
        // The widths are assigned before base.Initialize, so they are already in place when the
        // base initialization runs.
        fiscalTextCharsPerLine = 30;
        nonFiscalTextCharsPerLine = 30;
        itemNameCharsPerLine = 25;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters) {
        // Connector, password and encoding are configured only while the link is closed, and
        // base.Connect runs either way.
        if (!Connector.IsConnected) {
            Connector.ConfigureFromParameters(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
        }

        base.Connect(parameters);
    }
}
