/*
 * Network driver built on ICLPrinter that adjusts the inherited command set, fixes line widths and
 * item limits during Initialize, and maps tax groups and payment types to the codes the base class
 * sends. Connect configures the connector only when it is not yet connected. CancelFiscalOperation
 * sends the cancel command only when the last document number equals the cached
 * lastFiscalReceiptNumber; otherwise it only refreshes that cache.
 */
using System.Collections.Generic;

using Warehouse.Business.Devices;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

using Mono.Addins;


[Extension ("/Warehouse/Business/Drivers")]
sealed class EthernetIclPrinter : ICLPrinter<EthernetDeviceConnector>
{
  /// <summary>
  /// Built on the first read of SupportedCommands and reused afterwards.
  /// </summary>
  private HashSet<DeviceCommands> supportedCommands;

  public override HashSet<DeviceCommands> SupportedCommands {
    get {
      if (supportedCommands == null) {
        // Copying into a new set keeps the additions and removals below off the inherited set.
        // Once this copy exists, later changes to the base set are not picked up.
        supportedCommands = new HashSet<DeviceCommands> (base.SupportedCommands);
        supportedCommands.Add (DeviceCommands.PrintDuplicate);
        supportedCommands.Add (DeviceCommands.GetSmena);
        supportedCommands.Remove (DeviceCommands.CashIn);
        supportedCommands.Remove (DeviceCommands.CashOut);
      }
      return supportedCommands;
    }
  }

  public override SerializableDictionary<string, object> GetAttributes ()
  {
    return new SerializableDictionary<string, object> {
      { StringTable.GetString2 (-1981895408), true },
      { StringTable.GetString2 (-1981893899), true },
      { StringTable.GetString2 (-1981893939), 1023 },
      { StringTable.GetString2 (-1981897484), true },
      { StringTable.GetString2 (-1981897536), StringTable.GetString2 (-1981894614) },
      { StringTable.GetString2 (-1981897578), true },
      { StringTable.GetString2 (-1981894595), 60 },
    };
  }

  public override DeviceInfo[] GetSupportedDevices ()
  {
    return new [] {
      new DeviceInfo (StringTable.GetString2 (-1981894413), StringTable.GetString2 (-1981894189)),
    };
  }

  public override void Initialize ()
  {
    fiscalTextCharsPerLine = 44;
    nonFiscalTextCharsPerLine = 44;
    itemNameCharsPerLine = 44;
    // Upper bounds of thirteen and nine nines for price and quantity, set before base.Initialize
    // so they are in place when it runs.
    maxItemPrice = 9999999999999;
    maxItemQuantity = 999999999;
    base.Initialize ();
  }

  public override void Connect (ConnectParametersCollection connectParameters)
  {
    if (!Connector.IsConnected) {
      Connector.SetNetworkAddress (connectParameters);
      Connector.SetNetworkPort (connectParameters);
      SetPassword (connectParameters);
      // Unlike the other network drivers, the encoding is fixed to WINDOWS_CEE_CODE_PAGE rather
      // than read from the connect parameters.
      SetEncoding (WINDOWS_CEE_CODE_PAGE);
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
    }
    SendMessage (0x0082, DeviceCommands.CancelFiscalOperation, new byte[0]);
    cancelled = true;
    GetLastDocumentNumber (out lastFiscalReceiptNumber);
  }

  protected override string TaxGroupToString (FiscalPrinterTaxGroup taxGroup)
  {
    switch (taxGroup) {
    case FiscalPrinterTaxGroup.A:
      return StringTable.GetString2 (-1981894637);
    case FiscalPrinterTaxGroup.B:
      return StringTable.GetString2 (-1981894629);
    case FiscalPrinterTaxGroup.C:
      return StringTable.GetString2 (-1981897636);
    case FiscalPrinterTaxGroup.D:
      return StringTable.GetString2 (-1981897644);
    case FiscalPrinterTaxGroup.TaxExempt:
      return StringTable.GetString2 (-1981894173);
    // Any other tax group gets the same code as group A.
    default:
      return StringTable.GetString2 (-1981894637);
    }
  }

  protected override string PaymentTypeToString (BasePaymentType paymentType)
  {
    // Cashless, BankCard and CreditCard share one code, the same string used for tax group C;
    // every type not listed gets the default code.
    switch (paymentType) {
    case BasePaymentType.Cashless:
    case BasePaymentType.BankCard:
    case BasePaymentType.CreditCard:
      return StringTable.GetString2 (-1981897636);
    case BasePaymentType.Prepayment:
      return StringTable.GetString2 (-1981897692);
    default:
      return StringTable.GetString2 (-1981897684);
    }
  }
}
