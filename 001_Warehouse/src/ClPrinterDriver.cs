/*
 * Implements a fiscal printer driver over a Bluetooth connector and registers it as an add-in
 * extension. It advertises a fixed capability map and one device model, and sets 28-character text
 * lines. It configures the connector only while disconnected, then turns payments and receipt
 * cancellation into device commands. CancelFiscalOperation tells an open receipt from a finished
 * one by comparing against lastFiscalReceiptNumber, which it refreshes on each call.
 */
using System.Text;
using Mono.Addins;
using Warehouse.Business.Devices;
using System.Globalization;
using Warehouse.Data;
using Warehouse.Hardware.Drivers;

[Extension("/Warehouse/Business/Drivers")]
internal sealed class ClPrinterDriver : IclPrinterBase2<BluetoothPrinterConnector>
{
	/// <summary>
	/// Capability flags read by the host; CodePage is the same Windows Cyrillic code page that
	/// Connect sets as the encoding.
	/// </summary>
	public override SerializableDictionary<string, object> GetAttributes()
	{
		return new SerializableDictionary<string, object>
		{
			{
				"SupportsUsb",
				true
			},
			{
				"CanGetWeight",
				true
			},
			{
				"DefaultNetworkAddress",
				"192.168.1.200"
			},
			{
				"CanReadCross",
				true
			},
			{
				"CodePage",
				WINDOWS_CYR_CODE_PAGE
			},
			{
				"CanPrintText",
				true
			},
			{
				"UnknownCapability",
				true
			},
			{
				"CanCancelReceipt",
				true
			}
		};
	}


	public override DeviceInfo[] GetSupportedDevices()
	{
		return new DeviceInfo[]
		{
			new DeviceInfo("Касса-К Пегас Ф", "Касса-кассир Пегас")
		};
	}



	/// <summary>
	/// The widths are set before base.Initialize runs, so the base sees 28 characters for receipt
	/// text and 19 for item names.
	/// </summary>
	public override void Initialize()
	{
		this.fiscalTextCharsPerLine = 28;
		this.nonFiscalTextCharsPerLine = 28;
		this.itemNameCharsPerLine = 19;
		base.Initialize();
	}


	/// <summary>
	/// Connector settings, password and encoding are applied only while disconnected; base.Connect
	/// is called either way.
	/// </summary>
	public override void Connect(ConnectParametersCollection settings)
	{
		if (!this.Connector.IsConnected)
		{
			this.Connector.ConfigureFromParameters(settings);
			this.SetPassword(settings);
			this.SetEncoding(WINDOWS_CYR_CODE_PAGE);
		}
		base.Connect(settings);
	}



	/// <summary>
	/// If the device's last document number differs from the one stored on the previous call, no
	/// open receipt is assumed: opened is false and the new number is stored. If it is unchanged,
	/// command 130 cancels the receipt, opened is true, and the stored number is reread after the
	/// cancel.
	/// </summary>
	public override void CancelFiscalOperation(out bool opened)
	{
		string text;
		this.GetLastDocumentNumber(out text);
		bool flag = text != this.lastFiscalReceiptNumber;
		if (flag)
		{
			opened = false;
			this.lastFiscalReceiptNumber = text;
		}
		else
		{
			this.SendMessage(130, DeviceCommands.CancelCheck, new byte[0]);
			opened = true;
			this.GetLastDocumentNumber(out this.lastFiscalReceiptNumber);
		}
	}


	/// <summary>
	/// Sends a tab, the payment type code and the amount with two decimals, the price decimal
	/// separator and no grouping. For example, cash 1234.5 with a "." separator gives a tab
	/// followed by "01234.50". The sum is then taken off the running balance.
	/// </summary>
	public override void Payment(double summ, BasePaymentType paymentType, long paymentAuthNumber = 0L)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('\t');
		stringBuilder.Append(this.PaymentTypeToString(paymentType));
		NumberFormatInfo provider = new NumberFormatInfo
		{
			NumberDecimalSeparator = this.priceDecimalSeparator,
			NumberGroupSeparator = string.Empty
		};
		stringBuilder.Append(summ.ToString("N2", provider));
		this.SendMessage(ICLPrinter<BluetoothPrinterConnector>.CommandCodes.Payment, DeviceCommands.Payment, this.defaultEnc.GetBytes(stringBuilder.ToString()));
		this.balance -= summ;
	}


	/// <summary>
	/// Cash and Exchange map to "0", Card1 to "2", Card4 to "3", and every other type to "1".
	/// </summary>
	protected override string PaymentTypeToString(BasePaymentType paymentType)
	{
		string result;
		switch (paymentType)
		{
		case BasePaymentType.Cash:
		case BasePaymentType.Exchange:
			result = "0";
			break;
		case BasePaymentType.Card1:
			result = "2";
			break;
		case BasePaymentType.Card4:
			result = "3";
			break;
		default:
			result = "1";
			break;
		}
		return result;
	}


	public override void Reinit()
	{
		this.CC_FISCALPRINTER = new LicenseProvider().GetLicense(true);
	}
}
