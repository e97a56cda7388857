/*
 * Prints customer-order receipts on the device configured for customer orders.
 * PrintCustomerOrderReceipts calls ConnectCustomerOrderPrinter, then reads the
 * customerOrderPrinter and customerOrderPrinterDevice fields. It chooses the cash-receipt or the
 * kitchen controller path by the commands the printer supports, prints an original and then copies
 * through an overload taking a bool, and always ends with OnReceiptPrintEnd.
 * PrintCustomerOrderReceipt lays out one receipt: header captions repeated for each sale line,
 * then the delta lines, then an optional footer, raising progress steps along the way.
 */
using System;
using System.Linq;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;
// ReSharper disable MemberCanBePrivate.Global

namespace Warehouse.Business
{
    /// <summary>
    /// Базов клас за контролери на електронни устройства.
    /// </summary>
    public abstract partial class DeviceManagerBase : IDisposable
    {
        /// <summary>
        /// Returns false without touching the printer when a required command is missing. Otherwise
        /// it runs BeginPrint, the body and EndPrint, each through TryDeviceCommand, and returns
        /// true.
        /// </summary>
        private bool PrintCustomerOrderReceipt(FinalizeOperationOptions o, ICashReceiptPrinterController printer, int progressStart, int progress, bool isPreviewOnly)
        {
            var sale = o.CustomerOrderSale;
            var saleId = sale.Id;
            // A sale with a negative id borrows the id of a saved restaurant order. Otherwise the
            // negative id stays and no id caption is printed.
            if (saleId < 0 && o.RestaurantOrder != null && o.RestaurantOrder.State == OperationState.Saved) // за префиксираните бележки от сделки в ресторантски поръчки
                saleId = o.RestaurantOrder.Id;

            var saleDelta = o.CustomerOrderDeltaSale;
            var title = GetReceiptTitleString(o.CustomerOrderTitle, printer);
            var isPrint = ! isPreviewOnly;
            var commands = printer.SupportedCommands;

            // Needs PrintText and BeginPrint, plus at least one of BeginNonFiscalReceipt or
            // BeginReceipt.
            if (!commands.Contains(DeviceCommands.PrintText) || 
                !(commands.Contains(DeviceCommands.BeginNonFiscalReceipt) || commands.Contains(DeviceCommands.BeginReceipt)) ||
                !commands.Contains(DeviceCommands.BeginPrint))
                return false;

            // Null for an id of zero or below, which makes the header step skip this caption.
            string saleIdCaption = saleId > 0 ? string.Format(Translator.GetString(StringTable.GetString2(-1981922970)), saleId) : null;
            string locationCaption = string.Format(Translator.GetString(StringTable.GetString2(-1981922960)), sale.Location2);
            string partnerNameCaption = string.Format(Translator.GetString(StringTable.GetString2(-1981922996)), sale.PartnerName2);
            string partnerBulstatCaption = string.Format(Translator.GetString(StringTable.GetString2(-1981922983)),
                Business.Entities.Partner.Cache.GetById(sale.PartnerId)?.Bulstat);
            string userCaption = string.Format(Translator.GetString(StringTable.GetString2(-1981923022)), sale.UserName2);
            string customerBalanceCaption, customerBalanceValue, partnerBalanceCaption, partnerBalanceValue;
            customerBalanceCaption = Translator.GetString(StringTable.GetString2(-1981923058));
            partnerBalanceCaption = Translator.GetString(StringTable.GetString2(-1981923042));
            customerBalanceValue = Translator.GetString(StringTable.GetString2(-1981921555));
            partnerBalanceValue = Translator.GetString(StringTable.GetString2(-1981921540));

            TryDeviceCommand(() =>
            {
                printer.BeginPrint(false);
            }, o.SilentMode, true);
            
            int progressCount = sale.Details.Count + (saleDelta?.Details.Count ?? 0);

            string goodsColCaption = Translator.GetString(StringTable.GetString2(-1981907297));
            string qtyCaption = Translator.GetString(StringTable.GetString2(-1981921591));

            for (int i = 0; i < sale.Details.Count; i++)
            {
                int index = i;
                TryDeviceCommand(() =>
                {
                    // Each sale detail is printed as its own block carrying the full header. From
                    // the second detail on, PrintReceiptTitle is called before the title is
                    // repeated.
                    if (index > 0) 
                        printer.PrintReceiptTitle();
                    
                    printer.PrintText(title);
                    // BeginReceipt runs only when the printer supports it. The bare block below
                    // always runs.
                    if (commands.Contains(DeviceCommands.BeginReceipt))
                        printer.BeginReceipt();
                    {
                        if (saleIdCaption != null)
                            printer.PrintText(saleIdCaption);
                        printer.PrintText(locationCaption);
                        printer.PrintText(partnerNameCaption);
                        printer.PrintText(partnerBulstatCaption);
                        printer.PrintText(userCaption);
                        printer.PrintText(goodsColCaption);
                        printer.PrintText(qtyCaption);
                    }
                    printer.PrintSaleLines(sale, index, 1);

                }, o.SilentMode, true);
                // Progress covers a slice of 100/progressStart percent that starts at
                // progress*100/progressStart. For example, progressStart=4, progress=1 and
                // progressCount=5 give 30 after the first line and 50 after the fifth. With no
                // details the loop never runs, so the zero divisor is never reached.
                RaiseProgressStep(progress * 100d / progressStart + (i + 1) * 100d / (progressCount * progressStart), o);
            }

            if (saleDelta != null)
            {
                string headerLine = Translator.GetString(StringTable.GetString2(-1981921575));
                string changedLabel = Translator.GetString(StringTable.GetString2(-1981921611)) + StringTable.GetString2(-1981893726);
                string newNoteHeader = Translator.GetString(StringTable.GetString2(-1981921605)) + StringTable.GetString2(-1981893726);
                string increaseLabel = StringTable.GetString2(-1981921663);
                string decreaseLabel = Translator.GetString(StringTable.GetString2(-1981921655)) + StringTable.GetString2(-1981921640);

                for (int i = 0; i < saleDelta.Details.Count; i++)
                {
                    int index = i;
                    TryDeviceCommand(() =>
                    {
                        // The delta header is printed only once, before the first changed line.
                        if (index == 0)
                        {
                            printer.PrintText(headerLine);
                        }
                        // Same call as for the sale lines, but with 2 as the last argument instead
                        // of 1.
                        printer.PrintSaleLines(saleDelta, index, 2);
                    }, o.SilentMode, true);
                    // Numbering continues after the sale lines, so the delta lines fill the
                    // remainder of the same progress slice.
                    RaiseProgressStep(progress * 100d / progressStart + (i + sale.Details.Count + 1) * 100d / (progressCount * progressStart), o);
                }
            }
            
            // The footer is printed only on printers with non-fiscal receipts, and never in
            // preview.
            if (commands.Contains(DeviceCommands.BeginNonFiscalReceipt) && isPrint)
            {
                // Printed only when the setting is on and at least one line has a non-zero
                // discount percent. The value is the sum of each line's QtyDiscountTotalPrice.
                if (BusinessDomain.AppConfiguration.PrintTotalDiscountOnReceipts && sale.Details.Any(i => i.DiscountPercent != 0))
                {
                    var value = Currency.ToString(sale.Details.Sum(i => i.QtyDiscountTotalPrice(PriceType.Sale)), PriceType.Sale);
                    // Pads the label and the amount to the printer's non-fiscal line width,
                    // filling the gap with spaces.
                    value = Str.ToKeyValue(Translator.GetString(StringTable.GetString2(-1981921760)),
                        value,
                        printer.NonFiscalTextCharsPerLine, ' ');
                    TryDeviceCommand(() =>
                    {
                        printer.PrintFiscalText(value);
                    }, o.SilentMode, true);
                }

                // The total is printed here only when the printer lacks BeginReceipt, with dots as
                // the filler.
                if (!commands.Contains(DeviceCommands.BeginReceipt))
                {
                    var value = Str.ToKeyValue(Translator.GetString(StringTable.GetString2(-1981921681)),
                        Currency.ToString(sale.TotalPlusVAT, PriceType.Sale),
                        printer.NonFiscalTextCharsPerLine, '.');
                    TryDeviceCommand(() =>
                    {
                        printer.PrintFiscalText(value);
                    }, o.SilentMode, true);

                }

                // Requires the setting, a partner id above zero, and a sale whose advances are not
                // disabled.
                if (BusinessDomain.AppConfiguration.PrintPartnerBalanceOnReceipts && sale.PartnerId > 0 &&
                    !PriceRule.CheckAreAdvancesDisabled(sale))
                {
                    // The debt is negated and clamped at zero. A debt of -30 prints 30, while a
                    // debt of 50 prints 0.
                    var value = Currency.DefaultForPartnersBalance.ToStringFromBaseCurrency(Math.Max(-Business.Entities.Partner.GetDebt(sale.PartnerId), 0), PriceType.Unknown);
                    value = Str.ToKeyValue(Translator.GetString(StringTable.GetString2(-1981921734)),
                        value,
                        printer.NonFiscalTextCharsPerLine, ' ');
                    TryDeviceCommand(() =>
                    {
                        printer.PrintDocumentLine(value);

                    }, o.SilentMode, true);
                }
            }
            
            TryDeviceCommand(() =>
            {
                printer.EndPrint();
            }, o.SilentMode, true);

            return true;
        }

