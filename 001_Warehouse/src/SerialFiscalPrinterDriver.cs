/*
 * A serial fiscal printer driver registered as a driver extension, offering three device entries
 * that share one first name string. Before the base connects, Connect reads the port, baud rate,
 * general parameters and admin password from the parameter collection. It then fixes the encoding,
 * receipt width, response timeout, send retry count and both text widths.
 */
using System;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed class SerialFiscalPrinterDriver : FiscalPrinterBase<SerialDeviceConnector>, IDeviceDriver, IExternalDisplayController, IConnectableDevice, IDisposable
{
    public SerialFiscalPrinterDriver() : base()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981898282), true);
        attributes.Add(StringTable.GetString2(-1982025570), true);
        attributes.Add(StringTable.GetString2(-1982025623), 115200);

        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981893433));
        attributes.Add(StringTable.GetString2(-1981893430), true);
        attributes.Add(StringTable.GetString2(-1981893472), StringTable.GetString2(-1981893433));
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981897715), true);
        attributes.Add(StringTable.GetString2(-1981897676), true);
        // The values here are fixed and the same on every call.
        attributes.Add(StringTable.GetString2(-1981894595), 2);

        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] {
            new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893519)),
            new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893538)),
            new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893579)),
        };
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // All of this setup runs only while the connector is down; base.Connect runs every time.
        if (!this.Connector.IsConnected)
        {
            this.Connector.SetPortName(parameters);
            this.Connector.SetBaudRate(parameters);

            this.ApplyConnectParameters(parameters);
            // A direct cast, so a stored value that is not a string throws InvalidCastException,
            // while null passes through.
            this.adminPassword = (string)parameters[ConnectParameters.AdminPassword];
            this.SetEncoding(WINDOWS_CYR_CODE_PAGE);

            // The settings below overwrite anything ApplyConnectParameters may have set for the
            // same fields, because they run after it.
            this.receiptWidth = 32u;
            this.responseTimeout = 500;
            // Twenty send attempts on the connector.
            this.Connector.MaxSendRetries = 20;
            this.nonFiscalTextCharsPerLine = 30;
            this.fiscalTextCharsPerLine = 30;
        }
        base.Connect(parameters);
    }
}
