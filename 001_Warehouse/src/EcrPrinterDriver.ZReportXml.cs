/*
 * Builds the signed Z-report (end-of-day) XML for a fiscal printer and fills a matching
 * ZReportDocument for the same day. It first totals the day's receipts and sales, then merges the
 * per-VAT-group sums with configured VAT groups whose codes have a rate in the registration. Next
 * it fills any missing tax-group counters, serializes the CISFReport element without formatting,
 * and signs that exact text with the certificate. The XML and the signature are wrapped in an
 * InvoiceScannerData document, which is returned as a string. The out document repeats the same
 * values and adds the taxable and exempt totals and the per-group counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Warehouse.Business;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Hardware.Drivers;
using Warehouse.Hardware.Obrarix.Tanzania;

internal sealed partial class EcrPrinterDriver
{
    /// <summary>
    /// Receipts are used for the ticket count and the first and last times; sales give the amounts,
    /// VAT rows and payments. The out parameter is always assigned before the method returns.
    /// </summary>
    private string BuildZReportXml(X509Certificate2 certificate, Counters counters, List<ECRReceipt> counterReceipts,
        List<Sale> counterSales, out ZReportDocument zReportDetails)
    {
        // The time is read once, so the out document's date does not drift while the XML is built.
        // The XML's own DateTime comes from the Z-report number instead.
        var now = BusinessDomain.Now;
        // A receipt with a null Status counts as not validated, because the null-conditional call
        // falls back to false.
        var tranCount = counterReceipts.Count(r => r.Status?.Contains(ECRReceipt.ValidatedStatus) ?? false);
        // This rounded sum of TotalPrice is written to the Discounts field of both the XML and the
        // out document.
        var grossAmount = Number.Round(counterSales.Sum(sa => sa.TotalPrice), 2);
        // Every sale detail is grouped by its VAT group id, giving one VatGroupRow per group that
        // had turnover.
        var taxDetails = counterSales.SelectMany(sa => sa.Details).GroupBy(sd => sd.VATGroup.Id, sd => sd)
            .Select(vatGroupDetails => new VatGroupRow(vatGroupDetails)).ToList();

        // Configured VAT groups are merged in so that listed codes appear even with no sales. A
        // group qualifies only if its code is in the list (an empty code matches too) and the
        // registration supplies a rate for it.
        foreach (var vatGroup in VATGroup.GetAll())
        {
            var code = vatGroup.Code;
            // One specific code is remapped before the list check and the rate lookup, so both see
            // the remapped code.
            if (code == StringTable.GetString2(-1981823603))
                code = StringTable.GetString2(-1981894173);

            if (code.IsIn(new[]
                {
                    TanzaniaHardwareResources.TaxGroupExempted,
                    StringTable.GetString2(-1981894629),
                    StringTable.GetString2(-1981897636),
                    StringTable.GetString2(-1981897644),
                    StringTable.GetString2(-1981894173),
                    string.Empty
                }) && registration.GetTaxCodes().TryGetValue(code, out var vatRate))
            {
                // Rows are matched by comparing GetSequence with the VAT group id. For example,
                // group 3 with no sales has no row, so a new row with sequence 3, the code as
                // label and the rate is added.
                var row = taxDetails.FirstOrDefault(t => t.GetSequence() == vatGroup.Id);
                if (row == null)
                {
                    var newRow = new VatGroupRow();
                    newRow.SetSequence(vatGroup.Id);
                    newRow.SetLabel(code);
                    newRow.SetSubtotal(vatRate);
                    taxDetails.Add(newRow);
                }
                else
                {
                    row.SetLabel(code);
                    row.SetSubtotal(vatRate);
                }
            }
        }

        // Sorting by label fixes the order, and so the numbering, of the tax lines in both the XML
        // and the out document.
        taxDetails = taxDetails.OrderBy(t => t.GetLabel()).ToList();
        // Payments are summed per base payment type. A type with no payments is missing from the
        // dictionary, and the output then writes TransactionNoAmount for it.
        var paymentDetails = counterSales.SelectMany(sa => sa.Payments).GroupBy(p => p.BasePaymentType, p => p.Amount).ToDictionary(p => p.Key, p => p.Sum());
        // Net total for the day, taken from TotalValue and rounded to two decimals. It becomes
        // TotalAmount in the XML and DailyTotalAmount in the out document.
        var zReportNetAmount = Number.Round(counterSales.Sum(s => s.TotalValue), 2);

        // The counter-based fill runs unless all five gross counters are set, in which case the
        // groups are computed from the sales instead.
        if (counters.TotalGrossA != null && counters.TotalGrossB != null && counters.TotalGrossC != null && counters.TotalGrossD != null && counters.TotalGrossE != null)
            CalculateAndFillUnknownTaxGroups(counters, counterSales);
        else
            FillUnknownTaxGroupsFromCounters(counters);

        // The Header element leaves out the address line when the address is blank, because a null
        // child is ignored by XElement.
        var x = new XElement("CISFReport", new object[]
        {
            new XElement("DateTime", Counters.GetZReportDate(counters.CurrentZReportNumber).ToString(Warehouse.Business.Operations.Sale.EmailDateTimeFormat)),
            new XElement("Operation", "FPRINT"),
            new XElement("Header",
                new XElement("Location", registration.Name),
                string.IsNullOrWhiteSpace(registration.Address)
                    ? null
                    : new XElement("Location", registration.Address),
                new XElement("Location", "VRN: " + registration.TIN),
                new XElement("Location", "Cell: " + registration.Mobile),
                new XElement("Location", registration.City + ", " + registration.Country)),

            new XElement("VRN", registration.VRN),
            new XElement("TIN", registration.TIN),
            new XElement("TaxOffice", registration.TaxOffice),
            new XElement("RegistrationCode", registration.RegId),
            new XElement("ZNumber", counters.CurrentZReportNumber),
            new XElement("CertSerial", registration.Serial),
            new XElement("RegistrationDate",
                certificate.NotBefore.ToString(Warehouse.Business.Operations.Sale.EmailDateTimeFormat)),
            new XElement("UIN", registration.UIN),
            new XElement("OwnerTIN", TanzaniaHardwareResources.TransactionTINFake),
            new XElement("Report",
                new XElement("TotalAmount",
                    zReportNetAmount.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat)),
                new XElement("Gross", counters.GrossSales.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat)),
                new XElement("Corrections", TanzaniaHardwareResources.TransactionNoAmount),
                new XElement("Discounts", grossAmount.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat)),
                new XElement("Surcharges", TanzaniaHardwareResources.TransactionNoAmount),
                new XElement("TicketsVoid", TanzaniaHardwareResources.NoTicketsVoid),
                new XElement("TicketsVoidTotal", TanzaniaHardwareResources.TransactionNoAmount),
                new XElement("TicketsFiscal", tranCount.ToString(numberFormat)),
                new XElement("TicketsNonFiscal", TanzaniaHardwareResources.NoTicketsVoid)),
            new XElement("TaxDetails", taxDetails.SelectMany(specificTaxGroup =>
            {
                // Each tax row becomes four sibling elements under TaxDetails. The number comes
                // from the TaxGroupIndex member, which goes up by one per row and is not reset in
                // this method.
                return new[]
                {
                    new XElement("TaxRate", string.Format("{0}. {1}={2}", TaxGroupIndex++, specificTaxGroup.GetLabel(),
                        specificTaxGroup.GetVatRate().ToString(TanzaniaHardwareResources.TaxRateFormat, numberFormat))),
                    new XElement("Turnover", specificTaxGroup.GetTotal().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat)),
                    new XElement("NetAmount", specificTaxGroup.GetDiscountAmount().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat)),
                    new XElement("TaxAmount", specificTaxGroup.GetTaxAmount().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat))
                };
            })),
            new XElement("Payments",
                new[]
                {
                    new XElement("PaymentType", TanzaniaHardwareResources.PaymentTypeCash),
                    new XElement("Amount",
                        paymentDetails.TryGetValue(BasePaymentType.Cash, out var cashPayments)
                            ? cashPayments.ToString(numberFormat)
                            : TanzaniaHardwareResources.TransactionNoAmount),
                    new XElement("PaymentType", TanzaniaHardwareResources.PaymentTypeCard),
                    new XElement("Amount",
                        paymentDetails.TryGetValue(BasePaymentType.Card, out var cardPayments)
                            ? cardPayments.ToString(numberFormat)
                            : TanzaniaHardwareResources.TransactionNoAmount),
                    new XElement("PaymentType", TanzaniaHardwareResources.PaymentTypeCheque),
                    new XElement("Amount",
                        paymentDetails.TryGetValue(BasePaymentType.Cheque, out var chequePayments)
                            ? chequePayments.ToString(numberFormat)
                            : TanzaniaHardwareResources.TransactionNoAmount),
                    new XElement("PaymentType", TanzaniaHardwareResources.PaymentTypeCredit),
                    new XElement("Amount",
                        paymentDetails.TryGetValue(BasePaymentType.Credit, out var creditPayments)
                            ? creditPayments.ToString(numberFormat)
                            : TanzaniaHardwareResources.TransactionNoAmount)
                }),
            new XElement("Corrections",
                new[]
                {
                    new XElement("Type", TanzaniaHardwareResources.NoTicketsVoid),
                    new XElement("Amount", TanzaniaHardwareResources.NoTicketsVoid)
                }),
            new XElement(StringTable.GetString2(-1982032227)),
            new XElement(StringTable.GetString2(-1982032288), StringTable.GetString2(-1982032272)),
            new XElement(StringTable.GetString2(-1982032314), TanzaniaHardwareResources.TransactionTINFake)
        });

        // Formatting is turned off so the signed string is exactly the compact text of the
        // element. Any change to whitespace would change the bytes that were signed.
        var zReportXml = x.ToString(SaveOptions.DisableFormatting);

        // Only the CISFReport text is signed. The signature is then placed beside it as a sibling
        // element, not inside it.
        var zReportXmlSignature = SignWithCertificate(certificate, zReportXml);

        // The same element x is placed inside the wrapper, and the final string is also written
        // without formatting. The report therefore appears in the same unindented form that was
        // signed.
        var y = new XDocument(new XElement("InvoiceScannerData", new[]
        {
            x,
            new XElement("Signature", zReportXmlSignature)
        }));

        // The out document mirrors the XML values as strings, using the same formats and the same
        // number format.
        zReportDetails = new ZReportDocument(registration);
        zReportDetails.SetDate(now);
        zReportDetails.ZNumber = counters.CurrentZReportNumber.ToString(numberFormat);
        // This stays empty when the counters hold no previous Z-report execution.
        zReportDetails.PreviousZReportExecution = counters.LastZReportExecution?.ToString(Warehouse.Business.Fiscal.ECR.MessageFormat) ?? string.Empty;
        // The Count guards are needed because Min and Max throw on an empty sequence; with no
        // receipts both times stay empty. ActualExecutionTime is preferred and ExecutionTime is
        // used when it is null.
        zReportDetails.FirstReceiptDateTime = counterReceipts.Count > 0 ? counterReceipts.Min(r => r.ActualExecutionTime ?? r.ExecutionTime).ToString(Warehouse.Business.Fiscal.ECR.MessageFormat) : string.Empty;
        zReportDetails.LastReceiptDateTime = counterReceipts.Count > 0 ? counterReceipts.Max(r => r.ActualExecutionTime ?? r.ExecutionTime).ToString(Warehouse.Business.Fiscal.ECR.MessageFormat) : string.Empty;
        zReportDetails.RegistrationDate = certificate.NotBefore.ToString(Warehouse.Business.Operations.Sale.EmailDateTimeFormat);
        zReportDetails.DailyTotalAmount = zReportNetAmount.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.Gross = counters.GrossSales.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.Corrections = TanzaniaHardwareResources.TransactionNoAmount;
        zReportDetails.Discounts = grossAmount.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.Surcharges = TanzaniaHardwareResources.TransactionNoAmount;
        zReportDetails.TicketsVoid = TanzaniaHardwareResources.NoTicketsVoid;
        zReportDetails.TicketsVoidTotal = TanzaniaHardwareResources.TransactionNoAmount;
        zReportDetails.TicketsFiscal = tranCount.ToString(numberFormat);
        zReportDetails.TicketsNonFiscal = TanzaniaHardwareResources.NoTicketsVoid;
        // In the out document CertSerial takes deviceName, while the XML CertSerial takes
        // registration.Serial.
        zReportDetails.CertSerial = deviceName;

        // The payment list holds the same four payment types, in the same order and with the same
        // fallback, as the XML Payments element.
        zReportDetails.PaymentDetails = new List<PaymentFormData>
        {
            new PaymentFormData
            {
                PaymentType = TanzaniaHardwareResources.PaymentTypeCash,
                Amount = paymentDetails.TryGetValue(BasePaymentType.Cash, out var cashAmount)
                    ? cashAmount.ToString(numberFormat)
                    : TanzaniaHardwareResources.TransactionNoAmount
            },
            new PaymentFormData
            {
                PaymentType = TanzaniaHardwareResources.PaymentTypeCard,
                Amount = paymentDetails.TryGetValue(BasePaymentType.Card, out var cardAmount)
                    ? cardAmount.ToString(numberFormat)
                    : TanzaniaHardwareResources.TransactionNoAmount
            },
            new PaymentFormData
            {
                PaymentType = TanzaniaHardwareResources.PaymentTypeCheque,
                Amount = paymentDetails.TryGetValue(BasePaymentType.Cheque, out var chequeAmount)
                    ? chequeAmount.ToString(numberFormat)
                    : TanzaniaHardwareResources.TransactionNoAmount
            },
            new PaymentFormData
            {
                PaymentType = TanzaniaHardwareResources.PaymentTypeCredit,
                Amount = paymentDetails.TryGetValue(BasePaymentType.Credit, out var creditAmount)
                    ? creditAmount.ToString(numberFormat)
                    : TanzaniaHardwareResources.TransactionNoAmount
            }
        };

        // The out document's numbering starts at 1 on every call, unlike the TaxGroupIndex member
        // used for the XML.
        var taxGroupIndex = 1;
        var reportedIds = new HashSet<long>();
        foreach (var taxDetail in taxDetails)
        {
            // A blank label is shown as the exempted tax group code, but only in the out document;
            // the XML prints the raw label.
            var taxCode = string.IsNullOrWhiteSpace(taxDetail.GetLabel()) ? TanzaniaHardwareResources.TaxGroupExempted : taxDetail.GetLabel();
            zReportDetails.TaxDetails.Add(new TaxDetail
            {
                TaxRate = string.Format("{0}. {1}={2}", taxGroupIndex++,
                    taxCode,
                    taxDetail.GetVatRate().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat)),
                Turnover = taxDetail.GetTotal().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat),
                NetAmount = taxDetail.GetDiscountAmount().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat),
                TaxAmount = taxDetail.GetTaxAmount().ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat),
            });

            // Rows whose code is one of these two codes are recorded by sequence. They are left
            // out of the taxable totals below and counted as exempt turnover instead.
            if (taxCode.IsIn(new[] { StringTable.GetString2(-1981897644), StringTable.GetString2(-1981894173) }))
            {
                reportedIds.Add(taxDetail.GetSequence());
            }
        }

        // Totals cover only the rows not recorded above. For example, rows A with turnover 100 and
        // B with turnover 50, where B has a listed code, give TaxTotalTurnover 100 and
        // TaxTotalExemptTurnover 50.
        zReportDetails.TaxTotalTurnover = taxDetails.Where(t => !reportedIds.Contains(t.GetSequence())).Sum(t => t.GetTotal()).ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TaxTotalNet = taxDetails.Where(t => !reportedIds.Contains(t.GetSequence())).Sum(t => t.GetDiscountAmount()).ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TaxTotalVat = taxDetails.Where(t => !reportedIds.Contains(t.GetSequence())).Sum(t => t.GetTaxAmount()).ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TaxTotalExemptTurnover = taxDetails.Where(t => reportedIds.Contains(t.GetSequence())).Sum(t => t.GetTotal()).ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);

        // Reading .Value throws if a gross counter is still null after the fill step above. The
        // net and tax counters are formatted directly.
        zReportDetails.TotalGrossA = counters.TotalGrossA.Value.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalNetA = counters.TotalNetA.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalTaxA = counters.TotalTaxA.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalGrossB = counters.TotalGrossB.Value.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalNetB = counters.TotalNetB.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalTaxB = counters.TotalTaxB.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalGrossC = counters.TotalGrossC.Value.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalNetC = counters.TotalNetC.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalTaxC = counters.TotalTaxC.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalGrossD = counters.TotalGrossD.Value.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);
        zReportDetails.TotalGrossE = counters.TotalGrossE.Value.ToString(TanzaniaHardwareResources.TransactionAmountFormat, numberFormat);

        // The returned string is the whole signed wrapper document, and the out document carries
        // the matching values.
        return y.ToString(SaveOptions.DisableFormatting);
    }
}
