/*
 * Fiscal printer driver for one device model over a Bluetooth connector. It adds item programming,
 * storage testing and barcode printing to the base command set and drops the two barcode HRI
 * settings. Line widths are set before base initialization, the connector, password and encoding
 * are configured only on the first connection, and payment types are mapped to device codes.
 */
using System.Collections.Generic;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class SybedorDP_25: FiscalPrinterDriver<BluetoothPrinterConnector>
{
    #region Fields
    private System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> _supportedCommands = null;
    #endregion

    #region ICLPrinter implementation

    public override System.Collections.Generic.HashSet<Warehouse.Data.DeviceCommands> SupportedCommands
    {
        get
        {
            // Computed once and cached. The adds run before the removes, so only the two removed
            // commands are sure to be absent, and adding a command the base already lists leaves
            // the set unchanged.
            if (_supportedCommands == null)
            {
                _supportedCommands = new System.Collections.Generic.HashSet<DeviceCommands>(base.SupportedCommands);
                _supportedCommands.Add(DeviceCommands.ProgramItems);
                _supportedCommands.Add(DeviceCommands.TestStorage);
                _supportedCommands.Add(DeviceCommands.PrintBarcode);
                _supportedCommands.Remove(DeviceCommands.SetBarcodeHRIPosition);
                _supportedCommands.Remove(DeviceCommands.SetBarcodeHRIFont);
            }
            return _supportedCommands;
        }
    }
    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
        return new Warehouse.Business.Devices.DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981896152), StringTable.GetString2(-1981896542)) };
    }
	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		Warehouse.Data.SerializableDictionary<string, object> attributes = new Warehouse.Data.SerializableDictionary<string, object>();

		attributes.Add(StringTable.GetString2(-1981896935), true);
		attributes.Add(StringTable.GetString2(-1981897484), true);
		attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981896157));
		attributes.Add(StringTable.GetString2(-1981897567), true);
		attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		attributes.Add(StringTable.GetString2(-1981897578), true);

        return attributes;
	}

    /// <summary>
    /// Line widths are assigned before base.Initialize, so any base setup that reads them sees
    /// these values. Item names get 25 characters per line against 30 for other text.
    /// </summary>
    public override void Initialize()
    {
        fiscalTextCharsPerLine = 30;
        nonFiscalTextCharsPerLine = 30;
        itemNameCharsPerLine = 25;
        base.Initialize();
    }

	public override void Connect(ConnectParametersCollection parameters)
	{
		if (!Connector.IsConnected)
		{
			Connector.ConfigureFromParameters(parameters);
			SetPassword(parameters);
			SetEncoding(parameters);
		}
		base.Connect(parameters);
    }

    protected override string PaymentTypeToString(Warehouse.Data.BasePaymentType paymentType)
    {
        switch (paymentType)
        {
            // Change and Cash share one code. The Checque and Card codes here use table entries
            // that other drivers use for different payment types, so a code's meaning differs
            // between drivers.
            case BasePaymentType.Change:
            case BasePaymentType.Cash:
                return StringTable.GetString2(-1981897636);
            case BasePaymentType.Card:
                return StringTable.GetString2(-1981896063);
            case BasePaymentType.Checque:
                return StringTable.GetString2(-1981897644);
            default:
                return StringTable.GetString2(-1981897684);
        }
    }
    #endregion
}