        /// <summary>
        /// Отпечатва документите, които трябва да се отпечатат след приключване на сесията.
        /// </summary>
        private void PrintCustomerOrderReceipts(FinalizeOperationOptions o)
        {
            // Nothing is connected or printed when the feature is off or the invoice has no lines.
            if (!BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled
                || o.CustomerOrderInvoice.Details.Count == 0)
                return;

            ConnectCustomerOrderPrinter();

            // The finally block makes OnReceiptPrintEnd run even if connecting succeeds but
            // printing throws.
            try
            {
                // This check also demands BeginNonFiscalReceipt, which is stricter than the check
                // in PrintCustomerOrderReceipt.
                if (customerOrderPrinter is ICashReceiptPrinterController printer &&
                    printer.SupportedCommands.Contains(DeviceCommands.PrintText) &&
                    printer.SupportedCommands.Contains(DeviceCommands.BeginNonFiscalReceipt) &&
                    printer.SupportedCommands.Contains(DeviceCommands.BeginPrint))
                {
                    printer.Owner = customerOrderPrinterDevice;
                    var inv = o.CustomerOrderInvoice;
                    // The original (true) is printed before the copies (false).
                    if (inv.PrintOriginal) // сначало отпечатва оригинал
                        PrintCustomerOrderReceipts(o, printer, true);

                    // Here the copy count is only read, so inv.PrintCopies keeps its value.
                    for (int i = 0; i < inv.PrintCopies; i++)
                        PrintCustomerOrderReceipts(o, printer, false);

                    // Returning here keeps a device that matches both controller types from
                    // printing twice.
                    return;
                }

                // A kitchen printer needs its own text command and begin and end receipt commands.
                if (customerOrderPrinter is IKitchenPrinterController printer2 &&
                    printer2.SupportedCommands.Contains(DeviceCommands.PrintKitchenText) &&
                    printer2.SupportedCommands.Contains(DeviceCommands.BeginKitchenReceipt) &&
                    printer2.SupportedCommands.Contains(DeviceCommands.EndKitchenReceipt))
                {
                    printer2.Owner = customerOrderPrinterDevice;
                    var inv = o.CustomerOrderInvoice;
                    if (inv.PrintOriginal) // сначало отпечатва оригинал
                        PrintCustomerOrderReceipts(o, printer2, true);

                    // This loop counts inv.PrintCopies down to zero on the shared invoice. After
                    // the kitchen path the invoice reports no copies left, unlike after the
                    // cash-receipt path.
                    while (inv.PrintCopies > 0)
                    {
                        inv.PrintCopies--;
                        PrintCustomerOrderReceipts(o, printer2, false);
                    }
                }
            }
            finally
            {
                OnReceiptPrintEnd(o);
            }
        }
    }
}
