/*
 * Drives a fiscal printer by sending ARB commands through the inherited connector and turning the
 * replies into receipt numbers, serial numbers and status messages. A receipt starts with one of
 * the Open methods, continues with AddItem and Payment calls, and ends with CloseFiscal.
 * CancelFiscalOperation or Initialize end a receipt the device still reports as open.
 * _fiscalReceiptType picks the sale or storno command for each item, and _usnNumber is the prefix
 * put in front of every item and non-fiscal line. The Open methods set both fields, and closing or
 * cancelling sets them back to None and null. Payments are collected in _PaymentLines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Warehouse.Business.Devices;
using Warehouse.Data;

internal abstract partial class FiscalPrinter<TConnector> : Verifone<TConnector> where TConnector : DeviceConnector, new()
{
    private FiscalMode _fiscalReceiptType;
    private string _usnNumber;
    private HashSet<DeviceCommands> _supportedCommands;

    /// <summary>
    /// Built once on first read from the base set plus five extra commands, then the same cached
    /// set is returned on later reads.
    /// </summary>
    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            if (_supportedCommands == null)
            {
                _supportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                _supportedCommands.Add(DeviceCommands.PrintDuplicate);
                _supportedCommands.Add(DeviceCommands.PrintBarcode);
                _supportedCommands.Add(DeviceCommands.FiscalGetDeviceInfo);
                _supportedCommands.Add(DeviceCommands.GetStatus);
                _supportedCommands.Add(DeviceCommands.FiscalDisplayText);
            }
            return _supportedCommands;
        }
    }

    public override void Initialize()
    {
        // GetStatus refreshes lastErrorState, so the check below sees the device's current state;
        // that message is the one GetStatus sets for bit 0x40 of the third status byte.
        GetStatus();
        if (lastErrorState.Check(new[] { "Отворен фискален/служебен бон" }))
        {
            // Finishes a receipt left open on the device and clears local receipt state so the
            // next Open starts clean.
            ReceiptCompletion(0, 0);
            _PaymentLines.Clear();
            _fiscalReceiptType = FiscalMode.None;
            _usnNumber = null;
        }

        base.Initialize();
    }

    public override void OpenNonFiscal(bool isFree)
    {
        // Non-fiscal text also gets the device's fiscal number as a line prefix, through
        // PrintNonFiscalLine.
        ReadUSNNum();
    }

    public override void CloseNonFiscal()
    {
        _usnNumber = null;
    }

    public override void OpenFiscal()
    {
        // Fiscal opens send no command of their own; they reset the running total, the collected
        // payments and the mode, and start data logging, which CloseFiscal finishes.
        totalAmount = 0;
        _fiscalReceiptType = FiscalMode.Fiscal;
        _PaymentLines.Clear();
        Connector.StartDataLogging();

        ReadUSNNum();
    }

    private void ReadUSNNum()
    {
        // Makes a ReadSerialNumbers round trip; only the fiscal number is kept, followed by a
        // newline, as the prefix for later lines.
        GetSerialNumbers(out var fiscalNumber, out var _);
        _usnNumber = fiscalNumber + Env.NL;
    }

    public override void OpenFiscalUSNSale(string usnPosId)
    {
        totalAmount = 0;
        _fiscalReceiptType = FiscalMode.USNSale;
        _PaymentLines.Clear();
        Connector.StartDataLogging();

        // In USN modes the caller's POS id is the prefix instead of the device's fiscal number.
        _usnNumber = usnPosId;
    }

    public override void OpenFiscalUSNAnnul(string usnPosId, string usnNo, DateTime usnDate, string usnOpr)
    {
        totalAmount = 0;
        _fiscalReceiptType = FiscalMode.USNAnnul;
        _PaymentLines.Clear();
        _usnNumber = usnPosId;
        Connector.StartDataLogging();

        // Opens a storno receipt with comma-separated fields: the document number passed through
        // Str.PadOrTrimLeft with width 10 and '0', the date as dd-MM-yyyy, and the operator.
        SendARBCommand(CommandCode.OpenStornoReceipt, DeviceCommands.OpenFiscalUSNAnnul, GetTextBytes(
            $"{Str.PadOrTrimLeft(usnNo, 10, '0')},{usnDate:dd-MM-yyyy},{usnOpr}"));
    }

    public override void OpenFiscalUSNReturn(string usnPosId, string usnReceiptNo, DateTime receiptDate,
        string receiptOpr)
    {
        totalAmount = 0;
        _fiscalReceiptType = FiscalMode.USNReturn;
        _PaymentLines.Clear();
        _usnNumber = usnPosId;
        Connector.StartDataLogging();

        // Same storno opening as an annulment, but the mode is set to USNReturn.
        SendARBCommand(CommandCode.OpenStornoReceipt, DeviceCommands.OpenFiscalUSNReturn, GetTextBytes(
            $"{Str.PadOrTrimLeft(usnReceiptNo, 10, '0')},{receiptDate:dd-MM-yyyy},{receiptOpr}"));
    }

    public override void AddItem(string taxCode, string text, double quantity, string unit, double price,
        double discount, double surcharge, FiscalPrinterTaxGroup taxGroup)
    {
        // Items priced or counted below 0.01 are dropped silently, with no command sent, so every
        // value below is positive.
        if (price < 0.01 || quantity < 0.01)
        {
            return;
        }

        ItemCheckLimits(quantity, price);
        int fg;
        // Groups A, C and D map to 1, 3 and 4; every other group, including B, sends 2.
        switch (taxGroup)
        {
            case FiscalPrinterTaxGroup.A:
                fg = 1;
                break;
            case FiscalPrinterTaxGroup.C:
                fg = 3;
                break;
            case FiscalPrinterTaxGroup.D:
                fg = 4;
                break;
            default:
                fg = 2;
                break;
        }

        if (string.IsNullOrEmpty(text))
        {
            text = "Артикул";
        }
        else if (text.Length > 40)
        {
            text = text.Substring(0, 40);
        }

        // A surcharge is a percentage added to the unit price; zero or negative values leave the
        // price unchanged.
        if (surcharge > 0)
        {
            price += price * surcharge / 100;
        }

        // Price is sent in hundredths and quantity in thousandths. Both are capped at 99999999 so
        // they fit the eight-digit fields and the int casts.
        price = Math.Round(price * 100, MidpointRounding.AwayFromZero);

        if (price > 99999999)
        {
            price = 99999999;
        }

        quantity = Math.Round(quantity * 1000, MidpointRounding.AwayFromZero);

        if (quantity > 99999999)
        {
            quantity = 99999999;
        }

        // Example: price 4, surcharge 25 and quantity 1.5 in group B give 5.00, then 500 and 1500,
        // so the line is prefix + "00001500,00000000005001200" + text.
        StringBuilder sb = new StringBuilder();

        // Appending a null prefix adds nothing, so items added with no Open call carry no prefix.
        sb.Append(_usnNumber);
        sb.Append(((int)quantity).ToString("d8"));

        sb.Append(",00000");

        sb.Append(((int)price).ToString("d8"));

        sb.Append('1');
        sb.Append(fg.ToString("d1"));
        sb.Append('0');
        sb.Append('0');

        sb.Append(text);

        CommandCode cmd = CommandCode.RegisterSale;

        // Annulment and return receipts register each item as a storno sale; every other mode uses
        // a plain sale.
        if (_fiscalReceiptType == FiscalMode.USNAnnul || _fiscalReceiptType == FiscalMode.USNReturn)
        {
            cmd = CommandCode.RegisterStornoSale;
        }

        SendARBCommand(cmd, DeviceCommands.FiscalAddItem, GetTextBytes(sb.ToString()));
    }

    public override void Payment(double price, BasePaymentType payType, long paymentCode = 0L)
    {
        // Only records the payment kind and amount and sends nothing to the device. Any type not
        // listed, including plain cash, is stored as Cash.
        switch (payType)
        {
            case BasePaymentType.Card:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.Card, price));
                break;
            case BasePaymentType.PayPalCredit:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.PayPalCredit, price));
                break;
            case BasePaymentType.Bonuses:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.Bonuses, price));
                break;
            case BasePaymentType.GiftCard:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.GiftCard, price));
                break;
            case BasePaymentType.ExternalBonuses:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.ExternalBonuses, price));
                break;
            case BasePaymentType.StoreCredit:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.StoreCredit, price));
                break;
            case BasePaymentType.CoronaVoucher:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.CoronaVoucher, price));
                break;
            case BasePaymentType.CoronaVoucherOnline:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.CoronaVoucherOnline, price));
                break;
            case BasePaymentType.CoronaVoucherCard:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.CoronaVoucherCard, price));
                break;
            default:
                _PaymentLines.Add(new ObjectsContainer<PaymentKind, double>(PaymentKind.Cash, price));
                break;
        }
    }

    public override void CloseFiscal(out string docNumber)
    {
        // The base close runs first, then ReadInfo "27" is sent, and the first six characters of
        // the reply become the document number. A reply shorter than six characters makes
        // Substring throw before local state is reset.
        base.CloseFiscal(out _);
        SendARBCommand(CommandCode.ReadInfo, DeviceCommands.GetStatus, GetTextBytes("27"));

        var reply = defaultEnc.GetString(answer_params);
        docNumber = reply.Substring(0, 6);

        _fiscalReceiptType = FiscalMode.None;
        _usnNumber = null;
        Connector.FinishDataLogging();
    }

    public override void CancelFiscalOperation(out bool reconn)
    {
        reconn = false;

        // Returns early when no receipt is open on the device, so local state is left untouched in
        // that case; reconn is always false.
        GetStatus();

        if (!lastErrorState.Check(new[] { "Отворен фискален/служебен бон" }))
        {
            return;
        }

        ReceiptCompletion(0, 0);
        _PaymentLines.Clear();
        _fiscalReceiptType = FiscalMode.None;
        _usnNumber = null;
    }

    protected override void PrintNonFiscalLine(string line)
    {
        // Each non-fiscal line is prefixed with the current _usnNumber, which is empty after a
        // close.
        SendARBCommand(CommandCode.PrintNonFiscalText, DeviceCommands.NonFiscalPrintText, GetTextBytes(_usnNumber + line));
    }

    public override void PrintDuplicate()
    {
        SendARBCommand(CommandCode.PrintDuplicate, DeviceCommands.PrintDuplicate, Array.Empty<byte>());
    }

    public override void PrintBarcode(BarcodeType barcodeType, string barcode, bool printCountNumber)
    {
        string t;
        // EAN13 and QR have their own type codes, and every other barcode type falls back to
        // "C40".
        switch (barcodeType)
        {
            case BarcodeType.EAN13:
                t = "A16";
                break;
            case BarcodeType.QR:
                t = "X60";
                break;
            default:
                t = "C40";
                break;
        }

        // The flag is "119" while a fiscal receipt is in progress and "120" otherwise.
        string printNumberS = _fiscalReceiptType == FiscalMode.None ? "120" : "119";

        SendARBCommand(CommandCode.PrintBarcode, DeviceCommands.PrintBarcode, GetTextBytes($"170{t}{printNumberS}{barcode}"));
    }

    public override void GetSerialNumbers(out string fiscalNumber, out string pos)
    {
        SendARBCommand(CommandCode.ReadSerialNumbers, DeviceCommands.FiscalGetDeviceInfo, Array.Empty<byte>());
        var reply = defaultEnc.GetString(answer_params);
        // The reply holds the fiscal number in characters 0 to 7 and the POS number in 8 to 15. A
        // reply shorter than 16 characters throws.
        fiscalNumber = reply.Substring(0, 8);
        pos = reply.Substring(8, 8);
    }

    public override void GetStatus()
    {
        SendARBCommand(CommandCode.ReadInfo, DeviceCommands.GetStatus, GetTextBytes("30"));

        // An empty reply adds a warning without clearing earlier messages, because the Clear call
        // comes later.
        if (answer_params == null || answer_params.Length == 0)
        {
            lastErrorState.SetWarning("Няма връзка с устройство");
            return;
        }

        // The reply text is turned into bytes, and exactly six status bytes are needed; any other
        // length leaves only the no-connection warning.
        var data = Str.ToByteArray(defaultEnc.GetString(answer_params));

        lastErrorState.Clear();

        if (data == null || data.Length != 6)
        {
            lastErrorState.SetWarning("Няма връзка с устройство");
            return;
        }

        // Each set bit adds one message at information, warning or error level. Byte 0 covers the
        // journal, clock and time-change flags, and mask 0x18 fires if either of its two bits is
        // set.
        byte b = data[0];

        if ((b & 0x02) != 0)
        {
            lastErrorState.SetInformation("Оставащи < 24 годни за контролна лента, смяна при възможност");
        }

        if ((b & 0x04) != 0)
        {
            lastErrorState.SetWarning("Десинхронизация календарен час <> системен час");
        }

        if ((b & 0x18) != 0)
        {
            lastErrorState.SetInformation("Индикация за корекция на часа, час за автоматичен летен/зимен режим");
        }

        // Byte 1 holds paper, journal and RTC battery exhaustion as errors, plus two informational
        // flags.
        b = data[1];

        if ((b & 0x08) != 0)
        {
            lastErrorState.SetInformation("Препълнен клиширан");
        }

        if ((b & 0x10) != 0)
        {
            lastErrorState.SetError("Изчерпан край на хартията в ФУ");
        }

        if ((b & 0x20) != 0)
        {
            lastErrorState.SetError("Изчерпан край на контролна лента");
        }

        if ((b & 0x40) != 0)
        {
            lastErrorState.SetError("Изчерпана батерия RTC");
        }

        if ((b & 0x80) != 0)
        {
            lastErrorState.SetInformation("Опит за управление на устройството с неизмиран таход");
        }

        // Byte 2 bit 0x40 marks an open receipt; Initialize and CancelFiscalOperation test this
        // message.
        b = data[2];

        if ((b & 0x40) != 0)
        {
            lastErrorState.SetInformation("Отворен фискален/служебен бон");
        }

        // Byte 3 reports printer failure and memory-capacity conditions, and bit 0x40 adds both a
        // warning and an information message.
        b = data[3];

        if ((b & 0x04) != 0)
        {
            lastErrorState.SetError("Неизправен принтер");
        }

        if ((b & 0x10) != 0)
        {
            lastErrorState.SetWarning("Ниво на унищожена памет, близо до 10% от капацитета");
        }

        if ((b & 0x20) != 0)
        {
            lastErrorState.SetError("Памет за данни, пълна е");
        }

        if ((b & 0x40) != 0)
        {
            lastErrorState.SetWarning("Изтичащ срок на годност на устр-во (от Б-61, 60 дни преди DEAD-DATE)");
        }

        if ((b & 0x40) != 0)
        {
            lastErrorState.SetInformation("DEAD-DATE-1, до изтичане на срока на активна фискализация");
        }
    }
}
