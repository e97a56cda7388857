/*
 * Prints a finalized operation on the fiscal receipt printer. PrintOperation formats every footer
 * text up front from translated templates and operation fields. Then, inside one TryDeviceCommand
 * call, it prepares the device, opens the receipt and prints the footer block for the original
 * and, if enabled, again for a copy. PrepareFiscalOperation sends a setup command only when it
 * appears in the printer's SupportedCommands. The two footer passes share the beforePrint
 * callback, and it fires at most once.
 */
using System;
using System.Globalization;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase : IDisposable
    {
        
        /// <summary>
        /// All footer strings are formatted before TryDeviceCommand starts. beforePrint runs just
        /// before the first footer that actually prints.
        /// </summary>
        private void PrintOperation(FinalizeOperationOptions options, Operation operation, string saleCodeTemplate, bool isSaleCodePrinted, string proformaFormat, Action beforePrint)
        {
            string footer1Line2 = String.Format(Translator.GetString(nameof(Strings.Footer1Line2)), operation.Location2);
            string footer1Line3 = String.Format(Translator.GetString(nameof(Strings.Footer1Line3)), operation.PartnerName2);
            // The null-conditional yields null when the partner is not in the cache, and
            // String.Format then fills that slot with an empty string.
            string footer1Line4 = String.Format(Translator.GetString(nameof(Strings.Footer1Line4)), Partner.Cache.GetById(operation.PartnerId)?.Bulstat);
            string footer1Line5 = String.Format(Translator.GetString(nameof(Strings.Footer1Line5)), operation.UserName2);
            // Only receipts get a sale code. With a template of "S{0}" and Id 42, this gives
            // "S42".
            string saleCode = operation.State == OperationState.Receipt ? String.Format(saleCodeTemplate, operation.Id) : null;
            // The Footer2 lines need both the configuration switch and a receipt-state operation.
            bool printSale = BusinessDomain.AppConfiguration.PrintSaleCode && (saleCode != null);
            string footer2Line1 = Translator.GetString(nameof(Strings.Footer2Line1));
            string footer2Line2 = Translator.GetString(nameof(Strings.Footer2Line2));
            string footer3Line1 = Translator.GetString(nameof(Strings.Footer3Line1));
            string footer3Line2 = Translator.GetString(nameof(Strings.Footer3Line2));

            // The whole printer conversation runs through TryDeviceCommand, with SilentMode and
            // true passed through to it.
            TryDeviceCommand(() =>
            {
                // Device setup must come before PrintReceipt so the printer has the point number,
                // the counts and the receipt code.
                PrepareFiscalOperation(operation, BusinessDomain.AppConfiguration.FiscalReceiptPointNumber.Value);

                if (options.FiscalPrint)
                {
                    cashReceiptPrinter.PrintReceipt(new ReceiptHeader()
                    {
                        OperatorNumber = BusinessDomain.AppConfiguration.FiscalReceiptOperator.Value,
                        Cashier = operation.UserName2
                    });
                }

                if (options.PrintFooter)
                {
                    printFooter(false);
                }
                // The second pass is the copy, and printFooter decides whether it prints anything.
                if (options.PrintFooter)
                {
                    printFooter(true);
                }

                void printFooter(bool copy)
                {
                    // The original (copy false) always prints. The copy prints only when
                    // NOCopyPrint.Value is true.
                    if (!copy || options.NOCopyPrint.Value)
                    {
                        if(beforePrint != null)
                        {
                            beforePrint();
                            // Clearing the delegate makes the copy pass skip it, so the callback
                            // runs once even when both passes print.
                            beforePrint = null;
                        }
                        if (copy)
                        {
                            cashReceiptPrinter.FiscalReceiptCopyText();
                            if (isSaleCodePrinted)
                            {
                                cashReceiptPrinter.FiscalReceiptPrintText(saleCode);
                            }
                        }
                        cashReceiptPrinter.FiscalReceiptPrintText(footer1Line2);
                        cashReceiptPrinter.FiscalReceiptPrintText(footer1Line3);
                        if (isSaleCodePrinted && !copy)
                        {
                            cashReceiptPrinter.FiscalReceiptPrintText(saleCode);
                        }
                        cashReceiptPrinter.FiscalReceiptPrintText(footer1Line4);
                        cashReceiptPrinter.FiscalReceiptPrintText(footer1Line5);
                        // The proforma title appears in the footer only in AfterOnReport mode.
                        if (BusinessDomain.AppConfiguration.PrintProforma == ProformaPrint.AfterOnReport)
                        {
                            cashReceiptPrinter.FiscalReceiptPrintText(Translator.GetString(nameof(Strings.ProformaTitle)));
                        }
                        if (printSale)
                        {
                            cashReceiptPrinter.FiscalReceiptPrintText(footer2Line1);
                            cashReceiptPrinter.FiscalReceiptPrintText(footer2Line2);
                        }
                        cashReceiptPrinter.FiscalReceiptPrintText(footer3Line1);
                        cashReceiptPrinter.FiscalReceiptPrintText(footer3Line2);
                    }
                }
            }, options.SilentMode, true);
        }

        private void PrepareFiscalOperation(Operation operation, int pos)
        {
            // Each setup step is guarded by SupportedCommands, so a printer that lacks a command
            // skips that step.
            if (cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.InitFiscal))
            {
                // InitFiscal receives the total number of details and, separately, the number that
                // match the configured IsServiceByGroup predicate.
                var qtyDetails = operation.DetailsBase.Count(BusinessDomain.AppConfiguration.IsServiceByGroup);
                cashReceiptPrinter.InitFiscal(pos, operation.DetailsBase.Count, qtyDetails, operation.Payments.Count);
            }

            if (cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.SetReceiptNetClient))
            {
                cashReceiptPrinter.SetOperation(operation);
            }

            if(cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.SetReceiptCode))
            {
                // Receipts are coded by their operation Id in invariant culture, so 42 becomes
                // "42". Other states use the first detail's DetailId with a prefix, such as
                // "DetailId:7".
                if (operation.State == OperationState.Receipt)
                {
                    cashReceiptPrinter.SetReceiptCode(operation.Id.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // First() throws InvalidOperationException when there are no details, so a
                    // non-receipt operation needs at least one detail here.
                    cashReceiptPrinter.SetReceiptCode("DetailId:" + operation.DetailsBase.First().DetailId.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
