/*
 * Small holder classes carry the state for printing invoice receipts, kitchen tickets of changed
 * order lines, fiscal payments and VAT lines, and for connecting devices. The caller fills each
 * holder's public fields, then calls its one or two methods, which read those fields and send text
 * or commands to a printer or device. Several holders keep a Session reference to a wider print
 * context and reach the manager's cash receipt printer or the order info through it. An invoice
 * receipt reads top to bottom when PrintHeader runs before PrintBody.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Device = Warehouse.Business.Entities.Device;
using Invoice = Warehouse.Business.Documents.Invoice;

namespace Warehouse.Business;

public abstract partial class DeviceManagerBase : IDisposable
{
    /// <summary>
    /// The caller must set every field before printing; the methods use them without null checks,
    /// and the header line fields are centred as given.
    /// </summary>
    private sealed class InvoiceReceiptContext
    {
        public IKitchenPrinterController Printer;
        public string HeaderLine1;
        public string HeaderLine2;
        public string HeaderLine3;
        public string HeaderLine4;
        public Invoice Invoice;
        public string TaxNumberLine;
        public string SupplierNumberLine;
        public string ExtraLine1;
        public string ExtraLine2;
        public SortedDictionary<string, string> Totals;
        public SortedDictionary<string, string> Adjustments;
        public string GrandTotalLine;
        public StringBuilder NotesBuilder;
        public StringBuilder FooterBuilder;
        public string[] Lines;
        public string[] TrailerLines;
        public StringBuilder ClosingBuilder;

        internal void PrintHeader()
        {
            // Every line is centred or aligned to the printer's own character width, so one layout
            // fits printers of different widths.
            var width = Printer.TextCharsPerLine;

            Printer.PrintFreeText(Str.AlignCenter(HeaderLine1, width, ' '));
            Printer.PrintFreeText(Str.AlignCenter(HeaderLine2, width, ' '));
            Printer.PrintFreeText(Str.AlignCenter(HeaderLine3, width, ' '));
            Printer.PrintFreeText(Str.AlignCenter(HeaderLine4, width, ' '));
            Printer.PrintFreeText(string.Empty);

            foreach (var line in Str.WrapLines(Invoice.SupplierName, width, 3, true))
            {
                Printer.PrintFreeText(Str.AlignCenter(line, width, ' '));
            }

            if (!string.IsNullOrWhiteSpace(Invoice.SupplierAddress))
            {
                foreach (var line in Str.WrapLines(Invoice.SupplierAddress, width, 3, true))
                {
                    Printer.PrintFreeText(Str.AlignCenter(line, width, ' '));
                }
            }

            // This tests the invoice's tax number, not TaxNumberLine, so a prebuilt line is
            // skipped whenever the invoice has no tax number; the supplier number below works the
            // same way.
            if (!string.IsNullOrWhiteSpace(Invoice.SupplierTaxNumber))
            {
                Printer.PrintFreeText(Str.AlignCenter(TaxNumberLine, width, ' '));
            }

            if (!string.IsNullOrWhiteSpace(Invoice.SupplierNumber))
            {
                Printer.PrintFreeText(Str.AlignCenter(SupplierNumberLine, width, ' '));
            }

            Printer.PaperFeed();
        }

        internal void PrintBody()
        {
            Printer.PaperFeed();

            // SortedDictionary yields totals in key order, not in the order they were added, so
            // the label text sets the printed order.
            foreach (var total in Totals)
            {
                Printer.PrintFreeText(Str.AlignRight(total.Key + StringTable.GetString2(-1981907729) + total.Value,
                    Printer.TextCharsPerLine));
            }

            foreach (var adjustment in Adjustments)
            {
                Printer.PrintFreeText(Str.AlignRight(adjustment.Key + StringTable.GetString2(-1981907729) + adjustment.Value,
                    Printer.TextCharsPerLine));
            }

            Printer.PrintFreeText(Str.AlignRight(GrandTotalLine, Printer.TextCharsPerLine));
            Printer.PaperFeed();

            // Splitting on '\n' prints a trailing newline as one blank line at the end.
            foreach (var str in NotesBuilder.ToString().Split('\n'))
            {
                Printer.PrintFreeText(str);
            }

            Printer.PrintFreeText(DriverBase.GetSeparatorLine(Printer.TextCharsPerLine));

            foreach (var str in FooterBuilder.ToString().Split('\n'))
            {
                Printer.PrintFreeText(str);
            }

            Printer.PrintFreeText(DriverBase.GetSeparatorLine(Printer.TextCharsPerLine));

            foreach (var str in Lines)
            {
                Printer.PrintFreeText(str);
            }

            foreach (var str in TrailerLines)
            {
                Printer.PrintFreeText(str);
            }

            foreach (var str in ClosingBuilder.ToString().Split('\n'))
            {
                Printer.PrintFreeText(str);
            }
        }
    }

    /// <summary>
    /// Prints one line of the reference sale for a kitchen ticket, showing only how its quantity
    /// has changed.
    /// </summary>
    private sealed class DeltaLinePrinter
    {
        public int LineIndex;
        public DeltaPrintContext Session;

        internal void PrintSaleLine()
        {
            var info = Session.orderInfo;
            var printer = info.Printer;
            var detail = info.ReferenceSale.Details[LineIndex];

            // Only the first line prints the location heading, with a separator above it when the
            // current sale already has lines.
            if (LineIndex == 0)
            {
                if (info.CurrentSale.Details.Count > 0)
                {
                    printer.PrintFreeText(info.Separator);
                }

                printer.PrintFreeText(Session.location);
                printer.PaperFeed();
            }

            var name = detail.ItemName2;

            // Long names are cut to the printer width, not wrapped: with a width of 32, a
            // 40-character name prints its first 32 characters.
            if (name.Length > printer.TextCharsPerLine)
            {
                name = name.Substring(0, printer.TextCharsPerLine);
            }

            printer.PrintFreeText(name);

            // Worked example: quantity 5 with original 3 gives +2 and prints through the first
            // branch; quantity 1 with original 3 gives -2 and prints 2 with Session.partnerUic. A
            // delta of zero prints only the name.
            var delta = detail.Quantity - detail.OriginalQuantity;

            if (delta > 0d)
            {
                printer.PrintFreeText(FormatAmountLine(printer.TextCharsPerLine, Session.partner, delta,
                    detail.MUnitName, info.PrintPrices, detail.PriceOutPlusVAT, true));
                printer.PaperFeed();
            }
            else if (delta < 0d)
            {
                printer.PrintFreeText(FormatAmountLine(printer.TextCharsPerLine, Session.partnerUic, -delta,
                    detail.MUnitName, info.PrintPrices, detail.PriceOutPlusVAT, true));
                printer.PaperFeed();
            }

            // The old and new notes are printed only when notes are not skipped and the two
            // differ.
            if (!info.Options.SkipPrintingNotes && !Str.IsEqualTo(detail.OriginalNote, detail.Note, false, null))
            {
                printer.PrintFreeText(Session.originalNoteHeader);

                foreach (var str in SplitPrintingNotes(info.Options, detail.OriginalNote, true))
                {
                    printer.PrintFreeText(str);
                }

                printer.PaperFeed();
                printer.PrintFreeText(Session.orderCode);

                foreach (var str in SplitPrintingNotes(info.Options, detail.Note, true))
                {
                    printer.PrintFreeText(str);
                }

                printer.PaperFeed();
            }
        }
    }

    private sealed class PaymentPrintContext
    {
        public Payment PaymentRecord;
        public ItemPrintContext Session;

        /// <summary>
        /// Forwards the payment's quantity, base type and type id to the cash receipt printer.
        /// </summary>
        internal void PostPayment()
        {
            Session.Manager.cashReceiptPrinter.Payment(PaymentRecord.Quantity, PaymentRecord.Type.BaseType,
                PaymentRecord.TypeId);
        }
    }

    private sealed class VatGroupDiscountContext
    {
        public KeyValuePair<VATGroup, double> VatEntry;
        public ItemPrintContext Session;

        internal void AddVatItem()
        {
            var printer = Session.Manager.cashReceiptPrinter;
            // Session overrides take precedence, so every VAT group line can be sent with one
            // forced rate and tax group.
            var vat = Session.VatOverride ?? VatEntry.Key.VatValue;
            var taxGroup = Session.TaxGroupOverride ?? VatEntry.Key.CodeValue;

            // One item per VAT group, with quantity 1 and the group's amount as its value.
            printer.AddItem(StringTable.GetString2(-1981897511), Session.Message, 1d, Session.MeasureUnit,
                VatEntry.Value, vat, 0d, taxGroup);
        }
    }

    private sealed class VatGroupContext
    {
        public VATGroup Group;

        internal bool Matches(SaleDetail detail)
        {
            // True only for details that belong to this group but carry a VAT percent different
            // from the group's current rate.
            return detail.VatGroupId == Group.Id && !Number.IsEqualTo(detail.VatPercent, Group.VatValue);
        }
    }

    private sealed class KitchenTotalContext
    {
        public string Label;
        public string Value;
        public InvoiceReceiptContext Receipt;

        internal void PrintTotalLine()
        {
            Receipt.Printer.PaperFeed();
            // The label is padded with dots so the value ends at the right edge: with width 32 and
            // value "12.50" the label is padded to 27 characters. A label longer than that is not
            // cut, and a value wider than the line gives PadRight a negative width, which throws.
            Receipt.Printer.PrintFreeText(Label.PadRight(Receipt.Printer.TextCharsPerLine - Value.Length, '.') + Value);
        }
    }

    private sealed class ConnectDeviceContext
    {
        public IConnectableDevice Device;
        public Device DeviceInfo;

        internal void Connect()
        {
            // Connects using the parameters stored in the device record.
            Device.Connect(DeviceInfo.GetParameters());
        }
    }

    private sealed partial class InvoiceTotalsContext
    {
        /// <summary>
        /// These fields mirror the totals, notes, footer, lines and closing fields of
        /// InvoiceReceiptContext, and Session links them to the invoice print context.
        /// </summary>
        public SortedDictionary<string, string> Totals;
        public SortedDictionary<string, string> Adjustments;
        public string GrandTotalLine;
        public StringBuilder NotesBuilder;
        public StringBuilder FooterBuilder;
        public string[] Lines;
        public StringBuilder ClosingBuilder;
        public InvoicePrintContext Session;
    }
}
