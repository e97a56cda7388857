/*
 * Connects a fiscal printer over USB. Before the first connection it sets the connector's device
 * class, vendor and product IDs, the WINDOWS_CYR_CODE_PAGE encoding and 62-character line widths.
 * It resets the connector's data-received event after connecting and after each command.
 */
using System.IO.Ports;
using Android.Hardware.Usb;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class UsbPrinterDriver : FiscalPrinterBase<PrinterConnector>
{
    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981897311), true);
        attributes.Add(StringTable.GetString2(-1981893801), true);
        attributes.Add(StringTable.GetString2(-1981897578), true);
        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[]
        {
            new DeviceInfo(StringTable.GetString2(-1981893844), StringTable.GetString2(-1981894425))
        };
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // Setup runs only while disconnected, so repeat calls on a live connection skip
        // reconfiguring.
        if (!Connector.IsConnected)
        {
            Connector.SetDeviceClass(UsbClass.PerInterface);
            Connector.SetVendorId(1027);
            Connector.SetProductId(24577);
            Connector.SetInterfaceClass(UsbClass.VendorSpec);
            SetConnectParameters(parameters);
            SetEncoding(WINDOWS_CYR_CODE_PAGE);
            fiscalTextCharsPerLine = 62;
            nonFiscalTextCharsPerLine = 62;
        }
        // Captured before base.Connect, so the serial settings (9600 baud, 8 data bits, one stop
        // bit, no parity) are applied only when this call made the connection.
        bool wasDisconnected = !Connector.IsConnected;
        base.Connect(parameters);
        if (wasDisconnected)
        {
            Connector.SetSerialParameters(9600, 8, StopBits.One, Parity.None);
        }
        Connector.GetDataReceivedEvent().Reset();
    }

    protected override void SendCommand(byte command, DeviceCommands deviceCommand, params byte[] parameters)
    {
        try
        {
            base.SendCommand(command, deviceCommand, parameters);
        }
        finally
        {
            Connector.GetDataReceivedEvent().Reset();
        }
    }
}
