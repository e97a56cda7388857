/*
 * Driver for a Bluetooth printer that also controls an external display. On the first connection,
 * Connect configures the connector, applies the parameters and takes the admin password. It then
 * fixes the encoding, receipt width, response timeout, send retries and text line widths before
 * handing over to the base, and payment types are mapped to the printer's names.
 */
using System;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class PrinterWithDisplayDriver : DisplayPrinterDriverBase<BluetoothPrinterConnector>, IDeviceDriver, Warehouse.Business.Devices.IExternalDisplayController, Warehouse.Business.Devices.IConnectableDevice, IDisposable
{
	#region Public API

	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		Warehouse.Data.SerializableDictionary<string, object> attributes = new Warehouse.Data.SerializableDictionary<string, object>();

		attributes.Add(StringTable.GetString2(-1981896935), true);
		attributes.Add(StringTable.GetString2(-1981897484), true);
		attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981894576));
		attributes.Add(StringTable.GetString2(-1981893430), true);
		// The same table entry serves as the value of two attributes and as the fallback payment
		// type name in GetPaymentTypeName.
		attributes.Add(StringTable.GetString2(-1981893472), StringTable.GetString2(-1981894576));
		attributes.Add(StringTable.GetString2(-1981897578), true);
		attributes.Add(StringTable.GetString2(-1981897715), true);
		attributes.Add(StringTable.GetString2(-1981897676), true);
		attributes.Add(StringTable.GetString2(-1981894595), 2);
		return attributes;
	}
    public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
    {
		return new Warehouse.Business.Devices.DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893133)) };
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        if (!Connector.IsConnected)
        {
			Connector.ConfigureFromParameters(parameters);
			ApplyConnectParameters(parameters);
			// The parameter value is cast directly to string, so a non-string value throws
			// InvalidCastException here.
			password = (string) parameters[ConnectParameters.AdminPassword];

			SetEncoding(WINDOWS_CYR_CODE_PAGE);

			receiptWidth = 32u;
			responseTimeout = 500;

			Connector.MaxSendRetries = 20;

			nonFiscalTextCharsPerLine = 30;
			fiscalTextCharsPerLine = 30;
        }
        base.Connect(parameters);
    }

	protected override string GetPaymentTypeName(Warehouse.Data.BasePaymentType paymentType)
	{
		switch (paymentType)
		{
			// Change shares the Cash name, and any type not listed falls to the default branch.
			case BasePaymentType.Change:
			case BasePaymentType.Cash:
				return StringTable.GetString2(-1981893172);
			case BasePaymentType.Card:
				return StringTable.GetString2(-1981893180);
			case BasePaymentType.Checque:
				return StringTable.GetString2(-1981897511);
			default:
				return StringTable.GetString2(-1981894576);
		}
	}
	#endregion
}
