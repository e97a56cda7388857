/*
 * Registers a fiscal printer driver as an add-in extension under the drivers path, built on a
 * fiscal printer base that uses a Bluetooth connector. GetAttributes and GetSupportedDevices
 * describe the driver to the host through string-table keys and values. Connect sets connector,
 * password, encoding and line-width settings before the base class finishes connecting.
 * GetPaymentTypeName supplies the base class with a device label for each payment type.
 */
using System;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class FiscalPrinterDriver : FiscalPrinterBase<BluetoothPrinterConnector>, IDeviceDriver, IExternalDisplayController, IConnectableDevice, IDisposable
{
	public FiscalPrinterDriver()
	{
		
	}

	
	public override SerializableDictionary<string, object> GetAttributes()
	{
		SerializableDictionary<string, object> sDict = new SerializableDictionary<string, object>();
		sDict.Add(StringTable.GetString2(-1981896935), true);
		sDict.Add(StringTable.GetString2(-1981897484), true);
		sDict.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981894576));
		sDict.Add(StringTable.GetString2(-1981893430), true);
		sDict.Add(StringTable.GetString2(-1981893472), StringTable.GetString2(-1981894576));
		sDict.Add(StringTable.GetString2(-1981897578), true);
		sDict.Add(StringTable.GetString2(-1981897715), true);
		sDict.Add(StringTable.GetString2(-1981897676), true);
		sDict.Add(StringTable.GetString2(-1981894595), 2);

		return sDict;
	}

	public override DeviceInfo[] GetSupportedDevices()
	{
		return new[] {
			new DeviceInfo(StringTable.GetString2(-1981893501), StringTable.GetString2(-1981893164))
		};
	}

	public override void Connect(ConnectParametersCollection parameters)
	{
		// Settings are applied only while not yet connected, so a repeated Connect on a live link
		// keeps the earlier values; base.Connect runs in both cases.
		if (!Connector.IsConnected)
		{
			Connector.ConfigureFromParameters(parameters);
			ApplyConnectParameters(parameters);
			// The cast requires the admin password entry to be a string or null; any other type
			// throws InvalidCastException.
			adminPassword = (string)parameters[ConnectParameters.AdminPassword];
			SetEncoding(WINDOWS_CYR_CODE_PAGE);
			receiptWidth = 32u;
			commandTimeout = 500;
			Connector.MaxSendRetries = 20;
			nonFiscalTextCharsPerLine = 30;
			fiscalTextCharsPerLine = 30;
		}

		base.Connect(parameters);
	}

	protected override string GetPaymentTypeName(BasePaymentType paymentType)
	{
		// Other and Coupon share one label; any type not listed falls back to the same string that
		// GetAttributes uses as a value.
		switch (paymentType)
		{
			case BasePaymentType.Other:
			case BasePaymentType.Coupon:
				return StringTable.GetString2(-1981893172);
			case BasePaymentType.BankTransfer:
				return StringTable.GetString2(-1981893180);
			case BasePaymentType.Card:
				return StringTable.GetString2(-1981897511);
		}
		return StringTable.GetString2(-1981894576);
	}
}
