using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// The fiscal receipt steps FinalizeOperation runs (PrintReceipts), built on the print
    /// contexts of the other parts, and the names those parts call the shared steps by.
    /// </summary>
    public abstract partial class DeviceManagerBase
    {
        /// <summary>
        /// Raised when the user chose to restart the application after a device error; the host
        /// application restarts itself.
        /// </summary>
        public static event EventHandler AppRestartRequested;

        /// <summary>
        /// Shows a hardware error to the user (through the HardwareErrorHandler subscriber) and
        /// returns the answer; <paramref name="buttons"/> limits the buttons offered.
        /// </summary>
        public HardwareErrorResponse HandleHardwareError(HardwareErrorException ex, MessageButtons buttons = MessageButtons.All)
        {
            return HandleHardwareError2(ex, buttons);
        }

        private void RestartAppAgain()
        {
            AppRestartRequested?.Invoke(this, EventArgs.Empty);
        }

        #region Fiscal receipts

        private void PrintCashReceiptInternal(FinalizeOperationOptions options)
        {
            Sale sale = options.CashReceiptSale;
            if (cashReceiptPrinter == null || sale == null)
                return;

            BusinessDomain.WorkflowManager.OnPrintingCashReceipt(cashReceiptPrinter, sale);
            PrintFiscalReceipt(options, sale, ECRReceiptType.Standard, context => context.OpenReceipt());
        }

        private void PrintCashReceiptAnnulmentInternal(FinalizeOperationOptions options)
        {
            Sale sale = options.CashReceiptSale;
            if (cashReceiptPrinter == null || sale == null)
                return;

            if (!BusinessDomain.WorkflowManager.OnPrintingCashReceiptAnnulment(sale))
                return;

            ECRReceipt original = GetOriginalReceipt(sale);
            PrintFiscalReceipt(options, sale, ECRReceiptType.CancelingReceipt, context =>
            {
                if (original != null && context.supportedCommands.Contains(DeviceCommands.OpenFiscalUSNAnnul))
                    cashReceiptPrinter.OpenFiscalUSNAnnul(original.Description, original.ECRReceiptID, original.Timestamp, original.ECRFMemoryID);
                else
                    cashReceiptPrinter.OpenFiscal();
            });
        }

        private void PrintCashReceiptReturnInternal(FinalizeOperationOptions options)
        {
            Sale sale = options.CashReceiptSale;
            if (cashReceiptPrinter == null || sale == null)
                return;

            ECRReceipt original = GetOriginalReceipt(sale);
            PrintFiscalReceipt(options, sale, ECRReceiptType.CancelingReceipt, context =>
            {
                if (original != null && context.supportedCommands.Contains(DeviceCommands.OpenFiscalUSNReturn))
                    new FiscalReturnContext { manager = this, receipt = original }.OpenFiscalReturn();
                else
                    cashReceiptPrinter.OpenFiscal();
            });
        }

        private void PrintCashReceiptInvoiceInternal(FinalizeOperationOptions options)
        {
            Sale sale = options.CashReceiptSale;
            if (cashReceiptPrinter == null || sale == null)
                return;

            BusinessDomain.WorkflowManager.OnPrintingCashReceipt(cashReceiptPrinter, sale);
            PrintFiscalReceipt(options, sale, ECRReceiptType.Standard, context =>
            {
                if (options.CashReceiptInvoice != null && context.supportedCommands.Contains(DeviceCommands.SetInvoice))
                    cashReceiptPrinter.SetInvoice(options.CashReceiptInvoice, false);

                context.OpenReceipt();
            });
        }

        private void PrintCustomerOrderInvoiceInternal(FinalizeOperationOptions options)
        {
            if (options.CustomerOrderInvoice == null)
                return;

            PrintCustomerOrderReceipts(options);
        }

        /// <summary>
        /// Cash taken out of the register: recorded on the fiscal printer as a cash expense.
        /// </summary>
        private void RegisterCashWithdrawal(FinalizeOperationOptions options)
        {
            RegisterCashExpense(options);
        }

        /// <summary>
        /// One fiscal receipt for <paramref name="sale"/>: open (as <paramref name="open"/>
        /// does), the lines and payments (PrintReceipt), the closing text and close, then the
        /// receipt is recorded against the sale.
        /// </summary>
        private void PrintFiscalReceipt(FinalizeOperationOptions options, Sale sale, ECRReceiptType receiptType, Action<ReceiptCloseContext> open)
        {
            cashReceiptPrinter.Owner = cashReceiptDevice;
            var context = new ReceiptCloseContext
            {
                sale = sale,
                manager = this,
                supportedCommands = cashReceiptPrinter.SupportedCommands
            };

            OnReceiptPrintStart(Translator.GetString("RP_Printing_Title"), options, cashReceiptPrinter);
            try
            {
                TryDeviceCommand(() =>
                {
                    PrepareFiscalOperation(sale, BusinessDomain.AppConfiguration.FiscalReceiptPointNumber.Value);
                    open(context);
                }, options.SilentMode, true);

                PrintReceipt(options, sale);

                TryDeviceCommand(context.PrintReceiptHeader, options.SilentMode, true);
                ECRReceipt.OnCashReceiptCreated(sale, cashReceiptDevice, receiptType, context.fiscalReportNumber);
            }
            finally
            {
                OnReceiptPrintEnd(options);
            }
        }

        private static ECRReceipt GetOriginalReceipt(Sale sale)
        {
            return sale.Receipt ?? ECRReceipt.GetForOperation(sale).FirstOrDefault();
        }

        #endregion

        #region Receipt lines

        /// <summary>
        /// One line for an amount (the paid part of a sale printed in total-only mode).
        /// </summary>
        private void AddItem(double amount, double vatPercent, FiscalPrinterTaxGroup taxGroup)
        {
            var context = new ItemPrintContext
            {
                manager = this,
                itemName = Translator.GetString("Total"),
                mUnitName = string.Empty,
                price = amount,
                vatPercent = vatPercent,
                taxGroup = taxGroup
            };
            context.AddItemLine();
        }

        /// <summary>
        /// One line for the total of a VAT rate; the tax group is the group of that rate, else
        /// <paramref name="taxGroup"/>.
        /// </summary>
        private void AddItem(KeyValuePair<double, double> vatTotal, string name, FiscalPrinterTaxGroup taxGroup)
        {
            VATGroup group = VATGroup.GetAll().FirstOrDefault(g => Number.IsEqualTo(g.VatValue, vatTotal.Key));
            var context = new VatGroupTotalContext
            {
                VatEntry = new KeyValuePair<VATGroup, double>(group ?? new VATGroup { VatValue = vatTotal.Key }, vatTotal.Value),
                Context = new ItemPrintContext
                {
                    manager = this,
                    Message = name,
                    MeasureUnit = string.Empty,
                    TaxGroup = group == null ? taxGroup : (FiscalPrinterTaxGroup?)null
                }
            };
            context.AddVatItem();
        }

        /// <summary>
        /// One line for a sale line, with its discount; a line without a price is printed as text
        /// unless <paramref name="skipPriceCheck"/>.
        /// </summary>
        private void AddDetailRow(OperationDetail detail, string discountLabel, string groupDiscountLabel, bool skipPriceCheck = false)
        {
            var context = new ItemContext2
            {
                operationDetail = detail,
                context = new ItemPriceContext
                {
                    skipPriceCheck = skipPriceCheck,
                    printContext = new ItemPrintContext { manager = this }
                }
            };
            context.PrintItem();
        }

        /// <summary>
        /// The discount of the whole receipt, as a negative line in the printer's default tax group.
        /// </summary>
        private void AddOperationDiscount(double amount)
        {
            if (Number.IsZero(amount))
                return;

            FiscalPrinterTaxGroup taxGroup = cashReceiptPrinter.DefaultTaxGroup;
            double vatPercent;
            IDictionary<FiscalPrinterTaxGroup, double> rates = cashReceiptPrinter.GetTaxGroupValues();
            if (rates == null || !rates.TryGetValue(taxGroup, out vatPercent))
                vatPercent = 0;

            cashReceiptPrinter.AddItem(string.Empty, Translator.GetString("Discount"), 1d, string.Empty, -Math.Abs(amount), vatPercent, 0d, taxGroup);
        }

        private void PrintDiscountInSubtotalOnReceipt(string text, bool printedTotal)
        {
            cashReceiptPrinter.PrintTextFiscal(text, DriverBase.TextAlign.Left);
        }

        /// <summary>
        /// A payment line; <paramref name="amountText"/> is the amount as Currency.ToString shows it.
        /// </summary>
        private void PrintPayment(string amountText, BasePaymentType paymentType, bool isCard)
        {
            double amount;
            if (!double.TryParse((amountText ?? string.Empty).Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out amount))
                amount = Currency.ParseExpression(amountText);

            cashReceiptPrinter.Payment(amount, paymentType);
        }

        private void PrintPartnerBalance(string text)
        {
            cashReceiptPrinter.PrintTextFiscal(text, DriverBase.TextAlign.Left);
        }

        private void PrintSignature(SaleSignature signature)
        {
            cashReceiptPrinter.PrintSignature(signature);
        }

        private void PrintBarCode(BarcodeType barcodeType, string data)
        {
            cashReceiptPrinter.PrintBarcode(barcodeType, data, true);
        }

        private static string FormatDiscountLine(int lineWidth, double quantity, double price, double percent, string truncateLabel, string negativeLabel)
        {
            return FormatManualDiscount(lineWidth, quantity, price, percent, truncateLabel, negativeLabel);
        }

        #endregion

        #region Kitchen and customer orders

        /// <summary>
        /// Prints a sale (and its change, <paramref name="deltaSale"/>) on one order printer.
        /// </summary>
        private void PrintSaleOnDevice(FinalizeOperationOptions options, IConnectableDevice device, Device deviceInfo,
            Sale sale, Sale deltaSale, int printCount, int printIndex)
        {
            PrintKitchenOrderReceipt(options, device, deviceInfo, sale, deltaSale, printCount, printIndex);
        }

        private void PrintKitchenOrder(FinalizeOperationOptions options, IConnectableDevice device, Device deviceInfo,
            Sale sale, Sale deltaSale, int printCount, int printIndex)
        {
            PrintKitchenOrderReceipt(options, device, deviceInfo, sale, deltaSale, printCount, printIndex);
        }

        private void FinalizeSaleSingle(FinalizeOperationOptions options, IKitchenPrinterController kitchenPrinter,
            int printCount, int printIndex, bool skipTotal)
        {
            PrintKitchenOrderReceipt(options, kitchenPrinter, printCount, printIndex, skipTotal);
        }

        private static void FilterOrderDetails(Sale sale, Device printer, ref IList<ItemsGroup> itemGroups)
        {
            ExcludeInapplicableKitchenDetails(sale, printer, ref itemGroups);
        }

        /// <summary>
        /// The customer order invoice, the original when <paramref name="original"/> else a copy.
        /// </summary>
        private void PrintCustomerOrderReceipts(FinalizeOperationOptions options, ICashReceiptPrinterController printer, bool original)
        {
            PrintCustomerOrderInvoice(options, printer, !original);
        }

        private void PrintCustomerOrderReceipts(FinalizeOperationOptions options, IKitchenPrinterController printer, bool original)
        {
            PrintCustomerOrderInvoice(options, printer, !original);
        }

        #endregion

        #region Print contexts

        private sealed partial class ItemPrintContext
        {
            public string Message;
            public string MeasureUnit;
            public bool ignoreDiscount;
            public double? vatPercentOverride;
            public FiscalPrinterTaxGroup? taxGroupOverride;
            public Action<string> printLineAction;

            public DeviceManagerBase Manager
            {
                get { return manager; }
                set { manager = value; }
            }

            /// <summary>
            /// The VAT percent every line is printed with, instead of its own; null keeps each line's.
            /// </summary>
            public double? VatOverride
            {
                get { return vatPercentOverride; }
                set { vatPercentOverride = value; }
            }

            public double? VatRate
            {
                get { return vatPercentOverride; }
                set { vatPercentOverride = value; }
            }

            /// <summary>
            /// The tax group every line is printed in, instead of its own; null keeps each line's.
            /// </summary>
            public FiscalPrinterTaxGroup? TaxGroupOverride
            {
                get { return taxGroupOverride; }
                set { taxGroupOverride = value; }
            }

            public FiscalPrinterTaxGroup? TaxGroup
            {
                get { return taxGroupOverride; }
                set { taxGroupOverride = value; }
            }

            internal void PrintFiscalLine(string text)
            {
                manager.cashReceiptPrinter.PrintTextFiscal(text, DriverBase.TextAlign.Left);
            }
        }

        private sealed partial class ReceiptContext
        {
            /// <summary>
            /// Whether the lines show their price and discount.
            /// </summary>
            public bool showDiscount;

            /// <summary>
            /// Whether changed lines show the amount (price times quantity) after the quantity.
            /// </summary>
            public bool hideXSign;

            public HashSet<DeviceCommands> supportedCommands
            {
                get { return commands; }
                set { commands = value; }
            }
        }

        private sealed partial class OrderInfoHolder
        {
            /// <summary>
            /// Whether the total line is printed after the lines.
            /// </summary>
            public bool PrintTotalLine;

            /// <summary>
            /// Whether the order lines show their prices.
            /// </summary>
            public bool PrintPrices;

            public string BulstatLine;

            internal void PrintClosing()
            {
                PrintReceiptFooter();
            }
        }

        private sealed partial class PendingOperation
        {
            /// <summary>
            /// The customer order printer the order went to (a receipt printer), or null.
            /// </summary>
            public ICashReceiptPrinterController GetCustomerOrderPrinter()
            {
                return GetCashReceiptPrinter();
            }

            public void SetSale(Sale value)
            {
                SetCurrentSale(value);
            }
        }

        private sealed partial class InvoiceSummaryPrinter
        {
            public ItemPrintContext Session;
            public SortedDictionary<string, string> Totals = new SortedDictionary<string, string>();
            public SortedDictionary<string, string> Adjustments = new SortedDictionary<string, string>();
            public string GrandTotalLine = string.Empty;
            public StringBuilder NotesBuilder = new StringBuilder();
            public StringBuilder FooterBuilder = new StringBuilder();
            public List<string> Lines = new List<string>();
            public StringBuilder ClosingBuilder = new StringBuilder();
        }

        /// <summary>
        /// The property filters of the receipt header and footer lines, made once.
        /// </summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();
            public static Func<OperationProperty, bool> PropertyFilterSeven;
            public static Func<OperationProperty, bool> PropertyFilterEight;
            public static Func<OperationProperty, bool> PropertyFilterNine;
            public static Func<OperationProperty, bool> PropertyFilterTen;
            public static Func<OperationProperty, bool> PropertyFilterEleven;
            public static Func<OperationProperty, bool> PropertyFilterTwelve;

            private static bool Is(OperationProperty property, string key)
            {
                return property != null && property.Key == key;
            }

            // The four order lines: transport (takeaway/delivery), status, time and number of people.
            internal bool IsPropertyKeyOne(OperationProperty p) { return Is(p, OperationProperty.TRANSPORT_KEY); }
            internal bool IsPropertyKeyTwo(OperationProperty p) { return Is(p, OperationProperty.STATUS_KEY); }
            internal bool IsPropertyKeyThree(OperationProperty p) { return Is(p, OperationProperty.TIME_KEY); }
            internal bool IsPropertyKeyFour(OperationProperty p) { return Is(p, OperationProperty.NUMBER_OF_PEOPLE_KEY); }
            internal bool IsPropertyKeyFive(OperationProperty p) { return Is(p, OperationProperty.RECEIPT_HEADER_KEY); }
            internal bool IsPropertyKeySix(OperationProperty p) { return Is(p, OperationProperty.RECEIPT_FOOTER_KEY); }
            internal bool IsPropertyKeySeven(OperationProperty p) { return IsPropertyKeyOne(p); }
            internal bool IsPropertyKeyEight(OperationProperty p) { return IsPropertyKeyTwo(p); }
            internal bool IsPropertyKeyNine(OperationProperty p) { return IsPropertyKeyThree(p); }
            internal bool IsPropertyKeyTen(OperationProperty p) { return IsPropertyKeyFour(p); }
            internal bool IsPropertyKeyEleven(OperationProperty p) { return IsPropertyKeyFive(p); }
            internal bool IsPropertyKeyTwelve(OperationProperty p) { return IsPropertyKeySix(p); }
            internal bool IsPropertyKeyThirteen(OperationProperty p) { return IsPropertyKeyFive(p); }
            internal bool IsPropertyKeyFourteen(OperationProperty p) { return IsPropertyKeyOne(p); }
            internal bool IsPropertyKeyFifteen(OperationProperty p) { return IsPropertyKeyTwo(p); }
            internal bool IsPropertyKeySixteen(OperationProperty p) { return IsPropertyKeyThree(p); }
            internal bool IsPropertyKeySeventeen(OperationProperty p) { return IsPropertyKeyFour(p); }
        }

        #endregion
    }
}
