using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warehouse.Data;

/// <summary>
/// The small helpers the report and clean-up methods of the extender pass to LINQ and to
/// ProcessInBatches: which filters of a report query are its date and code filters, how a list of
/// codes becomes parameters, and the page collectors of the clean-up loops.
/// </summary>
internal sealed partial class BookedGuestsReportExtender
{
    #region Report filters

    /// <summary>
    /// The filter predicates and code converters of the booking reports. The reports keep the
    /// predicates they use in the Cached* slots, so each is made once.
    /// </summary>
    private sealed class PredicateCache
    {
        public static readonly PredicateCache SharedInstance = new PredicateCache();

        public static Func<DataFilter, bool> CachedLegacyFilter;

        public static Func<DataFilter, bool> CachedDetailsFilter;

        public static Func<DataFilter, bool> CachedSecondaryFilter;

        /// <summary>The date filter of the booked guests summary (valuation date).</summary>
        public bool HasPrimaryFilteredField(DataFilter filter)
        {
            return HasField(filter, DataField.BookingValuationDate);
        }

        /// <summary>The date filter of the booked guests details (valuation date).</summary>
        public bool HasLegacyFilteredField(DataFilter filter)
        {
            return HasField(filter, DataField.BookingValuationDate);
        }

        /// <summary>The date filter of the ESTI report (valuation date).</summary>
        public bool HasTertiaryFilteredField(DataFilter filter)
        {
            return HasField(filter, DataField.BookingValuationDate);
        }

        /// <summary>The lot number filter of the housekeeping report (';'-separated lot numbers).</summary>
        public bool HasSecondaryFilteredField(DataFilter filter)
        {
            return HasField(filter, DataField.LotBatchNumber);
        }

        public string NormalizeQuotedText(string text)
        {
            return TrimQuotes(text);
        }

        public DbParam CreateNumberedParam(string code, int index)
        {
            return CreateIndexedParam(code, index);
        }

        public string CreateLotNumberCondition(string code, int index)
        {
            return CreateIndexedName(code, index);
        }

        private static bool HasField(DataFilter filter, DataField field)
        {
            return filter != null && filter.FilteredFields.Any(f => f == field);
        }
    }

    private static bool IsFilterValid(DataFilter filter)
    {
        return filter != null && filter.IsValid;
    }

    /// <summary>The date filter of the bookable locations report (valuation date).</summary>
    private static bool MatchesPrimaryFieldCheck(DbField field)
    {
        return field == DataField.BookingValuationDate;
    }

    /// <summary>The code filter of the bookable locations report (';'-separated item codes).</summary>
    private static bool MatchesSecondaryFieldCheck(DbField field)
    {
        return field == DataField.ItemCode;
    }

    /// <summary>A code as entered, without spaces and quotes around it ("'A'" gives A).</summary>
    private static string TrimQuotes(string text)
    {
        return (text ?? string.Empty).Trim().Trim('\'', '"').Trim();
    }

    /// <summary>The parameter of the code at the index of a code list.</summary>
    private static DbParam CreateIndexedParam(string code, int index)
    {
        return new DbParam(CreateIndexedName(code, index), code);
    }

    /// <summary>The name of the parameter of the code at the index of a code list.</summary>
    private static string CreateIndexedName(string code, int index)
    {
        return "@code" + index.ToString(CultureInfo.InvariantCulture);
    }

    #endregion

    #region Clean-up batches

    /// <summary>The operations of one batch of ProcessInBatches: its type parameter and its id list.</summary>
    private const string BatchOperations = "o.id_operation_type=@dje_zSGB42U4JNPDYHK9B4MM3UBZ63W8 AND o.id_operation IN ({0})";

