using System;
using System.Collections.Generic;
using Warehouse.Business.Documents;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A printer of cash receipts: fiscal receipts, non-fiscal slips, customer orders and the
    /// fiscal reports.
    /// </summary>
    public interface ICashReceiptPrinterController : IConnectableDevice
    {
        /// <summary>
        /// The ICL base expands a "---" non-fiscal line to a separator of its non-fiscal width.
        /// </summary>
        int NonFiscalTextCharsPerLine { get; }

        int FiscalTextCharsPerLine { get; }

        /// <summary>True when the printer prints only the receipt total, not its lines.</summary>
        bool PrintTotalOnly { get; }

        /// <summary>What is known about the connected device; see <see cref="UpdateDeviceParameters"/>.</summary>
        DeviceInfo DeviceInfo { get; }

        /// <summary>Reads the device's current data (e.g. the last receipt number) into <see cref="DeviceInfo"/>.</summary>
        void UpdateDeviceParameters ();

        void SetReceiptCode (string code);

        void InitFiscal (int pointOfSale, int detailsCount, int serviceDetailsCount, int paymentsCount);

        void SetTitleFiscal (string title);

        void PrintReceipt (ReceiptHeader header);

        void FiscalReceiptPrintText (string text);

        void FiscalReceiptCopyText ();

        /// <summary>Prints a duplicate of the last receipt (DeviceCommands.PrintDuplicate; DriverBase implements it).</summary>
        void PrintDuplicate ();

        void PrintSignature (SaleSignature signature);

        void PrintBarcode (BarcodeType barcodeType, string data, bool printNumber);

        void OpenFiscalUSNSale (string extraData);

        void OpenFiscalUSNAnnul (string extraData, string originalDocumentNumber, DateTime originalDocumentDate, string originalDeviceNumber);

        void OpenFiscalUSNReturn (string extraData, string originalDocumentNumber, DateTime originalDocumentDate, string originalDeviceNumber);

        bool CancelFiscalReceipt ();

        void RegisterCash (double amount);

        void RegisterCashExtended (double amount, string operatorName, string operatorPassword);

        void RegisterCashExpense (Warehouse.Business.Entities.FinalizeOperationOptions options);

        void GetDateTime (out DateTime value);

        void SetDateTime (DateTime value);

        FiscalPrinterTaxGroup DefaultTaxGroup { get; }

        void SetOperation (Operation operation);

        void SetInvoice (Invoice invoice, bool isCopy);

        void SetOrderCode (long code);

        void SetTitleNonFiscal (ReceiptTitleType titleType);

        void OpenNonFiscal (bool isServiceReceipt);

        void PrintTitleNonFiscal (string title);

        void PrintTextNonFiscal (string text);

        void PrintFormattedTextNonFiscal (string text);

        void PrintKeyValueNonFiscal (string key, string value, string filler);

        void AddItemNonFiscal (long itemId, string itemCode, string itemName, long groupId, double quantity, string measUnit,
            double price, double vatRate, double discount, FiscalPrinterTaxGroup taxGroup, string note, string [] additionalLines);

        void AddModifiedItemNonFiscal (long itemId, string itemCode, string itemName, long groupId, double modifiedQuantity,
            double quantity, string measUnit, double price, double vatRate, double discount, FiscalPrinterTaxGroup taxGroup,
            string modifierText, string note, string [] modifierLines, string [] additionalLines);

        void CloseNonFiscal ();

        void OpenFiscal ();

        /// <summary>
        /// The discount is a percentage. The ICL base adds price * quantity * (100 - discount) /
        /// 100 to its balance, so 2.50 * 4 at 10 adds 9.00.
        /// </summary>
        void AddItem (string itemCode, string itemName, double quantity, string measUnit, double price, double vatRate,
            double discount, FiscalPrinterTaxGroup taxGroup);

        /// <summary>
        /// The ICL base sends a tab, the payment type text and the amount, then lowers its balance
        /// by the amount.
        /// </summary>
        void Payment (double amount, BasePaymentType paymentType, long paymentTypeId = 0);

        /// <summary>
        /// The ICL base pads the text to the fiscal width for the alignment, then trims trailing
        /// spaces before sending.
        /// </summary>
        void PrintTextFiscal (string text, DriverBase.TextAlign alignment);

        void PrintFormattedTextFiscal (string text);

        /// <summary>
        /// The ICL base takes the second reply field if there are several, else the first, and
        /// keeps it as the last fiscal receipt number.
        /// </summary>
        void CloseFiscal (out string receiptNumber);

        /// <summary>
        /// The ICL base sets isCancelled true whenever the command returns; it does not read the
        /// reply.
        /// </summary>
        void CancelFiscalOperation (out bool isCancelled);

        /// <summary>
        /// The dictionary holds only groups whose rate parsed. The ICL base reads A, B, V, G, D and
        /// E in that order.
        /// </summary>
        void GetVATRatesInfo (out Dictionary<FiscalPrinterTaxGroup, double> vatRates);

        IDictionary<FiscalPrinterTaxGroup, double> GetTaxGroupValues ();

        void GetSerialNumbers (out string serialNumber, out string fiscalMemorySerialNumber);

        void GetDiagnosticInfo (bool taxPosReport, out string taxNumber, out DateTime fiscalMemoryDate, out string fiscalMemoryVersion,
            out int receiptsCount, out string fiscalMemorySerialNumber, out string taxDeviceSerialNumber);

        /// <summary>
        /// The ICL base returns the report number as report and reads group totals from the third
        /// reply field on.
        /// </summary>
        void DailyXReport (bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals);

        void DailyZReport (bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals);

        void DailyEJReport (bool resetCounters, out string report, out Dictionary<FiscalPrinterTaxGroup, double> taxTotals);

        /// <summary>
        /// The ICL base sends both numbers as invariant integers separated by a comma.
        /// </summary>
        void DetailFMReportByNumbers (int firstNumber, int lastNumber);

        void ShortFMReportByNumbers (int firstNumber, int lastNumber);

        /// <summary>
        /// The ICL base sends both dates as ddMMyy, so the time of day is dropped and years have
        /// two digits.
        /// </summary>
        void DetailFMReportByDates (DateTime fromDate, DateTime toDate);

        void ShortFMReportByDates (DateTime fromDate, DateTime toDate);

        void OperatorsReport ();

        void RAMResetsReport ();

        void VATRateChangesReport ();

        // Customer-order and invoice printing.
        void BeginPrint (bool isCopy);

        void EndPrint ();

        void BeginReceipt ();

        void PrintReceiptTitle ();

        void PrintText (string text);

        void PrintFiscalText (string text);

        void PrintDocumentLine (string text);

        void PrintSaleLines (Sale sale, int index, int mode);

        void StartReceiptDocument (string title, string headerLine1, string headerLine2, string headerLine3,
            string supplierNumberLine, string taxNumberLine);

        void PrintTwoColumnReceiptText (string left, string right);

        void EndNonFiscal (object notes, object footer, object closing, string details, object totals, object adjustments, string totalLine);

        bool CancelSalesDataReceipt ();
    }
}
