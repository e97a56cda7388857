/*
 * Lays out receipt and Z report text for a fiscal printer driver by overriding parts of the base
 * receipt printer. The custom layout applies only when a Sale carries a Signature or the document
 * is a ZReportDocument; other operations and documents go to the base implementation.
 * PrintAlignedText does not print anything itself: it queues lines in pendingLines, and
 * PrintFooter prints them after the signature block and before the base footer. So any aligned
 * text for a receipt must be queued before PrintFooter runs. FitLine and FormatPercentLine only
 * build strings, sized against the printer's fiscal characters per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using TextAlign = Warehouse.Business.Devices.DriverBase.TextAlign;

internal sealed class ClsReceiptPrinter<TConnector> : LocalizedReceiptPrinter<TConnector> where TConnector : DeviceConnector, new()
{
    /// <summary>
    /// Lines queued by PrintAlignedText, created on first use and emptied by PrintFooter once
    /// printed, so one receipt's lines do not carry into the next.
    /// </summary>
    List<KeyValuePair<string, TextAlign>> pendingLines;

    public ClsReceiptPrinter(FiscalPrinterDriver3<TConnector> printer)
        : base(printer)
    {
    }

    /// <summary>
    /// Replaces the pre-footer with a fiscal signature block when the sale has a Signature. The
    /// block has a heading, a logo, seller and device details, buyer details, receipt counters and
    /// the fiscal date and time.
    /// </summary>
    public override void PrintPreFooter(string text, Operation operation)
    {
        if (operation is Sale && (operation as Sale).Signature != null)
        {
            Printer.SetAlignment(TextAlign.Center);

            // Turns double width and height off for the block; the owner's settings are restored
            // at the end of the method.
            Printer.SetDoubleText(false, false);

            var signature = (operation as Sale).Signature;
            // Device fields such as city, telephone, TIN, VRN, serial, UIN and tax office are read
            // from this newly created FiscalReceipt.
            var deviceInfo = new FiscalReceipt();

            Printer.PrintFreeText("Semnatura fiscala");
            Printer.PrintBitmap(LogoResources.GetLogoBitmap(), LogoResources.GetLogoWidth(), LogoResources.GetLogoHeight(), 70);
            Printer.PaperFeed();

            string dateText, timeText;
            string headerText = Printer.Owner.HeaderText;
            if (!String.IsNullOrEmpty(headerText))
            {
                // Empty lines are dropped, so the first three non-empty header lines each replace
                // one seller line. If there are fewer, the missing ones fall back to the signature
                // or device values. Header text made only of line breaks gives an empty array, so
                // all three lines fall back.
                var headerLines = headerText.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (headerLines.Length > 0)
                    Printer.PrintFormattedLines(headerLines[0]);
                else
                    Printer.PrintFreeText(signature.CompanyName);
                if (headerLines.Length > 1)
                    Printer.PrintFormattedLines(headerLines[1]);
                else
                    Printer.PrintFreeText(signature.CompanyAddress + " " + deviceInfo.City);
                if (headerLines.Length > 2)
                    Printer.PrintFormattedLines(headerLines[2]);
                else
                    Printer.PrintFreeText(deviceInfo.Telephone);
            }
            else
            {
                Printer.PrintFreeText(signature.CompanyName);
                Printer.PrintFreeText(signature.CompanyAddress + " " + deviceInfo.City);
                Printer.PrintFreeText(deviceInfo.Telephone);
            }

            Printer.PrintFreeText(deviceInfo.TIN);
            Printer.PrintFreeText(deviceInfo.VRN);
            Printer.PrintFreeText("Serial: " + deviceInfo.SerialNumber);
            Printer.PrintFreeText("UIN: " + deviceInfo.UIN);
            Printer.PrintFreeText("Dir. Finante: " + deviceInfo.TaxOffice);
            // A dash rule spans the full non-fiscal line width.
            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            Printer.PaperFeed();

            Printer.SetAlignment(TextAlign.Left);
            Printer.PrintFreeText("Cumparator: " + signature.CustomerName);
            Printer.PrintFreeText("Tip doc.: " + signature.CustomerIdType);
            Printer.PrintFreeText("Serie/CNP: " + signature.CustomerId);
            Printer.PrintFreeText("Telefon: " + signature.CustomerTelephone);
            Printer.PrintFreeText("CUI: " + signature.CustomerTaxNumber);
            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));

            Printer.PrintFreeText(String.Format("Receipt No.:{0}", signature.ReceiptId));
            Printer.PrintFreeText(String.Format("Z:{0}  No.:{1}", signature.ZReportId, signature.DailyReceiptId));

            dateText = "Data: " + BusinessDomain.GetFormattedDate(signature.FiscalDateTime);
            timeText = "Ora: " + signature.FiscalDateTime.ToString("HH:mm:ss");
            // Date and time share one line only when their lengths plus one stay below the width,
            // which leaves a gap of at least two spaces. The date is padded so the time ends at
            // the right edge. For example, at width 32, "Ora: 10:15:00" (13 chars) pushes the date
            // padding to 19. Otherwise each goes on its own line.
            if (dateText.Length + timeText.Length + 1 < Printer.NonFiscalTextCharsPerLine)
                Printer.PrintFreeText(dateText.PadRight(Printer.NonFiscalTextCharsPerLine - timeText.Length) + timeText);
            else
            {
                Printer.PrintFreeText(dateText);
                Printer.PrintFreeText(timeText);
            }

            // Restores the owner's double text settings that were switched off at the start.
            Printer.SetDoubleText(Printer.Owner.DoubleTextWidth, Printer.Owner.DoubleTextHeight);
        }
        else
            base.PrintPreFooter(text, operation);
    }

    /// <summary>
    /// Only queues the text and its alignment; PrintFooter prints the queue.
    /// </summary>
    public override void PrintAlignedText(string text, TextAlign align)
    {
        if (pendingLines == null)
            pendingLines = new List<KeyValuePair<string, TextAlign>>();
        pendingLines.Add(new KeyValuePair<string, TextAlign>(text, align));
    }

    /// <summary>
    /// Builds an item line of quantity, price and total, followed by the tax code and index; a
    /// blank index becomes "1". If the full form plus the tax code and a space does not fit, it
    /// tries "quantity = total", then "quantity x price", then an empty string.
    /// </summary>
    public override string FitLine(string price, string quantity, string total, string taxCode, string taxIndex)
    {
        if (string.IsNullOrWhiteSpace(taxIndex))
            taxIndex = "1";
        taxCode = taxCode + " x " + taxIndex;

        var line = quantity + " x " + price + " = " + total;
        if (line.Length + taxCode.Length + 1 > Printer.FiscalTextCharsPerLine)
        {
            line = quantity + " = " + total;
            if (line.Length + taxCode.Length + 1 > Printer.FiscalTextCharsPerLine)
            {
                line = quantity + " x " + price;
                if (line.Length + taxCode.Length + 1 > Printer.FiscalTextCharsPerLine)
                    line = string.Empty;
            }
        }

        // Padding only shows when the line is shorter than padWidth, because PadRight never
        // shortens a string. For example, at width 32 with line "2 x 1.50 = 3.00" (15) and taxCode
        // "A x 1" (5), half is 8 and padWidth is 3. The separator is added and the result is "2 x
        // 1.50 = 3.00 A x 1". With an empty line, half is 16 and padWidth is 11, giving 11 spaces
        // and then the tax code.
        if (line.Length + taxCode.Length + 1 < Printer.FiscalTextCharsPerLine)
        {
            var half = (Printer.FiscalTextCharsPerLine - line.Length) / 2;
            var padWidth = Math.Max(half - taxCode.Length, 1);

            var separator = string.Empty;
            if (padWidth <= line.Length)
                separator = " ";
            line = line.PadRight(padWidth) + separator + taxCode;
        }
        else
            line = line + " " + taxCode;

        return line;
    }

    /// <summary>
    /// The percent argument is not used. The absolute rounded total is right-aligned after "TOTAL:"
    /// in width minus 9 characters. At width 32 the padded total takes 23 characters, so the whole
    /// string is 29.
    /// </summary>
    public override string FormatPercentLine(double percent, double total)
    {
        var totalText = Currency.ToString(Math.Abs(Currency.Round(total, PriceType.Sale)), PriceType.Sale);
        return "TOTAL:" + totalText.PadLeft(Printer.FiscalTextCharsPerLine - 8 - 1);
    }

    public override void PrintTotal(double baseTotal, double grandTotal, Dictionary<long, double> vatAmounts)
    {
        // The VAT total is summed over all groups, and the taxed amount is the base total minus
        // that VAT. For example, a base total of 119 with VAT of 19 prints 100.
        var vatTotal = vatAmounts.Sum(s => s.Value);
        var taxedAmount = baseTotal - vatTotal;
        Printer.PrintLabelValue("Op. taxat la prag", Currency.ToString(taxedAmount, PriceType.Sale), '.');
        // The non-taxed line appears only when the grand total differs from the base total, and it
        // prints their difference. For example, a grand total of 125 with a base total of 119
        // prints 6.
        if (!Number.IsEqualTo(grandTotal, baseTotal))
            Printer.PrintLabelValue("Op. nontaxate", Currency.ToString((grandTotal - baseTotal), PriceType.Sale), '.');
        PrintVatBreakdown(vatAmounts);
        Printer.PrintLabelValue("Total TVA", Currency.ToString(vatTotal, PriceType.Sale), '.');
        Printer.PrintLabelValue("Op. de baza", Currency.ToString(baseTotal, PriceType.Sale), '.');
    }

    /// <summary>
    /// Builds one dotted label/amount line per VAT group, with the amount right-aligned at the
    /// non-fiscal width. A blank group code becomes "1". Groups whose code is missing from the tax
    /// codes returned by FiscalReceipt.GetResponse() are skipped, so the result can be shorter than
    /// the input or empty.
    /// </summary>
    protected override List<string> BuildVatLines(List<KeyValuePair<VATGroup, double>> vatGroups)
    {
        var lines = new List<string>();
        foreach (var vatGroup in vatGroups)
        {
            var code = String.IsNullOrWhiteSpace(vatGroup.Key.Code) ? "1" : vatGroup.Key.Code;

            double rate;
            if (FiscalReceipt.GetResponse().GetTaxCodes().TryGetValue(code, out rate))
            {
                var label = "TVA " + code + " " + Percent.ToString(rate);
                var amount = Currency.ToString(vatGroup.Value, PriceType.Sale);
                // If the label is already at least as wide as the space left, no dots are added
                // and the line overflows.
                lines.Add(label.PadRight(Printer.NonFiscalTextCharsPerLine - amount.Length, '.') + amount);
            }
        }
        return lines;
    }

    public override void PrintFooter(Operation operation)
    {
        var sale = operation as Sale;
        // The verification code, QR code and thanks are printed only for a Sale with a Signature.
        // Queued aligned lines are printed in every case.
        if (sale != null && sale.Signature != null)
        {
            Printer.PaperFeed();
            Printer.SetAlignment(TextAlign.Center);
            Printer.PrintFreeText("Codul de verificare a bonului fiscal:");
            Printer.PrintFreeText(sale.Signature.ReceiptVerificationCode);
            Printer.PrintQRCode(sale.Signature.ReceiptVerificationQRCode);
            Printer.PaperFeed();
            Printer.PrintFreeText("Multumim!");
        }

        if (pendingLines?.Count > 0)
        {
            // Queued lines are aligned to the fiscal width here, not the non-fiscal width, and
            // printed in the order they were queued.
            foreach (var pendingLine in pendingLines)
                Printer.PrintFreeText(DriverBase.GetAlignedString(pendingLine.Key, Printer.FiscalTextCharsPerLine, pendingLine.Value));
            pendingLines.Clear();
        }

        base.PrintFooter(operation);
    }

    /// <summary>
    /// Prints a Z report in full itself: header, counters, payments, per-rate tax details, totals
    /// and certificate serial. It then feeds the paper, cuts, sends the end of print and returns
    /// true. Any other document type is passed to the base implementation.
    /// </summary>
    public override bool ShouldPrintDocument(DocumentBase document, int blankLinesBeforeCut)
    {
        var zReport = document as ZReportDocument;
        if (zReport != null)
        {
            Printer.SetAlignment(TextAlign.Center);

            Printer.SetDoubleText(false, false);
            Printer.PrintFreeText("Semnatura fiscala");
            Printer.PrintBitmap(LogoResources.GetLogoBitmap(), LogoResources.GetLogoWidth(), LogoResources.GetLogoHeight(), 70);

            Printer.PaperFeed();

            Printer.PrintFreeText(zReport.Company);
            Printer.PrintFreeText(zReport.Address);
            Printer.PrintFreeText(zReport.City);
            Printer.PrintFreeText(zReport.Telephone);
            Printer.PrintFreeText(zReport.TIN);
            Printer.PrintFreeText(zReport.VRN);
            Printer.PrintFreeText("Serial: " + zReport.Serial);
            Printer.PrintFreeText("UIN: " + zReport.UIN);
            Printer.PrintFreeText("Dir. Finante: " + zReport.TaxOffice);

            Printer.PaperFeed();

            Printer.SetAlignment(TextAlign.Left);

            var dateText = "Data: " + zReport.DateValue;
            var timeText = "Ora: " + zReport.TimeValue;
            // The date/time line has no fit check here. When the date is wider than the remaining
            // space, PadRight does nothing and the two parts are joined with no gap.
            Printer.PrintFreeText(dateText.PadRight(Printer.NonFiscalTextCharsPerLine - timeText.Length) + timeText);

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            Printer.SetAlignment(TextAlign.Center);
            Printer.SetDoubleText(false, true);
            Printer.PrintFreeText("RAPORT Z");
            Printer.SetDoubleText(false, false);
            Printer.SetAlignment(TextAlign.Left);
            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            // The Z number and previous Z report lines are printed at double height, which is
            // turned off again before the daily totals.
            Printer.SetDoubleText(false, true);
            Printer.PrintLabelValue("Raport Z #", zReport.ZNumber, ' ');
            Printer.PrintLabelValue("Precedent raport Z", zReport.PreviousZReportExecution, ' ');
            Printer.SetDoubleText(false, false);

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            Printer.PrintLabelValue("Total zilnic LEI", zReport.DailyTotalAmount, ' ');
            Printer.PrintLabelValue("Corectie bon", zReport.Corrections, ' ');
            Printer.PrintLabelValue("Discount", zReport.Discounts, ' ');
            Printer.PrintLabelValue("Marcation", zReport.Surcharges, ' ');
            Printer.PrintLabelValue("Bonuri stornate", zReport.TicketsVoid, ' ');
            Printer.PrintLabelValue("Total bonuri stornate", zReport.TicketsVoidTotal, ' ');
            Printer.PrintLabelValue("Primul bon fiscal", zReport.FirstReceiptDateTime, ' ');
            Printer.PrintLabelValue("Ultimul bon fiscal", zReport.LastReceiptDateTime, ' ');
            Printer.PrintLabelValue("Bonuri fiscale", zReport.TicketsFiscal, ' ');
            Printer.SetDoubleText(false, false);

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            Printer.SetAlignment(TextAlign.Center);
            Printer.SetDoubleText(false, true);
            Printer.PrintFreeText("INCASARI");
            Printer.SetDoubleText(false, false);
            Printer.SetAlignment(TextAlign.Left);

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));

            // One label/value line per payment form; a null payment type prints as an empty label.
            foreach (PaymentFormData payment in zReport.PaymentDetails)
            {
                Printer.PrintLabelValue(payment.PaymentType ?? string.Empty, payment.Amount, ' ');
            }

            Printer.SetDoubleText(false, false);

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            Printer.SetAlignment(TextAlign.Center);
            Printer.SetDoubleText(false, true);
            Printer.PrintFreeText("Deschidere zi");
            Printer.SetDoubleText(false, false);
            Printer.SetAlignment(TextAlign.Left);

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));

            // Each tax rate gets its rate text, three amounts and a blank feed.
            foreach (TaxDetail taxDetail in zReport.TaxDetails)
            {
                Printer.PrintFreeText(taxDetail.TaxRate);
                Printer.PrintLabelValue("CA lei", taxDetail.Turnover, ' ');
                Printer.PrintLabelValue("TVA", taxDetail.NetAmount, ' ');
                Printer.PrintLabelValue("TVA lei", taxDetail.TaxAmount, ' ');
                Printer.PaperFeed();
            }

            Printer.SetDoubleText(false, true);
            Printer.PrintFreeText("Taxe");
            Printer.SetDoubleText(false, false);

            Printer.PrintLabelValue("CA taxabil", zReport.TaxTotalTurnover, ' ');
            Printer.PrintLabelValue("TVA taxabil", zReport.TaxTotalNet, ' ');
            Printer.PrintLabelValue("Total TVA", zReport.TaxTotalVat, ' ');
            Printer.PrintLabelValue("Scutiri", zReport.TaxTotalExemptTurnover, ' ');

            Printer.SetDoubleText(false, true);
            Printer.PrintFreeText("Cifra afaceri");
            Printer.SetDoubleText(false, false);

            Printer.PrintLabelValue("CA categoria A", zReport.TotalGrossA, ' ');
            Printer.PrintLabelValue("TVA categoria A", zReport.TotalNetA, ' ');
            Printer.PrintLabelValue("Total TVA categoria A", zReport.TotalTaxA, ' ');

            Printer.PrintLabelValue("CA categoria B", zReport.TotalGrossB, ' ');
            Printer.PrintLabelValue("TVA categoria B", zReport.TotalNetB, ' ');
            Printer.PrintLabelValue("Total TVA categoria B", zReport.TotalTaxB, ' ');

            Printer.PrintLabelValue("CA categoria C", zReport.TotalGrossC, ' ');
            Printer.PrintLabelValue("TVA categoria C", zReport.TotalNetC, ' ');
            Printer.PrintLabelValue("Total TVA categoria C", zReport.TotalTaxC, ' ');

            Printer.PrintLabelValue("CA tranzactii degrevate HoReCa", zReport.TotalGrossD, ' ');

            Printer.PrintLabelValue("CA taxabila LEI", zReport.TotalGrossE, ' ');
            Printer.PrintLabelValue("Total CA taxabila", zReport.Gross, ' ');

            Printer.PrintTextNonFiscal(new string('-', Printer.NonFiscalTextCharsPerLine));
            Printer.PrintLabelValue("Serie certificat", zReport.CertSerial, ' ');

            Printer.SetAlignment(TextAlign.Center);
            Printer.PrintFreeText("Multumim!");
            Printer.SetAlignment(TextAlign.Left);

            // Restores the owner's double text settings before the feed and cut.
            Printer.SetDoubleText(Printer.Owner.DoubleTextWidth, Printer.Owner.DoubleTextHeight);

            // Extra blank lines are fed only for a positive count; zero or a negative count goes
            // straight to the cut.
            if (blankLinesBeforeCut > 0)
                Printer.PaperFeed(blankLinesBeforeCut);

            Printer.PaperCut();
            Printer.SendPrintEnd();

            return true;
        }
        else
            return base.ShouldPrintDocument(document, blankLinesBeforeCut);
    }
}
