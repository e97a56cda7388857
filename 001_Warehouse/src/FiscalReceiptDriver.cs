/*
 * Driver for a fiscal receipt printer reached through a Bluetooth connector. On the first
 * connection, Connect configures the connector and sets the password and encoding before handing
 * over to the base. Cancelling is guarded by comparing the device's last document number with the
 * number stored after the previous cancel. Payments send a tab, a payment code and the amount,
 * then lower the running balance.
 */
using System.Globalization;
using System.Text;
using Mono.Addins;
using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware.Drivers;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class FiscalReceiptDriver : DriverBase2<BluetoothPrinterConnector>
{
	public override Warehouse.Data.SerializableDictionary<string, object> GetAttributes()
	{
		Warehouse.Data.SerializableDictionary<string, object> attributes = new Warehouse.Data.SerializableDictionary<string, object>();

		attributes.Add(StringTable.GetString2(-1981896935), true);
        attributes.Add(StringTable.GetString2(-1981897484), true);
        attributes.Add(StringTable.GetString2(-1981897536), StringTable.GetString2(-1981897511));
        attributes.Add(StringTable.GetString2(-1981897567), true);
		attributes.Add(StringTable.GetString2(-1981897539), WINDOWS_CYR_CODE_PAGE);
		attributes.Add(StringTable.GetString2(-1981897578), true);

        return attributes;
	}

	public override Warehouse.Business.Devices.DeviceInfo[] GetSupportedDevices()
	{
        return new Warehouse.Business.Devices.DeviceInfo[] { new DeviceInfo(StringTable.GetString2(-1981897623), StringTable.GetString2(-1981897603)) };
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

	/// <summary>
	/// Cancels only when the device's last document number equals the stored one. For example,
	/// stored "105" and device "106" gives success false and stores "106" without sending anything,
	/// while matching numbers send the cancel command and then refresh the stored number.
	/// </summary>
	public override void CancelFiscalOperation(out bool success)
	{
		string number;
		GetLastDocumentNumber(out number);
		if (number != this.lastFiscalReceiptNumber)
		{
			success = false;
			this.lastFiscalReceiptNumber = number;
			return;
		}
		base.SendMessage((byte)130, DeviceCommands.CancelReceipt);
		success = true;
		GetLastDocumentNumber(out this.lastFiscalReceiptNumber);
	}

	public override void Payment(double amount, BasePaymentType paymentType, long shorterReceiptLines = 0)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append('\t');
		sb.Append(this.PaymentTypeToString(paymentType));
		// The amount text uses the driver's price decimal separator and an empty group separator,
		// so large amounts carry no thousands grouping whatever the current culture.
		NumberFormatInfo numberFormatInfo = new NumberFormatInfo {
			NumberDecimalSeparator = this.priceDecimalSeparator,
			NumberGroupSeparator = string.Empty
		};
		sb.Append(amount.ToString(StringTable.GetString2(-1981897651), numberFormatInfo));
		base.SendMessage(ICLPrinter<BluetoothPrinterConnector>.CommandCodes.Payment, DeviceCommands.RepeatAllData, this.defaultEnc.GetBytes(sb.ToString()));
		// The balance is reduced only after the message is sent, so if SendMessage throws, the
		// balance stays unchanged.
		this.balance -= amount;
	}
	protected override string PaymentTypeToString(BasePaymentType paymentType)
	{
		switch (paymentType)
		{
			case BasePaymentType.Change:
			case BasePaymentType.Cash:
				return StringTable.GetString2(-1981897692);
			case BasePaymentType.Card:
				return StringTable.GetString2(-1981897644);
			case BasePaymentType.Checque:
				return StringTable.GetString2(-1981897636);
			default:
				return StringTable.GetString2(-1981897684);
		}
	}
}
