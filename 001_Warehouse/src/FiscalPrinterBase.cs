/*
 * Turns receipt operations into semicolon-separated text commands for a fiscal printer, reached
 * through any DeviceConnector and sent with SendCommand. A receipt is opened with one of the
 * OpenFiscalUSN methods, which start data logging and reset itemCount. AddItem then appends lines
 * and keeps a running receiptTotal. CloseFiscal reads the receipt status, closes the receipt only
 * when that status allows it, and ends the logging. Initialize rejects unsupported localizations
 * first, and Reinit reloads the license that AddItem's limits depend on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Data;

class FiscalPrinterBase<TConnector> : ConnectorHost<TConnector> where TConnector : Warehouse.Business.Devices.DeviceConnector, new() {
    HashSet<DeviceCommands> supportedCommands;
    public override HashSet<DeviceCommands> SupportedCommands {
        get {
            // Built on first read from the base set plus this printer's commands, then cached, so
            // later changes to the base set are not seen.
            return supportedCommands ?? (supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands) {
                DeviceCommands.OpenNonFiscal,
                DeviceCommands.CloseNonFiscal,
                DeviceCommands.PrintTextNonFiscal,
                DeviceCommands.PrintBarcode,
                DeviceCommands.OpenFiscalUSNSale,
                DeviceCommands.OpenFiscalUSNAnnul,
                DeviceCommands.OpenFiscalUSNReturn,
                DeviceCommands.AddItem,
                DeviceCommands.Subtotal,
                DeviceCommands.PrintTextFiscal,
                DeviceCommands.CloseFiscal,
                DeviceCommands.CancelFiscal,
                DeviceCommands.Payment,
                DeviceCommands.AddDiscount,
                DeviceCommands.GetLastDocumentNumber,
                DeviceCommands.PrintQrCode,
                DeviceCommands.OpenCashDrawer,
                DeviceCommands.PrintLogo,
                DeviceCommands.SetFooterText,
                DeviceCommands.SetHeaderText,
                DeviceCommands.GetStatus,
                DeviceCommands.Initialize,
                DeviceCommands.SetDateTime,
                DeviceCommands.GetSerialNumber,
                DeviceCommands.PrintDuplicate,
                DeviceCommands.DailyXReport,
                DeviceCommands.DailyZReport,
                DeviceCommands.DetailFiscalReportByDate,
                DeviceCommands.ShortFiscalReportByDate,
                DeviceCommands.DetailFiscalReportByNumber,
                DeviceCommands.ShortFiscalReportByNumber,
                DeviceCommands.OperatorsReport,
                DeviceCommands.ItemsReport,
                DeviceCommands.DepartmentsReport,
                DeviceCommands.RegisterCash,
                DeviceCommands.PrintElectronicJournal
            });
        }
    }
    public override void Initialize() {
        // Runs before base.Initialize, so an unsupported localization stops setup with a
        // HardwareErrorException.
        CheckLocalization();
        base.Initialize();
    }
    protected virtual void CheckLocalization() {
        // Accepts only the two localization codes taken from the string table; subclasses override
        // this to change the rule.
        if (!BusinessDomain.WorkflowManager.LocalizationCode.IsIn(StringTable.GetString2(-1981831692), StringTable.GetString2(-1982028316))) throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918948), HardwareErrorSeverity.Error));
    }
    public override void OpenFiscal() {
        // Plain fiscal receipts are refused here; receipts open only through the OpenFiscalUSN
        // variants.
        throw new NotSupportedException();
    }
    public override void OpenFiscalUSNSale(string extraData) {
        // The timeout is raised to 2000 ms just for the open command and restored in finally, then
        // a 300 ms pause follows even if the command failed. itemCount is reset only when the send
        // succeeds.
        var readTimeout = Connector.ReadTimeout;
        try {
            Connector.ReadTimeout = 2000;
            Connector.StartDataLogging();
            SendCommand(CommandCode.OpenReceipt, DeviceCommands.OpenFiscalUSNSale, GetTextBytes(StringTable.GetString2(-1982032429) + operatorCode + StringTable.GetString2(-1982032467) + extraData, null));
            itemCount = 0;
        }
        finally {
            Connector.ReadTimeout = readTimeout;
            Thread.Sleep(300);
        }
    }
    public override void OpenFiscalUSNAnnul(string extraData, string originalDocumentNumber, DateTime originalDocumentDate, string originalDeviceNumber) {
        var readTimeout = Connector.ReadTimeout;
        try {
            Connector.ReadTimeout = 2000;
            Connector.StartDataLogging();
            // The format receives the operator code, original document number, date, original
            // device number and extra data, in that order.
            SendCommand(CommandCode.OpenReceipt, DeviceCommands.OpenFiscalUSNAnnul, GetTextBytes(string.Format(StringTable.GetString2(-1982032449), operatorCode, originalDocumentNumber, originalDocumentDate, originalDeviceNumber, extraData), null));
            itemCount = 0;
        }
        finally {
            Connector.ReadTimeout = readTimeout;
            Thread.Sleep(300);
        }
    }
    public override void OpenFiscalUSNReturn(string extraData, string originalDocumentNumber, DateTime originalDocumentDate, string originalDeviceNumber) {
        var readTimeout = Connector.ReadTimeout;
        try {
            Connector.ReadTimeout = 2000;
            Connector.StartDataLogging();
            // Same argument order as the annul open, with its own format string.
            SendCommand(CommandCode.OpenReceipt, DeviceCommands.OpenFiscalUSNReturn, GetTextBytes(string.Format(StringTable.GetString2(-1982032532), operatorCode, originalDocumentNumber, originalDocumentDate, originalDeviceNumber, extraData), null));
            itemCount = 0;
        }
        finally {
            Connector.ReadTimeout = readTimeout;
            Thread.Sleep(300);
        }
    }
    public override void AddItem(string itemCode, string itemName, double quantity, string measUnit, double price, double vatRate, double discount, FiscalPrinterTaxGroup taxGroup) {
        // With license null, three limits apply: the sixth item (itemCount already 5), a price of
        // 10 or more, and a quantity of 3 or more are each refused.
        if (license == null) {
            if (itemCount >= 5) throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981918429), HardwareErrorSeverity.Error));
            if (price >= 10) throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981919010), HardwareErrorSeverity.Error));
            if (quantity >= 3) throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981919145), HardwareErrorSeverity.Error));
        }
        // The item is counted before the command is sent, so an item whose send fails still counts
        // toward the limit.
        ++itemCount;
        itemName = itemName.FilterControlCharacters();
        // The name field is always exactly 36 characters: longer names are cut and shorter ones
        // padded with spaces.
        if (itemName.Length > 36) itemName = itemName.Substring(0, 36);
        else if (itemName.Length < 36) itemName = itemName.PadRight(36);
        var stringBuilder = new StringBuilder(itemName);
        stringBuilder.Append(';');
        stringBuilder.Append(GetTaxGroupCode(taxGroup));
        // A negative quantity is sent as a positive quantity with a negated price, e.g. quantity
        // -2 at 5.00 becomes 2 at -5.00.
        if (quantity < 0) {
            price = -price;
            quantity = -quantity;
        }
        stringBuilder.Append(';');
        // Price is rounded to 2 decimals and clamped to the range -999999.99 to 9999999.99. Its
        // absolute value is formatted, and a negative price is wrapped by a separate format
        // string.
        price = Math.Round(price, 2, MidpointRounding.AwayFromZero);
        price = Math.Min(price, 9999999.99d);
        price = Math.Max(price, -999999.99d);
        var numberFormatInfo = new NumberFormatInfo {
            NumberDecimalSeparator = StringTable.GetString2(-1981886523),
            NumberGroupSeparator = string.Empty
        };
        var str = Math.Abs(price).ToString(StringTable.GetString2(-1981897651), numberFormatInfo);
        if (price < 0d) stringBuilder.AppendFormat(StringTable.GetString2(-1982032551), str);
        else stringBuilder.Append(str);
        // Quantity is rounded to 3 decimals and capped at 999999. It is sent only when it differs
        // from 1, left-padded with zeros to 10 characters.
        quantity = Math.Round(quantity, 3, MidpointRounding.AwayFromZero);
        quantity = Math.Min(quantity, 999999d);
        if (!quantity.IsEqualTo(1d)) {
            numberFormatInfo.NumberDecimalSeparator = StringTable.GetString2(-1981886523);
            stringBuilder.AppendFormat(StringTable.GetString2(-1982025832), quantity.ToString(StringTable.GetString2(-1982023020), numberFormatInfo).PadLeft(10, '0'));
        }
        // Discount is rounded to 2 decimals, clamped to ±99.99 and sent only when non-zero.
        discount = Math.Round(discount, 2, MidpointRounding.AwayFromZero);
        discount = Math.Min(discount, 99.99d);
        discount = Math.Max(discount, -99.99d);
        if (!discount.IsZero()) {
            numberFormatInfo.NumberDecimalSeparator = StringTable.GetString2(-1981886523);
            stringBuilder.AppendFormat(StringTable.GetString2(-1982032594), discount.ToString(StringTable.GetString2(-1981897651), numberFormatInfo));
        }
        // The line amount adds the discount percent of itself: price 4.50, quantity 2 and discount
        // 10 give 9 + 0.9, so receiptTotal grows by 9.90.
        var num = price * quantity;
        receiptTotal = Math.Round(receiptTotal + num + num * (discount / 100d), 2, MidpointRounding.AwayFromZero);
        SendCommand(CommandCode.RegisterSale, DeviceCommands.AddItem, GetTextBytes(stringBuilder.ToString(), null));
    }
    protected override string GetPaymentTypeName(BasePaymentType paymentType) {
        // Advance and Coupon share one name; Cash and any type not listed use the default name.
        switch (paymentType) {
            case BasePaymentType.Advance:
            case BasePaymentType.Coupon:
                return StringTable.GetString2(-1981893172);
            case BasePaymentType.BankTransfer:
                return StringTable.GetString2(-1981908080);
            case BasePaymentType.Card:
                return StringTable.GetString2(-1981908088);
            case BasePaymentType.Credit:
                return StringTable.GetString2(-1981897511);
            case BasePaymentType.Cheque:
                return StringTable.GetString2(-1981893180);
            case BasePaymentType.Voucher:
                return StringTable.GetString2(-1981908048);
            case BasePaymentType.MobilePayment:
                return StringTable.GetString2(-1981908040);
            case BasePaymentType.Bonus:
                return StringTable.GetString2(-1981908096);
            case BasePaymentType.GiftCard:
                return StringTable.GetString2(-1981908072);
            case BasePaymentType.Prepayment:
                return StringTable.GetString2(-1981935341);
            case BasePaymentType.Postpayment:
                return StringTable.GetString2(-1981935355);
            default:
                return StringTable.GetString2(-1981894576);
        }
    }
    public override void CloseFiscal(out string documentNumber) {
        // The receipt status is read first, and its reply, split on ';', decides whether
        // CloseReceipt is sent.
        SendCommand(CommandCode.ReceiptInfo, DeviceCommands.GetReceiptStatus, Array.Empty<byte>());
        var strArray = defaultEnc.GetString(lastResponse).Split(';');
        // When the first status field is not the expected value, nothing is closed and
        // documentNumber is null.
        if (strArray[0] != StringTable.GetString2(-1981897511)) documentNumber = null;
        else {
            SendCommand(CommandCode.CloseReceipt, DeviceCommands.CloseFiscal, Array.Empty<byte>());
            // The number is the 20th field of the status reply read before closing; a reply with
            // 19 or fewer fields gives null.
            documentNumber = strArray.Length <= 19 ? null : strArray[19];
        }
        // Ends the logging started by the open methods on both paths, but is skipped when a
        // SendCommand above throws.
        Connector.FinishDataLogging();
    }
    public override void RegisterCash(double amount) {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(StringTable.GetString2(-1982032429) + operatorCode + StringTable.GetString2(-1982032590) + GetPaymentTypeName(BasePaymentType.Cash) + StringTable.GetString2(-1982032590));
        // The amount is rounded to 2 decimals and capped at 9999999, with no lower limit.
        amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
        amount = Math.Min(amount, 9999999d);
        var numberFormatInfo = new NumberFormatInfo {
            NumberDecimalSeparator = StringTable.GetString2(-1981886523),
            NumberGroupSeparator = string.Empty
        };
        stringBuilder.Append(amount.ToString(StringTable.GetString2(-1981897651), numberFormatInfo));
        SendCommand(CommandCode.CashInOut, DeviceCommands.RegisterCash, GetTextBytes(stringBuilder.ToString(), null));
    }
    public override void PrintTextNonFiscal(string text) {
        // Null or empty text is replaced by a string-table value; any other text goes through
        // First with the per-line character count.
        text = string.IsNullOrEmpty(text) ? StringTable.GetString2(-1981893726) : text.First(nonFiscalTextCharsPerLine);
        SendCommand(CommandCode.PrintNonFiscalText, DeviceCommands.PrintTextNonFiscal, GetTextBytes(text, null));
    }
    public override void Reinit() {
        // AddItem's item, price and quantity limits apply only while this leaves license null.
        license = new LicenseProvider().GetLicense(true);
    }
    protected override void ApplyConnectParameters(ConnectParametersCollection parameters) {
        base.ApplyConnectParameters(parameters);
        // Padding runs after the base applies the parameters, so the operator code is at least 6
        // characters; longer codes are not cut.
        operatorCode = operatorCode.PadRight(6);
    }
}
