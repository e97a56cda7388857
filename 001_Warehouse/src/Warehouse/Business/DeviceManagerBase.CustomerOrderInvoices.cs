/*
 * Prints a customer order invoice on either a cash receipt printer or a kitchen printer, and
 * prints a sale's cash receipt through the sales data controller. Both invoice paths follow the
 * same order: check that the device supports the needed commands, announce the print start, send
 * the header, print one line per detail while reporting progress, and optionally print a sum line.
 * They then build the recipient, signature, date, payment and bank text blocks wrapped to the
 * printer's line width, and hand everything to a single end-of-document call. Every device call
 * goes through TryDeviceCommand with the options' SilentMode flag.
 */
using System;
using System.Linq;
using System.Text;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase
    {
        /// <summary>
        /// Prints the invoice in the cash receipt printer's non-fiscal mode, opening with
        /// StartReceiptDocument and finishing with EndNonFiscal followed by CloseNonFiscal.
        /// </summary>
        private void PrintCustomerOrderInvoice(FinalizeOperationOptions options, ICashReceiptPrinterController printer, bool isDuplicate)
        {
            // All three commands must be supported, because the method relies on each of them.
            var supportedCommands = ((IConnectableDevice)printer).SupportedCommands;
            if (!supportedCommands.Contains(DeviceCommands.StartReceiptDocument)
                || !supportedCommands.Contains(DeviceCommands.ReceiptNonFiscalText)
                || !supportedCommands.Contains(DeviceCommands.PrintTwoColumnReceiptText))
            {
                // Returns before OnReceiptPrintStart, so an unsupported printer gets no start
                // event, no output and no progress.
                return;
            }

            // Raised before any device command, so listeners see the start before the first line
            // is sent.
            OnReceiptPrintStart(Translator.GetString("RP_Printing_Title"), options, printer);

            var currentInvoice = options.CustomerOrderInvoice;

            var titleText = Translator.GetString("RP_Customer_Order_Invoice_Title");
            var headerLine1 = string.Format(Translator.GetString("RP_Document_Number"), currentInvoice.DocumentNumber);
            var headerLine2 = string.Format(Translator.GetString("RP_Created_On"), currentInvoice.DateString);
            // isDuplicate only selects which of two subtitle strings goes into the third header
            // line.
            var headerLine3 = isDuplicate ? Translator.GetString("RP_Customer_Order_Fiscal_Invoice_Subtitle") : Translator.GetString("RP_Customer_Order_Invoice_Subtitle");
            var supplierNumberLabel = Translator.GetString("RP_Supplier_Number") + ": " + currentInvoice.SupplierNumber;
            // The configuration flag picks between the sales-tax label and the VAT label; the
            // supplier tax number is appended in both cases.
            var taxNumberLabel = BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("RP_Supplier_Sales_Tax_Number") + ": " + currentInvoice.SupplierTaxNumber : Translator.GetString("RP_Supplier_TaxNumber") + ": " + currentInvoice.SupplierTaxNumber;

            // Opens the receipt document with the title and five header lines built above.
            TryDeviceCommand(() => printer.StartReceiptDocument(titleText, headerLine1, headerLine2, headerLine3, supplierNumberLabel, taxNumberLabel), options.SilentMode);

            var count = currentInvoice.Details.Count;
            var note = Translator.GetString("RP_Total");
            var caption = Translator.GetString("RP_Item");
            for (var i = 0; i < currentInvoice.Details.Count; i++)
            {
                // The loop variable is copied so that each lambda captures its own index rather
                // than the one shared loop variable.
                var index = i;
                // Prints a "1.", "2.", … number in the left column and the commodity name in the
                // right column, with the name trimmed to the printer's non-fiscal line width.
                TryDeviceCommand(() => printer.PrintTwoColumnReceiptText(index + 1 + ".", Str.TrimEllipsis(currentInvoice.Details[index].CommodityName, printer.NonFiscalTextCharsPerLine)), options.SilentMode);

                // Progress is the share of details printed so far; with 4 details it reports 25,
                // 50, 75 and 100. When there are no details the loop does not run, so no division
                // by zero happens.
                RaiseProgressStep((index + 1) * 100d / count, options);
            }

            // A printer without the Subtotal command gets an explicit sum line showing
            // TotalPlusVat in currency format instead.
            if (!supportedCommands.Contains(DeviceCommands.Subtotal))
            {
                var label = Translator.GetString("RP_Account_Sum_Phrase");
                var value = Currency.ToString(currentInvoice.TotalPlusVat);
                TryDeviceCommand(() => printer.PrintTwoColumnReceiptText(label, value), options.SilentMode);
            }

            // The two VAT-grouped collections are not printed here. They are handed unchanged to
            // EndNonFiscal at the end.
            var leftEntries = currentInvoice.TotalVatGrouped;
            var rightEntries = currentInvoice.VatGrouped;
            var totalLine = Translator.GetString("RP_Customer_Order_Invoice_Total") + ": " + currentInvoice.TotalPlusVatString;

            // Recipient data block. Each entry is wrapped to the printer's non-fiscal line width
            // before it is appended as its own line.
            var headerBuffer = new StringBuilder();
            headerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient") + ": " + currentInvoice.RecipientName, printer.NonFiscalTextCharsPerLine, 100, true));
            headerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient_Address") + ": " + currentInvoice.RecipientAddress, printer.NonFiscalTextCharsPerLine, 100, true));
            headerBuffer.AppendLine(Str.Wrap(BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("RP_Supplier_Sales_Tax_Number") + ": " + currentInvoice.RecipientTaxNumber : Translator.GetString("RP_Supplier_TaxNumber") + ": " + currentInvoice.RecipientTaxNumber, printer.NonFiscalTextCharsPerLine, 100, true));
            headerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Supplier_Number") + ": " + currentInvoice.RecipientNumber, printer.NonFiscalTextCharsPerLine, 100, true));
            headerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient_Liable_Person") + ": " + currentInvoice.RecipientLiablePerson, printer.NonFiscalTextCharsPerLine, 100, true));

            // Signature block: two label lines, each followed by a signature caption, with one
            // blank line separating the two pairs.
            var footerBuffer = new StringBuilder();
            footerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Provider") + ": " + currentInvoice.Recipient, printer.NonFiscalTextCharsPerLine, 100, true));
            footerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Provider_Signature"), printer.NonFiscalTextCharsPerLine, 100, true));
            footerBuffer.AppendLine();
            footerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient") + ": " + currentInvoice.Provider, printer.NonFiscalTextCharsPerLine, 100, true));
            footerBuffer.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Provider_Signature"), printer.NonFiscalTextCharsPerLine, 100, true));

            // The tax date and the payment method are wrapped separately and later joined with a
            // newline into one block.
            var lines = Str.WrapLines(Translator.GetString("RP_Customer_Order_Invoice_Tax_Date") + ": " + currentInvoice.TaxDateString, printer.NonFiscalTextCharsPerLine, 100, true);

            var extraLines = Str.WrapLines(Translator.GetString("RP_Customer_Order_Invoice_Payment_Method") + ": " + currentInvoice.PaymentMethodString, printer.NonFiscalTextCharsPerLine, 100, true);

            var trailerBuffer = new StringBuilder();
            // The payment method id is looked up in the PaymentType cache, and the base type
            // decides whether bank details are printed.
            var paymentType = PaymentType.Cache.GetById(currentInvoice.PaymentMethod);
            if (paymentType.BaseType == BasePaymentType.BankCard)
            {
                trailerBuffer.AppendLine();
                trailerBuffer.AppendLine(Str.Wrap(Document.BankLabel + ": " + currentInvoice.SupplierBankName, printer.NonFiscalTextCharsPerLine, 100, true));
                trailerBuffer.AppendLine(Str.Wrap(Document.BicLabel + ": " + currentInvoice.SupplierBankBIC, printer.NonFiscalTextCharsPerLine, 100, true));
                trailerBuffer.AppendLine(Str.Wrap(Document.IbanLabel + ": " + currentInvoice.SupplierBankAccount, printer.NonFiscalTextCharsPerLine, 100, true));
            }

            // All remaining blocks are sent in a single call. The AppendLine calls change the
            // builders in place, adding five blank lines after the signature block and two after
            // the bank block before they are passed.
            TryDeviceCommand(() =>
                printer.EndNonFiscal(
                    // invoice data
                    headerBuffer,
                    // recipient and provider footer
                    footerBuffer.AppendLine().AppendLine().AppendLine().AppendLine().AppendLine(),
                    // invoice bank transaction details (footer)
                    trailerBuffer.AppendLine().AppendLine(),
                    // invoice details (footer)
                    lines + Environment.NewLine + extraLines,
                    // total vat grouped
                    leftEntries,
                    // vat grouped
                    rightEntries,
                    // invoice total
                    totalLine), options.SilentMode);

            // The non-fiscal document is closed in a separate command after EndNonFiscal.
            TryDeviceCommand(() => printer.CloseNonFiscal(), options.SilentMode);
        }

        /// <summary>
        /// Kitchen printer version of the same invoice. It uses the KitchenPrinter commands and
        /// TextCharsPerLine as the wrap width, and the whole document is finished by
        /// KitchenPrinterEndDocument.
        /// </summary>
        private void PrintCustomerOrderInvoice(FinalizeOperationOptions options, IKitchenPrinterController printer, bool isDuplicate)
        {
            var supportedCommands = ((IConnectableDevice)printer).SupportedCommands;
            // Requires the start, print-text and end commands; if any is missing, nothing is
            // printed and no start event is raised.
            if (!supportedCommands.Contains(DeviceCommands.KitchenPrinterStartDocument)
                || !supportedCommands.Contains(DeviceCommands.KitchenPrinterPrintText)
                || !supportedCommands.Contains(DeviceCommands.KitchenPrinterEndDocument))
            {
                return;
            }

            OnReceiptPrintStart(Translator.GetString("RP_Printing_Title"), options, printer);

            var invoice = options.CustomerOrderInvoice;

            var headerLine1 = Translator.GetString("RP_Customer_Order_Invoice_Title");
            var headerLine2 = string.Format(Translator.GetString("RP_Document_Number"), invoice.DocumentNumber);
            var headerLine3 = string.Format(Translator.GetString("RP_Created_On"), invoice.DateString);
            var headerLine4 = isDuplicate ? Translator.GetString("RP_Customer_Order_Fiscal_Invoice_Subtitle") : Translator.GetString("RP_Customer_Order_Invoice_Subtitle");
            var supplierNumberLine = Translator.GetString("RP_Supplier_Number") + ": " + invoice.SupplierNumber;
            var taxNumberLine = BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("RP_Supplier_Sales_Tax_Number") + ": " + invoice.SupplierTaxNumber : Translator.GetString("RP_Supplier_TaxNumber") + ": " + invoice.SupplierTaxNumber;

            // The title goes in as the first of six header lines, because this start command has
            // no separate title parameter.
            TryDeviceCommand(() => printer.KitchenPrinterStartDocument(headerLine1, headerLine2, headerLine3, headerLine4, supplierNumberLine, taxNumberLine), options.SilentMode);

            var count = invoice.Details.Count;
            var extraLine1 = Translator.GetString("RP_Total");
            var extraLine2 = Translator.GetString("RP_Item");
            for (var i = 0; i < invoice.Details.Count; i++)
            {
                var index = i;
                // Unlike the receipt printer call, KitchenPrinterPrintText also receives
                // SilentMode directly, in addition to the TryDeviceCommand wrapper.
                TryDeviceCommand(() => printer.KitchenPrinterPrintText(index + 1 + ".", Str.TrimEllipsis(invoice.Details[index].CommodityName, printer.TextCharsPerLine), options.SilentMode), options.SilentMode);

                // Same progress rule as the receipt path: the percentage of details printed so
                // far.
                RaiseProgressStep((index + 1) * 100d / count, options);
            }

            // This checks the Subtotal command even on the kitchen printer. Without it, a sum line
            // with TotalPlusVat is printed as text.
            if (!supportedCommands.Contains(DeviceCommands.Subtotal))
            {
                var label = Translator.GetString("RP_Account_Sum_Phrase");
                var value = Currency.ToString(invoice.TotalPlusVat);
                TryDeviceCommand(() => printer.KitchenPrinterPrintText(label, value, options.SilentMode), options.SilentMode);
            }

            var totals = invoice.TotalVatGrouped;
            var adjustments = invoice.VatGrouped;
            var grandTotalLine = Translator.GetString("RP_Customer_Order_Invoice_Total") + ": " + invoice.TotalPlusVatString;

            // Recipient block, wrapped to the kitchen printer's TextCharsPerLine.
            var notesBuilder = new StringBuilder();
            notesBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient") + ": " + invoice.RecipientName, printer.TextCharsPerLine, 100, true));
            notesBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient_Address") + ": " + invoice.RecipientAddress, printer.TextCharsPerLine, 100, true));
            notesBuilder.AppendLine(Str.Wrap(BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("RP_Supplier_Sales_Tax_Number") + ": " + invoice.RecipientTaxNumber : Translator.GetString("RP_Supplier_TaxNumber") + ": " + invoice.RecipientTaxNumber, printer.TextCharsPerLine, 100, true));
            notesBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Supplier_Number") + ": " + invoice.RecipientNumber, printer.TextCharsPerLine, 100, true));
            notesBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient_Liable_Person") + ": " + invoice.RecipientLiablePerson, printer.TextCharsPerLine, 100, true));

            var footerBuilder = new StringBuilder();
            footerBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Provider") + ": " + invoice.Recipient, printer.TextCharsPerLine, 100, true));
            footerBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Provider_Signature"), printer.TextCharsPerLine, 100, true));
            footerBuilder.AppendLine();
            footerBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Recipient") + ": " + invoice.Provider, printer.TextCharsPerLine, 100, true));
            footerBuilder.AppendLine(Str.Wrap(Translator.GetString("RP_Customer_Order_Invoice_Provider_Signature"), printer.TextCharsPerLine, 100, true));

            var lines = Str.WrapLines(Translator.GetString("RP_Customer_Order_Invoice_Tax_Date") + ": " + invoice.TaxDateString, printer.TextCharsPerLine, 100, true);

            var trailerLines = Str.WrapLines(Translator.GetString("RP_Customer_Order_Invoice_Payment_Method") + ": " + invoice.PaymentMethodString, printer.TextCharsPerLine, 100, true);

            var closingBuilder = new StringBuilder();
            // Bank details are added only when the payment type's base type is BankCard.
            var paymentType = PaymentType.Cache.GetById(invoice.PaymentMethod);
            if (paymentType.BaseType == BasePaymentType.BankCard)
            {
                closingBuilder.AppendLine();
                closingBuilder.AppendLine(Str.Wrap(Document.BankLabel + ": " + invoice.SupplierBankName, printer.TextCharsPerLine, 100, true));
                closingBuilder.AppendLine(Str.Wrap(Document.BicLabel + ": " + invoice.SupplierBankBIC, printer.TextCharsPerLine, 100, true));
                closingBuilder.AppendLine(Str.Wrap(Document.IbanLabel + ": " + invoice.SupplierBankAccount, printer.TextCharsPerLine, 100, true));
            }

            // Sends every block in one call, with five blank lines added after the signature block
            // and two after the bank block.
            TryDeviceCommand(() =>
            {
                printer.KitchenPrinterEndDocument(
                    // invoice data
                    notesBuilder,
                    // recipient and provider footer
                    footerBuilder.AppendLine().AppendLine().AppendLine().AppendLine().AppendLine(),
                    // invoice bank transaction details (footer)
                    closingBuilder.AppendLine().AppendLine(),
                    // invoice details (footer)
                    lines + Environment.NewLine + trailerLines,
                    // total vat grouped
                    totals,
                    // vat grouped
                    adjustments,
                    // invoice total
                    grandTotalLine);
            }, options.SilentMode);
        }

        /// <summary>
        /// Prints a sale's cash receipt through salesDataController. It returns without doing
        /// anything when there is no controller or when the controller lacks PrintCashReceipt.
        /// </summary>
        private void PrintSaleCashReceipt(FinalizeOperationOptions options)
        {
            // If there is no sales data controller don't do anything
            if (salesDataController == null)
                return;

            // If the sales data controller does not support cash receipt return
            if (!((IConnectableDevice)salesDataController).SupportedCommands.Contains(DeviceCommands.PrintCashReceipt))
                return;

            // options.Sale takes precedence, and CashReceiptSale is used only when Sale is null.
            var sale = options.Sale ?? options.CashReceiptSale;

            // The workflow manager is notified with the controller and the sale before the device
            // owner is set and before printing starts.
            BusinessDomain.WorkflowManager.OnPrintingCashReceipt(salesDataController, sale);

            ((IConnectableDevice)salesDataController).Owner = device;

            // The finally block makes sure OnReceiptPrintEnd runs even when the workflow check
            // throws or the device command fails.
            try
            {
                OnReceiptPrintStart(Translator.GetString("RP_Printing_Title"), options, salesDataController);

                // If the workflow rejects the sale, a HardwareErrorException with the
                // SC_Workflow_OnSaleItemEvaluating error state stops the print before any receipt
                // command is sent.
                if (!BusinessDomain.WorkflowManager.OnSaleItemEvaluating(sale))
                    throw new HardwareErrorException(new ErrorState("SC_Workflow_OnSaleItemEvaluating"));

                // The whole receipt is printed by one controller command that takes the sale
                // object.
                TryDeviceCommand(() => salesDataController.PrintCashReceipt(sale), options.SilentMode);
            }
            finally
            {
                // Pairs with the OnReceiptPrintStart call made at the start of the try block.
                OnReceiptPrintEnd(options);
            }
        }
    }
}
