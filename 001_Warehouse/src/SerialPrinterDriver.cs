/*
 * Drives one device model over a serial port and also acts as an external display controller.
 * Connect sets port, baud rate, password and a fixed Windows Cyrillic code page only on a fresh
 * connection, then always delegates to the base.
 */
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Mono.Addins;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialPrinterDriver : IclUsnFiscalDriver<SerialDeviceConnector>, IExternalDisplayController
{
    public override DeviceInfo[] GetSupportedDevices()
    {
        return new DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981894413), StringTable.GetString2(-1982022322)) };
    }

    public override void Initialize()
    {
        base.Initialize();

        // Assigned after base.Initialize, so these 52-column widths replace any the base set.
        nonFiscalTextCharsPerLine = 52;
        fiscalTextCharsPerLine = 52;
        itemNameCharsPerLine = 52;
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.SetPortName(parameters);
            Connector.SetBaudRate(parameters);
            SetPassword(parameters);
            // The encoding is fixed here rather than read from the parameters.
            SetEncoding(WINDOWS_CYR_CODE_PAGE);
        }
        base.Connect(parameters);
    }
}
