/*
 * Two driver add-ins for the same device family, one over a serial connector and one over a
 * Bluetooth printer connector. Each supplies a fixed attribute set and its list of supported
 * devices. On Connect, each configures its connector, password and encoding only while not yet
 * connected, then hands off to the base class. The serial driver sets its line and logo sizes in
 * Initialize, while the desktop driver sets its line widths during Connect and adjusts the
 * inherited command set.
 */
using System.Collections.Generic;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Extension("/Warehouse/Business/Drivers")]
sealed class EfdmsDriver : GenericConnectorDriver<SerialDeviceConnector>, IVatExemptFiscalizingDriver
{
    public override SerializableDictionary<string, object> GetAttributes()
    {
        // A fresh dictionary is built on each call, so a caller may change it without affecting
        // later calls.
        SerializableDictionary<string, object> baseAttributes = new SerializableDictionary<string, object>();
        baseAttributes.Add("cut", true);
        baseAttributes.Add("headerFooter", true);
        baseAttributes.Add("drawer_open_param", "firstReceiptPass");
        baseAttributes.Add("use_method2", true);

        baseAttributes.Add("bps", 115200);
        baseAttributes.Add("use_close_method", true);

        baseAttributes.Add("code_page", WINDOWS_CYR_CODE_PAGE);
        baseAttributes.Add("use_emulation", true);
        baseAttributes.Add("use_debug_port", true);
        baseAttributes.Add("use_graphical_logo", true);
        return baseAttributes;
    }

    public override DeviceInfo[] GetSupportedDevices() => new[] { new DeviceInfo("Obrarix", "ERD-THE-17"), new DeviceInfo("Obrarix", StringTable.GetString2(-1982024140)) };

    /// <summary>
    /// The sizes are assigned before base.Initialize, so they are already set when it runs.
    /// </summary>
    public override void Initialize()
    {
        itemNameCharsPerLine = 22;
        fiscalTextCharsPerLine = 36;
        nonFiscalTextCharsPerLine = 36;
        graphicalLogoWidth = 432;
        graphicalLogoHeight = 96;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // An existing connection is not reconfigured, but base.Connect still runs on every call.
        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            Connector.SetBaudRate(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
        }

        base.Connect(parameters);
    }
}

[Extension("/Warehouse/Business/Drivers")]
sealed class EfdmsDesktopDriver : CommonDriver<BluetoothPrinterConnector>
{
    private HashSet<DeviceCommands> supportedCommands;
    
    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> baseAttributes = new SerializableDictionary<string, object>();
        baseAttributes.Add("emulate_send_data", true);
        baseAttributes.Add("headerFooter", true);
        baseAttributes.Add("drawer_open_param", "firstReceiptPass");
        baseAttributes.Add("use_close_method", true);
        baseAttributes.Add("code_page", WINDOWS_CYR_CODE_PAGE);
        baseAttributes.Add("use_emulation", true);

        return baseAttributes;
    }
    
    public override DeviceInfo[] GetSupportedDevices() => new[] { new DeviceInfo("Obrarix", "ERD-THE-17 UDP") };
    
    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // Built once from the base command set and cached. It adds streamed non-fiscal text
            // printing and drops simple retail sale.
            if (supportedCommands == null)
            {
                supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                supportedCommands.Add(DeviceCommands.PrintNonFiscalTextFromStream);
                supportedCommands.Remove(DeviceCommands.RetailSaleSimple);
            }
            return supportedCommands;
        }
    }
    
    public override void Connect(ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(parameters);
            SetPassword(parameters);
            SetEncoding(parameters);
            // These are the same widths as the serial driver, but they are set here so they apply
            // at connection time.
            itemNameCharsPerLine = 22;
            fiscalTextCharsPerLine = 36;
            nonFiscalTextCharsPerLine = 36;
        }

        base.Connect(parameters);
    }
}
