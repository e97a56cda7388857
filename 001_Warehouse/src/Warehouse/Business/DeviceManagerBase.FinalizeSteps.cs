/*
 * Undoes the device-finalisation side of buffered operations, drives receipt printing, and checks
 * that fiscal printers agree with the application's tax groups and clock. CommitOperations annuls
 * or deletes each buffered document and rolls back snapshots; operations already printed are
 * instead restored to their stored values and committed again. PrintReceipts runs the print steps
 * picked by the FinalizeAction flags under connectionsLock. ResolvePrintDecision and
 * ShouldPrintSalesReceipt map those flags and the configuration to a FinalizeMode, and
 * PrintKitchenOrder sends a filtered copy of the kitchen order to each kitchen printer container.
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

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase : IDisposable
    {
        #region Methods

        /// <summary>
        /// operationBuffer maps each buffered object to its saved values; the value dictionary of
        /// each handled operation must hold a boxed long printed count, or the cast throws
        /// KeyNotFoundException or InvalidCastException.
        /// </summary>
        private void CommitOperations(FinalizeOperationOptions options, Dictionary<object, Dictionary<string, object>> operationBuffer)
        {
            // A log entry is written before anything is reverted.
            ApplicationLogEntry.AddNew(Translator.GetString(StringTable.GetString2(-1981923294), null), null, null, null);
            Operation operation;
            List<Operation> printedOperations = new List<Operation>();
            foreach (var kvp in operationBuffer)
            {
                operation = kvp.Key as Operation;
                if (operation == null)
                {
                    continue;
                }
                // When a cash receipt return is being printed, sales are left untouched and only
                // the other operation kinds below are reverted.
                if (((options.Action & FinalizeAction.PrintCashReceiptReturn) == 0) || !(operation is Sale))
                {
                    if ((operation is Sale) || (operation is RestaurantOrder) || (operation is Purchase) || (operation is ComplexProduction) || (operation is Transfer) || (operation.OperationType == OperationType.TransferBinaryProduction))
                    {
                        // A positive printed count means a receipt already left the device, so the
                        // operation is kept and rebuilt further down instead of being annulled.
                        var printed = (long)kvp.Value[StringTable.GetString2(-1981923312)];
                        if (printed > 0)
                        {
                            printedOperations.Add(operation);
                            continue;
                        }
                        ((Operation)operation.Clone()).Annul();
                    }
                }
            }
            // Invoices, payments without an entity and cash book entries are removed no matter
            // whether anything was printed.
            foreach (var invoice in operationBuffer.Select(kvp => kvp.Key).OfType<InvoiceBase>())
            {
                invoice.Annul();
            }
            foreach (var payment in operationBuffer.Select(kvp => kvp.Key).OfType<Payment>().Where(p => p.Entity == null))
            {
                payment.Delete();
            }
            foreach (var cbEntry in operationBuffer.Select(kvp => kvp.Key).OfType<CashBookEntry>())
            {
                cbEntry.Delete();
            }
            // Snapshots are rolled back after the annulments and deletions, so values changed by
            // those calls are reset as well.
            TransactionContext.RollbackSnapshots(operationBuffer);

            if (printedOperations.Count == 0)
            {
                return;
            }
            foreach (var op in printedOperations)
            {
                // Details are walked from the end so that RemoveDetail by index never shifts an
                // entry that is still to be visited.
                for (var detailsIndex = op.DetailsBase.Count - 1; detailsIndex >= 0; detailsIndex--)
                {
                    var detail = op.DetailsBase[detailsIndex];
                    // A detail with DetailId of zero or less was added in this session and never
                    // stored, so it is dropped; stored details get their original quantity, note,
                    // discount and prices back.
                    if (detail.DetailId <= 0)
                    {
                        op.RemoveDetail(detailsIndex);
                        continue;
                    }
                    detail.Quantity = detail.OriginalQuantity;
                    detail.Note = detail.OriginalNote;
                    detail.Discount = detail.OriginalDiscount;
                    detail.PriceIn = detail.OriginalPriceIn;
                    detail.PriceOut = detail.OriginalPriceOut;
                    if (detail.HasLoadedProperties)
                    {
                        foreach (var detailProperty in detail.Properties)
                        {
                            // Detaching the loaded properties with -1 keeps them from staying
                            // linked to the detail id when the operation is committed again.
                            detailProperty.OperationDetailId = -1;
                        }
                    }
                }
                // Additional details may be null; when present they go through the same backwards
                // remove-or-restore pass.
                if (op.AdditionalDetailsBase != null)
                {
                    for (var adIndex = op.AdditionalDetailsBase.Count - 1; adIndex >= 0; adIndex--)
                    {
                        var detail = op.AdditionalDetailsBase[adIndex];
                        if (detail.DetailId <= 0)
                        {
                            op.RemoveAdditionalDetail(adIndex);
                            continue;
                        }
                        detail.Quantity = detail.OriginalQuantity;
                        detail.Note = detail.OriginalNote;
                        detail.Discount = detail.OriginalDiscount;
                        detail.PriceIn = detail.OriginalPriceIn;
                        detail.PriceOut = detail.OriginalPriceOut;
                        if (detail.HasLoadedProperties)
                        {
                            foreach (var detailProperty in detail.Properties)
                            {
                                detailProperty.OperationDetailId = -1;
                            }
                        }
                    }
                }
                // The context keeps the original created and last-update timestamps on the
                // recommit; the continue for a restaurant order still leaves the using block, so
                // the context is disposed on both paths.
                using (var dtc = new DateTimeContext
                {
                    UseOriginalCreatedAtDateTime = true,
                    UseOriginalLastUpdateDateTime = true
                })
                {
                    var ro = op as RestaurantOrder;
                    if (ro != null)
                    {
                        // Restaurant orders are saved through CommitChanges(false, false), while
                        // every other printed operation is saved through Commit.
                        ro.CommitChanges(false, false);
                        continue;
                    }
                    op.Commit();
                }
            }
            // A second rollback, filtered to Operation objects, runs only when something was
            // recommitted.
            TransactionContext.RollbackSnapshots(operationBuffer, (obj, m) => obj is Operation);
        }

        /// <summary>
        /// The whole sequence runs under connectionsLock and begins by clearing connectedDevices,
        /// so each finalisation builds its device list from scratch.
        /// </summary>
        private void PrintReceipts(FinalizeOperationOptions options)
        {
            lock (connectionsLock)
            {
                connectedDevices.Clear();
                // The drawer opens for a committed sale or a cash withdrawal unless
                // DoNotOpenCashDrawer is set, and it opens before any receipt is printed.
                if (((options.Action & (FinalizeAction.CommitSale | FinalizeAction.RegisterCashWithdrawal)) != 0) && ((options.Action & FinalizeAction.DoNotOpenCashDrawer) == 0))
                {
                    OpenCashDrawer(options);
                }
                if ((options.Action & FinalizeAction.PrintKitchen) != 0)
                {
                    PrintKitchenOrder(options);
                }
                if ((options.Action & FinalizeAction.PrintCustomerOrder) != 0)
                {
                    PrintCustomerOrders(options);
                }
                if ((options.Action & FinalizeAction.CollectSaleData) != 0)
                {
                    PrintSaleCashReceipt(options);
                }
                if ((options.Action & FinalizeAction.PrintCashReceipt) != 0)
                {
                    PrintCashReceiptInternal(options);
                }
                if ((options.Action & FinalizeAction.PrintCashReceiptAnnulment) != 0)
                {
                    PrintCashReceiptAnnulmentInternal(options);
                }
                if ((options.Action & FinalizeAction.PrintCashReceiptReturn) != 0)
                {
                    PrintCashReceiptReturnInternal(options);
                }
                if ((options.Action & FinalizeAction.PrintCashReceiptInvoice) != 0)
                {
                    PrintCashReceiptInvoiceInternal(options);
                }
                if ((options.Action & FinalizeAction.PrintCustomerOrderInvoice) != 0)
                {
                    PrintCustomerOrderInvoiceInternal(options);
                }
                if ((options.Action & FinalizeAction.RegisterCashWithdrawal) != 0)
                {
                    RegisterCashWithdrawal(options);
                }
                // When a fiscal receipt is allowed but none is requested, the cash receipt sale is
                // printed on the customer order printer titled as a sales receipt.
                if (ShouldPrintSalesReceipt(options.Action))
                {
                    PrintCustomerOrders(new FinalizeOperationOptions
                        {
                            CustomerOrderSale = options.CashReceiptSale,
                            CustomerOrderTitle = ReceiptTitleType.SalesReceipt
                        });
                }
                // For a localised copy the sale is localised and printed inside a
                // TranslationContext for that locale; CashReceiptSale must then be non-null.
                if (options.LocalizedReceiptLocale != null)
                {
                    using (new TranslationContext(options.LocalizedReceiptLocale))
                    {
                        options.CashReceiptSale.SetLocalization(1L, 1d, options.LocalizedReceiptLocale);
                        PrintCustomerOrders(new FinalizeOperationOptions
                            {
                                CustomerOrderSale = options.CashReceiptSale,
                                CustomerOrderTitle = ReceiptTitleType.SalesReceipt
                            });
                    }
                }
            }
        }

        /// <summary>
        /// The sales data controller is validated against options.Sale, or CashReceiptSale when
        /// Sale is null; the cash receipt printer is validated against CashReceiptSale.
        /// </summary>
        private void ValidatePrinters(FinalizeOperationOptions options)
        {
            ValidateTaxGroups(salesDataController as ICashReceiptPrinterController, device, options.Sale ?? options.CashReceiptSale);
            ValidateTaxGroups(cashReceiptPrinter, cashReceiptDevice, options.CashReceiptSale);
        }

        private void ValidateTaxGroups(ICashReceiptPrinterController driver, Device printer, Sale sale)
        {
            // A null driver, or one without GetTaxGroupValues, skips validation completely.
            if (driver?.SupportedCommands.Contains(DeviceCommands.GetTaxGroupValues) != true)
            {
                return;
            }
            driver.Owner = printer;
            IDictionary<FiscalPrinterTaxGroup, double> taxGroupValues = null;
            // The tax group rates are read from the device through TryDeviceCommand into the
            // captured local.
            TryDeviceCommand(() => taxGroupValues = driver.GetTaxGroupValues(), true, true);

            // Align Warehouse VAT groups with device VAT groups
            foreach (var vatGroup in VATGroup.GetAll())
            {
                // A VAT group whose code is None is checked against the driver's default tax
                // group.
                var driverGroup = vatGroup.CodeValue;
                if (driverGroup == FiscalPrinterTaxGroup.None)
                {
                    driverGroup = driver.DefaultTaxGroup;
                }
                double tr;
                // Every application VAT group must exist on the device with a rate that
                // Number.IsEqualTo treats as equal; the first mismatch throws a
                // HardwareErrorException with severity Error.
                if (!taxGroupValues.TryGetValue(driverGroup, out tr))
                {
                    // Different from Warehouse
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981922841), HardwareErrorSeverity.Error));
                }
                if (!Number.IsEqualTo(tr, vatGroup.VatValue))
                {
                    // Different from Warehouse
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981922841), HardwareErrorSeverity.Error));
                }
                // This throws when a detail of the sale in this group carries a rate that the
                // device group does not match.
                if ((sale != null) && sale.Details.Any(d => d.VATGroup == vatGroup && !Number.IsEqualTo(tr, d.VATGroup.VatValue)))
                {
                    throw new HardwareErrorException(new ErrorState(StringTable.GetString2(-1981922841), HardwareErrorSeverity.Error));
                }
            }
        }

        /// <summary>
        /// The printer clock is only corrected when the printer supports both reading and setting
        /// the date and time.
        /// </summary>
        public void CheckDateAndTime()
        {
            if (((cashReceiptPrinter as IConnectableDevice)?.SupportedCommands.Contains(DeviceCommands.GetDateTime) != true) ||
                ((cashReceiptPrinter as IConnectableDevice)?.SupportedCommands.Contains(DeviceCommands.SetDateTime) != true))
            {
                return;
            }
            DateTime rtc;
            cashReceiptPrinter.GetDateTime(out rtc);
            var now = DateTime.Now;
            // The difference is taken as an absolute span, so a printer clock running ahead is
            // treated the same as one running behind.
            var diff = rtc > now ? (rtc - now) : (now - rtc);
            // The tolerance is one minute unless the driver attributes supply another value; for
            // example, with the printer reading 10:03 and local time 10:00, the 3-minute gap
            // exceeds 1 and the printer is set to the local time.
            var deviation = 1;
            object atObj;
            if (CashReceiptPrinterDriver.GetAttributes().TryGetValue(StringTable.GetString2(-1981894595), out atObj))
            {
                deviation = Convert.ToInt32(atObj);
            }
            if (diff.TotalMinutes <= deviation)
            {
                return;
            }
            cashReceiptPrinter.SetDateTime(now);
        }

        /// <summary>
        /// Conditions are checked in order and the first match wins; for example CommitSale |
        /// PrintKitchen with a committed sale, AllowNegativeAvailability off and no annulment flag
        /// passes every earlier test and returns AddToBuffer.
        /// </summary>
        private static FinalizeMode ResolvePrintDecision(FinalizeOperationOptions options)
        {
            var action = options.Action;

            // The added PrintCustomerOrder bit only affects the two mask tests below; the later
            // tests read options.Action directly.
            if (ShouldPrintSalesReceipt(action))
            {
                action |= FinalizeAction.PrintCustomerOrder;
            }

            // An action made only of Cancel and PrintKitchen, or no flags at all, is sent only if
            // committed.
            if ((action & ~(FinalizeAction.Cancel | FinalizeAction.PrintKitchen)) == 0)
            {
                return FinalizeMode.SendIfCommitted;
            }

            if ((action & ~(FinalizeAction.Cancel | FinalizeAction.PrintKitchen)) == action)
            {
                return FinalizeMode.SendIfCommitted;
            }

            var checkAvailabilityConstraints = BusinessDomain.AppConfiguration.AllowNegativeAvailability;
            var restaurantOrderCheckAvailability = options.RestaurantOrderCheckAvailability;
            var hasCommitOrderAction = (options.Action & FinalizeAction.CommitOrder) != 0;
            var hasCommitSaleAction = (options.Action & FinalizeAction.CommitSale) != 0;
            // A committed or partially closed restaurant order or sale counts as committed; a
            // missing one counts as not committed.
            var isRestaurantOrderCommitted = options.RestaurantOrder?.State.IsIn(OperationState.Committed, OperationState.ClosedPartial) == true;
            var isSaleCommitted = options.Sale?.State.IsIn(OperationState.Committed, OperationState.ClosedPartial) == true;

            if ((checkAvailabilityConstraints && !hasCommitOrderAction) && hasCommitSaleAction && isSaleCommitted)
            {
                return FinalizeMode.SendIfCommitted;
            }
            if (((checkAvailabilityConstraints || !restaurantOrderCheckAvailability) && hasCommitOrderAction && !hasCommitSaleAction) && isRestaurantOrderCommitted)
            {
                return FinalizeMode.SendIfCommitted;
            }
            if ((checkAvailabilityConstraints && hasCommitOrderAction) && (hasCommitSaleAction && isRestaurantOrderCommitted) && isSaleCommitted)
            {
                return FinalizeMode.SendIfCommitted;
            }
            if ((options.Action & FinalizeAction.PrintCashReceiptAnnulment) != 0)
            {
                return FinalizeMode.SendIfCommitted;
            }
            if (hasCommitSaleAction && isSaleCommitted)
            {
                return FinalizeMode.AddToBuffer;
            }
            return FinalizeMode.Default;
        }

        /// <summary>
        /// True only when CanPrintCashReceipt is set and none of the four cash receipt print flags
        /// is set, when the customer orders printer and the sales-receipt-when-disabled setting are
        /// both enabled, and when the workflow allows non-fiscal cash receipts.
        /// </summary>
        private static bool ShouldPrintSalesReceipt(FinalizeAction action)
        {
            return ((action & FinalizeAction.CanPrintCashReceipt) != 0) && ((action & (FinalizeAction.PrintCashReceipt | FinalizeAction.PrintCashReceiptAnnulment | FinalizeAction.PrintCashReceiptReturn | FinalizeAction.PrintCashReceiptInvoice)) == 0) && (BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled && BusinessDomain.AppConfiguration.PrintSalesReceiptWhenCashReceiptDisabled) && BusinessDomain.WorkflowManager.AllowNonFiscalCashReceipts;
        }

        private void PrintKitchenOrder(FinalizeOperationOptions options)
        {
            try
            {
                // stateSaved starts at -1 and is increased once per container before any skip, so
                // the first container gets 0 and each later one the next number.
                var stateSaved = -1;
                // The number of kitchen printers is passed to every print call below.
                var kitchenPrinters = Device.GetAllKitchenPrinters().ToArray();
                foreach (var container in deviceContainers)
                {
                    var printer = container.Value1;

                    // A copy of the order is needed since the original order is changed irreversibly
                    stateSaved++;
                    // The copy keeps the source Id explicitly, and each container gets its own
                    // fresh copy because filtering removes details.
                    var kitchenOrderCopy = (Sale)options.KitchenOrderSale.Clone();
                    kitchenOrderCopy.Id = options.KitchenOrderSale.Id;

                    Sale kitchenOrderDeltaCopy = null;
                    if (options.KitchenOrderDeltaSale != null)
                    {
                        kitchenOrderDeltaCopy = (Sale)options.KitchenOrderDeltaSale.Clone();
                        kitchenOrderDeltaCopy.Id = options.KitchenOrderDeltaSale.Id;
                    }

                    // Remove products from order if not in the printer groups
                    if (!printer.AllItemGroups)
                    {
                        IList<ItemsGroup> groups = null;
                        // One groups variable is passed by ref to both filter calls, so the order
                        // and its delta are filtered against the same printer groups.
                        FilterOrderDetails(kitchenOrderCopy, printer, ref groups);
                        if (kitchenOrderDeltaCopy != null)
                        {
                            FilterOrderDetails(kitchenOrderDeltaCopy, printer, ref groups);
                        }
                    }

                    // Nothing to print for this printer so it is not activated
                    if (kitchenOrderCopy.Details.Count == 0 &&
                        ((kitchenOrderDeltaCopy == null) || (kitchenOrderDeltaCopy.Details.Count == 0)))
                    {
                        // A printer with no matching details in either the order or the delta is
                        // skipped before its device is given an owner or a print start is raised.
                        continue;
                    }

                    var device = container.Value2;
                    device.Owner = printer;

                    OnReceiptPrintStart(
                        Translator.GetString(StringTable.GetString2(-1981922817), null),
                        options,
                        device);

                    // With separate receipts each detail is printed as its own sale; delta details
                    // are printed with an empty Sale as the order.
                    if (printer.PrintItemsOnSeparateReceipts)
                    {
                        ForEachSingleDetailSale(kitchenOrderCopy, sale => PrintKitchenOrder(options, device, printer, sale, null, kitchenPrinters.Length, stateSaved));
                        if (kitchenOrderDeltaCopy != null)
                        {
                            ForEachSingleDetailSale(kitchenOrderDeltaCopy, sale => PrintKitchenOrder(options, device, printer, new Sale(), sale, kitchenPrinters.Length, stateSaved));
                        }
                    }
                    else
                    {
                        PrintKitchenOrder(options, device, printer, kitchenOrderCopy, kitchenOrderDeltaCopy, kitchenPrinters.Length, stateSaved);
                    }
                }
            }
            finally
            {
                // The print end notification is raised even when an exception escapes or no
                // printer had anything to print.
                OnReceiptPrintEnd(options);
            }
        }

        #endregion
    }
}
