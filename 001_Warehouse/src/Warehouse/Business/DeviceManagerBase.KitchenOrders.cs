/*
 * Routes kitchen and customer orders to their printers and prints a kitchen order receipt line by
 * line. PrintCustomerOrders tries the customer order printer's cash-receipt path first and falls
 * back to its kitchen-printer path. The device-aware PrintKitchenOrderReceipt overload picks the
 * receipt layout from the driver type, queues a pending operation after each print that succeeds,
 * and, on hardware errors in silent mode, retries on the device's backup kitchen printer. The
 * printer-level overload fills an OrderInfoHolder with captions and sale data, then issues the
 * receipt, item lines, delta lines, an optional total and the closing through TryDeviceCommand
 * while reporting progress. ForEachSingleDetailSale splits a sale into single-detail sales, and
 * ExcludeInapplicableKitchenDetails filters a sale's details for one device.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;

using Warehouse.Business.Devices.Wrappers;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Warehouse.Business
{
    public abstract partial class DeviceManagerBase : IDisposable
    {
        /// <summary>
        /// Препраща поръчки към кухнята и рецепти за касовите апарати
        /// </summary>
        void PrintKitchenOrderReceipt(FinalizeOperationOptions options,
                                    IConnectableDevice kitchenDevice,
                                    Device deviceInfo,
                                    Sale sale,
                                    Sale deltaSale,
                                    int printCount,
                                    int printIndex)
        {
            // Collects only the backup devices connected inside the retry loop. The finally block
            // disconnects each of them, while the kitchenDevice passed in stays connected.
            List<IConnectableDevice> registeredDevices = new List<IConnectableDevice>();

            // Starts as the caller's title and is replaced by the backup-order title once printing
            // moves to a backup printer, so the reprint carries that title.
            var kitchenOrderTitle = options.KitchenOrderTitle;

            // Keeps the originally requested device, so a backup printer and the printer closed
            // after a paper error report it as their Owner even after deviceInfo is reassigned to
            // the backup.
            Device kitchenDeviceInfo = deviceInfo;

            try
            {
                // Becomes true only when a retry is wanted, either by the error handler or after a
                // backup printer connects. The do-while then prints again on the current
                // kitchenDevice.
                bool registerSale;
                do
                {
                    registerSale = false;

                    try
                    {
                        // The driver type of the current device, original or backup, decides
                        // between the kitchen and customer-order layouts. A device matching
                        // neither prints nothing and queues no pending operation.
                        if (deviceInfo.DriverInfo.IsKitchenDriver)
                        {
                            IKitchenPrinterController kitchenPrinter = kitchenDevice as IKitchenPrinterController;

                            // The options are cloned on each attempt, so the sale, delta and
                            // possibly backup title assigned here belong to this print only.
                            FinalizeOperationOptions kitchenOptions = (FinalizeOperationOptions)options.Clone();
                            kitchenOptions.KitchenOrderSale = sale;
                            kitchenOptions.KitchenOrderDeltaSale = deltaSale;
                            kitchenOptions.KitchenOrderTitle = kitchenOrderTitle;

                            PrintKitchenOrderReceipt(kitchenOptions, kitchenPrinter, printCount, printIndex, true);

                            // Queued only after the print call returns without throwing, recording
                            // the printer, device, sale and delta sale that were printed.
                            PendingOperation pendingOperation = new PendingOperation();
                            pendingOperation.SetKitchenPrinter(kitchenPrinter);
                            pendingOperation.SetDevice(deviceInfo);
                            pendingOperation.SetSale(sale);
                            pendingOperation.SetSavedSale(deltaSale);
                            pendingOperations.Add(pendingOperation);
                        }
                        else if (deviceInfo.DriverInfo.IsCustomerOrderPrinterDriver)
                        {
                            // Customer order printers are driven through the cash receipt
                            // controller, with the same mapping of sale, delta and title onto
                            // their own option fields.
                            ICashReceiptPrinterController customerOrderReceiptPrinter = kitchenDevice as ICashReceiptPrinterController;

                            FinalizeOperationOptions customerOrderOptions = (FinalizeOperationOptions)options.Clone();
                            customerOrderOptions.CustomerOrderSale = sale;
                            customerOrderOptions.CustomerOrderDeltaSale = deltaSale;
                            customerOrderOptions.CustomerOrderTitle = kitchenOrderTitle;

                            PrintCustomerOrderReceipt(customerOrderOptions, customerOrderReceiptPrinter, printCount, printIndex, true);

                            PendingOperation pendingOperation = new PendingOperation();
                            pendingOperation.SetCashReceiptPrinter(customerOrderReceiptPrinter);
                            pendingOperation.SetDevice(deviceInfo);
                            pendingOperation.SetSale(sale);
                            pendingOperation.SetSavedSale(deltaSale);
                            pendingOperations.Add(pendingOperation);
                        }

                    }
                    catch (HardwareErrorException e)
                    {
                        // Outside silent mode the hardware error reaches the caller unchanged.
                        if (!options.SilentMode)
                        {
                            throw;
                        }

                        // On a paper error, the open non-fiscal receipt is closed before printing
                        // moves on, provided the device supports CloseNonFiscal.
                        if (e.Error.Check(ReceiptWriteProxy.Error.Code.PrinterPaper))
                        {
                            ICashReceiptPrinterController cashReceiptPrinter = kitchenDevice as ICashReceiptPrinterController;
                            if (cashReceiptPrinter != null && cashReceiptPrinter.SupportedCommands.Contains(DeviceCommands.CloseNonFiscal))
                            {
                                cashReceiptPrinter.Owner = kitchenDeviceInfo;
                                TryDeviceCommand(cashReceiptPrinter.CloseNonFiscal, false, true);
                            }
                        }

                        // Ends the current print phase before any retry or backup printing begins.
                        RaisePrintPhaseCompleted(options);

                        bool useBackupPrinter;
                        if (!options.SilentMode)
                        {
                            ReconnectBackupAndHandleError(e,
                                deviceInfo,
                                out registerSale,
                                out useBackupPrinter);
                        }
                        else
                        {
                            // In silent mode no decision is asked for, so the backup printer route
                            // is taken.
                            useBackupPrinter = true;
                        }

                        // A retry requested by the handler prints again on the same device without
                        // switching to a backup.
                        if (registerSale)
                        {
                            continue;
                        }

                        if (useBackupPrinter)
                        {
                            OnReceiptPrintEnd(options);

                            // A BackupKitchenPrinterId of 0 or less means there is no backup. In
                            // that case, or if the id is not found, the original hardware error is
                            // rethrown.
                            Device backupDeviceInfo = deviceInfo.BackupKitchenPrinterId > 0 ? Device.GetById(deviceInfo.BackupKitchenPrinterId) : null;
                            if (backupDeviceInfo == null)
                            {
                                throw;
                            }

                            // On success, the device info, printer and title are replaced, the new
                            // connection is registered for disconnection, and the loop repeats
                            // against the backup. If connecting fails, the error is logged,
                            // registerSale stays false and the loop ends without rethrowing.
                            try
                            {
                                kitchenDevice = ConnectDevice(backupDeviceInfo);
                                kitchenDevice.Owner = kitchenDeviceInfo;
                                registeredDevices.Add(kitchenDevice);
                                deviceInfo = backupDeviceInfo;
                                kitchenOrderTitle = ReceiptTitleType.BackupKitchenOrder;
                                registerSale = true;
                            }
                            catch (HardwareErrorException connectException)
                            {
                                ErrorHandling.LogException(connectException, null, ErrorSeverity.Error);
                            }

                            // When more passes follow this one, for example printCount 3 with
                            // printIndex 1, a new progress phase is opened for the remaining
                            // output.
                            if (printCount - 1 > printIndex)
                            {
                                OnReceiptPrintStart(Translator.GetString(StringTable.GetString2(-1981922817)), options, kitchenDevice);
                            }
                        }
                        else
                        {
                            // Without a retry or a backup, extra information is attached to the
                            // error before it is rethrown.
                            e.Error.SetInformation(StringTable.GetString2(-1981922893));

                            throw;
                        }
                    }

                }
                while (registerSale);
            }
            finally
            {
                // Disconnection errors are logged per device, so one failure does not stop the
                // remaining devices from being disconnected.
                foreach (IConnectableDevice printedOperationsDevice in registeredDevices)
                {
                    try
                    {
                        DisconnectDevice(printedOperationsDevice);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex, null, ErrorSeverity.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Prints customer orders only when the feature is enabled and either the sale or its delta
        /// has details. CustomerOrderSale is read unconditionally, so it must be non-null.
        /// </summary>
        void PrintCustomerOrders(FinalizeOperationOptions options)
        {
            if (!BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled ||
               (options.CustomerOrderSale.Details.Count == 0
             && (options.CustomerOrderDeltaSale == null || options.CustomerOrderDeltaSale.Details.Count == 0)))
            {
                return;
            }

            ConnectCustomerOrderPrinter();

            // Notes are suppressed only on the clone sent to the printer. The original options
            // still go to the progress start and end calls.
            FinalizeOperationOptions customerOrdersOptions = (FinalizeOperationOptions)options.Clone();
            customerOrdersOptions.SkipPrintingNotes = true;

            try
            {
                OnReceiptPrintStart(Translator.GetString(TranslationKey.DeviceManagerProgressCustomerOrderPrint), options, customerOrderPrinter);
                customerOrderPrinter.Owner = customerOrderPrinterDevice;

                // Бележки по поръчки за клиенти за поддържащите ги устройства се печатат през драйверите за касови апарати
                ICashReceiptPrinterController cashReceiptPrinter = customerOrderPrinter as ICashReceiptPrinterController;
                // A true result from the cash-receipt path ends the method. A false result falls
                // through to the kitchen-driver path for the same printer.
                if (cashReceiptPrinter != null && PrintCustomerOrderReceipt(customerOrdersOptions, cashReceiptPrinter, 1, 0, false))
                {
                    return;
                }

                // Останалите устройства за поръчки по клиенти печатат през драйверите за кухненски апарати
                IKitchenPrinterController kitchenPrinter = customerOrderPrinter as IKitchenPrinterController;
                if (kitchenPrinter != null)
                {
                    // The kitchen overload reads only the KitchenOrder fields, so the
                    // customer-order sale, delta and title are copied into them.
                    customerOrdersOptions.KitchenOrderSale = customerOrdersOptions.CustomerOrderSale;
                    customerOrdersOptions.KitchenOrderDeltaSale = customerOrdersOptions.CustomerOrderDeltaSale;
                    customerOrdersOptions.KitchenOrderTitle = customerOrdersOptions.CustomerOrderTitle;

                    // Prints a single pass (count 1, index 0) with the total line. The
                    // device-dispatch path instead passes skipTotal true.
                    PrintKitchenOrderReceipt(customerOrdersOptions, kitchenPrinter, 1, 0, false);
                }
            }
            finally
            {
                // Progress end is raised even when printing throws.
                OnReceiptPrintEnd(options);
            }
        }

        #region Chunks

        /// <summary>
        /// Removes, in place, every detail whose item is not tagged with the device's kitchen tag
        /// and whose group is neither one of the device's kitchen groups nor a direct child of one. The group
        /// list is built lazily on first need and handed back by ref, so callers can reuse it
        /// across devices or calls.
        /// </summary>
        private static void ExcludeInapplicableKitchenDetails(Sale kitchenOrderSale, Device deviceInfo, ref IList<ItemsGroup> kitchenItemGroups)
        {
            // Iterates backwards so that RemoveAt does not shift details still to be visited.
            for (int i = kitchenOrderSale.Details.Count - 1; i >= 0; i--)
            {
                // A detail whose item carries the device's kitchen tag is kept without a group
                // check. With no tag configured, every detail goes through the group test.
                if (!deviceInfo.KitchenItemTag.HasValue
                  || !ItemsTag.ConnectionCache.CheckIfAssigned(kitchenOrderSale.Details[i].ItemId, deviceInfo.KitchenItemTag.Value, TagConnectionType.Product))
                {
                    long itemGroupId = kitchenOrderSale.Details[i].ItemGroupId;
                    // A non-positive group id on the detail falls back to the item's cached group.
                    // If the item is not cached, the lookup below uses the non-positive id.
                    if (itemGroupId <= 0)
                    {
                        var item = Item.Cache.GetById(kitchenOrderSale.Details[i].ItemId);
                        if (item != null)
                        {
                            itemGroupId = item.GroupId;
                        }
                    }
                    ItemsGroup itemGroup = ItemsGroup.Cache.GetById(itemGroupId);

                    // A detail whose group cannot be resolved is dropped.
                    if (itemGroup == null)
                    {
                        kitchenOrderSale.Details.RemoveAt(i);
                    }
                    else
                    {
                        if (kitchenItemGroups == null)
                        {
                            // Groups missing from the cache are skipped. If none remain, the list
                            // is empty, All below returns true and every untagged detail is
                            // removed.
                            kitchenItemGroups = deviceInfo.KitchenItemGroups.Select(item => ItemsGroup.Cache.GetById(item.Key)).Where(item => item != null).ToList();
                        }

                        // This compares the item's group itself and its direct parent with the
                        // kitchen groups, not deeper ancestors.
                        if (kitchenItemGroups.All(itmGroup => itemGroup.Id != itmGroup.Id && itemGroup.ParentId != itmGroup.Id))
                        {
                            // Example: with kitchen group 5, a detail in group 12 whose parent is
                            // 5 is kept, but a detail in group 20 whose parent is 12 reaches this
                            // removal.
                            kitchenOrderSale.Details.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls deviceCommand once per detail with a clone of the sale holding only that detail,
        /// and splits whole-number quantities into unit-quantity calls. Example: quantities 3, 2.5
        /// and 1 give three calls with quantity 1, one call with 2.5 and one call with 1. Repeated
        /// calls reuse the same saleCopy instance.
        /// </summary>
        private static void ForEachSingleDetailSale(Sale sale, Action<Sale> deviceCommand)
        {
            for (int i = 0; i < sale.Details.Count; i++)
            {
                Sale saleCopy = (Sale)sale.Clone();
                // Removing from the end keeps index i valid until only detail i is left, and that
                // detail becomes Details[0].
                for (int j = saleCopy.Details.Count - 1; j >= 0; j--)
                {
                    if (j != i)
                    {
                        saleCopy.Details.RemoveAt(j);
                    }
                }

                var quantity = saleCopy.Details[0].Quantity;

                // Quantity 1 and fractional quantities are sent as they are. A whole quantity of 0
                // or less reaches the else branch, whose loop runs zero times, so such a detail is
                // never sent.
                if (Number.IsEqualTo(quantity, 1.0D) || !Number.IsEqualTo(quantity, Entities.Quantity.Round(quantity)))
                {
                    deviceCommand(saleCopy);
                }
                else
                {
                    saleCopy.Details[0].Quantity = 1.0;
                    // With a whole quantity such as 3, count takes the values 0, 1 and 2, giving
                    // exactly three calls.
                    for (int count = 0; count < quantity; count++)
                    {
                        deviceCommand(saleCopy);
                    }
                }
            }
        }

        /// <summary>
        /// Prints one kitchen receipt from KitchenOrderSale and, when present,
        /// KitchenOrderDeltaSale. customerOrdersPrintCount and customerOrderPrintIndex only scale
        /// progress, and skipTotal suppresses the total line.
        /// </summary>
        void PrintKitchenOrderReceipt(FinalizeOperationOptions options,
                                    IKitchenPrinterController kitchenPrinter,
                                    int customerOrdersPrintCount,
                                    int customerOrderPrintIndex,
                                    bool skipTotal)
        {
            OrderInfoHolder printKitchenOrderReceipt = new OrderInfoHolder();
            printKitchenOrderReceipt.Printer = kitchenPrinter;
            printKitchenOrderReceipt.Options = options;
            printKitchenOrderReceipt.CurrentSale = printKitchenOrderReceipt.Options.KitchenOrderSale;
            // The sale id is printed as the order code. It is replaced by the restaurant order id
            // when the sale id is negative and that order is closed.
            printKitchenOrderReceipt.OrderCodeNumber = printKitchenOrderReceipt.CurrentSale.Id;
            if (printKitchenOrderReceipt.OrderCodeNumber < 0 && printKitchenOrderReceipt.Options.RestaurantOrder != null && printKitchenOrderReceipt.Options.RestaurantOrder.State == OperationState.Closed)
            {
                printKitchenOrderReceipt.OrderCodeNumber = printKitchenOrderReceipt.Options.RestaurantOrder.Id;
            }

            printKitchenOrderReceipt.ReferenceSale = printKitchenOrderReceipt.Options.KitchenOrderDeltaSale;

            printKitchenOrderReceipt.Subtitle = GetReceiptTitleString(printKitchenOrderReceipt.Options.KitchenOrderTitle, printKitchenOrderReceipt.Printer);

            printKitchenOrderReceipt.PrintTotalLine = !skipTotal;

            // A status query that reports any warning stops the receipt before printing with a
            // HardwareErrorException. The device-dispatch overload handles that error with its
            // backup logic.
            if (printKitchenOrderReceipt.Printer.SupportedCommands.Contains(DeviceCommands.GetStatus))
            {
                TryDeviceCommand(printKitchenOrderReceipt.Printer.GetStatus, printKitchenOrderReceipt.Options.SilentMode, true);

                if (printKitchenOrderReceipt.Printer.LastErrorState.Warnings.Count > 0)
                {
                    throw new HardwareErrorException(printKitchenOrderReceipt.Printer.LastErrorState);
                }
            }

            // Builds the separator from alternating ▲ and ▼ glyphs, one per printable column; for
            // 4 columns it is ▲▼▲▼.
            printKitchenOrderReceipt.LineBuffer = new StringBuilder();
            for (int i = 0; i < printKitchenOrderReceipt.Printer.TextCharsPerLine; i++)
            {
                printKitchenOrderReceipt.LineBuffer.Append(i % 2 == 0 ? "▲" : "▼");
            }

            printKitchenOrderReceipt.Separator = printKitchenOrderReceipt.LineBuffer.ToString();

            // All captions and format strings are assigned before the first printing command is
            // issued.
            printKitchenOrderReceipt.LeadingText = Str.AlignCenter(Translator.GetString(TranslationKey.ReceiptCaptionKitchenOrder), printKitchenOrderReceipt.Printer.TextCharsPerLine);
            printKitchenOrderReceipt.OperationLabel = Translator.GetString(TranslationKey.ReceiptCaptionSaleNo);
            printKitchenOrderReceipt.OrderCodeLine = string.Format(Translator.GetString(TranslationKey.ReceiptLineSaleNo), printKitchenOrderReceipt.OrderCodeNumber);
            printKitchenOrderReceipt.LocationLine = string.Format(Translator.GetString(TranslationKey.ReceiptCaptionLocationName), printKitchenOrderReceipt.CurrentSale.Location2);
            printKitchenOrderReceipt.PartnerLine = string.Format(Translator.GetString(TranslationKey.ReceiptCaptionTablePosition), printKitchenOrderReceipt.CurrentSale.PartnerName2);
            printKitchenOrderReceipt.BulstatLine = string.Format(Translator.GetString(TranslationKey.ReceiptLinePartnerBulstat), Entities.Partner.Cache.GetById(printKitchenOrderReceipt.CurrentSale.PartnerId)?.Bulstat);
            printKitchenOrderReceipt.OperatorLine = string.Format(Translator.GetString(TranslationKey.ReceiptLineOperator), printKitchenOrderReceipt.CurrentSale.UserName2);
            printKitchenOrderReceipt.FirstPropertyFormat = Translator.GetString(TranslationKey.ReceiptCaptionTakeawayOrder);
            printKitchenOrderReceipt.SecondPropertyFormat = Translator.GetString(TranslationKey.ReceiptCaptionDeliveryOrder);
            printKitchenOrderReceipt.ThirdPropertyFormat = Translator.GetString(TranslationKey.ReceiptLineOrderTime);
            printKitchenOrderReceipt.FourthPropertyFormat = Translator.GetString(TranslationKey.ReceiptLineDeliveryTime);

            TryDeviceCommand(printKitchenOrderReceipt.PrintReceipt, printKitchenOrderReceipt.Options.SilentMode, true);

            // Total line count across both sales, used as the denominator of per-line progress.
            // The loops below run only when it is positive, so the division never sees zero.
            int saleDetailsCount = printKitchenOrderReceipt.CurrentSale.Details.Count + (printKitchenOrderReceipt.ReferenceSale?.Details.Count ?? 0);
            printKitchenOrderReceipt.Note = Translator.GetString(TranslationKey.ReceiptCaptionKitchenOrderSale);
            printKitchenOrderReceipt.Caption = Translator.GetString(TranslationKey.ReceiptCaptionKitchenOrderDeltaSale);
            for (int detailIndex = 0; detailIndex < printKitchenOrderReceipt.CurrentSale.Details.Count; detailIndex++)
            {
                // Each line gets its own printer object holding the shared receipt context and its
                // index, so the index travels with the command handed to TryDeviceCommand.
                LinePrinter linePrinter = new LinePrinter();
                linePrinter.context = printKitchenOrderReceipt;
                linePrinter.itemIndex = detailIndex;

                TryDeviceCommand(linePrinter.PrintItemLine, printKitchenOrderReceipt.Options.SilentMode, true);

                // Progress example: with 2 passes, pass index 1 and 4 lines in total, the first
                // item reports 50 + 100/8 = 62.5.
                RaiseProgressStep(customerOrderPrintIndex * 100d / customerOrdersPrintCount + (detailIndex + 1) * 100d / (saleDetailsCount * customerOrdersPrintCount), printKitchenOrderReceipt.Options);
            }

            if (printKitchenOrderReceipt.ReferenceSale != null)
            {
                // All delta lines share one context whose labels are read from the string table.
                DeltaOrderContext deltaContext = new DeltaOrderContext();
                deltaContext.receipt = printKitchenOrderReceipt;
                deltaContext.location = Translator.GetString(StringTable.GetString2(-1981921575));
                deltaContext.header = Translator.GetString(StringTable.GetString2(-1981921611)) + "▼";
                deltaContext.orderCode = Translator.GetString(StringTable.GetString2(-1981921605)) + "▼";
                deltaContext.partner = StringTable.GetString2(-1981921663);
                deltaContext.partnerUic = Translator.GetString(StringTable.GetString2(-1981921655)) + StringTable.GetString2(-1981921640);

                for (int detailIndex = 0; detailIndex < printKitchenOrderReceipt.ReferenceSale.Details.Count; detailIndex++)
                {
                    DeltaLinePrinter deltaLinePrinter = new DeltaLinePrinter();
                    deltaLinePrinter.Session = deltaContext;
                    deltaLinePrinter.LineIndex = detailIndex;

                    TryDeviceCommand(deltaLinePrinter.PrintSaleLine, printKitchenOrderReceipt.Options.SilentMode, true);

                    // Delta lines continue numbering after the current-sale lines, so the last
                    // delta line brings progress to the end of this pass.
                    RaiseProgressStep(customerOrderPrintIndex * 100d / customerOrdersPrintCount + (detailIndex + printKitchenOrderReceipt.CurrentSale.Details.Count + 1) * 100d / (saleDetailsCount * customerOrdersPrintCount), printKitchenOrderReceipt.Options);
                }
            }

            // Set from !skipTotal, so the device-dispatch overload, which passes true, prints no
            // total.
            if (printKitchenOrderReceipt.PrintTotalLine)
            {
                FooterPrinter footerPrinter = new FooterPrinter();
                footerPrinter.Context = printKitchenOrderReceipt;
                footerPrinter.Label = Translator.GetString(StringTable.GetString2(-1981921681));

                TryDeviceCommand(footerPrinter.PrintTotal, printKitchenOrderReceipt.Options.SilentMode, true);
            }

            // The footer text is centred to the printer width before the closing command.
            printKitchenOrderReceipt.ReceiptFooter = Str.AlignCenter(Translator.GetString(StringTable.GetString2(-1981921677)), printKitchenOrderReceipt.Printer.TextCharsPerLine);

            TryDeviceCommand(printKitchenOrderReceipt.PrintClosing, printKitchenOrderReceipt.Options.SilentMode, true);
        }
        #endregion
    }
}
