/*
 * Records a printer-controller call by method name and positional arguments so it can be replayed
 * later against any ICashReceiptPrinterController. Execute picks the method by comparing the
 * stored name with nameof each supported call.
 */
using Warehouse.Business.Devices;
using static Warehouse.Business.Devices.DriverBase;
using Warehouse.Data;

sealed class FiscalCommand
{
  readonly string FunctionName;
  readonly object[] Parameters;

  public FiscalCommand (string functionName, params object[] parameters)
  {
    FunctionName = functionName;
    Parameters = parameters;
  }

  public void Execute (ICashReceiptPrinterController receiptPrinterController)
  {
    string fiscalReport;

    // An unmatched name does nothing. Arguments are unboxed by position, so a wrong type, such as
    // an int where a double is expected, throws InvalidCastException, and too few arguments throw
    // IndexOutOfRangeException.
    switch (FunctionName) {
    case nameof (ICashReceiptPrinterController.OpenFiscal):
      receiptPrinterController.OpenFiscal ();
      break;
    case nameof (ICashReceiptPrinterController.AddItem):
      receiptPrinterController.AddItem ((string)Parameters [0], (string)Parameters [1], (double)Parameters [2],
                                        (string)Parameters [3], (double)Parameters [4], (double)Parameters [5],
                                        (double)Parameters [6], (FiscalPrinterTaxGroup)Parameters [7]);
      break;
    case nameof (ICashReceiptPrinterController.Payment):
      receiptPrinterController.Payment ((double)Parameters [0], (BasePaymentType)Parameters [1], (long)Parameters [2]);
      break;
    case nameof (ICashReceiptPrinterController.CloseFiscal):
      // The fiscal report returned by CloseFiscal is discarded.
      receiptPrinterController.CloseFiscal (out fiscalReport);
      break;
    case nameof (ICashReceiptPrinterController.PrintTextFiscal):
      receiptPrinterController.PrintTextFiscal ((string)Parameters [0], (TextAlign)Parameters [1]);
      break;
    case nameof (ICashReceiptPrinterController.PrintFormattedTextFiscal):
      receiptPrinterController.PrintFormattedTextFiscal ((string)Parameters [0]);
      break;
    }
  }
}
