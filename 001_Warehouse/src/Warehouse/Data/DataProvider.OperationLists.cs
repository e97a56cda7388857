using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Lists of operations of particular kinds: restaurant orders and requests, reservations,
    /// promotions, complex productions and recipes.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Helpers

        /// <summary>Operation headers of the type that pass the conditions on the lines (alias o) and the query's filters.</summary>
        private LazyListModel<T> GetOperationList<T>(OperationType operationType, List<string> where, List<DbParam> parameters, DataQuery dataQuery = null)
        {
            where.Insert(0, "o.OperationType = @listType");
            parameters.Add(new DbParam("@listType", operationType));
            var rows = ReadOperations<T>(string.Join(" AND ", where), "OperationDate DESC, OperationNumber DESC", parameters.ToArray());
            if (dataQuery == null || dataQuery.Filters.Count == 0)
                return ToModel(rows);

            // The query's filters apply to the header columns of the operations.
            var filterParameters = new List<DbParam>();
            var condition = GetFilterConditions(dataQuery, filterParameters);
            if (condition == null)
                return ToModel(rows);

            var allowed = new HashSet<long>(ExecuteList<long>("SELECT DISTINCT OperationNumber FROM ( " + OperationHeaderSelect + " ) h WHERE OperationType = @listType AND " + condition,
                filterParameters.Concat(new[] { new DbParam("@listType", operationType) }).ToArray()));
            return ToModel(rows.Where(r => allowed.Contains(ToLong(GetEntityValue(r, DataField.OperationNumber)))));
        }

        /// <summary>"o.column = @name" added when the value is given.</summary>
        private static void AddCondition(List<string> where, List<DbParam> parameters, string column, string name, object value)
        {
            if (value == null)
                return;

            where.Add("o." + column + " = " + name);
            parameters.Add(new DbParam(name, value));
        }

        private static void AddDateConditions(List<string> where, List<DbParam> parameters, DateTime? from, DateTime? to)
        {
            if (from.HasValue)
            {
                where.Add("o.OperationDate >= @from");
                parameters.Add(new DbParam("@from", from.Value.Date));
            }
            if (to.HasValue)
            {
                where.Add("o.OperationDate < @to");
                parameters.Add(new DbParam("@to", to.Value.Date.AddDays(1)));
            }
        }

        /// <summary>SQL that reads the date value of an operation's own property with the key (parameter name).</summary>
        private static string OperationDateProperty(string keyParameter)
        {
            return "( SELECT MAX(pr.DateValue) FROM OperationsProperties pr WHERE pr.OperationType = o.OperationType AND pr.OperationNumber = o.OperationNumber " +
                "AND pr.OperationDetailId IS NULL AND pr.\"Key\" = " + keyParameter + " )";
        }

        #endregion

        #region Restaurant orders and requests

        public T GetRestaurantOrderById<T>(long operationId, long locationId)
        {
            return ReadOperations<T>("o.OperationType = @type AND o.OperationNumber = @id AND o.LocationId = @location", null,
                new DbParam("@type", OperationType.RestaurantOrder), new DbParam("@id", operationId), new DbParam("@location", locationId)).FirstOrDefault();
        }

        /// <summary>The lines of the restaurant order, in the order they were added; lines with no quantity only with loadCorrections.</summary>
        public List<T> GetRestaurantOrderDetails<T>(long operationId, long? locationId, long? partnerId, long? userId, DateTime? date, bool loadCorrections)
        {
            return ExecuteList<T>(DetailSelect + " WHERE o.OperationType = @type AND o.OperationNumber = @id" +
                (locationId.HasValue ? " AND o.LocationId = @location" : string.Empty) + (loadCorrections ? string.Empty : " AND o." + DetailQuantityColumn + " <> 0") +
                " ORDER BY o.OperationDetailId",
                new DbParam("@type", OperationType.RestaurantOrder), new DbParam("@id", operationId), new DbParam("@location", locationId));
        }

        /// <summary>
        /// The open restaurant orders of the locations (all when none given), of the customer and
        /// the user when given, in the period; with loadDeletedAfter also the orders closed
        /// (emptied) since then.
        /// </summary>
        public LazyListModel<T> GetRestaurantOrders<T>(long[] locationIds, long? customerId, long? userId, DateTime? from, DateTime? to, DataQuery filter, DateTime? loadDeletedAfter)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            if (locationIds != null && locationIds.Length > 0)
                where.Add("o.LocationId IN " + InList("loc", locationIds.Cast<object>(), parameters));
            AddCondition(where, parameters, "PartnerId", "@customer", customerId);
            AddCondition(where, parameters, "UserId", "@user", userId);
            AddDateConditions(where, parameters, from, to);
            var open = "EXISTS ( SELECT 1 FROM Operations x WHERE x.OperationType = o.OperationType AND x.OperationNumber = o.OperationNumber AND x." + DetailQuantityColumn + " <> 0 )";
            if (loadDeletedAfter.HasValue)
            {
                where.Add("( " + open + " OR o.TimeStamp >= @changed )");
                parameters.Add(new DbParam("@changed", loadDeletedAfter.Value));
            }
            else
                where.Add(open);
            return GetOperationList<T>(OperationType.RestaurantOrder, where, parameters, filter);
        }

        public IManageableListModel<T> GetRestaurantOrderRequests<T>(long? locationId, long? customerId, long? userId, long? requestId, DateTime? requestDate)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            AddCondition(where, parameters, "LocationId", "@location", locationId);
            AddCondition(where, parameters, "PartnerId", "@customer", customerId);
            AddCondition(where, parameters, "UserId", "@user", userId);
            AddCondition(where, parameters, "OperationNumber", "@request", requestId);
            AddDateConditions(where, parameters, requestDate, requestDate);
            return GetOperationList<T>(OperationType.RestaurantOrderRequest, where, parameters);
        }

        #endregion

        #region Reservations

        public T GetReservationById<T>(long reservationId)
        {
            return GetOperationById<T>(OperationType.Reservation, reservationId);
        }

        /// <summary>
        /// Reservations of the location, customer and user when given, in the period; without
        /// includeCompleted only those whose departure (property departureKey) has not passed.
        /// </summary>
        public LazyListModel<T> GetReservations<T>(long? locationId, long? customerId, long? userId, DateTime? from, DateTime? to, bool includeCompleted, string departureKey)
        {
            var where = new List<string>();
            var parameters = new List<DbParam>();
            AddCondition(where, parameters, "LocationId", "@location", locationId);
            AddCondition(where, parameters, "PartnerId", "@customer", customerId);
            AddCondition(where, parameters, "UserId", "@user", userId);
            AddDateConditions(where, parameters, from, to);
            if (!includeCompleted)
            {
                where.Add("COALESCE(" + OperationDateProperty("@departure") + ", @now) >= @now");
                parameters.Add(new DbParam("@departure", departureKey));
                parameters.Add(new DbParam("@now", DateTime.Now));
            }
            return GetOperationList<T>(OperationType.Reservation, where, parameters);
        }

        #endregion

        #region Promotions

        public T GetPromotionById<T>(long id)
        {
            return GetOperationById<T>(OperationType.Promotion, id);
        }

        /// <summary>Promotions whose period (properties startKey .. endKey) meets from .. to (open when null).</summary>
        public LazyListModel<T> GetAllPromotions<T>(DateTime? from, DateTime? to, string startKey, string endKey)
        {
            var where = new List<string>();
            var parameters = new List<DbParam> { new DbParam("@startKey", startKey), new DbParam("@endKey", endKey) };
            if (to.HasValue)
            {
                where.Add("COALESCE(" + OperationDateProperty("@startKey") + ", @to) <= @to");
                parameters.Add(new DbParam("@to", to.Value));
            }
            if (from.HasValue)
            {
                where.Add("COALESCE(" + OperationDateProperty("@endKey") + ", @from) >= @from");
                parameters.Add(new DbParam("@from", from.Value));
            }
            return GetOperationList<T>(OperationType.Promotion, where, parameters);
        }

        /// <summary>
        /// The promotional prices of items (of one item when given) in the promotions whose period
        /// meets from .. to: item, price, period and price group (property priceGroupKey).
        /// </summary>
        public List<T> GetAllPromotionDescriptions<T>(DateTime from, DateTime to, long? itemId, string startKey, string endKey, string priceGroupKey)
        {
            return ExecuteList<T>("SELECT o.ItemId AS ItemId, o.OperationDetailPriceOut AS PromoPrice, " + OperationDateProperty("@startKey") + " AS ItemStart, " +
                OperationDateProperty("@endKey") + " AS ItemEnd, ( SELECT MAX(pr.IntValue) FROM OperationsProperties pr WHERE pr.OperationType = o.OperationType " +
                "AND pr.OperationNumber = o.OperationNumber AND pr.OperationDetailId IS NULL AND pr.\"Key\" = @groupKey ) AS ItemPriceGroup FROM Operations o " +
                "WHERE o.OperationType = @type" + (itemId.HasValue ? " AND o.ItemId = @item" : string.Empty) +
                " AND COALESCE(" + OperationDateProperty("@startKey") + ", @to) <= @to AND COALESCE(" + OperationDateProperty("@endKey") + ", @from) >= @from " +
                "ORDER BY o.OperationNumber, o.OperationDetailId",
                new DbParam("@type", OperationType.Promotion), new DbParam("@item", itemId), new DbParam("@startKey", startKey), new DbParam("@endKey", endKey),
                new DbParam("@groupKey", priceGroupKey), new DbParam("@from", from), new DbParam("@to", to.Date.AddDays(1).AddTicks(-1)));
        }

        /// <summary>
        /// The id of another promotion (not excludeId) of the same price group whose period meets
        /// from .. to and that has a line of the item, or null.
        /// </summary>
        public long? GetPromotionIdForItemId(DateTime? from, DateTime? to, int priceGroup, long itemId, long excludeId, string startKey, string endKey, string priceGroupKey)
        {
            var value = ExecuteScalar("SELECT o.OperationNumber FROM Operations o WHERE o.OperationType = @type AND o.ItemId = @item AND o.OperationNumber <> @exclude " +
                "AND COALESCE(( SELECT MAX(pr.IntValue) FROM OperationsProperties pr WHERE pr.OperationType = o.OperationType AND pr.OperationNumber = o.OperationNumber " +
                "AND pr.OperationDetailId IS NULL AND pr.\"Key\" = @groupKey ), @group) = @group" +
                (to.HasValue ? " AND COALESCE(" + OperationDateProperty("@startKey") + ", @to) <= @to" : string.Empty) +
                (from.HasValue ? " AND COALESCE(" + OperationDateProperty("@endKey") + ", @from) >= @from" : string.Empty) + " LIMIT 1",
                new DbParam("@type", OperationType.Promotion), new DbParam("@item", itemId), new DbParam("@exclude", excludeId), new DbParam("@groupKey", priceGroupKey),
                new DbParam("@group", priceGroup), new DbParam("@startKey", startKey), new DbParam("@endKey", endKey), new DbParam("@from", from), new DbParam("@to", to));
            return value == null ? (long?)null : ToLong(value);
        }

        #endregion

        #region Complex productions and recipes

        /// <summary>Complex productions (their materials' header) that pass the query's filters.</summary>
        public LazyListModel<T> GetAllComplexProductions<T>(DataQuery dataQuery)
        {
            return GetOperationList<T>(OperationType.ComplexProduction, new List<string>(), new List<DbParam>(), dataQuery);
        }

        /// <summary>Complex productions that made the item.</summary>
        public T[] GetAllComplexProductionsByProductId<T>(long itemId)
        {
            return GetOperationList<T>(OperationType.ComplexProduction, new List<string> { "o.OperationNumber IN ( SELECT x.OperationNumber FROM Operations x " +
                "WHERE x.OperationType = @prodType AND x.ItemId = @item )" },
                new List<DbParam> { new DbParam("@prodType", OperationType.ComplexProductionProd), new DbParam("@item", itemId) }).ToArray();
        }

        /// <summary>The materials of the complex production.</summary>
        public List<T> GetComplexProductionMatDetailsById<T>(long id, DataField priceGroupField)
        {
            return GetOperationDetailsById<T>(OperationType.ComplexProduction, id, null, null, null, null, null, false, false);
        }

        /// <summary>The products of the complex production.</summary>
        public List<T> GetComplexProductionProdDetailsById<T>(long id, DataField priceGroupField)
        {
            return GetOperationDetailsById<T>(OperationType.ComplexProductionProd, id, null, null, null, null, null, false, false);
        }

        /// <summary>The recipe with this id (recipes are operations of type COMPLEX), or default.</summary>
        public T GetComplexRecipeById<T>(long id)
        {
            return ExecuteObject<T>("SELECT DISTINCT OperationNumber FROM Operations WHERE OperationType = @type AND OperationNumber = @id",
                new DbParam("@type", OperationType.COMPLEX), new DbParam("@id", id));
        }

        /// <summary>
        /// Condition that a line (alias o) of a recipe is one of its products: its sign is +1; a
        /// line without sign is a product when it refers to the recipe by OperationDetailReferenceId.
        /// </summary>
        private const string RecipeProductCondition = "( COALESCE(o.Sign, 0) > 0 OR COALESCE(o.Sign, 0) = 0 AND COALESCE(o.OperationDetailReferenceId, 0) = o.OperationNumber )";

        /// <summary>The lines of a recipe in their order: its products (sign +1) or its ingredients (sign -1).</summary>
        public List<T> GetComplexRecipeDetails<T>(long id, bool productRows)
        {
            return ExecuteList<T>(DetailSelect + " WHERE o.OperationType = @type AND o.OperationNumber = @id AND " +
                (productRows ? string.Empty : "NOT ") + RecipeProductCondition + " ORDER BY o.OperationDetailId",
                new DbParam("@type", OperationType.COMPLEX), new DbParam("@id", id));
        }

        /// <summary>The recipes that make the item.</summary>
        public List<T> GetAllComplexRecipesByProductId<T>(long itemId)
        {
            return ExecuteList<T>("SELECT DISTINCT o.OperationNumber FROM Operations o WHERE o.OperationType = @type AND o.ItemId = @item AND " +
                RecipeProductCondition + " ORDER BY o.OperationNumber",
                new DbParam("@type", OperationType.COMPLEX), new DbParam("@item", itemId));
        }

        #endregion
    }
}
