using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Operations: their numbers, their lines (one Operations row per line, with the header values
    /// repeated on each), the stock the lines move, and the operation properties.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Columns and stock rules

        protected const string DetailQuantityColumn = "OperationDetailQuantity";
        protected const string DetailPriceInColumn = "OperationDetailPriceIn";
        protected const string DetailDiscountColumn = "OperationDetailDiscount";

        /// <summary>Quantity a line has put into the store (signed), so that edits move only the difference.</summary>
        private const string StockAppliedColumn = "StockApplied";

        /// <summary>
        /// Direction of a line (+1 in, -1 out, 0 none): the line's own Sign when it has one, else
        /// the stock sign of its operation type. A recipe's products have +1, its ingredients -1.
        /// </summary>
        private const string LineSignColumn = "Sign";

        /// <summary>
        /// Operation types that share one number sequence with another type: the two halves of a
        /// transfer and of a complex production have the same number.
        /// </summary>
        private static string NumberingGroup(OperationType type)
        {
            switch (type.ToString())
            {
                case "TransferIn":
                case "TransferOut":
                    return "Transfer";
                case "ComplexProduction":
                case "ComplexProductionMat":
                case "ComplexProductionProd":
                    return "ComplexProduction";
                case "ComplexProductionWithSupplier":
                case "ComplexProductionWithSupplierProd":
                    return "ComplexProductionWithSupplier";
                default:
                    return type.ToString();
            }
        }

        private static OperationType[] NumberingGroupTypes(OperationType type)
        {
            var group = NumberingGroup(type);
            return Enum.GetValues(typeof(OperationType)).Cast<OperationType>().Where(t => NumberingGroup(t) == group).Distinct().ToArray();
        }

        /// <summary>
        /// How a line of the operation type moves the stock of its location: +1 brings the quantity
        /// in (purchase, transfer, return, production output, stock-taking difference), -1 takes
        /// it out (sale, waste, write-off, purchase return, production materials), 0 leaves it
        /// (orders, reservations, temporary operations). A transfer brings the quantity into its
        /// target location and takes it out of its source location.
        /// </summary>
        protected static int GetStockSign(OperationType type)
        {
            switch (type.ToString())
            {
                case "Purchase":
                case "Transfer":
                case "TransferIn":
                case "Return":
                case "StockTaking":
                case "ComplexProductionProd":
                case "ComplexProductionWithSupplierProd":
                    return 1;
                case "Sale":
                case "WholesaleOrder": // Sale's other name, the one ToString gives
                case "TransferOut":
                case "Waste":
                case "WriteOff":
                case "PurchaseReturn":
                case "ConsignmentSale":
                case "WholeSale":
                case "ComplexProduction":
                case "ComplexProductionMat":
                case "ComplexProductionWithSupplier":
                    return -1;
                default:
                    return 0;
            }
        }

        /// <summary>Value of a public property that is not a [DbColumn] (State, ChildLocationId).</summary>
        private static object GetPlainProperty(object entity, string name)
        {
            var property = entity.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            return property != null && property.CanRead && property.GetIndexParameters().Length == 0 ? property.GetValue(entity, null) : null;
        }

        private static void SetPlainProperty(object entity, string name, object value)
        {
            var property = entity.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (property == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
                return;

            var converted = FromDbValue(value, property.PropertyType);
            if (converted == null && property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
                return;

            property.SetValue(entity, converted, null);
        }

        private static long ToLong(object value)
        {
            if (value == null || value is DBNull)
                return 0;

            return Convert.ToInt64(value is Enum ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : value, CultureInfo.InvariantCulture);
        }

        /// <summary>The first of the values that is a set time (not null, not DateTime.MinValue), or null.</summary>
        private static object FirstTime(params object[] values)
        {
            foreach (var value in values)
                if (value is DateTime time && time != DateTime.MinValue)
                    return time;

            return null;
        }

        private static double ToDouble(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Numbers

        /// <summary>
        /// Takes the next number of the operation type's sequence (shared by the two halves of a
        /// transfer or production) and records it with the state. numberLocationId is the location
        /// whose numbers are used (0 = one sequence for all).
        /// </summary>
        public long CreateNewOperationId(OperationType operationType, long numberLocationId, OperationState state)
        {
            BeginTransaction();
            try
            {
                var parameters = new List<DbParam>();
                var types = InList("t", NumberingGroupTypes(operationType).Select(t => (object)t), parameters);
                var max = Math.Max(ExecuteScalar<long>("SELECT COALESCE(MAX(OperationNumber), 0) FROM OperationNumbers WHERE OperationType IN " + types, parameters.ToArray()),
                    ExecuteScalar<long>("SELECT COALESCE(MAX(OperationNumber), 0) FROM Operations WHERE OperationType IN " + types, parameters.ToArray()));
                var id = max + 1;
                InsertRow("OperationNumbers", Col("OperationType", operationType), Col("OperationNumber", id), Col("LocationId", numberLocationId), Col("OperationState", state));
                CommitTransaction();
                return id;
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>Removes the operation with this number: its lines (their stock goes back), properties and number.</summary>
        public void DeleteOperationId(OperationType operationType, long operationId)
        {
            BeginTransaction();
            try
            {
                foreach (var row in ReadStockRows("OperationType = @type AND OperationNumber = @id", new DbParam("@type", operationType), new DbParam("@id", operationId)))
                    UndoStock(row);

                var type = new DbParam("@type", operationType);
                var id = new DbParam("@id", operationId);
                ExecuteNonQuery("DELETE FROM Operations WHERE OperationType = @type AND OperationNumber = @id", type, id);
                ExecuteNonQuery("DELETE FROM OperationsProperties WHERE OperationType = @type AND OperationNumber = @id", type, id);
                ExecuteNonQuery("DELETE FROM OperationNumbers WHERE OperationType = @type AND OperationNumber = @id", type, id);
                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Takes the next document (invoice) number of the location's sequence; location 0 is the
        /// sequence shared by all locations.
        /// </summary>
        public long GetNextDocumentId(long locationId)
        {
            BeginTransaction();
            try
            {
                var next = ExecuteScalar<long>("SELECT COALESCE(MAX(DocumentNumber), 0) + 1 FROM DocumentNumbers WHERE LocationId = @location", new DbParam("@location", locationId));
                InsertRow("DocumentNumbers", Col("LocationId", locationId), Col("DocumentNumber", next));
                CommitTransaction();
                return next;
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>Takes the next unique sale number of a fiscal device: its serial number, then a 7 digit counter.</summary>
        public string CreateNewFiscalSaleId(string deviceSerialNumber)
        {
            BeginTransaction();
            try
            {
                var next = ExecuteScalar<long>("SELECT COALESCE(MAX(SaleNumber), 0) + 1 FROM FiscalSaleIds WHERE DeviceSerialNumber = @device", new DbParam("@device", deviceSerialNumber));
                InsertRow("FiscalSaleIds", Col("DeviceSerialNumber", deviceSerialNumber), Col("SaleNumber", next));
                CommitTransaction();
                return (deviceSerialNumber ?? string.Empty) + "-" + next.ToString("0000000", CultureInfo.InvariantCulture);
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>The operation number of the line with this id, or null.</summary>
        public long? GetOperationId(long detailId)
        {
            var value = ExecuteScalar("SELECT OperationNumber FROM Operations WHERE OperationDetailId = @id", new DbParam("@id", detailId));
            return value == null ? (long?)null : ToLong(value);
        }

        #endregion

        #region Saving operations

        /// <summary>Adds the quantity to the store row of the item, location and lot.</summary>
        private void ChangeStore(long itemId, long locationId, long lotId, double quantity)
        {
            if (quantity == 0 || itemId <= 0)
                return;

            var parameters = new[] { new DbParam("@item", itemId), new DbParam("@location", locationId), new DbParam("@lot", lotId), new DbParam("@quantity", quantity) };
            if (ExecuteNonQuery("UPDATE Store SET Qtty = COALESCE(Qtty, 0) + @quantity WHERE ItemId = @item AND LocationId = @location AND LotId = @lot", parameters) == 0)
                InsertRow("Store", Col("ItemId", itemId), Col("LocationId", locationId), Col("LotId", lotId), Col("Qtty", quantity));
        }

        /// <summary>What one saved line did to the store.</summary>
        private sealed class StockRow
        {
            public long ItemId;
            public long LocationId;
            public long LotId;
            public double Applied;
            public long? TargetLocationId;
            public double TargetApplied;
        }

        private const string TargetLocationColumn = "TargetLocationId";

        /// <summary>Quantity a transfer line has put into its target location's store.</summary>
        private const string TargetStockAppliedColumn = "TargetStockApplied";

        private List<StockRow> ReadStockRows(string where, params DbParam[] parameters)
        {
            return ExecuteDataTable("SELECT ItemId, LocationId, COALESCE(LotId, 1), COALESCE(" + StockAppliedColumn + ", 0), " + TargetLocationColumn +
                ", COALESCE(" + TargetStockAppliedColumn + ", " + StockAppliedColumn + ", 0) FROM Operations WHERE " + where, parameters).Rows.Cast<System.Data.DataRow>()
                .Select(r => new StockRow
                {
                    ItemId = ToLong(r[0]),
                    LocationId = ToLong(r[1]),
                    LotId = ToLong(r[2]),
                    Applied = ToDouble(r[3]),
                    TargetLocationId = r[4] == null || r[4] is DBNull ? (long?)null : ToLong(r[4]),
                    TargetApplied = ToDouble(r[5])
                }).ToList();
        }

        /// <summary>Puts a line's quantity into the store: a transfer takes it from its location into the target one.</summary>
        private void ApplyStock(StockRow row)
        {
            if (row.TargetLocationId.HasValue)
            {
                ChangeStore(row.ItemId, row.LocationId, row.LotId, -row.Applied);
                ChangeStore(row.ItemId, row.TargetLocationId.Value, row.LotId, row.TargetApplied);
            }
            else
                ChangeStore(row.ItemId, row.LocationId, row.LotId, row.Applied);
        }

        private void UndoStock(StockRow row)
        {
            ApplyStock(new StockRow
            {
                ItemId = row.ItemId,
                LocationId = row.LocationId,
                LotId = row.LotId,
                Applied = -row.Applied,
                TargetLocationId = row.TargetLocationId,
                TargetApplied = -row.TargetApplied
            });
        }

        private double GetStoreQuantity(long itemId, long locationId, long lotId)
        {
            return ExecuteScalar<double>("SELECT COALESCE(SUM(Qtty), 0) FROM Store WHERE ItemId = @item AND LocationId = @location AND LotId = @lot",
                new DbParam("@item", itemId), new DbParam("@location", locationId), new DbParam("@lot", lotId));
        }

        /// <summary>
        /// Throws InsufficientItemAvailabilityException when the line lowered the store of a
        /// location (its source, or a transfer's target) below zero.
        /// </summary>
        private void CheckAvailability(StockRow old, StockRow row, string itemName)
        {
            // A non-inventory item (a service, Item.IsNonInventory) has no availability.
            if ((ExecuteScalar<long>("SELECT COALESCE(ItemType, 0) FROM goods WHERE ItemId = @item", new DbParam("@item", row.ItemId)) & (long)Warehouse.Business.Entities.ItemType.Service) != 0)
                return;

            var checks = new List<KeyValuePair<long, double>>();
            Func<StockRow, long, double> change = (r, location) => r == null || r.ItemId != row.ItemId || r.LotId != row.LotId ? 0 :
                (r.LocationId == location ? (r.TargetLocationId.HasValue ? -r.Applied : r.Applied) : 0) +
                (r.TargetLocationId == location ? r.TargetApplied : 0);
            checks.Add(new KeyValuePair<long, double>(row.LocationId, change(row, row.LocationId) - change(old, row.LocationId)));
            if (row.TargetLocationId.HasValue)
                checks.Add(new KeyValuePair<long, double>(row.TargetLocationId.Value, change(row, row.TargetLocationId.Value) - change(old, row.TargetLocationId.Value)));
            if (old != null && old.TargetLocationId.HasValue && old.TargetLocationId != row.TargetLocationId && old.ItemId == row.ItemId)
                checks.Add(new KeyValuePair<long, double>(old.TargetLocationId.Value, -old.TargetApplied));

            foreach (var check in checks)
            {
                if (check.Value >= 0 || GetStoreQuantity(row.ItemId, check.Key, row.LotId) >= -0.0000001)
                    continue;

                if (string.IsNullOrEmpty(itemName))
                    itemName = ExecuteScalar<string>("SELECT ItemName FROM goods WHERE ItemId = @item", new DbParam("@item", row.ItemId));
                throw new InsufficientItemAvailabilityException(itemName ?? string.Empty, row.ItemId);
            }
        }

        /// <summary>The state written for an operation being saved: a new one becomes saved, as Commit leaves it.</summary>
        private static OperationState GetSavedState(object operation)
        {
            var value = GetPlainProperty(operation, "State");
            if (!(value is OperationState))
                return OperationState.Saved;

            var state = (OperationState)value;
            return state == OperationState.New || state == OperationState.Temporary || state == OperationState.Deleted ? OperationState.Saved : state;
        }

        /// <summary>States whose operations do not move stock yet (parked or draft).</summary>
        private static bool StateMovesStock(OperationState state)
        {
            switch (state.ToString())
            {
                case "Pending":
                case "NewPending":
                case "Draft":
                case "NewDraft":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Writes the operation's lines and moves the stock of their items. A line without id is
        /// inserted (its DetailId is set); a saved line is updated; a saved line with zero
        /// quantity is removed. The stock of the location changes by the difference between what
        /// each line put into the store before and what it puts now (see GetStockSign).
        /// </summary>
        public void AddUpdateOperation<T>(object operation, IEnumerable<T> details, bool subtractRestaurantOrders, ItemsManagementType itemsManagement,
            bool allowNegativeAvailability, DataField? priceField = null, bool keepOtherLines = false)
        {
            SaveOperation(operation, details.Cast<object>(), false, false, true, true, allowNegativeAvailability);
            if (ToLong(GetEntityValue(operation, DataField.OperationType)) == (long)OperationType.Purchase && StateMovesStock(GetSavedState(operation)))
                foreach (var detail in details)
                    UpdatePurchasePrice(detail, ToLong(GetEntityValue(operation, DataField.LocationId)), itemsManagement);
        }

        /// <summary>
        /// Sets the purchase price of a purchased line's item as the items management names it: the
        /// average of the price held and the line's, weighted by the stock held before the line (in
        /// its location for AverageLocation), or the line's price (Price, PriceLocation).
        /// </summary>
        private void UpdatePurchasePrice(object detail, long locationId, ItemsManagementType itemsManagement)
        {
            var item = new DbParam("@item", ToLong(GetEntityValue(detail, DataField.ItemId)));
            var quantity = ToDouble(GetEntityValue(detail, DataField.OperationDetailQuantity));
            var price = ToDouble(GetEntityValue(detail, DataField.OperationDetailPriceIn));
            if (quantity <= 0)
                return;

            switch (itemsManagement)
            {
                case ItemsManagementType.Average:
                case ItemsManagementType.AverageLocation:
                case ItemsManagementType.AveragePrice:
                    var held = Math.Max(0, ExecuteScalar<double>("SELECT COALESCE(SUM(Qtty), 0) FROM Store WHERE ItemId = @item" +
                        (itemsManagement == ItemsManagementType.AverageLocation ? " AND LocationId = @location" : string.Empty), item, new DbParam("@location", locationId)) - quantity);
                    var cost = ExecuteScalar<double>("SELECT COALESCE(ItemPurchasePrice, 0) FROM goods WHERE ItemId = @item", item);
                    price = (held * cost + quantity * price) / (held + quantity);
                    break;
                case ItemsManagementType.Price:
                case ItemsManagementType.PriceLocation:
                    break;
                default:
                    return;
            }
            ExecuteNonQuery("UPDATE goods SET ItemPurchasePrice = @price WHERE ItemId = @item",
                new DbParam("@price", Warehouse.Business.Entities.Currency.Round(price, Warehouse.Business.Entities.PriceType.Purchase)), item);
        }

        /// <summary>
        /// Writes lines of an operation that does not move stock (restaurant orders). With
        /// overwrite the saved lines that are not in details are removed.
        /// </summary>
        public void AddUpdateOperation<T>(object operation, IEnumerable<T> details, bool overwrite, bool trackCommitChanges = true)
        {
            if (!trackCommitChanges)
                DisableTracking();
            try
            {
                SaveOperation(operation, details.Cast<object>(), overwrite, false, true, true, true);
            }
            finally
            {
                if (!trackCommitChanges)
                    EnableTracking();
            }
        }

        /// <summary>
        /// Writes the single line of an operation that keeps one (a reservation's summary line):
        /// a line without id replaces the saved one.
        /// </summary>
        public void AddUpdateDetail(object operation, object detail, bool subtractRestaurantOrders, ItemsManagementType itemsManagement,
            bool allowNegativeAvailability, DataField? keyField = null, bool keepOtherLines = true)
        {
            if (ToLong(GetEntityValue(detail, DataField.OperationDetailId)) <= 0)
            {
                var saved = ExecuteScalar("SELECT MIN(OperationDetailId) FROM Operations WHERE OperationType = @type AND OperationNumber = @id",
                    new DbParam("@type", GetEntityValue(operation, DataField.OperationType)), new DbParam("@id", GetEntityValue(operation, DataField.OperationNumber)));
                if (saved != null)
                    SetEntityValue(detail, DataField.OperationDetailId, saved);
            }
            SaveOperation(operation, new[] { detail }, false, true, true, true, allowNegativeAvailability);
        }

        private void SaveOperation(object operation, IEnumerable<object> details, bool removeOtherLines, bool singleLine, bool increaseTarget, bool targetReturnsOnAnnul,
            bool allowNegativeAvailability)
        {
            var header = GetEntityValues(operation).Where(v => v.Key != "CreatedAt" && v.Key != "TimeStamp").ToList();
            var operationType = (OperationType)Enum.ToObject(typeof(OperationType), ToLong(GetEntityValue(operation, DataField.OperationType)));
            var operationId = ToLong(GetEntityValue(operation, DataField.OperationNumber));
            var locationId = ToLong(GetEntityValue(operation, DataField.LocationId));
            var targetValue = GetPlainProperty(operation, "TargetLocationId");
            long? targetLocation = targetValue == null || ToLong(targetValue) <= 0 ? (long?)null : ToLong(targetValue);
            if (targetLocation.HasValue && locationId <= 0)
                locationId = ToLong(GetPlainProperty(operation, "SourceLocationId"));
            var isStockTaking = operationType.ToString() == "StockTaking";
            var childLocation = GetPlainProperty(operation, "ChildLocationId");
            var state = GetSavedState(operation);
            var sign = StateMovesStock(state) ? GetStockSign(operationType) : 0;
            var now = DateTime.Now;

            // Inside a DateTimeContext the lines keep the times they carry (else the operation's,
            // else the saved ones) instead of being stamped now.
            var dateTimeContext = Warehouse.Business.Entities.DateTimeContext.Current;
            var keepCreatedAt = dateTimeContext != null && dateTimeContext.UseOriginalCreatedAtDateTime;
            var keepLastUpdate = dateTimeContext != null && dateTimeContext.UseOriginalLastUpdateDateTime;
            var operationCreatedAt = GetEntityValue(operation, DataField.CreatedAt);
            var operationTimeStamp = GetEntityValue(operation, DataField.TimeStamp);
            object firstCreatedAt = null;

            BeginTransaction();
            try
            {
                var typeParam = new DbParam("@type", operationType);
                var idParam = new DbParam("@id", operationId);
                if (ExecuteNonQuery("UPDATE OperationNumbers SET OperationState = @state WHERE OperationType = @type AND OperationNumber = @id",
                    new DbParam("@state", state), typeParam, idParam) == 0)
                    InsertRow("OperationNumbers", Col("OperationType", operationType), Col("OperationNumber", operationId), Col("LocationId", locationId), Col("OperationState", state));

                var savedIds = new List<long>();
                foreach (var detail in details)
                {
                    if (detail == null)
                        continue;

                    // The line's own values, then the header's over them.
                    var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    foreach (var pair in GetEntityValues(detail))
                        values[pair.Key] = pair.Value;
                    foreach (var pair in header)
                        values[pair.Key] = pair.Value;
                    values["OperationType"] = operationType;
                    values["OperationNumber"] = operationId;
                    values["ChildLocationId"] = childLocation;
                    var lineSign = ToLong(GetPlainProperty(detail, "Sign"));
                    values[LineSignColumn] = lineSign != 0 ? Math.Sign(lineSign) : GetStockSign(operationType);
                    var detailId = ToLong(values.ContainsKey("OperationDetailId") ? values["OperationDetailId"] : null);

                    // A saved line keeps its creation time; a new one is created now. Its last
                    // update is now while changes are tracked.
                    var stored = detailId > 0
                        ? ExecuteObject<ObjectsContainer<DateTime?, DateTime?>>("SELECT CreatedAt, TimeStamp FROM Operations WHERE OperationDetailId = @detail",
                            new DbParam("@detail", detailId))
                        : null;
                    var lineCreatedAt = values.ContainsKey("CreatedAt") ? values["CreatedAt"] : null;
                    var createdAt = keepCreatedAt ? FirstTime(lineCreatedAt, operationCreatedAt, stored?.Value1, now) : FirstTime(stored?.Value1, now);
                    values["CreatedAt"] = createdAt;
                    SetEntityValue(detail, DataField.CreatedAt, createdAt);
                    if (firstCreatedAt == null)
                        firstCreatedAt = createdAt;

                    var lineTimeStamp = values.ContainsKey("TimeStamp") ? values["TimeStamp"] : null;
                    var timeStamp = keepLastUpdate ? FirstTime(lineTimeStamp, operationTimeStamp, stored?.Value2, now) :
                        IsTrackingEnabled ? now : FirstTime(lineTimeStamp, stored?.Value2, now);
                    values["TimeStamp"] = timeStamp;
                    SetEntityValue(detail, DataField.TimeStamp, timeStamp);

                    values.Remove("OperationDetailId");
                    var itemId = ToLong(values.ContainsKey("ItemId") ? values["ItemId"] : null);
                    var lotId = values.ContainsKey("LotId") && values["LotId"] != null && ToLong(values["LotId"]) > 0 ? ToLong(values["LotId"]) : 1L;
                    var quantity = ToDouble(values.ContainsKey(DetailQuantityColumn) ? values[DetailQuantityColumn] : null);

                    var old = detailId > 0 ? ReadStockRows("OperationDetailId = @detail", new DbParam("@detail", detailId)).FirstOrDefault() : null;
                    if (old != null)
                    {
                        // An emptied transfer line takes its quantity back from the target only when asked.
                        if (quantity == 0 && !targetReturnsOnAnnul)
                            old.TargetApplied = 0;
                        UndoStock(old);
                    }

                    // A stock-taking line holds the counted quantity: it moves the stock by the
                    // difference from what the store holds without this line.
                    var applied = isStockTaking && sign != 0
                        ? quantity - GetStoreQuantity(itemId, locationId, lotId)
                        : sign * quantity;
                    var targetApplied = targetLocation.HasValue && increaseTarget ? applied : 0;
                    values[StockAppliedColumn] = applied;
                    values[TargetLocationColumn] = targetLocation;
                    values[TargetStockAppliedColumn] = targetApplied;

                    if (old != null)
                    {
                        if (quantity == 0 && !singleLine)
                        {
                            // A saved line taken out of the operation.
                            DeleteEntity("Operations", "OperationDetailId", detailId);
                            if (!allowNegativeAvailability)
                                CheckAvailability(old, new StockRow { ItemId = old.ItemId, LocationId = old.LocationId, LotId = old.LotId, TargetLocationId = old.TargetLocationId },
                                    values.ContainsKey("ItemName") ? values["ItemName"] as string : null);
                            continue;
                        }

                        var columns = values.ToList();
                        var parameters = columns.Select((v, i) => new DbParam("@p" + i, v.Value)).ToList();
                        parameters.Add(new DbParam("@detail", detailId));
                        ExecuteNonQuery("UPDATE Operations SET " + string.Join(", ", columns.Select((v, i) => Quote(v.Key) + " = @p" + i)) +
                            " WHERE OperationDetailId = @detail", parameters.ToArray());
                    }
                    else
                    {
                        detailId = InsertRow("Operations", values.ToArray());
                        SetEntityValue(detail, DataField.OperationDetailId, detailId);
                    }

                    var row = new StockRow { ItemId = itemId, LocationId = locationId, LotId = lotId, Applied = applied, TargetLocationId = targetLocation, TargetApplied = targetApplied };
                    ApplyStock(row);
                    if (!allowNegativeAvailability)
                        CheckAvailability(old, row, values.ContainsKey("ItemName") ? values["ItemName"] as string : null);
                    savedIds.Add(detailId);
                }

                // The operation carries the time of its lines' last change, as it reads back, and
                // the creation time of its first line when it had none.
                if (IsTrackingEnabled && !keepLastUpdate && savedIds.Count > 0)
                    SetEntityValue(operation, DataField.TimeStamp, now);
                if (firstCreatedAt != null && FirstTime(operationCreatedAt) == null)
                    SetEntityValue(operation, DataField.CreatedAt, firstCreatedAt);

                if (removeOtherLines)
                {
                    var parameters = new List<DbParam> { typeParam, idParam };
                    var keep = savedIds.Count > 0 ? " AND OperationDetailId NOT IN " + InList("keep", savedIds.Cast<object>(), parameters) : string.Empty;
                    foreach (var row in ReadStockRows("OperationType = @type AND OperationNumber = @id" + keep, parameters.ToArray()))
                        UndoStock(row);
                    ExecuteNonQuery("DELETE FROM Operations WHERE OperationType = @type AND OperationNumber = @id" + keep, parameters.ToArray());
                }

                CommitTransaction();
            }
            catch
            {
                RollbackTransaction();
                throw;
            }
        }

        #endregion

        #region Reading operations

        /// <summary>The header columns of an operation: its first line with partner, location and user names.</summary>
        private const string OperationHeaderSelect = "SELECT o.*, p.PartnerName AS PartnerName, l.LocationName AS LocationName, u.UserName AS UserName, n.OperationState AS OperationState " +
            "FROM Operations o LEFT JOIN Partners p ON p.PartnerId = o.PartnerId LEFT JOIN objects l ON l.ID = o.LocationId " +
            "LEFT JOIN Users u ON u.UserId = o.UserId LEFT JOIN OperationNumbers n ON n.OperationType = o.OperationType AND n.OperationNumber = o.OperationNumber";

        /// <summary>Reads operation headers and gives each its saved state.</summary>
        private List<T> ReadOperations<T>(string where, string orderBy, params DbParam[] parameters)
        {
            var sql = "SELECT * FROM ( " + OperationHeaderSelect + " ) h WHERE OperationDetailId IN ( SELECT MIN(OperationDetailId) FROM Operations o WHERE " + where +
                " GROUP BY o.OperationType, o.OperationNumber )" + (orderBy == null ? string.Empty : " ORDER BY " + orderBy);
            var rows = ExecuteList<T>(sql, parameters);
            foreach (var row in rows)
            {
                if (row == null)
                    continue;

                var type = new DbParam("@type", GetEntityValue(row, DataField.OperationType));
                var id = new DbParam("@id", GetEntityValue(row, DataField.OperationNumber));
                var state = ExecuteScalar("SELECT OperationState FROM OperationNumbers WHERE OperationType = @type AND OperationNumber = @id", type, id);
                SetPlainProperty(row, "State", state ?? OperationState.Saved);

                // The operation changed when any of its lines last did.
                var changed = ExecuteScalar("SELECT MAX(TimeStamp) FROM Operations WHERE OperationType = @type AND OperationNumber = @id", type, id);
                if (changed != null)
                    SetEntityValue(row, DataField.TimeStamp, changed);

                // A transfer's target location is kept on its lines; its location is the source.
                var target = ExecuteScalar("SELECT MAX(" + TargetLocationColumn + ") FROM Operations WHERE OperationType = @type AND OperationNumber = @id", type, id);
                if (target != null)
                {
                    SetPlainProperty(row, "TargetLocationId", target);
                    SetPlainProperty(row, "SourceLocationId", GetEntityValue(row, DataField.LocationId));
                }
            }
            return rows;
        }

        public T GetOperationById<T>(OperationType operationType, long operationId)
        {
            return ReadOperations<T>("o.OperationType = @type AND o.OperationNumber = @id", null, new DbParam("@type", operationType), new DbParam("@id", operationId)).FirstOrDefault();
        }

        /// <summary>The operation with its partner's name (the header always carries it).</summary>
        public T GetOperationWithPartnerById<T>(OperationType operationType, long operationId)
        {
            return GetOperationById<T>(operationType, operationId);
        }

        /// <summary>The pending (parked) operation of the type for the partner in the location, or default.</summary>
        public T GetPendingOperation<T>(OperationType operationType, long partnerId, long locationId)
        {
            return ReadOperations<T>("o.OperationType = @type AND o.PartnerId = @partner AND o.LocationId = @location AND EXISTS ( SELECT 1 FROM OperationNumbers n " +
                "WHERE n.OperationType = o.OperationType AND n.OperationNumber = o.OperationNumber AND n.OperationState = @state )", "OperationNumber DESC",
                new DbParam("@type", operationType), new DbParam("@partner", partnerId), new DbParam("@location", locationId),
                new DbParam("@state", OperationState.Pending)).FirstOrDefault();
        }

        public T GetPendingOperationWithPartner<T>(OperationType operationType, long partnerId, long locationId)
        {
            return GetPendingOperation<T>(operationType, partnerId, locationId);
        }

        /// <summary>Type, partner and location of every pending operation.</summary>
        public List<ObjectsContainer<OperationType, long, long>> GetAllPendingOperations()
        {
            return ExecuteList<ObjectsContainer<OperationType, long, long>>("SELECT DISTINCT o.OperationType, o.PartnerId, o.LocationId FROM Operations o " +
                "JOIN OperationNumbers n ON n.OperationType = o.OperationType AND n.OperationNumber = o.OperationNumber WHERE n.OperationState = @state",
                new DbParam("@state", OperationState.Pending));
        }

        /// <summary>The select of operation lines with their item and lot columns.</summary>
        /// <remarks>The joined columns come first: a column name read twice takes its first value.</remarks>
        protected const string DetailSelect = "SELECT i.ItemCode AS ItemCode, i.ItemName AS ItemName, i.ItemBarcode1 AS ItemBarcode, i.ItemType AS ItemType, " +
            "i.ItemMeasUnit AS ItemMeasUnit, lt.LotBatchNumber AS Lot, lt.LotSerialNumber AS LotSerialNumber, lt.LotExpirationDate AS LotExpirationDate, lt.LotLocation AS LotLocation, o.* " +
            "FROM Operations o LEFT JOIN goods i ON i.ItemId = o.ItemId LEFT JOIN Lots lt ON lt.LotId = o.LotId";

        /// <summary>
        /// The lines of the operation, in the order they were added. The partner, location, date
        /// and users narrow the rows when given.
        /// </summary>
        public List<T> GetOperationDetailsById<T>(OperationType operationType, long operationId, long? partnerId, long? locationId, DateTime? date,
            long? userId, long? loggedInUserId, bool useLots, bool loadCorrections)
        {
            var where = "o.OperationType = @type AND o.OperationNumber = @id" +
                (partnerId.HasValue ? " AND o.PartnerId = @partner" : string.Empty) +
                (locationId.HasValue ? " AND o.LocationId = @location" : string.Empty);
            return ExecuteList<T>(DetailSelect + " WHERE " + where + " ORDER BY o.OperationDetailId",
                new DbParam("@type", operationType), new DbParam("@id", operationId), new DbParam("@partner", partnerId), new DbParam("@location", locationId));
        }

        /// <summary>Operation id -> document number of the operations of the types that have a document (invoice).</summary>
        public Dictionary<long, long> GetAllOperationIdsWithDocuments(params OperationType[] operationTypes)
        {
            var parameters = new List<DbParam>();
            var types = InList("t", (operationTypes ?? new OperationType[0]).Cast<object>(), parameters);
            return ExecuteDictionary<long, long>("SELECT OperationNumber, MAX(OperationDetailReferenceId) FROM Operations WHERE OperationType IN " + types +
                " AND COALESCE(OperationDetailReferenceId, 0) > 0 GROUP BY OperationNumber", parameters.ToArray());
        }

        #endregion

        #region Price rule usages

        public void AddPriceRuleUsage(long priceRuleId, long partnerId, DateTime date)
        {
            InsertRow("PriceRuleUsages", Col("PriceRuleId", priceRuleId), Col("PartnerId", partnerId), Col("UsageDate", date));
        }

        /// <summary>How many times the rule was applied (for the partner when not 0), up to the date when given.</summary>
        public long CountPriceRuleUsages(long priceRuleId, long partnerId, DateTime? to)
        {
            return ExecuteScalar<long>("SELECT COUNT(*) FROM PriceRuleUsages WHERE PriceRuleId = @rule" + (partnerId > 0 ? " AND PartnerId = @partner" : string.Empty) +
                (to.HasValue ? " AND UsageDate <= @to" : string.Empty),
                new DbParam("@rule", priceRuleId), new DbParam("@partner", partnerId), new DbParam("@to", to));
        }

        #endregion

        #region Operation properties

        public void AddUpdateOperationProperty(object property)
        {
            AddUpdateEntity("OperationsProperties", "Id", property);
        }

        public T GetOperationPropertyById<T>(long id)
        {
            return GetEntity<T>("OperationsProperties", "Id", id);
        }

        public void DeleteOperationProperty(long id)
        {
            DeleteEntity("OperationsProperties", "Id", id);
        }

        /// <summary>The properties that pass every filter given; null filters are left out.</summary>
        public List<T> GetAllOperationProperties<T>(OperationType? operationType, long? operationId, long[] detailIds, string key, long? intValue, string stringValue,
            string stringContains, DateTime? date, DateTime? dateBefore, int? status, DateTime? createdAfter, DateTime? createdBefore)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            Action<string, object> add = (condition, value) =>
            {
                var name = "@f" + parameters.Count.ToString(CultureInfo.InvariantCulture);
                where.Add(condition.Replace("@v", name));
                parameters.Add(new DbParam(name, value));
            };
            if (operationType.HasValue)
                add("OperationType = @v", operationType.Value);
            if (operationId.HasValue)
                add("OperationNumber = @v", operationId.Value);
            if (detailIds != null)
                where.Add("OperationDetailId IN " + InList("d", detailIds.Cast<object>(), parameters));
            if (key != null)
                add("\"Key\" = @v", key);
            if (intValue.HasValue)
                add("IntValue = @v", intValue.Value);
            if (stringValue != null)
                add("StringValue = @v", stringValue);
            if (stringContains != null)
                add("StringValue LIKE @v", "%" + stringContains + "%");
            if (date.HasValue)
                add("DateValue >= @v", date.Value.Date);
            if (date.HasValue)
                add("DateValue < @v", date.Value.Date.AddDays(1));
            if (dateBefore.HasValue)
                add("DateValue < @v", dateBefore.Value);
            if (status.HasValue)
                add("Status = @v", status.Value);
            if (createdAfter.HasValue)
                add("CreatedAt > @v", createdAfter.Value);
            if (createdBefore.HasValue)
                add("CreatedAt < @v", createdBefore.Value);
            return GetAllEntities<T>("OperationsProperties", where.Count > 0 ? string.Join(" AND ", where) : null, "\"Order\", Id", parameters.ToArray());
        }

        /// <summary>Time of the newest change of the properties with the keys (all when none) and the id of that property.</summary>
        public ObjectsContainer<DateTime, long> GetLastOperationPropertyUpdate(OperationType? operationType, long[] skipIds, params string[] keys)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (operationType.HasValue)
            {
                where.Add("OperationType = @type");
                parameters.Add(new DbParam("@type", operationType.Value));
            }
            if (skipIds != null && skipIds.Length > 0)
                where.Add("Id NOT IN " + InList("s", skipIds.Cast<object>(), parameters));
            if (keys != null && keys.Length > 0)
                where.Add("\"Key\" IN " + InList("k", keys.Cast<object>(), parameters));
            var result = ExecuteObject<ObjectsContainer<DateTime, long>>("SELECT Timestamp, Id FROM OperationsProperties" +
                (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : string.Empty) + " ORDER BY Timestamp DESC, Id DESC LIMIT 1", parameters.ToArray());
            return result ?? new ObjectsContainer<DateTime, long>(DateTime.MinValue, 0);
        }

        /// <summary>The distinct texts stored under the key, for suggestions.</summary>
        public LazyListModel<string> GetOperationPropertyStringSuggestions(OperationType? operationType, string key, int? status)
        {
            return ToModel(ExecuteList<string>("SELECT DISTINCT StringValue FROM OperationsProperties WHERE \"Key\" = @key AND StringValue IS NOT NULL AND StringValue <> ''" +
                (operationType.HasValue ? " AND OperationType = @type" : string.Empty) + (status.HasValue ? " AND Status = @status" : string.Empty) + " ORDER BY StringValue",
                new DbParam("@key", key), new DbParam("@type", operationType), new DbParam("@status", status)));
        }

        #endregion
    }
}
