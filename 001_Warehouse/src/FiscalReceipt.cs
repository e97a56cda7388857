/*
 * Receipt form model that fills in tax registration details from one static registration response
 * and formats VAT and payment lines for printing. SetResponse stores the response for the whole
 * process. Each receipt constructed afterwards copies its fields into the form-mapped properties,
 * and the VAT breakdown also reads its tax-code rates from it. Payments are mapped to fixed
 * payment-kind labels, with a change or money-back line appended last.
 */
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Obrarix.Tanzania;

internal sealed class FiscalReceipt : FiscalReceiptBase
{
    /// <summary>
    /// Shared by all instances. A new response affects only receipts created after SetResponse,
    /// plus VAT lookups on existing receipts.
    /// </summary>
    private static RegistrationResponse registrationResponse;

    private string cityValue;
    private string telephoneValue;
    private string tinValue;
    private string vrnValue;
    private string serialNumberValue;
    private string uinValue;
    private string taxOfficeValue;

    public FiscalReceipt()
    {
        // Without a stored response, the registration properties stay null.
        if (registrationResponse == null)
            return;

        City = registrationResponse.City;
        Telephone = registrationResponse.Mobile;
        TIN = registrationResponse.TIN;
        VRN = registrationResponse.VRN;
        SerialNumber = registrationResponse.Serial;
        UIN = registrationResponse.UIN;
        TaxOffice = registrationResponse.TaxOffice;
    }

    public static void SetResponse(RegistrationResponse response)
    {
        registrationResponse = response;
    }

    public static RegistrationResponse GetResponse()
    {
        return registrationResponse;
    }

    /// <summary>
    /// Formats as day.month.year hours:minutes:seconds, with two-digit fields and a 24-hour clock.
    /// </summary>
    public override string TimeValue => FiscalDateTimeValue.ToString("dd.MM.yyyy HH:mm:ss");

    #region Form members

    [FormMemberMapping("City")]
    public string City
    {
        get => cityValue;
        set => cityValue = value;
    }

    [FormMemberMapping("Telephone")]
    public string Telephone
    {
        get => telephoneValue;
        set => telephoneValue = value;
    }

    [FormMemberMapping("TIN")]
    public string TIN
    {
        get => tinValue;
        set => tinValue = value;
    }
    
    [FormMemberMapping("VRN")]
    public string VRN
    {
        get => vrnValue;
        set => vrnValue = value;
    }
    
    [FormMemberMapping("SerialNumber")]
    public string SerialNumber
    {
        get => serialNumberValue;
        set => serialNumberValue = value;
    }
    
    [FormMemberMapping("UIN")]
    public string UIN
    {
        get => uinValue;
        set => uinValue = value;
    }
    
    [FormMemberMapping("TaxOffice")]
    public string TaxOffice
    {
        get => taxOfficeValue;
        set => taxOfficeValue = value;
    }

    [FormMemberMapping("VatBreakdownValues")]
    public override List<KeyValuePair<string, string>> VatBreakdownValues => vatBreakdown.Select(fn => {
        // A blank or whitespace code is both shown and looked up as "-".
        var taxCode = string.IsNullOrWhiteSpace(fn.Key.Code) ? "-" : fn.Key.Code;
        double percentValue = 0;
        // The rate comes from the response's tax-code table when the code is found there. With no
        // response, no table or a missing code, it falls back to the entry's own VatValue. For
        // example, code "A" absent from the table with VatValue 18 prints "TAX CODE: A, " followed
        // by 18 formatted as a percent.
        if (!(registrationResponse?.GetTaxCodes()?.TryGetValue(taxCode, out percentValue) ?? false))
            percentValue = fn.Key.VatValue;
        return new KeyValuePair<string, string>($"TAX CODE: {taxCode}, {Percent.ToString(percentValue)}", Currency.ToString(fn.Value));
    }).ToList();

    [FormMemberMapping("PaymentValues")]
    public override List<KeyValuePair<string, string>> PaymentValues
    {
        get
        {
            var paymentValues = payments.Select(payment => {
                // Invoice and any unlisted base type are labelled CHEQUE.
                switch (payment.Key.BaseType)
                {
                    case BasePaymentType.Cash:
                        return new KeyValuePair<string, string>("CASH", Currency.ToString(payment.Value));
                    case BasePaymentType.Card:
                        return new KeyValuePair<string, string>("BANK_CARD", Currency.ToString(payment.Value));
                    case BasePaymentType.Invoice:
                    default:
                        return new KeyValuePair<string, string>("CHEQUE", Currency.ToString(payment.Value));
                    case BasePaymentType.Mobile:
                        return new KeyValuePair<string, string>("PAY_MOBILE", Currency.ToString(payment.Value));
                    case BasePaymentType.Bonus:
                        return new KeyValuePair<string, string>("CARD_BONUS", Currency.ToString(payment.Value));
                }
            }).ToList();
            // Positive change adds a CHANGE line, and negative change adds MONEYBACK with the
            // amount negated, so -5 prints as 5. Zero change adds nothing.
            if (!Number.IsZero(Change))
                paymentValues.Add(Change > 0 ? new KeyValuePair<string, string>(Translator.GetString("CHANGE"), Currency.ToString(Change)) : new KeyValuePair<string, string>(Translator.GetString("MONEYBACK"), Currency.ToString(-Change)));
            return paymentValues;
        }
    }

    #endregion
}
