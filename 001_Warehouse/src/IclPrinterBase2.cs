/*
 * Fiscal printer driver layer that only initializes under two accepted localization codes and
 * replaces plain fiscal receipts with USN sale, annul and return receipts. Each open call starts
 * connector data logging, sends the OpenFiscal command code with text arguments built from the
 * operator password and the call parameters, and then zeroes the balance. CloseFiscal stores the
 * device's last document number in lastFiscalReceiptNumber, and CancelFiscalOperation compares
 * against it to decide whether a cancel command is still needed. Status parsing extends the base
 * with a lookup of error codes taken from the fourth status byte.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Warehouse.Business.Devices;
using Warehouse.Data;

internal class IclPrinterBase2<TCon> :
    DriverBase2<TCon>
    where TCon : DeviceConnector, new() {
    public IclPrinterBase2() { }

    private HashSet<DeviceCommands> m_SupportedCommands;
    /// <summary>
    /// Built once, on first read, from a copy of the base set: tip payment and message commands are
    /// dropped, and the USN, VAT-rate, warehouse and cancel commands are added. The cached set does
    /// not follow later changes to the base set.
    /// </summary>
    public override HashSet<DeviceCommands> SupportedCommands {
        get {
            if (m_SupportedCommands == null) {
                m_SupportedCommands = new HashSet<DeviceCommands>(base.SupportedCommands);
                m_SupportedCommands.Remove(DeviceCommands.OpenFiscalTipPayment);
                m_SupportedCommands.Remove(DeviceCommands.Message);
                m_SupportedCommands.Add(DeviceCommands.OpenFiscalUSNSale);
                m_SupportedCommands.Add(DeviceCommands.OpenFiscalUSNAnnul);
                m_SupportedCommands.Add(DeviceCommands.OpenFiscalUSNReturn);
                m_SupportedCommands.Add(DeviceCommands.GetVATRatesInfo);
                m_SupportedCommands.Add(DeviceCommands.OpenWarehousetln);
                m_SupportedCommands.Add(DeviceCommands.CancelFiscalOperation);
            }
            return m_SupportedCommands;
        }
    }

    public override void Initialize() {
        // Initialization is rejected with a hardware error unless the workflow localization code
        // is one of two table entries, and base.Initialize runs only after the check passes.
        if (!Warehouse.Business.BusinessDomain.WorkflowManager.LocalizationCode.IsIn(
                StringTable.GetString2(-1981831692),
                StringTable.GetString2(-1982028316))) {
            throw new HardwareErrorException(
                new ErrorState(
                    StringTable.GetString2(-1981918948),
                    HardwareErrorSeverity.Error
                ),
                null);
        }

        base.Initialize();
    }

    /// <summary>
    /// Plain fiscal receipts are refused, so callers must open one of the USN receipt kinds
    /// instead.
    /// </summary>
    public override void OpenFiscal() {
        throw new NotSupportedException();
    }

    public override void OpenFiscalUSNSale(string printingCut) {
        // Data logging starts before the command is sent, and balance is reset only after
        // SendMessage returns, so if SendMessage throws, balance keeps its previous value.
        Connector.StartDataLogging();
        this.SendMessage(
            CommandCodes.OpenFiscal,
            DeviceCommands.OpenFiscalUSNSale,
            this.defaultEnc.GetBytes(string.Concat(StringTable.GetString2(-1982025717),
                this.operatorPassword, StringTable.GetString2(-1981903788), printingCut)));
        this.balance = 0;
    }

    public override void OpenFiscalUSNAnnul(
        string printingCut,
        string documentNumber,
        DateTime documentDate,
        string documentSignature) {
        Connector.StartDataLogging();
        // Annul and return differ only in their format string. Both pass password, printing cut,
        // document number, date and signature as format arguments, so the date is rendered by
        // string.Format using the current culture.
        this.SendMessage(
            CommandCodes.OpenFiscal,
            DeviceCommands.OpenFiscalUSNAnnul,
            this.defaultEnc.GetBytes(
                string.Format(
                    StringTable.GetString2(-1982025710),
                    this.operatorPassword,
                    printingCut,
                    documentNumber,
                    documentDate,
                    documentSignature
                )
            )
        );
        this.balance = 0;
    }

    public override void OpenFiscalUSNReturn(
        string printingCut,
        string documentNumber,
        DateTime documentDate,
        string documentSignature) {
        Connector.StartDataLogging();
        this.SendMessage(
            CommandCodes.OpenFiscal,
            DeviceCommands.OpenFiscalUSNReturn,
            this.defaultEnc.GetBytes(
                string.Format(
                    StringTable.GetString2(-1982025276),
                    this.operatorPassword,
                    printingCut,
                    documentNumber,
                    documentDate,
                    documentSignature
                )
            )
        );
        this.balance = 0;
    }

    public override void GetVATRatesInfo(out Dictionary<FiscalPrinterTaxGroup, double> vatRatesInfo) {
        this.SendMessage(
            CommandCodes.GetVATRates,
            DeviceCommands.GetVATRatesInfo);
        // The reply arguments are decoded and split on commas, and fields 0 to 5 map to groups A,
        // B, V, G, D and E. For example, a reply with two fields yields only A and B plus the two
        // zero-rate groups, because missing fields are skipped.
        var response = this.defaultEnc.GetString(this.receivedArguments).Split(new char[] {',', ','},
            StringSplitOptions.None);
        var dicVATRatesInfo = new Dictionary<FiscalPrinterTaxGroup, double>();
        this.ParseVatRates(response, 0, dicVATRatesInfo, FiscalPrinterTaxGroup.A);
        this.ParseVatRates(response, 1, dicVATRatesInfo, FiscalPrinterTaxGroup.B);
        this.ParseVatRates(response, 2, dicVATRatesInfo, FiscalPrinterTaxGroup.V);
        this.ParseVatRates(response, 3, dicVATRatesInfo, FiscalPrinterTaxGroup.G);
        this.ParseVatRates(response, 4, dicVATRatesInfo, FiscalPrinterTaxGroup.D);
        this.ParseVatRates(response, 5, dicVATRatesInfo, FiscalPrinterTaxGroup.E);
        // NotTaxable and Exempt are always reported as 0, whatever the reply contains.
        dicVATRatesInfo.Add(
            FiscalPrinterTaxGroup.NotTaxable,
            (double) 0);
        dicVATRatesInfo.Add(
            FiscalPrinterTaxGroup.Exempt,
            (double) 0);
        vatRatesInfo = dicVATRatesInfo;
    }

    private void ParseVatRates(
        string[] vatsArr,
        int index,
        Dictionary<FiscalPrinterTaxGroup, double> dicVatRatesInfo,
        FiscalPrinterTaxGroup groupType) {
        // Parsing uses a table-defined decimal separator and no group separator. An index past the
        // end of the array, or a failed parse, leaves the group out of the dictionary instead of
        // throwing.
        var globalizationInfo = new NumberFormatInfo
            {NumberDecimalSeparator = StringTable.GetString2(-1981886523), NumberGroupSeparator = string.Empty};
        if (vatsArr.Length > index && double.TryParse(vatsArr[index],
                NumberStyles.Any, globalizationInfo, out var vat)) {
            dicVatRatesInfo[groupType] = vat;
        }
    }

    public override void CloseFiscal(out string fiscalNumber) {
        // The number produced by base.CloseFiscal is overwritten with the device's last document
        // number, which is also kept as the baseline for CancelFiscalOperation. On a hardware
        // error, when Unset on the error state returns true for one table entry, another entry is
        // set on the same state before the original exception is rethrown.
        try {
            base.CloseFiscal(out fiscalNumber);
            this.GetLastDocumentNumber(out fiscalNumber);
            this.lastFiscalReceiptNumber = fiscalNumber;
        } catch (HardwareErrorException e) {
            if (e.Error.Unset(
                    StringTable.GetString2(-1981892890))) {
                e.Error.SetError(
                    StringTable.GetString2(-1981919700));
            }

            throw;
        }
    }

    public override void CancelFiscalOperation(out bool isCancelled) {
        // Worked case: with baseline 15 and the device reporting 16, the method returns false and
        // moves the baseline to 16. If the device still reports 15, it sends raw command 130 and
        // re-reads the number as the new baseline.
        this.GetLastDocumentNumber(out var currentFiscalReceiptNumber);
        if (currentFiscalReceiptNumber != this.lastFiscalReceiptNumber) {
            // так как последний чек закрылся корректно, то закрывать незавершенный не имеет смысла.
            isCancelled = false;
            this.lastFiscalReceiptNumber = currentFiscalReceiptNumber;
            return;
        }

        this.SendMessage((byte) 130, DeviceCommands.CancelFiscal);
        isCancelled = true;
        this.GetLastDocumentNumber(out this.lastFiscalReceiptNumber);
    }

    public override void Reinit() {
        // Requests the license with argument true and stores the result in the inherited license
        // field.
        this.license = new LicenseProvider().GetLicense(true);
    }

    protected override void ParseStatus(byte[] status) {
        base.ParseStatus(status);
        this.ParseStatusError(status);
    }

    protected void ParseStatusError(byte[] status) {
        // The high bit of status[3] is masked off, so 0x9E and 0x1E select the same message. Codes
        // not listed leave lastErrorState unchanged, and status must hold at least four bytes.
        switch (status[3] & ~0x080) {
            case 0x1E:
                this.lastErrorState.SetError(StringTable.GetString2(-1982025132));
                break;
            case 0x46:
                this.lastErrorState.SetError(
                    StringTable.GetString2(-1982025290));
                break;
            case 0x47:
                this.lastErrorState.SetError(
                    StringTable.GetString2(-1982025184));
                break;
            case 0x48:
                this.lastErrorState.SetError(StringTable.GetString2(-1982025114));
                break;
            case 0x4C:
            case 0x62:
            case 0x6F:
            case 0x71:
                this.lastErrorState.SetError(StringTable.GetString2(-1981917294));
                break;
            case 0x52:
            case 0x5B:
                this.lastErrorState.SetError(
                    StringTable.GetString2(-1981920088));
                break;
            case 0x66:
            case 0x75:
                this.lastErrorState.SetError(
                    StringTable.GetString2(-1982025333));
                break;
            case 0x6B:
            case 0x6E:
                this.lastErrorState.SetError(
                    StringTable.GetString2(-1982025376));
                break;
            case 0x7C:
            case 0x7D:
                this.lastErrorState.SetError(StringTable.GetString2(-1982025347));
                break;
            case 0x7E:
                this.lastErrorState.SetError(StringTable.GetString2(-1982024970));
                break;
            default:
                break;
        }
    }
}
