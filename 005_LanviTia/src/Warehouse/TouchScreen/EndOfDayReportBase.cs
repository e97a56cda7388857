/*
 * Prints end-of-day sales summaries for a touch-screen client on a receipt or kitchen printer, and
 * sends fiscal X and Z reports to the fiscal device. TryPrintReport maps an Actions value to one
 * report method and posts a status message first. Each sales report starts from GetDataQuery,
 * which scopes the query to the logged-in user or to a location depending on entity.Type. The
 * report then adds its own filters and sort order and runs a DataAccessProvider report.
 * PrintReport turns the result into key/value lines and picks a printing path for the customer
 * order printer. The X and Z reports skip this and call the fiscal device directly.
 */
#nullable enable
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Data.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.TouchScreen
{
    internal partial class EndOfDayReportBase
    {
        /// <summary>
        /// Only the Type of this entity is read here: the exact string "ItemOperatorReport" scopes
        /// every report to the logged-in user, and any other value scopes it to the given location.
        /// </summary>
        protected readonly Entity entity;

        protected EndOfDayReportBase(Entity entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// Adds two filters, for scope and for operation option, then a default ascending time
        /// order. The field arguments differ per caller because payment-type reports filter on
        /// PaymentType_ columns, not on the sale columns. When skipOptionsFilter is true the option
        /// filter is left out, and the caller passes the option to the provider call instead. In
        /// the operator branch locationId is ignored entirely.
        /// </summary>
        DataQuery GetDataQuery(DataField userField, DataField locationField, long locationId, bool skipOptionsFilter = false)
        {
            DataQuery dataQuery = ReportProvider.CreateDataQuery();

            // A case-sensitive ordinal comparison, so a Type that differs only in case falls into
            // the location branch.
            if (entity.Type == "ItemOperatorReport")
            {
                dataQuery.Filters.Add(new DataFilter(DataFilterLogic.Equal, userField)
                {
                    IsValid = true,
                    Values = new object[] { BusinessDomain.LoggedInUser.Id },
                    ShowColumns = true
                });

                if (!skipOptionsFilter)
                {
                    // GreaterThanOrEqual keeps rows whose option is not below LoggedInUserOnly, so
                    // the result depends on the numeric order of the OperationOption members.
                    dataQuery.Filters.Add(new DataFilter(DataFilterLogic.GreaterThanOrEqual, DataField.OperationOption)
                    {
                        IsValid = true,
                        Values = new object[] { OperationOption.LoggedInUserOnly },
                        ShowColumns = true
                    });
                }
            }
            else
            {
                // The location filter hides its columns (ShowColumns false), while the user filter
                // above shows them.
                dataQuery.Filters.Add(new DataFilter(DataFilterLogic.Equal, locationField)
                {
                    IsValid = true,
                    Values = new object[] { locationId },
                    ShowColumns = false
                });
                if (!skipOptionsFilter)
                {
                    dataQuery.Filters.Add(new DataFilter(DataFilterLogic.GreaterThanOrEqual, DataField.OperationOption)
                    {
                        IsValid = true,
                        Values = new object[] { OperationOption.RestaurantLocationOnly },
                        ShowColumns = false
                    });
                }
            }

            // This is only a default: the payment-type, location, item and discount reports
            // replace it with their own order after the call.
            dataQuery.OrderBy = DataField.OperationTime;
            dataQuery.OrderDirection = SortDirection.asc;

            return dataQuery;
        }

        /// <summary>
        /// Returns true once the chosen print method returns, not when the printout succeeded,
        /// because the print methods report no outcome. onActionMessage is invoked before printing
        /// starts. EndShift and any undefined value reach the default branch and return false, so
        /// the caller must handle those itself.
        /// </summary>
        protected bool TryPrintReport(Actions action, Action<string> onActionMessage, long locationId, Action<double> onProgress)
        {
            switch(action)
            {
                case Actions.PrintAllSales:
                    onActionMessage(Translator.GetString("Printing sales report..."));
                    PrintAllSalesReport(locationId, onProgress);
                    return true;
                case Actions.PrintSalesByPaymentType:
                    onActionMessage(Translator.GetString("Printing sales by payment type report..."));
                    PrintSalesByPaymentTypeReport(locationId, onProgress);
                    return true;
                case Actions.PrintSalesByOperatorAndPaymentType:
                    onActionMessage(Translator.GetString("Printing sales by operator and payment type report..."));
                    PrintSalesByOperatorAndPaymentTypeReport(locationId, onProgress);
                    return true;
                case Actions.PrintSalesByLocation:
                    onActionMessage(Translator.GetString("Printing sales by location report..."));
                    PrintSalesByLocationReport(locationId, onProgress);
                    return true;
                case Actions.PrintSalesByItem:
                    onActionMessage(Translator.GetString("Printing sales by item report..."));
                    PrintSalesByItemReport(locationId, onProgress);
                    return true;
                case Actions.PrintSalesByItemGroup:
                    onActionMessage(Translator.GetString("Printing sales by item group report..."));
                    PrintSalesByItemGroupReport(locationId, onProgress);
                    return true;
                case Actions.PrintSalesByMainItemGroup:
                    onActionMessage(Translator.GetString("Printing sales by item group report..."));
                    PrintSalesByMainItemGroupReport(locationId, onProgress);
                    return true;
                case Actions.PrintCorrectionsReport:
                    onActionMessage(Translator.GetString("Printing corrections report..."));
                    PrintCorrectionsReport(locationId, onProgress);
                    return true;
                case Actions.PrintDiscountsReport:
                    onActionMessage(Translator.GetString("Printing discounts report..."));
                    PrintDiscountsReport(locationId, onProgress);
                    return true;
                // The fiscal X and Z reports ignore locationId and onProgress because they do not
                // go through PrintReport.
                case Actions.PrintXReport:
                    onActionMessage(Translator.GetString("Printing fiscal X report..."));
                    PrintXReport();
                    return true;
                case Actions.PrintZReport:
                    onActionMessage(Translator.GetString("Printing fiscal Z report..."));
                    PrintZReport();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs the per-user sales report with the standard scope and time order, then prints only
        /// the listed columns.
        /// </summary>
        void PrintAllSalesReport(long locationId, Action<double> onProgress)
        {
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            PrintReport(onProgress, Translator.GetString("Sales"), locationId, BusinessDomain.DataAccessProvider.ReportSalesByUser(dataQuery),
                DataField.OperationUserId, DataField.OperationTime, DataField.Cost, DataField.Margin, DataField.RestaurantLocationName, DataField.TotalGross, DataField.Vat, DataField.TotalWithVat, DataField.Total);
        }

        void PrintSalesByPaymentTypeReport(long locationId, Action<double> onProgress)
        {
            // The options filter is skipped (last argument true) because the OperationOption is
            // passed to ReportTurnoverByPaymentType directly, chosen by the same entity.Type test
            // as GetDataQuery.
            DataQuery dataQuery = GetDataQuery(DataField.PaymentType_UserId, DataField.PaymentType_RestaurantLocationId, locationId, true);
            // Limits rows to the PaidIn, Payment and SafeLeaveCash payment types, compared as
            // their int values.
            dataQuery.Filters.Add(new DataFilter(DataFilterLogic.In, DataField.PaymentType_Type)
            {
                Values = new object[] { (int) Warehouse.Business.Entities.PaymentType.Types.PaidIn, (int) Warehouse.Business.Entities.PaymentType.Types.Payment, (int) Warehouse.Business.Entities.PaymentType.Types.SafeLeaveCash }
            });
            dataQuery.OrderBy = DataField.Total;
            dataQuery.OrderDirection = SortDirection.desc;
            // The CalculateTurnoverUsingOperationUser setting is passed through to the provider.
            // The printout is one line per payment name with its total, ordered by total
            // descending.
            PrintReport(onProgress, Translator.GetString("Sales by payment type"), locationId,
                BusinessDomain.DataAccessProvider.ReportTurnoverByPaymentType(dataQuery, entity.Type == "ItemOperatorReport" ? OperationOption.LoggedInUserOnly : OperationOption.RestaurantLocationOnly, BusinessDomain.AppConfiguration.CalculateTurnoverUsingOperationUser),
                DataField.PaymentType_Name, DataField.Total);
        }

        void PrintSalesByOperatorAndPaymentTypeReport(long locationId, Action<double> onProgress)
        {
            // Same scope and payment-type filters as the payment-type report, but the default
            // OperationTime ascending order is kept. The printout has one line per user with the
            // in and out turnover columns and the total.
            DataQuery dataQuery = GetDataQuery(DataField.PaymentType_UserId, DataField.PaymentType_RestaurantLocationId, locationId, true);
            dataQuery.Filters.Add(new DataFilter(DataFilterLogic.In, DataField.PaymentType_Type)
            {
                Values = new object[] { (int) Warehouse.Business.Entities.PaymentType.Types.PaidIn, (int) Warehouse.Business.Entities.PaymentType.Types.Payment, (int) Warehouse.Business.Entities.PaymentType.Types.SafeLeaveCash }
            });
            PrintReport(onProgress, Translator.GetString("Sales by operator and payment type"), locationId,
                BusinessDomain.DataAccessProvider.ReportTurnoverByUserAndPaymentType(dataQuery, entity.Type == "ItemOperatorReport" ? OperationOption.LoggedInUserOnly : OperationOption.RestaurantLocationOnly, BusinessDomain.AppConfiguration.CalculateTurnoverUsingOperationUser),
                DataField.PaymentType_UserName, DataField.PaymentType_TurnoverInCash, DataField.PaymentType_TurnoverOutCash, DataField.PaymentType_TurnoverInOtherType, DataField.PaymentType_TurnoverOutOtherTypes, DataField.Total);
        }

        void PrintSalesByLocationReport(long locationId, Action<double> onProgress)
        {
            // Uses the standard query with total-descending order, so the location with the
            // largest total prints first.
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            dataQuery.OrderBy = DataField.Total;
            dataQuery.OrderDirection = SortDirection.desc;
            PrintReport(onProgress, Translator.GetString("Sales by location"), locationId, BusinessDomain.DataAccessProvider.ReportSalesByRestaurantLocations(dataQuery),
                DataField.RestaurantLocationName, DataField.Total);
        }

        void PrintSalesByItemReport(long locationId, Action<double> onProgress)
        {
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            // A DataFilter built from a field list with ShowColumns false only hides those
            // columns. The item report hides ItemGroupName but keeps ItemNameCode, which it
            // prints. The two group reports below hide ItemNameCode instead.
            dataQuery.Filters.Add(new DataFilter(DataField.ItemName, DataField.ItemBarcode, DataField.ItemSku, DataField.ItemGroupName, DataField.ItemType, DataField.ItemDecimalCount, DataField.ItemTags, DataField.ItemBadge, DataField.ItemAttributes, DataField.ItemEnabled, DataField.TotalGross, DataField.Discount, DataField.Margin, DataField.Percentage, DataField.TotalWithVat, DataField.ItemIsLocationDependent)
            {
                ShowColumns = false
            });
            // Sorted by Count descending, so the items with the most counted sales print first.
            dataQuery.OrderBy = DataField.Count;
            dataQuery.OrderDirection = SortDirection.desc;
            PrintReport(onProgress, Translator.GetString("Sales by items"), locationId, BusinessDomain.DataAccessProvider.ReportSalesByItems(dataQuery),
                DataField.ItemNameCode, DataField.Quantity, DataField.Count);
        }

        void PrintSalesByItemGroupReport(long locationId, Action<double> onProgress)
        {
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            dataQuery.Filters.Add(new DataFilter(DataField.ItemName, DataField.ItemBarcode, DataField.ItemSku, DataField.ItemNameCode, DataField.ItemType, DataField.ItemDecimalCount, DataField.ItemTags, DataField.ItemBadge, DataField.ItemAttributes, DataField.ItemEnabled, DataField.TotalGross, DataField.Discount, DataField.Margin, DataField.Percentage, DataField.TotalWithVat, DataField.ItemIsLocationDependent)
            {
                ShowColumns = false
            });
            dataQuery.OrderBy = DataField.Count;
            dataQuery.OrderDirection = SortDirection.desc;
            // Calls the same ReportSalesByItems provider as the item report. It differs only in
            // the hidden column list and in printing ItemGroupName in place of ItemNameCode.
            PrintReport(onProgress, Translator.GetString("Sales by item groups"), locationId, BusinessDomain.DataAccessProvider.ReportSalesByItems(dataQuery),
                DataField.ItemGroupName, DataField.Quantity, DataField.Count);
        }

        void PrintSalesByMainItemGroupReport(long locationId, Action<double> onProgress)
        {
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            dataQuery.Filters.Add(new DataFilter(DataField.ItemName, DataField.ItemBarcode, DataField.ItemSku, DataField.ItemNameCode, DataField.ItemType, DataField.ItemDecimalCount, DataField.ItemTags, DataField.ItemBadge, DataField.ItemAttributes, DataField.ItemEnabled, DataField.TotalGross, DataField.Discount, DataField.Margin, DataField.Percentage, DataField.TotalWithVat, DataField.ItemIsLocationDependent)
            {
                ShowColumns = false
            });
            dataQuery.OrderBy = DataField.Count;
            dataQuery.OrderDirection = SortDirection.desc;
            // Same query shape as the item-group report, but it uses ReportSalesByMainItemGroups.
            PrintReport(onProgress, Translator.GetString("Sales by main item groups"), locationId, BusinessDomain.DataAccessProvider.ReportSalesByMainItemGroups(dataQuery),
                DataField.ItemGroupName, DataField.Quantity, DataField.Count);
        }

        void PrintCorrectionsReport(long locationId, Action<double> onProgress)
        {
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            // Keeps only Void, VoidQty and SalesReturn operations.
            dataQuery.Filters.Add(new DataFilter(DataFilterLogic.In, DataField.OperationType) { Values = new object[] { (int) OperationType.Void, (int) OperationType.VoidQty, (int) OperationType.SalesReturn } });
            DataQueryResult qSet = BusinessDomain.DataAccessProvider.ReportCorrectionsByTotal(dataQuery, entity.Type == "ItemOperatorReport" ? OperationOption.LoggedInUserOnly : OperationOption.RestaurantLocationOnly);
            // Maps each needed field to its column index in the result, taking the first matching
            // column because of the break. If the result lacks any of the three columns, the
            // dictionary lookups below throw KeyNotFoundException.
            Dictionary<DataField, int> indexes = new Dictionary<DataField, int>();
            foreach (DataField f in new DataField[] { DataField.OperationType, DataField.OperationUserId, DataField.Total })
            {
                for (int i = 0; i < qSet.Columns.Length; i++)
                {
                    if (qSet.Columns[i].Field.StrongField == f)
                    {
                        indexes.Add(f, i);
                        break;
                    }
                }
            }
            // Each row becomes a tuple of operation type, user id and total, using Convert so that
            // any numeric column type is accepted.
            List<Tuple<OperationType, long, double>> data = qSet.Result.Select(r => new Tuple<OperationType, long, double>((OperationType)Convert.ToInt32(r[indexes[DataField.OperationType]]), Convert.ToInt64(r[indexes[DataField.OperationUserId]]), Convert.ToDouble(r[indexes[DataField.Total]]))).ToList();
            List<KeyValuePair<string, string>> reportLines = new List<KeyValuePair<string, string>>();
            // The four lines split by type group and by user id: 0 counts as a correction, above 0
            // as a void. Example: rows (Void,0,5.00), (Void,12,3.50), (SalesReturn,0,2.00) print
            // 5.00, 3.50, 2.00 and 0. A negative id falls into no bucket, and an empty result
            // prints four zeros.
            reportLines.Add(new KeyValuePair<string, string>(Translator.GetString("Order corrections:"), Currency.ToString(data.Where(r => r.Item1 == OperationType.Void && r.Item2 == 0).Sum(r => r.Item3))));
            reportLines.Add(new KeyValuePair<string, string>(Translator.GetString("Order voids:"), Currency.ToString(data.Where(r => r.Item1 == OperationType.Void && r.Item2 > 0).Sum(r => r.Item3))));
            reportLines.Add(new KeyValuePair<string, string>(Translator.GetString("Sale corrections:"), Currency.ToString(data.Where(r => (r.Item1 == OperationType.VoidQty || r.Item1 == OperationType.SalesReturn) && r.Item2 == 0).Sum(r => r.Item3))));
            reportLines.Add(new KeyValuePair<string, string>(Translator.GetString("Sale voids:"), Currency.ToString(data.Where(r => (r.Item1 == OperationType.VoidQty || r.Item1 == OperationType.SalesReturn) && r.Item2 > 0).Sum(r => r.Item3))));
            // The lines are already built, so this calls the lines overload directly and skips
            // ReceiptReport.GetReportLines.
            PrintReport(onProgress, Translator.GetString("Corrections"), locationId, reportLines.ToArray());
        }

        void PrintDiscountsReport(long locationId, Action<double> onProgress)
        {
            DataQuery dataQuery = GetDataQuery(DataField.CreatedByUserId, DataField.RestaurantLocationId, locationId);
            // Discounts print from the highest percentage down, each with its name and quantity.
            dataQuery.OrderBy = DataField.SaleDiscount_Percent;
            dataQuery.OrderDirection = SortDirection.desc;
            PrintReport(onProgress, Translator.GetString("Discounts"), locationId, BusinessDomain.DataAccessProvider.ReportSalesByDiscount(dataQuery),
                DataField.SaleDiscount_Name, DataField.Quantity, DataField.SaleDiscount_Percent);
        }

        /// <summary>
        /// Uses the sales data controller if it implements ICashReceiptPrinterController, otherwise
        /// the cash receipt printer driver. It returns with no message when neither exists or
        /// DailyXReport is unsupported. The command runs inside TryReceiptPrinterCommand and
        /// TryDeviceCommand, its out values are discarded, and the buttons offered are every
        /// MessageButtons flag except Yes.
        /// </summary>
        static void PrintXReport()
        {
            ICashReceiptPrinterController? printer = BusinessDomain.DeviceManager.SalesDataControllerDriver as ICashReceiptPrinterController ?? BusinessDomain.DeviceManager.CashReceiptPrinterDriver;
            if (printer == null || !printer.SupportedCommands.Contains(DeviceCommands.DailyXReport))
            {
                return;
            }
            BusinessDomain.DeviceManager.TryReceiptPrinterCommand(response =>
            {
                BusinessDomain.DeviceManager.TryDeviceCommand(() =>
                {
                    printer.DailyXReport(false, out _, out _);
                }, false, true);
            }, true, MessageButtons.All & ~MessageButtons.Yes);
        }

        /// <summary>
        /// Same device choice and wrapping as the X report, but it checks for and sends
        /// DailyZReport.
        /// </summary>
        static void PrintZReport()
        {
            ICashReceiptPrinterController? printer = BusinessDomain.DeviceManager.SalesDataControllerDriver as ICashReceiptPrinterController ?? BusinessDomain.DeviceManager.CashReceiptPrinterDriver;
            if (printer == null || !printer.SupportedCommands.Contains(DeviceCommands.DailyZReport))
            {
                return;
            }
            BusinessDomain.DeviceManager.TryReceiptPrinterCommand(response =>
            {
                BusinessDomain.DeviceManager.TryDeviceCommand(() =>
                {
                    printer.DailyZReport(false, out _, out _);
                }, false, true);
            }, true, MessageButtons.All & ~MessageButtons.Yes);
        }

        /// <summary>
        /// Turns the query result into key/value lines with ReceiptReport.GetReportLines, limited
        /// to the given fields, and prints them through the overload below.
        /// </summary>
        void PrintReport(Action<double> onProgress, string title, long locationId, DataQueryResult qSet, params DataField[] dataFields)
        {
            PrintReport(onProgress, title, locationId, ReceiptReport.GetReportLines(qSet, dataFields));
        }

        /// <summary>
        /// Without a CustomerOrderPrinter nothing is printed and no error is raised. The printer's
        /// Owner is set to CustomerOrderDevice before any command is sent. A cash receipt
        /// controller that supports open, text or key-value printing, and close takes the
        /// non-fiscal path. Otherwise a kitchen controller that supports PrintFreeText is used. A
        /// device that matches neither prints nothing.
        /// </summary>
        void PrintReport(Action<double> onProgress, string title, long locationId, KeyValuePair<string, string>[] lines)
        {
            BusinessDomain.DeviceManager.TryReceiptPrinterCommand(_ =>
            {
                DeviceManagerBase m = BusinessDomain.DeviceManager;
                if (m.CustomerOrderPrinter == null)
                {
                    return;
                }
                m.CustomerOrderPrinter.Owner = m.CustomerOrderDevice;
                ICashReceiptPrinterController? printer = m.CustomerOrderPrinter as ICashReceiptPrinterController;
                if (printer != null)
                {
                    HashSet<DeviceCommands> commands = printer.SupportedCommands;
                    if (commands.Contains(DeviceCommands.OpenNonFiscal) &&
                        (commands.Contains(DeviceCommands.PrintTextNonFiscal) || commands.Contains(DeviceCommands.PrintKeyValueNonFiscal)) &&
                        commands.Contains(DeviceCommands.CloseNonFiscal))
                    {
                        PrintNonFiscal(m, printer, onProgress, title, locationId, lines);
                        return;
                    }
                }
                // Also reached when the printer implements ICashReceiptPrinterController but lacks
                // the non-fiscal commands, so a device implementing both interfaces falls back to
                // kitchen printing.
                IKitchenPrinterController? printer2 = m.CustomerOrderPrinter as IKitchenPrinterController;
                if (printer2 != null)
                {
                    if (!printer2.SupportedCommands.Contains(DeviceCommands.PrintFreeText))
                    {
                        return;
                    }
                    PrintKitchen(m, printer2, onProgress, title, locationId, lines);
                }
            }, false, MessageButtons.All);
        }

        /// <summary>
        /// Values are set explicitly and are not in the order TryPrintReport handles them, so
        /// adding or reordering members leaves the existing numbers unchanged. EndShift has no case
        /// in TryPrintReport.
        /// </summary>
        public enum Actions
        {
            PrintAllSales = 1,
            PrintSalesByPaymentType = 2,
            PrintSalesByLocation = 3,
            PrintXReport = 4,
            PrintZReport = 5,
            EndShift = 6,
            PrintCorrectionsReport = 7,
            PrintSalesByItemGroup = 8,
            PrintDiscountsReport = 9,
            PrintSalesByMainItemGroup = 10,
            PrintSalesByOperatorAndPaymentType = 11,
            PrintSalesByItem = 12
        }
    }
}
