/*
 * Implements a fiscal driver for one device model over a Bluetooth connector, with PNG graphical
 * logos and the Windows Cyrillic code page. Initialize fills in the line widths and logo size
 * before calling the base initialization, so those values are already set when it runs. Connect
 * applies the connection parameters, password and encoding only when the connector is not yet
 * open.
 */
using Android.Util;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Android.Business;

/// <summary>
/// Driver for the Sybedor FPr20, registered as a Mono.Addins extension so the driver list picks it
/// up at runtime.
/// </summary>
[Extension("/Warehouse/Business/Drivers")]
internal sealed class FiscalDeviceDriver : GenericConnectorDriver<BluetoothPrinterConnector>, IFiscalDriver
{
    public FiscalDeviceDriver()
    {
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        SerializableDictionary<string, object> attributes = new SerializableDictionary<string, object>();
        attributes.Add("GraphicalLogoSupported", true);
        attributes.Add("GraphicalFormat", "PNG");
        attributes.Add("NumberOfLineFeedsAfterText", true);
        attributes.Add("CodePage", WINDOWS_CYR_CODE_PAGE);
        attributes.Add("Cyrilic", true);
        attributes.Add("InternalBarcodePrintingSupported", true);
        attributes.Add("ExecuteCommandsFromFiles", true);
        attributes.Add("SplitPrintLineTextIntoColumns", true);
        return attributes;
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[]
        {
            new DeviceInfo("Sybedor", "FPr20")
        };
    }

    public override void Initialize()
    {
        // Fiscal and non-fiscal text share a 46-character width, item names may use 72 characters,
        // and the logo is 432 by 96.
        fiscalTextCharsPerLine = 46;
        nonFiscalTextCharsPerLine = 46;
        itemNameCharsPerLine = 72;
        graphicalLogoWidth = 432;
        graphicalLogoHeight = 96;

        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection connectParameters)
    {
        // On an already-open connector the password and encoding are left as they are, and only
        // base.Connect runs.
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(connectParameters);
            SetPassword(connectParameters);
            SetEncoding(connectParameters);
        }
        base.Connect(connectParameters);
    }
}
