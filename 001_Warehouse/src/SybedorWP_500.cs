/*
 * Driver for a printer model built on the ICL printer base with a Bluetooth connector. It adds
 * item programming and storage testing to the base commands and drops the HRI settings. Before
 * base initialization it sets 28-character lines and item price and quantity limits. On the first
 * connection it configures the connector and password and uses the Central European code page
 * instead of the Cyrillic one, and it translates tax groups and payment types to the device's
 * codes.
 */
using System.Collections.Generic;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class SybedorWP_500 : Warehouse.Hardware.Drivers.ICLPrinter<BluetoothPrinterConnector>
{
    private System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> _supportedCommands = null;

    public override System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> SupportedCommands
    {
        get
        {
            // Cached after the first read; the base set is copied, so changes made here never
            // reach it.
            if (_supportedCommands == null)
            {
                _supportedCommands = new System.Collections.Generic.HashSet<DeviceCommands>(base.SupportedCommands);
                _supportedCommands.Add(DeviceCommands.ProgramItems);
                _supportedCommands.Add(DeviceCommands.TestStorage);
                _supportedCommands.Remove(DeviceCommands.SetBarcodeHRIPosition);
                _supportedCommands.Remove(DeviceCommands.SetBarcodeHRIFont);
            }
            return _supportedCommands;
        }
    }

    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981894413), StringTable.GetString2(-1981894568)) };
    }

    public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
    {
        Warehouse.Data.SerializableDictionary<string, object> attributes = new Warehouse.Data.SerializableDictionary<string, object>();

        attributes.Add(StringTable.GetString2(-1981896935), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981894614));
        attributes.Add(StringTable.GetString2(-1981897578), true);
        attributes.Add(StringTable.GetString2(-1981894595), 60);
        return attributes;
    }

    public override void Initialize()
    {
        fiscalTextCharsPerLine = 28;
        nonFiscalTextCharsPerLine = 28;
        itemNameCharsPerLine = 28;
        // Upper bounds for a single item's price and quantity, assigned with the line widths
        // before base.Initialize runs.
        maxItemPrice = 9999999999999.0;
        maxItemQuantity = 999999999;
        base.Initialize();
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
            Connector.ConfigureFromParameters(parameters);
            SetPassword(parameters);
            SetEncoding(WINDOWS_CEE_CODE_PAGE);
        }
        base.Connect(parameters);
    }

    protected override string TaxGroupToString(Warehouse.Data.FiscalPrinterTaxGroup taxGroup)
    {
        // NoVAT and any unlisted group share one code. The code used for VATClassГ is the same
        // table entry this driver sends for cash payments.
        switch (taxGroup)
        {
            case FiscalPrinterTaxGroup.NoVAT:
                return StringTable.GetString2(-1981894637);
            case FiscalPrinterTaxGroup.VATClassB:
                return StringTable.GetString2(-1981894629);
            case FiscalPrinterTaxGroup.VATClassГ:
                return StringTable.GetString2(-1981897636);
            case FiscalPrinterTaxGroup.VATClassД:
                return StringTable.GetString2(-1981897644);
            case FiscalPrinterTaxGroup.VATClassE:
                return StringTable.GetString2(-1981894173);
            default:
                return StringTable.GetString2(-1981894637);
        }
    }
    protected override string PaymentTypeToString(Warehouse.Data.BasePaymentType paymentType)
    {
        // Change, Card and Cash all map to one code, so they reach the device as the same payment
        // type. Only Checque gets its own code, and unlisted types fall to the default.
        switch (paymentType)
        {
            case BasePaymentType.Change:
            case BasePaymentType.Card:
            case BasePaymentType.Cash:
                return StringTable.GetString2(-1981897636);
            case BasePaymentType.Checque:
                return StringTable.GetString2(-1981897692);
            default:
                return StringTable.GetString2(-1981897684);
        }
    }
}
