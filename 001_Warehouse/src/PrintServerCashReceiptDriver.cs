/*
 * Drives a fiscal and non-fiscal receipt printer that is reached indirectly through a print
 * server, not over a direct device connection. Receipt data is built up in memory by the
 * Open…/Add…/Payment calls and sent when a Close… method runs. Every request, whether a serialized
 * receipt or a plain command, is written as InternalLogEntry records tagged with this driver's
 * logical address, a command name and a random request id. WaitForResponse then polls
 * InternalLogEntry until a matching reply appears or a timeout passes. Accessor wraps each
 * exchange so it runs outside any transaction current on the calling thread. A license fetched in
 * Reinit decides whether AddItem applies its item-count, price and quantity limits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Licensing;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;
using Warehouse.Hardware.Obrarix.PrintServer;

[Mono.Addins.Extension("/Warehouse/Business/Drivers")]
internal sealed partial class PrintServerCashReceiptDriver : CashReceiptPrinterBase<EmptyDeviceConnector>, IPrintServerDevice, ILicenseConsumer
{
    /// <summary>
    /// Fiscal receipt being built; set by the OpenFiscal* methods and cleared by CloseFiscal
    /// whatever its outcome.
    /// </summary>
    private PrintServerCashReceipt cashReceipt;
    /// <summary>
    /// Count of AddItem calls on the current fiscal receipt; only read by the unlicensed limit
    /// check and reset to zero in CloseFiscal.
    /// </summary>
    private int itemsCount;
    /// <summary>
    /// Running rounded sum of price times quantity for the current fiscal receipt, which
    /// CloseFiscal compares with the total of the payments.
    /// </summary>
    private double receiptTotal;
    /// <summary>
    /// Two-digit zero-padded address set by Connect; it tags every outgoing log entry and is part
    /// of the reply filter.
    /// </summary>
    private string logicalAddress;
    /// <summary>
    /// Operation and invoice given by SetOperation and SetInvoice; both close methods copy details
    /// from them and then clear them.
    /// </summary>
    private Operation operation;
    private Invoice invoice;
    private bool invoiceOriginal;
    private string receiptCode;
    private License license;
    private FiscalReceiptKind receiptKind;
    /// <summary>
    /// Non-fiscal receipt being built between OpenNonFiscal and CloseNonFiscal; the Add/Print/Set
    /// non-fiscal methods dereference it, so OpenNonFiscal must come first.
    /// </summary>
    private PrintServerReceipt receipt;
    /// <summary>
    /// Lazily built cache for SupportedCommands.
    /// </summary>
    private HashSet<DeviceCommands> supportedCommands;

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            // The set is built on the first read and then reused, so later reads return the same
            // HashSet instance.
            return this.supportedCommands ?? (this.supportedCommands = new HashSet<DeviceCommands>
            {
                DeviceCommands.OpenNonFiscal,
                DeviceCommands.SetTitleNonFiscal,
                DeviceCommands.PrintTitleNonFiscal,
                DeviceCommands.PrintTextNonFiscal,
                DeviceCommands.PrintKeyValueNonFiscal,
                DeviceCommands.AddItemNonFiscal,
                DeviceCommands.AddModifiedItemNonFiscal,
                DeviceCommands.SetOrderCode,
                DeviceCommands.CloseNonFiscal,
                DeviceCommands.OpenFiscal,
                DeviceCommands.OpenFiscalUsnSale,
                DeviceCommands.OpenFiscalUsnAnnul,
                DeviceCommands.OpenFiscalUsnReturn,
                DeviceCommands.SetReceiptCode,
                DeviceCommands.SetInvoice,
                DeviceCommands.AddItem,
                DeviceCommands.Payment,
                DeviceCommands.CloseFiscal,
                DeviceCommands.HasCanceledOperation,
                DeviceCommands.CancelFiscalOperation,
                DeviceCommands.PrintTextFiscal,
                DeviceCommands.Duplicate,
                DeviceCommands.GetSerialNumbers,
                DeviceCommands.DailyXReport,
                DeviceCommands.DailyZReport,
                DeviceCommands.DailyEJReport,
                DeviceCommands.DetailFMReportByNumbers,
                DeviceCommands.ShortFMReportByNumbers,
                DeviceCommands.DetailFMReportByDates,
                DeviceCommands.ShortFMReportByDates,
                DeviceCommands.RegisterCash
            });
        }
    }

    public override DeviceInfo[] GetSupportedDevices()
    {
        return new[] {new DeviceInfo(StringTable.GetString2(-1982037185))};
    }

    public override SerializableDictionary<string, object> GetAttributes()
    {
        var attributes = new SerializableDictionary<string, object>();
        // Three attribute entries are returned, with keys and values taken from the string table.
        attributes.Add(StringTable.GetString2(-1981893801), true);
        attributes.Add(StringTable.GetString2(-1982037908), StringTable.GetString2(-1981897511));
        attributes.Add(StringTable.GetString2(-1981897676), true);
        return attributes;
    }

    /// <summary>
    /// Must run after Connect has stored logicalAddress, because the address comparison below calls
    /// TrimStart on it.
    /// </summary>
    public override void Initialize()
    {
        PrintServerConfiguration addin = PrintServerConfiguration.Addin;
        // Leading zeros are trimmed on both sides before comparing, so a configured address of "5"
        // and a driver address of "05" both become "5" and are treated as the same, which is
        // rejected.
        if (addin.PrintServerEnabled && addin.PrintServerLogicalAddress != null &&
            addin.PrintServerLogicalAddress.TrimStart('0') == logicalAddress.TrimStart('0'))
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981919956), HardwareErrorSeverity.Error));
        }

        // Loads the license before registering, so Status is already correct when the domain first
        // sees this consumer.
        Reinit();
        BusinessDomain.RegisterLicenseConsumer(this);
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        // The address must parse as an int, or the connection is refused with a hardware error.
        this.logicalAddress = (string) parameters[ConnectParameters.LogicalAddress];
        int address;
        if (!int.TryParse(logicalAddress, out address))
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981919956), HardwareErrorSeverity.Error));
        }

        // Normalizes the address: "7" and "007" both become "07", while "123" stays "123", so one
        // address always gives the same text in requests and filters.
        this.logicalAddress = address.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');

        // Initialize is called here, after the address is set, and before the base connection
        // logic runs.
        Initialize();
        base.Connect(parameters);
    }

    public override void Disconnect()
    {
    }

    public override void SetReceiptCode(string code)
    {
        receiptCode = code;
    }

    public override void SetOrderCode(long code)
    {
        // Requires an open non-fiscal receipt; receipt is null until OpenNonFiscal has run.
        receipt.OrderId = code;
    }

    public override void SetOperation(Operation operation)
    {
        this.operation = operation;
    }

    public override void SetInvoice(Invoice invoice, bool original)
    {
        this.invoice = invoice;
        this.invoiceOriginal = original;
    }

    public override void OpenNonFiscal(bool internalUse)
    {
        // Each call replaces any receipt still pending, so content added before a second
        // OpenNonFiscal is discarded.
        receipt = new PrintServerReceipt {ToClient = internalUse == false};
    }

    public override void SetTitleNonFiscal(ReceiptTitleType titleType)
    {
        receipt.TitleType = titleType;
    }

    public override void PrintTitleNonFiscal(string text)
    {
        receipt.Title = text;
    }

    public override void PrintTextNonFiscal(string text)
    {
        receipt.Lines.Add(new PrintServerReceiptLineText(text));
    }

    /// <summary>
    /// All three arguments must be non-null, and the separator must also be non-empty, before the
    /// line is added.
    /// </summary>
    public override void PrintKeyValueNonFiscal(string key, string value,
        string separator)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.GetString2(-1982037938));
        }

        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString2(-1982037933));
        }

        if (separator == null)
        {
            throw new ArgumentNullException(StringTable.GetString2(-1982037928));
        }

        if (string.IsNullOrEmpty(separator))
        {
            throw new ArgumentException(StringTable.GetString2(-1982026139));
        }

        receipt.Lines.Add(new PrintServerReceiptLineKeyValue(
            key,
            value,
            separator));
    }

    public override void AddItemNonFiscal(long itemId, string itemCode, string itemName,
        long groupId,
        double quantity, string measUnit, double price,
        double vatRate, double discount, FiscalPrinterTaxGroup taxGroup,
        string note, string[] additionalLines)
    {
        // Adding to a receipt that was never opened, or was already closed, records the error in
        // lastErrorState and throws it.
        if (receipt == null)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            throw new HardwareErrorException(lastErrorState);
        }

        // Only the id, quantity, unit, price, discount, tax group and note are kept for the print
        // server.
        receipt.Details.Add(new PrintServerReceiptLineItem(
            itemId,
            quantity,
            measUnit,
            price,
            discount,
            taxGroup,
            note));
    }

    public override void AddModifiedItemNonFiscal(long itemId, string itemCode,
        string itemName, long groupId, double modifiedQuantity,
        double quantity, string measUnit,
        double price, double vatRate,
        double discount, FiscalPrinterTaxGroup taxGroup,
        string modifierText, string note,
        string[] modifierLines,
        string[] additionalLines)
    {
        if (receipt == null)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            throw new HardwareErrorException(lastErrorState);
        }

        // Both the original quantity and the modified quantity are stored, together with the
        // modifier text.
        receipt.ModifiedDetails.Add(new PrintServerReceiptLineModifiedItem(
            itemId,
            quantity,
            modifiedQuantity,
            measUnit,
            price,
            discount,
            taxGroup,
            note,
            modifierText));
    }

    /// <summary>
    /// Fills in operation and invoice details, sends the receipt and, only on success, clears
    /// receipt, operation and invoice; after any exception they stay set and the receipt is still
    /// open.
    /// </summary>
    public override void CloseNonFiscal()
    {
        if (receipt == null)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            throw new HardwareErrorException(lastErrorState);
        }

        // Without a prior SetOperation the partner, user and location fields are left unset.
        if (operation != null)
        {
            receipt.PartnerName = operation.PartnerName2;
            receipt.UserName = operation.UserName2;
            receipt.LocationName = operation.Location2;
        }

        if (invoice != null)
        {
            receipt.InvoiceId = invoice.Number;
            receipt.InvoiceOriginal = invoiceOriginal;
        }

        // When the receipt has any item details, plain text lines are dropped and only the items
        // are sent.
        if (receipt.Details.Count > 0 || receipt.ModifiedDetails.Count > 0)
        {
            receipt.Lines.Clear();
        }

        // SendNonFiscalReceipt serializes the receipt and waits up to 30 seconds; a null result
        // means no matching reply arrived in that time.
        ErrorState errorState = Accessor(SendNonFiscalReceipt);

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981922679), HardwareErrorSeverity.Error));
        }

        // A reply whose error part deserializes to an ErrorState with entries is raised as-is.
        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }

        this.receipt = null;
        operation = null;
        invoice = null;
    }


    /// <summary>
    /// Starts a plain sale receipt and replaces any fiscal receipt that was not closed, which loses
    /// its payments; itemsCount and receiptTotal are not reset here.
    /// </summary>
    public override void OpenFiscal()
    {
        cashReceipt = new PrintServerCashReceipt();
        receiptKind = FiscalReceiptKind.Sale;
    }

    public override void OpenFiscalUSNSale(string usn)
    {
        cashReceipt = new PrintServerCashReceipt {USN = usn};
        receiptKind = FiscalReceiptKind.Sale;
    }

    /// <summary>
    /// Annul and return receipts carry the same reference data; receiptKind alone makes CloseFiscal
    /// pick a different command.
    /// </summary>
    public override void OpenFiscalUSNAnnul(string usn,
        string ecrReceiptId, DateTime ecrReceiptTimestamp,
        string ecrFiscalMemoryId)
    {
        cashReceipt = new PrintServerCashReceipt
        {
            USN = usn,
            ECRReceiptID = ecrReceiptId,
            ECRReceiptTimestamp = ecrReceiptTimestamp,
            ECRFMemoryID = ecrFiscalMemoryId
        };

        receiptKind = FiscalReceiptKind.Annul;
    }

    public override void OpenFiscalUSNReturn(string usn,
        string ecrReceiptId, DateTime ecrReceiptTimestamp,
        string ecrFiscalMemoryId)
    {
        cashReceipt = new PrintServerCashReceipt
        {
            USN = usn,
            ECRReceiptID = ecrReceiptId,
            ECRReceiptTimestamp = ecrReceiptTimestamp,
            ECRFMemoryID = ecrFiscalMemoryId
        };

        receiptKind = FiscalReceiptKind.Return;
    }

    /// <summary>
    /// Items are not stored on the receipt object; only the count and running total change, and
    /// that total is what CloseFiscal checks payments against.
    /// </summary>
    public override void AddItem(string itemCode, string itemName,
        double quantity, string measUnit, double price,
        double vatRate, double discount,
        FiscalPrinterTaxGroup taxGroup)
    {
        // Without a license, at most five items are accepted per receipt (the sixth call throws),
        // and each item must have price below 10 and quantity below 3.
        if (license == null)
        {
            if (itemsCount >= 5)
            {
                throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918429),
                    HardwareErrorSeverity.Error));
            }

            if (price >= 10)
            {
                throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981919010),
                    HardwareErrorSeverity.Error));
            }

            if (quantity >= 3)
            {
                throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981919145),
                    HardwareErrorSeverity.Error));
            }
        }

        // Items are rejected when no fiscal receipt is open or when a payment has already been
        // added, so all items must come before the first Payment.
        if (cashReceipt == null || cashReceipt.Payments.Count > 0)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            throw new HardwareErrorException(lastErrorState);
        }

        // The discount is a percentage applied as price += round(price * discount / 100); for
        // price 4.00 and discount 25 that gives 4.00 + 1.00 = 5.00.
        if (Number.IsZero(discount) == false)
        {
            price += Currency.Round(price*discount/100, PriceType.Sale);
        }

        price = Currency.Round(price, PriceType.Sale);
        quantity = Quantity.Round(quantity);
        itemsCount++;
        // The total is rounded after each addition, e.g. 5.00 * 1.5 added to 2.30 gives 9.80.
        receiptTotal = Currency.Round(receiptTotal + price*quantity,
            PriceType.Sale);
    }

    /// <summary>
    /// Payments are rounded to sale precision and added to the open fiscal receipt in call order;
    /// once one exists, AddItem refuses further items.
    /// </summary>
    public override void Payment(double amount, BasePaymentType paymentType, long paymentTypeId = 0)
    {
        if (cashReceipt == null)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            throw new HardwareErrorException(lastErrorState);
        }

        amount = Currency.Round(amount, PriceType.Sale);
        cashReceipt.Payments.Add(new PrintServerCashReceiptPayment(paymentTypeId,
            amount));
    }

    /// <summary>
    /// receiptNumber receives the raw reply text, which is null when the pre-check fails or no
    /// reply arrives.
    /// </summary>
    public override void CloseFiscal(out string receiptNumber)
    {
        ErrorState errorState = null;
        // The payments must cover the running total: items totalling 7.50 paid with 5.00 and 2.00
        // give 7.00, which fails this check.
        if (cashReceipt == null || cashReceipt.Payments.Sum(payment => payment.Amount) <
            receiptTotal)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            errorState = lastErrorState;
        }

        string response = null;
        // The send only runs when the pre-check passed; on failure errorState already holds
        // lastErrorState, and Accessor is skipped.
        errorState = errorState ?? Accessor(() =>
        {
            cashReceipt.OperationId = receiptCode;
            cashReceipt.OperationType = operation?.OperationType;
            cashReceipt.Location = operation?.Location2;
            cashReceipt.ManualCancelOnError = true;
            // Only sales carry invoice data, and each kind is sent under its own command from the
            // string table.
            switch (receiptKind)
            {
                case FiscalReceiptKind.Sale:
                    cashReceipt.InvoiceId = invoice?.Number;
                    cashReceipt.InvoiceOriginal = invoiceOriginal;
                    return SendObject(cashReceipt, StringTable.GetString2(-1982037836),
                        out response);

                case FiscalReceiptKind.Annul:
                    return SendObject(cashReceipt, StringTable.GetString2(-1982037831),
                        out response);

                case FiscalReceiptKind.Return:
                    return SendObject(cashReceipt, StringTable.GetString2(-1982037874),
                        out response);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        });

        // All fiscal receipt state is reset before any error is raised, so after success, failure
        // or timeout the next receipt must start with an OpenFiscal* call.
        cashReceipt = null;
        itemsCount = 0;
        receiptTotal = 0;
        receiptCode = null;
        receiptNumber = response;
        operation = null;
        invoice = null;
        // A null errorState here means WaitForResponse reached its deadline without a matching
        // reply.
        if (errorState == null)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981894346),
                HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    
    /// <summary>
    /// Sends the HasCanceledOperation command and reports its reply; a reply that is not "true" or
    /// "false" leaves hasCanceled false.
    /// </summary>
    public override void CancelFiscalOperation(out bool hasCanceled)
    {
        string response = null;
        ErrorState errorState =
            Accessor(
                () =>
                {
                    // A fresh request id pairs this command with its reply in the shared log;
                    // Random.Next gives a non-negative int.
                    string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                    SendCommand(
                        DeviceCommands.HasCanceledOperation, requestId,
                        string.Empty);
                    ErrorState result;
                    WaitForResponse(DeviceCommands.HasCanceledOperation,
                        requestId, out response,
                        out result);
                    return result;
                });

        if (errorState == null)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981894346),
                HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }

        bool.TryParse(response, out hasCanceled);
    }

    /// <summary>
    /// Only checks that a fiscal receipt is open; the text and alignment are not stored or sent.
    /// </summary>
    public override void PrintTextFiscal(string text, Warehouse.Business.Devices.DriverBase.TextAlign alignment)
    {
        if (cashReceipt == null)
        {
            lastErrorState.SetError(StringTable.GetString2(-1982026450));
            throw new HardwareErrorException(lastErrorState);
        }
    }

    /// <summary>
    /// RequestDuplicate sends the command and waits up to 20 seconds; a null state means it timed
    /// out.
    /// </summary>
    public override void PrintDuplicate()
    {
        var errorState = Accessor(RequestDuplicate);

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    public override void GetSerialNumbers(out string serialNumber,
        out string fiscalMemorySerialNumber)
    {
        string response = null;
        ErrorState errorState =
            Accessor(() =>
            {
                string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                SendCommand(
                    DeviceCommands.GetSerialNumbers,
                    requestId, string.Empty);
                ErrorState result;
                WaitForResponse(DeviceCommands.GetSerialNumbers,
                    requestId, out response,
                    out result);
                return result;
            });

        if (errorState == null)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981894346),
                HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }

        // The reply is expected as serial number and fiscal memory number separated by '|'; "A|B"
        // gives "A" and "B", any further parts are ignored, and fewer than two parts raise an
        // error.
        string[] parts = response.Split('|');
        if (parts.Length < 2)
        {
            throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981892928),
                HardwareErrorSeverity.Error));
        }

        serialNumber = parts[0];
        fiscalMemorySerialNumber = parts[1];
    }

    /// <summary>
    /// isFull picks which of two string-table parameters is sent; the reply text is not used, and
    /// the caller always receives an empty report and an empty tax-total map.
    /// </summary>
    public override void DailyXReport(bool isFull, out string report,
        out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
    {
        ErrorState errorState =
            Accessor(() =>
            {
                string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                SendCommand(
                    DeviceCommands.DailyXReport, requestId,
                    isFull ? StringTable.GetString2(-1982037913) : StringTable.GetString2(-1982037869));
                string response;
                ErrorState result;
                WaitForResponse(DeviceCommands.DailyXReport,
                    requestId, out response,
                    out result);
                return result;
            });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }

        report = string.Empty;
        taxTotals = new Dictionary<FiscalPrinterTaxGroup, double>();
    }

    /// <summary>
    /// Follows the same request, wait and error checks as DailyXReport, under the DailyZReport
    /// command.
    /// </summary>
    public override void DailyZReport(bool isFull, out string report,
        out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
    {
        ErrorState errorState =
            Accessor(() =>
            {
                string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                SendCommand(
                    DeviceCommands.DailyZReport, requestId,
                    isFull ? StringTable.GetString2(-1982037913) : StringTable.GetString2(-1982037869));
                string response;
                ErrorState result;
                WaitForResponse(DeviceCommands.DailyZReport,
                    requestId, out response,
                    out result);
                return result;
            });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }

        report = string.Empty;
        taxTotals = new Dictionary<FiscalPrinterTaxGroup, double>();
    }

    /// <summary>
    /// Same pattern again for the electronic journal report; outputs are always empty on success.
    /// </summary>
    public override void DailyEJReport(bool isFull, out string report,
        out Dictionary<FiscalPrinterTaxGroup, double> taxTotals)
    {
        ErrorState errorState =
            Accessor(() =>
            {
                string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                SendCommand(
                    DeviceCommands.DailyEJReport, requestId,
                    isFull ? StringTable.GetString2(-1982037913) : StringTable.GetString2(-1982037869));
                string response;
                ErrorState result;
                WaitForResponse(DeviceCommands.DailyEJReport,
                    requestId, out response,
                    out result);
                return result;
            });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }

        report = string.Empty;
        taxTotals = new Dictionary<FiscalPrinterTaxGroup, double>();
    }

    /// <summary>
    /// The two numbers go as invariant-culture text joined by a separator from the string table, so
    /// both the range order and any validation are left to the print server.
    /// </summary>
    public override void DetailFMReportByNumbers(int firstNumber, int lastNumber)
    {
        ErrorState errorState =
            Accessor(() =>
            {
                string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                SendCommand(
                    DeviceCommands.DetailFMReportByNumbers,
                    requestId,
                    firstNumber.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2(-1981914542) +
                    lastNumber.ToString(CultureInfo.InvariantCulture));
                string response;
                ErrorState result;
                WaitForResponse(DeviceCommands.DetailFMReportByNumbers,
                    requestId, out response,
                    out result);
                return result;
            });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    public override void ShortFMReportByNumbers(int firstNumber, int lastNumber)
    {
        var errorState = Accessor(() =>
        {
            string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
            SendCommand(
                DeviceCommands.ShortFMReportByNumbers, requestId,
                firstNumber.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2(-1981914542) +
                lastNumber.ToString(CultureInfo.InvariantCulture));
            string response;
            ErrorState result;
            WaitForResponse(DeviceCommands.ShortFMReportByNumbers,
                requestId, out response, out result);
            return result;
        });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    /// <summary>
    /// Dates are formatted with the invariant culture, so the request text does not depend on the
    /// machine's regional settings.
    /// </summary>
    public override void DetailFMReportByDates(DateTime fromDate, DateTime toDate)
    {
        ErrorState errorState =
            Accessor(() =>
            {
                string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
                SendCommand(
                    DeviceCommands.DetailFMReportByDates,
                    requestId,
                    fromDate.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2(-1981914542) +
                    toDate.ToString(CultureInfo.InvariantCulture));
                string response;
                ErrorState result;
                WaitForResponse(DeviceCommands.DetailFMReportByDates,
                    requestId, out response,
                    out result);
                return result;
            });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    /// <summary>
    /// Same date formatting and separator as DetailFMReportByDates, under the short-report command.
    /// </summary>
    public override void ShortFMReportByDates(DateTime fromDate, DateTime toDate)
    {
        var errorState = Accessor(() =>
        {
            string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
            SendCommand(
                DeviceCommands.ShortFMReportByDates, requestId,
                fromDate.ToString(CultureInfo.InvariantCulture) + StringTable.GetString2(-1981914542) +
                toDate.ToString(CultureInfo.InvariantCulture));
            string response;
            ErrorState result;
            WaitForResponse(DeviceCommands.ShortFMReportByDates,
                requestId, out response, out result);
            return result;
        });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    /// <summary>
    /// The amount is sent in invariant format, e.g. 12.5 becomes "12.5" whatever the current
    /// culture.
    /// </summary>
    public override void RegisterCash(double amount)
    {
        var errorState = Accessor(() =>
        {
            string requestId = new Random().Next().ToString(CultureInfo.InvariantCulture);
            SendCommand(
                DeviceCommands.RegisterCash, requestId,
                amount.ToString(CultureInfo.InvariantCulture));
            string response;
            ErrorState result;
            WaitForResponse(DeviceCommands.RegisterCash,
                requestId, out response, out result);
            return result;
        });

        if (errorState == null)
        {
            throw new HardwareErrorException(
                new ErrorState(StringTable.GetString2(-1981894346), HardwareErrorSeverity.Error));
        }

        if (errorState.Errors.Count > 0)
        {
            throw new HardwareErrorException(errorState);
        }
    }

    /// <summary>
    /// Writes a serialized object as one or more log entries sharing one request id, then waits up
    /// to 30 seconds for the reply to that command and id.
    /// </summary>
    private ErrorState SendObject(object value,
        string command,
        out string response)
    {
        // TypeNameHandling.All embeds .NET type names in the JSON, so the reader can rebuild the
        // exact receipt and line types.
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(value,
            new Newtonsoft.Json.JsonSerializerSettings
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.All
            });
        List<string> chunks = new List<string>();
        int index, length;
        // Splits the JSON into chunks of at most 2800 characters; 6000 characters give chunks of
        // 2800, 2800 and 400 with indexes 0 to 2.
        while (json.Length > 0)
        {
            length = Math.Min(json.Length, 2800);
            chunks.Add(json.Substring(0, length));
            json =
                json.Substring(length);
        }

        Random random = new Random();
        int number = random.Next();
        string requestId =
            number.ToString(CultureInfo.InvariantCulture);
        // Each chunk entry carries the total chunk count and its zero-based index beside the
        // payload, so the parts can be put back in order.
        for (index = 0; index < chunks.Count; index++)
        {
            InternalLogEntry.AddNew(string.Format(StringTable.GetString2(-1982037971),
                logicalAddress, '\u0001', requestId,
                chunks.Count.ToString(CultureInfo.InvariantCulture),
                index.ToString(CultureInfo.InvariantCulture),
                chunks[index],
                command));
        }

        WaitForResponse(
            command,
            requestId, 30, out response, out ErrorState errorState);
        return errorState;
    }

    /// <summary>
    /// Writes one request entry whose fields (address, command, request id, parameters) are
    /// separated by the U+0001 character.
    /// </summary>
    private void SendCommand(DeviceCommands command, string requestId,
        string parameters)
    {
        InternalLogEntry.AddNew(string.Format(StringTable.GetString2(-1982037531),
            logicalAddress, '\u0001',
            command, '\u0001',
            requestId, '\u0001',
            parameters, '\u0001'));
    }

    /// <summary>
    /// Command requests wait 20 seconds, while SendObject waits 30; the enum name is used as the
    /// command text.
    /// </summary>
    private void WaitForResponse(DeviceCommands command,
        string requestId, out string response,
        out ErrorState errorState)
    {
        WaitForResponse(
            command.ToString(), requestId, 20,
            out response, out errorState);
    }

    /// <summary>
    /// Polls the log until a matching reply appears or the deadline passes; on timeout both outputs
    /// stay null, which callers treat as a failed exchange.
    /// </summary>
    private void WaitForResponse(
        string command, string requestId,
        int timeoutSeconds, out string response,
        out ErrorState errorState)
    {
        // The filter selects log entries for this address, command and request id, so replies to
        // other drivers or requests are not read.
        string filter =
            string.Format(StringTable.GetString2(-1982037537), logicalAddress,
                '\u0001', command, '\u0001',
                requestId, '\u0001');
        DateTime deadline =
            DateTime.Now.AddSeconds(timeoutSeconds);
        response = null;
        errorState = null;
        while (DateTime.Now < deadline)
        {
            IList<InternalLogEntry> entries =
                InternalLogEntry.GetAll(filter);
            // Sleeps 100 ms between empty polls, giving roughly 200 queries for a 20-second wait.
            if (entries.Count == 0)
            {
                System.Threading.Thread.Sleep(100);
                continue;
            }


            // Only the first entry that passes the filter is parsed; a regex built from the same
            // address, command and id extracts the reply text and the error text as named groups.
            System.Text.RegularExpressions.Match match =
                System.Text.RegularExpressions
                    .Regex
                    .Match(entries[0].Message,
                        string.Format(StringTable.GetString2(-1982037617),
                            logicalAddress, '\u0001',
                            command, requestId));
            if (match.Success)
            {
                response =
                    match
                        .Groups[StringTable.GetString2(-1982036241)]
                        .Value;
                string error =
                    match
                        .Groups[StringTable.GetString2(-1982036238)]
                        .Value;
                // An empty error part yields a new ErrorState, which callers take as success when
                // its Errors list is empty; otherwise the JSON is turned into an ErrorState.
                errorState = string.IsNullOrWhiteSpace(error)
                    ? new ErrorState()
                    : Newtonsoft.Json.JsonConvert.DeserializeObject<ErrorState>(error);
            }

            // Every entry matched by the filter is deleted, including ones the regex rejected, so
            // an unreadable reply is consumed and polling goes on until the deadline.
            InternalLogEntry.Delete(entries.Select(entry => entry.Id).ToArray());

            if (match.Success)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Clears any transaction current for the data provider while the action runs, so its log
    /// writes and reads are not part of the caller's transaction, and restores it in finally even
    /// if the action throws.
    /// </summary>
    private ErrorState Accessor(Func<ErrorState> action)
    {
        Warehouse.Data.TransactionContext transaction =
            Warehouse.Data.TransactionContext.GetCurrent(
                BusinessDomain.DataAccessProvider);
        try
        {
            if (transaction != null)
            {
                Warehouse.Data.TransactionContext.SetCurrent(null, BusinessDomain.DataAccessProvider);
            }

            ErrorState errorState = action();
            // The result is also copied into lastErrorState, which the other methods use when they
            // raise errors.
            lastErrorState.Load(errorState);
            return errorState;
        }
        finally
        {
            if (transaction != null)
            {
                Warehouse.Data.TransactionContext.SetCurrent(transaction, BusinessDomain.DataAccessProvider);
            }
        }
    }

    public string Name
    {
        get { return StringTable.GetString2(-1982036287); }
    }

    public string Description
    {
        get { return Translator.GetString(StringTable.GetString2(-1982036308)); }
    }

    public string LicenseType
    {
        get { return Translator.GetString(StringTable.GetString2(-1982024023), StringTable.GetString2(-1982024061)); }
    }

    /// <summary>
    /// A null license makes this consumer report Free, and AddItem then applies its unlicensed
    /// limits.
    /// </summary>
    public LicenseConsumerStatus Status
    {
        get
        {
            if (license != null)
            {
                return LicenseConsumerStatus.Licensed;
            }

            return LicenseConsumerStatus.Free;
        }
    }

    public void Reinit()
    {
        // Called from Initialize and through the license consumer registration; it replaces the
        // license, so limits change from the next AddItem on.
        license = new LicenseProvider().GetLicense(true);
    }

    /// <summary>
    /// Unregisters the license consumer that Initialize registered before the base class releases
    /// its resources.
    /// </summary>
    public override void Dispose()
    {
        BusinessDomain.UnregisterLicenseConsumer(this);
        base.Dispose();
    }

    /// <summary>
    /// The reply text is discarded; only the error state decides whether CloseNonFiscal succeeds.
    /// </summary>
    private ErrorState SendNonFiscalReceipt()
    {
        string response;
        return SendObject(receipt, StringTable.GetString2(-1982036394), out response);
    }

    /// <summary>
    /// Sends the Duplicate command with a fresh id and returns the state from the 20-second wait,
    /// which is null on timeout.
    /// </summary>
    private ErrorState RequestDuplicate()
    {
        Random random = new Random();
        int number = random.Next();
        string requestId = number.ToString(CultureInfo.InvariantCulture);

        SendCommand(DeviceCommands.Duplicate, requestId, string.Empty);
        string response;
        WaitForResponse(DeviceCommands.Duplicate, requestId, out response,
            out ErrorState errorState);
        return errorState;
    }
}
