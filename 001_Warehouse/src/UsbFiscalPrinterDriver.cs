/*
 * Fiscal printer driver over USB, registered as an add-in with six supported models and fixed
 * default attributes. Connect narrows device discovery by class, vendor id, product id and bulk
 * endpoints, sets the DOS Russian code page, and opens the link. It turns I/O and access failures
 * into hardware errors and disconnects on any failure. The connector's transfer gate is reset
 * after connecting and after every command that waits for an answer, and opening a fiscal or
 * non-fiscal receipt first queries status.
 */
using System;
using System.IO;
using Android.Hardware.Usb;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware.Drivers;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class UsbFiscalPrinterDriver :
    FiscalPrinterDriver3<UsbDeviceConnector> {
    public UsbFiscalPrinterDriver() { }

    public override DeviceInfo[] GetSupportedDevices() {
        return new DeviceInfo[] {
            new DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981892626)),
            new DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981892616)),
            new DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981892654)),
            new DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981892692)),
            new DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981892680)),
            new DeviceInfo(StringTable.GetString2(-1981892995), StringTable.GetString2(-1981892716))
        };
    }

    public override SerializableDictionary<string, object> GetAttributes() {
        var attributes = new SerializableDictionary<string, object>();
        attributes.Add(StringTable.GetString2(-1981897311), true);
        attributes.Add(StringTable.GetString2(-1981895317), true);
        attributes.Add(StringTable.GetString2(-1981895359), StringTable.GetString2(-1981895388));
        attributes.Add(StringTable.GetString2(-1981897372), true);
        attributes.Add(StringTable.GetString2(-1981897351), false);
        attributes.Add(StringTable.GetString2(-1981897391), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897420), true);
        attributes.Add(StringTable.GetString2(-1981897462), true);
        return attributes;
    }

    public override void Initialize() {
        // Set before base.Initialize, so the base initialization sees 42 characters per line.
        textCharsPerLine = 42;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters) {
        if (!Connector.IsConnected) {
            Connector.SetClassFilter(UsbClass.Comm);
            Connector.SetVendorIdFilter(3386);
            Connector.SetProductIdFilter(874);
            Connector.SetEndpointTypeFilter(UsbAddressing.XferBulk);
            Connector.SetReadThreadTimeout(10);
            SetEncoding(DOS_RUS_CODE_PAGE);
            // The inner handlers wrap IOException and UnauthorizedAccessException in a
            // HardwareErrorException with the cause attached. The outer handler catches those and
            // any other exception, disconnects, and rethrows it unchanged.
            try {
                try {
                    Connector.Connect();
                } catch (IOException ex) {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ex);
                } catch (UnauthorizedAccessException ex) {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981895957), HardwareErrorSeverity.Error), ex);
                }
            } catch (Exception) {
                Disconnect();
                throw;
            }
        }

        base.Connect(parameters);
        // The transfer gate is reset only once base.Connect has returned.
        Connector.GetTransferGate().Reset();
    }

    public override void OpenNonFiscal(bool printLogo) {
        GetStatus();
        base.OpenNonFiscal(printLogo);
    }

    public override void OpenFiscal() {
        GetStatus();
        base.OpenFiscal();
    }

    protected override void SendMessageWithAnswer(int command, params byte[] data) {
        try {
            base.SendMessageWithAnswer(command, data);
        } finally {
            // The finally block resets the gate whether the send succeeds or throws.
            Connector.GetTransferGate().Reset();
        }
    }
}
