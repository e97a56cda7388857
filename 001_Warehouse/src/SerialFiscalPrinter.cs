/*
 * Serial-port driver built on IclPrinterBase2. It sets narrow line widths during Initialize,
 * configures port, baud rate, password and a fixed encoding on connect, and overrides Payment so
 * the amount text is built here. CancelFiscalOperation sends the cancel command only when the
 * device's last document number matches the cached one.
 */
using System;
using System.Globalization;
using System.Text;

using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

using Mono.Addins;

[Extension ("/Warehouse/Business/Drivers")]
sealed class SerialFiscalPrinter : IclPrinterBase2<SerialDeviceConnector>
{
  public override SerializableDictionary<string, object> GetAttributes ()
  {
    return new SerializableDictionary<string, object> {
      { StringTable.GetString2 (-1981898282), true },
      { StringTable.GetString2 (-1981897484), true },
      { StringTable.GetString2 (-1981897536), StringTable.GetString2 (-1981897511) },
      { StringTable.GetString2 (-1982025570), true },
      { StringTable.GetString2 (-1982025623), 115200 },
      { StringTable.GetString2 (-1981897578), true },
      { StringTable.GetString2 (-1981897676), true },
      { StringTable.GetString2 (-1981897715), true },
    };
  }

  public override DeviceInfo[] GetSupportedDevices ()
  {
    return new DeviceInfo[] {
      new DeviceInfo (StringTable.GetString2 (-1981897623), StringTable.GetString2 (-1981897233)),
      new DeviceInfo (StringTable.GetString2 (-1981897623), "00000200"),
    };
  }

  public override void Initialize ()
  {
    // Widths are set before base.Initialize so it runs with them; item names get 19 characters
    // against 28 for other text.
    fiscalTextCharsPerLine = 28;
    nonFiscalTextCharsPerLine = 28;
    itemNameCharsPerLine = 19;
    base.Initialize ();
  }

  public override void Connect (ConnectParametersCollection connectParameters)
  {
    if (!Connector.IsConnected) {
      Connector.SetPortName (connectParameters);
      Connector.SetBaudRate (connectParameters);
      SetPassword (connectParameters);
      SetEncoding (WINDOWS_CYR_CODE_PAGE);
    }
    base.Connect (connectParameters);
  }

  public override void CancelFiscalOperation (out bool cancelled)
  {
    string receiptNumber;
    GetLastDocumentNumber (out receiptNumber);
    if (receiptNumber != lastFiscalReceiptNumber) {
      cancelled = false;
      lastFiscalReceiptNumber = receiptNumber;
      return;
    } else {
      SendMessage (0x0082, DeviceCommands.CancelFiscalOperation, new byte[0]);
      cancelled = true;
      GetLastDocumentNumber (out lastFiscalReceiptNumber);
    }
  }

  public override void Payment (double sum, BasePaymentType paymentType, long paymentCode = 0)
  {
    // The payload is a tab, the payment type code and the amount, encoded with defaultEnc and sent
    // with the base class's Payment command code.
    var sb = new StringBuilder ();
    sb.Append ('\t');
    sb.Append (PaymentTypeToString (paymentType));
    // With no group separator and a "0.##" pattern, 1234.567 becomes "1234.57" and 10.0 becomes
    // "10", with priceDecimalSeparator between whole and fraction.
    NumberFormatInfo numberformatinfo = new NumberFormatInfo {
      NumberDecimalSeparator = priceDecimalSeparator,
      NumberGroupSeparator = String.Empty,
    };
    sb.Append (sum.ToString ("0.##", numberformatinfo));
    SendMessage (ICLPrinter<SerialDeviceConnector>.CommandCodes.Payment,
                 DeviceCommands.Payment, defaultEnc.GetBytes (sb.ToString ()));
    // The balance is reduced only after SendMessage returns, so if it throws, the balance is
    // unchanged.
    balance -= sum;
  }

  protected override string PaymentTypeToString (BasePaymentType paymentType)
  {
    // This mapping differs from the network printer's: Credit has its own code, and BankCard is
    // separated from Cashless and CreditCard.
    switch (paymentType) {
    case BasePaymentType.Cashless:
    case BasePaymentType.CreditCard:
      return StringTable.GetString2 (-1981897692);
    case BasePaymentType.BankCard:
      return StringTable.GetString2 (-1981897644);
    case BasePaymentType.Prepayment:
      return StringTable.GetString2 (-1981897636);
    case BasePaymentType.Credit:
      return StringTable.GetString2 (-1981894629);
    default:
      return StringTable.GetString2 (-1981897684);
    }
  }
}