    /// <summary>
    /// Removes the operations of a batch that have no lot records (the numbers of the batch are
    /// removed by the main removal statement first).
    /// </summary>
    private void RemoveOperationRecords(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
    {
        if (!string.IsNullOrWhiteSpace(numberList))
            dataProvider.ExecuteNonQuery(string.Format(StringTable.GetString2(-1981936470), numberList), numberParameters);

        if (!string.IsNullOrWhiteSpace(idList))
            dataProvider.ExecuteNonQuery("DELETE o FROM [operation] o WHERE " + string.Format(BatchOperations, idList), parameters);
    }

    /// <summary>Removes a batch of the local period adjustments (the operations of the temporary location).</summary>
    private void DeleteAdjustmentRows(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
    {
        if (!string.IsNullOrWhiteSpace(idList))
            dataProvider.ExecuteNonQuery("DELETE o FROM [operation] o WHERE " + string.Format(BatchOperations, idList), parameters);
    }

    /// <summary>
    /// The operations driven by the operations of a page (created from them), collected so that
    /// they are removed with the page.
    /// </summary>
    private sealed class FilteredPageContext
    {
        public BookedGuestsReportExtender Owner { get; set; }

        public List<ObjectsContainer<int, long>> Rows { get; set; }

        public void AppendFilteredRows(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
        {
            if (string.IsNullOrWhiteSpace(idList))
                return;

            Rows.AddRange(Owner.dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                "SELECT drv.id_operation_type, drv.id_operation FROM [operation] drv WHERE drv.id_driver_operation IN " +
                "(SELECT o.id_operation FROM [operation] o WHERE " + string.Format(BatchOperations, idList) + ")", parameters)
                .Where(r => !Rows.Contains(r)));
        }
    }

    /// <summary>
    /// Keeps the operations of a page that no other operation depends on any more (no driven
    /// operation is left), so they can be removed.
    /// </summary>
    private sealed class NestedPayableCollector
    {
        public FilteredPageContext Context { get; set; }

        public List<ObjectsContainer<int, long>> Pages { get; set; }

        public void LoadOperationPages(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
        {
            if (string.IsNullOrWhiteSpace(idList))
                return;

            Pages.AddRange(Context.Owner.dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                "SELECT o.id_operation_type, o.id_operation FROM [operation] o WHERE " + string.Format(BatchOperations, idList) +
                " AND NOT EXISTS (SELECT * FROM [operation] drv WHERE drv.id_driver_operation = o.id_operation)", parameters));
        }
    }

    /// <summary>
    /// Collects the operations of a page that other operations still depend on, so that they are
    /// left out of the removal.
    /// </summary>
    private sealed class ExcludedRowCollector
    {
        public FilteredPageContext Context { get; set; }

        public List<ObjectsContainer<int, long>> Pages { get; set; }

        public void LoadPages(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
        {
            if (string.IsNullOrWhiteSpace(idList))
                return;

            Pages.AddRange(Context.Owner.dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                "SELECT o.id_operation_type, o.id_operation FROM [operation] o WHERE " + string.Format(BatchOperations, idList) +
                " AND EXISTS (SELECT * FROM [operation] drv WHERE drv.id_driver_operation = o.id_operation)", parameters));
        }
    }

    /// <summary>
    /// Keeps the operations of a page that were made from a consignment (their driver operation
    /// is of one of the consignment types).
    /// </summary>
    private sealed class ConsignmentOperationFilter
    {
        public BookedGuestsReportExtender Owner { get; set; }

        public List<ObjectsContainer<int, long>> Rows { get; set; }

        public DbParam[] ConsignmentTypes { get; set; }

        public void LoadRows(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
        {
            if (string.IsNullOrWhiteSpace(idList))
                return;

            var types = ConsignmentTypes ?? new DbParam[0];
            if (types.Length == 0)
                return;

            var typeNames = string.Join(",", types.Select(t => t.ParameterName.StartsWith("@", StringComparison.Ordinal) ? t.ParameterName : "@" + t.ParameterName));
            Rows.AddRange(Owner.dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                "SELECT o.id_operation_type, o.id_operation FROM [operation] o WHERE " + string.Format(BatchOperations, idList) +
                " AND EXISTS (SELECT * FROM [operation] c WHERE c.id_operation = o.id_driver_operation AND c.id_operation_type IN (" + typeNames + "))",
                parameters.Concat(types).ToArray()));
        }
    }

    /// <summary>
    /// Collects the sales made from the closed consignments of a page, so that they are removed
    /// with them.
    /// </summary>
    private sealed class ClosedConsignmentCollector
    {
        public BookedGuestsReportExtender Owner { get; set; }

        public List<ObjectsContainer<int, long>> Rows { get; set; }

        public void AppendRows(string idList, DbParam[] parameters, string numberList, DbParam[] numberParameters)
        {
            if (string.IsNullOrWhiteSpace(idList))
                return;

            Rows.AddRange(Owner.dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                "SELECT s.id_operation_type, s.id_operation FROM [operation] s WHERE s.id_driver_operation IN " +
                "(SELECT o.id_operation FROM [operation] o WHERE " + string.Format(BatchOperations, idList) + ")", parameters));
        }
    }

    #endregion
}
