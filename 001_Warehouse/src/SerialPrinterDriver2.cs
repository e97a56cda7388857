/*
 * Serial driver, registered as an add-in, that reads 13-byte frames starting with byte 255 and
 * decodes a weight from packed decimal digits. Connect always forces 9600 baud and, on a closed
 * link, also sets 8 data bits and no parity.
 */
using Warehouse.Business.Devices;
using Warehouse.Data;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialPrinterDriver2 :
    SerialDeviceDriverBase,
    IDeviceDriver {
    public SerialPrinterDriver2() { }

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes() {
        var attributes = new Warehouse.Data.SerializableDictionary<string, object>();
        attributes.Add(
            StringTable.GetString2(-1981898282),
            true);
        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices() {
        return new DeviceInfo[] {
            new DeviceInfo(
                StringTable.GetString2(-1981893501), StringTable.GetString2(-1982032385)),
            new DeviceInfo(
                StringTable.GetString2(-1981893501), StringTable.GetString2(-1982032447))
        };
    }

    protected override byte GetFrameStartByte() { return 255; }

    protected override int GetExpectedLength() { return 13; }

    public override void Connect(ConnectParametersCollection parameters) {
        // The baud rate in parameters is overwritten even when the connector is already connected.
        parameters[ConnectParameters.BaudRate] = (int) 9600;
        if (!Connector.IsConnected) {
            Connector.DataBits = 8;
            Connector.Parity = System.IO.Ports.Parity.None;
        }

        base.Connect(parameters);
    }

    /// <summary>
    /// Gets the operation result from answer bytes.
    /// </summary>
    /// <param name="answer">Bytes answer.</param>
    /// <param name="operationResult">Extracted operation result.</param>
    /// <returns>Return true if operation data is valid, otherwise false.</returns>
    protected override bool TryParseWeight(byte[] answer, out double operationResult) {
        // Bytes 1 to 3 hold five decimal digits, lowest digit first. For example, answer[1]=0x45,
        // answer[2]=0x23 and answer[3]=0x01 give 5+40+300+2000+10000 = 12345, which divided by
        // 1000 is 12.345. Nibbles are not checked, and true is returned for every input.
        int tmpData = answer[1] & 0x0F;
        tmpData += ((answer[1] >> 4) & 0x0F) * 10;
        tmpData += ((answer[2] & 0x0F)) * 100;
        tmpData += ((answer[2] >> 4) & 0x0F) * 1000;
        tmpData += ((answer[3] & 0x0F)) * 10000;
        operationResult = tmpData / 1000.0;
        return true;
    }
}
