using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// Payments: the due (planned) payment of an operation, what was paid against it, advances,
    /// and the partner balances made from them.
    /// </summary>
    public abstract partial class DataProvider
    {
        #region Helpers

        /// <summary>Payments with the names of their partner, user and location.</summary>
        private const string PaymentSelect = "SELECT pay.*, p.PartnerCode AS PartnerCode, p.PartnerName AS PartnerName, u.UserName AS PaymentUserName, " +
            "l.LocationName AS LocationName, l.LocationCode AS LocationCode FROM Payments pay LEFT JOIN Partners p ON p.PartnerId = pay.PaymentPartnerId " +
            "LEFT JOIN Users u ON u.UserId = pay.PaymentUserId LEFT JOIN objects l ON l.ID = pay.PaymentLocationId";

        /// <summary>
        /// Who owes whom after an operation of the type: +1 the partner owes us (sale, purchase
        /// return, advance), -1 we owe the partner (purchase, return), 0 no debt (orders and
        /// operations without a partner).
        /// </summary>
        protected static int GetDebtSign(OperationType type)
        {
            if (type == OperationType.Advance)
                return 1;

            return -GetStockSign(type);
        }

        /// <summary>One operation's due amount, paid amount (of an advance: what is left after its usages, Sign -1) and latest due date.</summary>
        private sealed class OperationBalance
        {
            public OperationType Type;
            public long OperationId;
            public double Due;
            public double Paid;
            public DateTime EndDate;

            public double Remaining => Due - Paid;

            public double SignedRemaining => GetDebtSign(Type) * Remaining;
        }

        private List<OperationBalance> GetBalances(string where, params DbParam[] parameters)
        {
            var all = new List<DbParam>(parameters) { new DbParam("@due", PaymentMode.Due), new DbParam("@paid", PaymentMode.Paid), new DbParam("@advance", OperationType.Advance) };
            return ExecuteList<ObjectsContainer<OperationType, long, double, double, DateTime>>("SELECT PaymentOperationType, PaymentOperationId, " +
                "SUM(CASE WHEN PaymentMode = @due THEN PaymentQuantity ELSE 0 END), " +
                "SUM(CASE WHEN PaymentMode = @paid AND PaymentOperationType = @advance THEN PaymentQuantity * PaymentSign WHEN PaymentMode = @paid THEN PaymentQuantity ELSE 0 END), " +
                "MAX(CASE WHEN PaymentMode = @due THEN PaymentEndDate END) FROM Payments pay" + (where == null ? string.Empty : " WHERE " + where) +
                " GROUP BY PaymentOperationType, PaymentOperationId", all.ToArray())
                .Select(r => new OperationBalance { Type = r.Value1, OperationId = r.Value2, Due = r.Value3, Paid = r.Value4, EndDate = r.Value5 })
                .ToList();
        }

        /// <summary>Due payments with Quantity lowered by what was paid against their operation; fully paid ones are left out.</summary>
        private List<T> GetOpenDuePayments<T>(long partnerId, Func<OperationBalance, bool> filter)
        {
            var balances = GetBalances("PaymentPartnerId = @partner", new DbParam("@partner", partnerId))
                .Where(b => b.Due > 0 && b.Remaining > 0.000001 && filter(b))
                .ToDictionary(b => new KeyValuePair<long, long>(ToLong(b.Type), b.OperationId));
            var result = new List<T>();
            foreach (var payment in ExecuteList<T>(PaymentSelect + " WHERE pay.PaymentPartnerId = @partner AND pay.PaymentMode = @due ORDER BY pay.PaymentEndDate, pay.PaymentId",
                new DbParam("@partner", partnerId), new DbParam("@due", PaymentMode.Due)))
            {
                var key = new KeyValuePair<long, long>(ToLong(GetEntityValue(payment, DataField.PaymentOperationType)), ToLong(GetEntityValue(payment, DataField.PaymentOperationId)));
                OperationBalance balance;
                if (!balances.TryGetValue(key, out balance))
                    continue;

                balances.Remove(key);
                SetEntityValue(payment, DataField.PaymentQuantity, balance.Remaining);
                result.Add(payment);
            }
            return result;
        }

        /// <summary>
        /// SQL conditions for the filters of a query; a field is the column of the same name.
        /// Each filter gives the condition GetReportFilterCondition makes of it.
        /// </summary>
        protected static string GetFilterConditions(DataQuery query, List<DbParam> parameters, Func<string, string> columnOf = null)
        {
            if (query == null)
                return null;

            var conditions = new List<string>();
            foreach (var filter in query.Filters)
            {
                if (filter == null || !filter.IsValid || filter.Field == null || filter.Values.Length == 0)
                    continue;

                var column = columnOf != null ? columnOf(filter.Field.Field) : "\"" + filter.Field.Field + "\"";
                if (column == null)
                    continue;

                // The same conditions as the report filters: Contains (LIKE), InRange, In, comparisons.
                var condition = GetReportFilterCondition(column, filter, parameters);
                if (condition != null)
                    conditions.Add(condition);
            }
            return conditions.Count == 0 ? null : string.Join(" AND ", conditions);
        }

        /// <summary>" ORDER BY" of the query's order field, or of the given default (none when null).</summary>
        protected static string GetOrderBy(DataQuery query, string defaultOrder)
        {
            if (query?.OrderBy == null || string.IsNullOrEmpty(query.OrderBy.Field) || query.OrderBy.Field.IndexOfAny(new[] { '"', ';', ' ' }) >= 0)
                return defaultOrder == null ? string.Empty : " ORDER BY " + defaultOrder;

            return " ORDER BY \"" + query.OrderBy.Field + "\"" + (query.OrderDirection == SortDirection.Descending ? " DESC" : string.Empty);
        }

        #endregion

        #region Payments

        /// <summary>Saves the payment; the time stamp is set and a new payment gets its creation time.</summary>
        public void AddUpdatePayment(object payment)
        {
            var now = DateTime.Now;
            var created = GetEntityValue(payment, DataField.PaymentCreateDate);
            if (created == null || created is DateTime && (DateTime)created == DateTime.MinValue)
                SetEntityValue(payment, DataField.PaymentCreateDate, now);
            if (IsTrackingEnabled)
                SetEntityValue(payment, DataField.PaymentTimeStamp, now);
            AddUpdateEntity("Payments", "PaymentId", payment);
        }

        public T GetPaymentById<T>(long id)
        {
            return ExecuteObject<T>(PaymentSelect + " WHERE pay.PaymentId = @id", new DbParam("@id", id));
        }

        /// <summary>The payments of an operation, of one mode when given.</summary>
        public List<T> GetPaymentsForOperation<T>(OperationType operationType, long operationId, PaymentMode? mode)
        {
            return ExecuteList<T>(PaymentSelect + " WHERE pay.PaymentOperationType = @type AND pay.PaymentOperationId = @id" +
                (mode.HasValue ? " AND pay.PaymentMode = @mode" : string.Empty) + " ORDER BY pay.PaymentId",
                new DbParam("@type", operationType), new DbParam("@id", operationId), new DbParam("@mode", mode));
        }

        /// <summary>The payments that pass the query's filters (columns of Payments and the joined names).</summary>
        public IManageableListModel<T> GetAllPayments<T>(DataQuery dataQuery)
        {
            var parameters = new List<DbParam>();
            var where = GetFilterConditions(dataQuery, parameters);
            return ToModel(ExecuteList<T>("SELECT * FROM ( " + PaymentSelect + " ) x" + (where == null ? string.Empty : " WHERE " + where) +
                GetOrderBy(dataQuery, "PaymentDate DESC, PaymentId DESC"), parameters.ToArray()));
        }

        /// <summary>
        /// One payment row per operation: its due payment (or, with onlyPaid, its paid payments), and
        /// the paid rows of advances, which have no due payment, in the period, of the location and partner when locked, of the partner type, and fully
        /// or partly paid as asked.
        /// </summary>
        public LazyListModel<T> GetAllPaymentsPerOperation<T>(DateTime? fromDate, DateTime? toDate, long? locationId, long? partnerId, bool onlyPaid,
            PartnerType partnerType, PaymentBalanceState paidState, bool includeDocumentData)
        {
            var where = new List<string> { "(pay.PaymentMode = @mode OR pay.PaymentOperationType = @advance)" };
            var parameters = new List<DbParam> { new DbParam("@mode", onlyPaid ? PaymentMode.Paid : PaymentMode.Due), new DbParam("@advance", OperationType.Advance) };
            if (fromDate.HasValue)
            {
                where.Add("pay.PaymentDate >= @from");
                parameters.Add(new DbParam("@from", fromDate.Value.Date));
            }
            if (toDate.HasValue)
            {
                where.Add("pay.PaymentDate < @to");
                parameters.Add(new DbParam("@to", toDate.Value.Date.AddDays(1)));
            }
            if (locationId.HasValue)
            {
                where.Add("pay.PaymentLocationId = @location");
                parameters.Add(new DbParam("@location", locationId.Value));
            }
            if (partnerId.HasValue)
            {
                where.Add("pay.PaymentPartnerId = @partner");
                parameters.Add(new DbParam("@partner", partnerId.Value));
            }
            if (partnerType != PartnerType.All)
            {
                where.Add("COALESCE(p.PartnerType, 0) = @partnerType");
                parameters.Add(new DbParam("@partnerType", partnerType));
            }

            var rows = ExecuteList<T>(PaymentSelect + " WHERE " + string.Join(" AND ", where) + " ORDER BY pay.PaymentDate DESC, pay.PaymentId DESC", parameters.ToArray());
            if (paidState == PaymentBalanceState.All)
                return ToModel(rows);

            var balances = GetBalances(null).ToDictionary(b => new KeyValuePair<long, long>(ToLong(b.Type), b.OperationId));
            return ToModel(rows.Where(r =>
            {
                OperationBalance balance;
                var fullyPaid = balances.TryGetValue(new KeyValuePair<long, long>(ToLong(GetEntityValue(r, DataField.PaymentOperationType)),
                    ToLong(GetEntityValue(r, DataField.PaymentOperationId))), out balance) && balance.Remaining <= 0.000001;
                return paidState == PaymentBalanceState.FullyPaid ? fullyPaid : !fullyPaid;
            }));
        }

        /// <summary>The due payments of the partner that are not fully paid, their Quantity being what is left.</summary>
        public T[] GetDuePayments<T>(long partnerId)
        {
            return GetOpenDuePayments<T>(partnerId, b => true).ToArray();
        }

        /// <summary>
        /// The open due payments of the partner, one per operation: incoming ones (the partner owes
        /// us) or outgoing ones (we owe the partner).
        /// </summary>
        public LazyListModel<T> GetDuePaymentsPerOperation<T>(long partnerId, bool incoming)
        {
            return ToModel(GetOpenDuePayments<T>(partnerId, b => incoming ? GetDebtSign(b.Type) > 0 : GetDebtSign(b.Type) < 0));
        }

        /// <summary>
        /// The paid advances of the partner that are not used up, their Quantity being what is left:
        /// the advance less its usages (rows of its operation with Sign -1).
        /// </summary>
        public IManageableListModel<T> GetAdvancePaymentsInfo<T>(long partnerId)
        {
            var left = GetBalances("PaymentPartnerId = @partner AND PaymentOperationType = @type", new DbParam("@partner", partnerId), new DbParam("@type", OperationType.Advance))
                .ToDictionary(b => b.OperationId, b => b.Paid);
            var advances = ExecuteList<T>(PaymentSelect + " WHERE pay.PaymentPartnerId = @partner AND pay.PaymentOperationType = @type AND pay.PaymentMode = @paid AND pay.PaymentSign > 0 " +
                "ORDER BY pay.PaymentDate, pay.PaymentId", new DbParam("@partner", partnerId), new DbParam("@type", OperationType.Advance), new DbParam("@paid", PaymentMode.Paid));
            foreach (var advance in advances)
                SetEntityValue(advance, DataField.PaymentQuantity, left[ToLong(GetEntityValue(advance, DataField.PaymentOperationId))]);
            return ToModel(advances.Where(a => left[ToLong(GetEntityValue(a, DataField.PaymentOperationId))] > 0.000001));
        }

        /// <summary>The advances that pass the query's filters.</summary>
        public IManageableListModel<T> GetAdvancePayments<T>(DataQuery dataQuery)
        {
            var parameters = new List<DbParam> { new DbParam("@type", OperationType.Advance) };
            var where = GetFilterConditions(dataQuery, parameters);
            return ToModel(ExecuteList<T>("SELECT * FROM ( " + PaymentSelect + " ) x WHERE PaymentOperationType = @type" + (where == null ? string.Empty : " AND " + where) +
                GetOrderBy(dataQuery, "PaymentDate DESC, PaymentId DESC"), parameters.ToArray()));
        }

        /// <summary>The descriptions of the latest payments, newest first, without repeats.</summary>
        public List<string> GetRecentPaymentDescriptions()
        {
            return ExecuteList<string>("SELECT PaymentDescription FROM Payments WHERE PaymentDescription IS NOT NULL AND PaymentDescription <> '' " +
                "GROUP BY PaymentDescription ORDER BY MAX(PaymentId) DESC LIMIT 20");
        }

        #endregion

        #region Partner balances

        /// <summary>
        /// What the partner owes: for every operation its due amount less what was paid, signed by
        /// who owes whom. A negative result is an advance or a debt of ours.
        /// </summary>
        public double GetPartnerDebt(long partnerId)
        {
            return GetBalances("PaymentPartnerId = @partner", new DbParam("@partner", partnerId)).Sum(b => b.SignedRemaining);
        }

        /// <summary>Total of the partner's sales (their due amounts) in the period; null bounds are open.</summary>
        public double GetPartnerTurnover(long partnerId, DateTime? from, DateTime? to)
        {
            return ExecuteScalar<double>("SELECT COALESCE(SUM(PaymentQuantity), 0) FROM Payments WHERE PaymentPartnerId = @partner AND PaymentOperationType = @sale AND PaymentMode = @due" +
                (from.HasValue ? " AND PaymentDate >= @from" : string.Empty) + (to.HasValue ? " AND PaymentDate <= @to" : string.Empty),
                new DbParam("@partner", partnerId), new DbParam("@sale", OperationType.Sale), new DbParam("@due", PaymentMode.Due),
                new DbParam("@from", from), new DbParam("@to", to));
        }

        /// <summary>What the partner still owes on operations whose due date is before the date.</summary>
        public double GetPartnerUnpaidAmountWithExpiredDueDate(long partnerId, DateTime date)
        {
            return GetBalances("PaymentPartnerId = @partner", new DbParam("@partner", partnerId))
                .Where(b => b.Due > 0 && b.EndDate != DateTime.MinValue && b.EndDate < date && GetDebtSign(b.Type) > 0)
                .Sum(b => Math.Max(0, b.Remaining));
        }

        #endregion
    }
}
