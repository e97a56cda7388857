/*
 * Reads store availability balances and deletes old operations from the database in pages. The two
 * query methods build SQL text from optional filters and return raw tuples from the data provider.
 * Each deletion method runs the same loop: fetch up to 1000 operations registered before a date,
 * narrow or widen that set through collector objects, pass it through ProcessInBatches to a
 * removal callback, and merge per-partner adjustments. SaveLocalAdjustments runs once, after the
 * loop ends. ProcessInBatches is the shared step: it groups operations by type and turns their ids
 * into comma lists and parameter arrays sized to the provider's limits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Warehouse.AdvancedOperations.Business.Data;
using Warehouse.Data;

internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
    /// <summary>
    /// Returns rows of store_item_balance matching whichever optional filters are given, combined
    /// with AND. With no filters and no item ids, the query has no WHERE clause and returns the
    /// whole table.
    /// </summary>
    public System.Collections.Generic.List<Warehouse.Data.ObjectsContainer<long, long, double, double, double, long, string, long>> GetStoreAvailability(
        long? partnerId = default(long?),
        long? locationId = default(long?), 
        double? quantity = default(double?), 
        long? operationId = default(long?),
        string batch = null,
        int? quantityPrecision = default(int?), 
        params long[] itemIds)
    {
        // The full array is always passed to the provider; a parameter only affects the query when
        // the WHERE text names it.
        var args = new Warehouse.Data.DbParam[]
        {
            new Warehouse.Data.DbParam(
                "dje_zUN8TJ5TR_ejd",
                partnerId),
                new Warehouse.Data.DbParam(
                "dje_z4CPF5RC4_ejd",
                locationId),
                new Warehouse.Data.DbParam(
                "dje_z6RXADYG77684EX2_ejd",
                quantity),
                new Warehouse.Data.DbParam(
                "dje_zGKK9YSJ7T9XGG42_ejd",
                operationId),
                new Warehouse.Data.DbParam(
                "dje_zUMG7P2C3_ejd",
                batch) };
        var filterParts = new List<string>();
        if (partnerId.HasValue)
            filterParts.Add("id_partner = @dje_zUN8TJ5TR_ejd");
        if (locationId.HasValue)
            filterParts.Add("id_partner_store = @dje_z4CPF5RC4_ejd");
        // This filter applies only when both quantity and quantityPrecision are set. The threshold
        // is built from the precision alone, as half a unit in the last decimal place.
        if (quantity != null && quantityPrecision.HasValue)
        {
            // Using '.' as the decimal separator with no grouping keeps the number a valid SQL
            // literal whatever the current culture is.
            var numberFormat =
             new NumberFormatInfo()
             {   
                NumberGroupSeparator = string.Empty,
                NumberDecimalSeparator = ".",
             };

            // Example: a precision of 2 gives 10^-2 / 2 = 0.005, so the condition becomes
            // "quantity >= 0.005".
            var factor = Math.Pow(10, -quantityPrecision.Value)/2;
            var threshold = (factor).ToString(numberFormat);
            filterParts.Add("quantity >= " + threshold);
        }
        // When operationId is given, two conditions are added. The row must match that operation,
        // and the operation must have status_operation = 1 in the subquery.
        if (operationId != null)
        {
            filterParts.Add("id_operation = @dje_zGKK9YSJ7T9XGG42_ejd");
        }
        if (operationId != null)
        {
            filterParts.Add("id_operation IN (SELECT op.id_operation FROM [operation] op WHERE op.status_operation = 1)");
        }
        // Item ids are written into the SQL as invariant-culture numbers, not as parameters. For
        // example, ids 5 and 12 give "id_item IN (5,12)". An empty array adds no item filter.
        if (itemIds.Length != 0)
        {
            filterParts.Add(
                $"id_item IN ({string.Join(",", itemIds.Select(itemId => itemId.ToString(CultureInfo.InvariantCulture)))})");
        }

        var whereClause = filterParts.Count > 0 ? " WHERE " + string.Join(" AND ", filterParts) : string.Empty;
        // The selected columns follow the container's type arguments in order: long, long, three
        // doubles, long, string, long.
        return dataProvider.ExecuteList<ObjectsContainer<long, long, double, double, double, long, string, long>>(@"
SELECT id_partner, id_store, balance_quantity, balance_price, quantity, id_item, batch, id_store_item FROM store_item_balance"
    + whereClause, args);
    }

    /// <summary>
    /// Computes each store item's signed balance from operation balance rows registered up to the
    /// date (inclusive), or up to the database clock when date is null. Items whose signed balance
    /// sums to zero are dropped.
    /// </summary>
    public System.Collections.Generic.List<Warehouse.Data.ObjectsContainer<long, long, double, double, double, long, string>> 
        GetOperationsAvailabilityAt(System.DateTime? date, bool useOfferPrices, params long[] itemIds)
    {
        string join;
        string joinKeywords;
        string unitPriceExpression;
        if (useOfferPrices)
        {
            // COALESCE prefers the active offer price sio.price. Otherwise it uses purchase_total
            // when that is nonzero and sale_total is zero, else sale_total, with 0 as the default.
            // NULLIF makes a zero quantity yield NULL instead of dividing by zero. The result is
            // rounded to PurchaseCurrencyPrecision.
            unitPriceExpression = "ROUND(COALESCE(sio.price,COALESCE(CASE WHEN COALESCE(o.purchase_total,0)<>0 AND COALESCE(o.sale_total,0)=0 THEN o.purchase_total ELSE o.sale_total END,0) * iob.quantity / NULLIF(iob.quantity,0))," + dataProvider.PurchaseCurrencyPrecision.ToString() + ")";
            join = @"
LEFT JOIN operation_type ot
ON ot.id_operation_type = o.id_operation_type
";
            // For each balance row, the subquery takes the highest price_type among offers with
            // offer_status = 1, counting an offer with a NULL price as -2. The second join then
            // attaches the offer rows that have that price_type.
            joinKeywords = @"
LEFT JOIN 
(SELECT id_operation_balance, MAX(CASE WHEN price IS NULL THEN -2 ELSE price_type END) AS price_type 
FROM store_item_offer WHERE offer_status=1 GROUP BY id_operation_balance) unp 
ON unp.id_operation_balance = iob.id_operation_balance
LEFT JOIN store_item_offer sio
ON sio.id_operation_balance = iob.id_operation_balance 
AND sio.price_type = unp.price_type
";
        }
        else
        {
            // This is the same fallback as the offer branch without sio.price, so the price comes
            // from the operation totals alone.
            unitPriceExpression = "ROUND(COALESCE(CASE WHEN COALESCE(o.purchase_total,0)<>0 AND COALESCE(o.sale_total,0)=0 THEN o.purchase_total ELSE o.sale_total END,0) * iob.quantity / NULLIF(iob.quantity,0)," + dataProvider.PurchaseCurrencyPrecision.ToString() + ")";
            join = @"
LEFT JOIN operation_type ot
ON ot.id_operation_type = o.id_operation_type
";
            joinKeywords = string.Empty;
        }
        // Without a date, getdate() is the cutoff. The date parameter is still sent but is not
        // referenced.
        var dateExpression =
                date.HasValue ? "@dje_z76DY72XK_ejd" : "getdate()";
        var conditions =
                    @"
  AND o.registration_date<=" + dateExpression;
        // Item ids are joined straight into the text; for example, ids 3 and 7 give "AND
        // si.id_item IN (3,7)".
        if (itemIds.Length != 0)
        {
            conditions += string.Format(
                @"
  AND si.id_item IN ({0})",
                string.Join(@",", itemIds)); 
        }

        // The placeholders are: {0} the operation_type join, {1} the offer joins, {2} the
        // conditions and {3} the unit price. Rows where ot.flow*resulted_flow equals 1 are
        // subtracted; all others are added. Example: +10 in and 4 out give quantity 14 and
        // balance_quantity 6. balance_price divides the signed sum of quantity times price by the
        // unsigned quantity sum. The outer join then adds partner, store, item and batch.
        return dataProvider.ExecuteList<ObjectsContainer<long, long, double, double, double, long, string>>(string.Format(@"
SELECT id_partner, id_store, balance_quantity, balance_price, quantity, id_item, batch
FROM
(
SELECT
iob.id_store_item,
SUM(iob.quantity) AS quantity,
SUM(iob.quantity
  * CASE WHEN ot.flow*resulted_flow <> 1 THEN 1 ELSE -1 END) AS balance_quantity,
SUM(iob.quantity
  * {3}
  * CASE WHEN ot.flow*resulted_flow <> 1 THEN 1 ELSE -1 END)
 / NULLIF(SUM(iob.quantity),0) AS balance_price
FROM store_item_operation_balance iob
JOIN [operation] o
ON o.id_operation = iob.id_operation
LEFT JOIN store_item_id si
ON si.id_store_item = iob.id_store_item
{0}{1}
WHERE o.status_operation<4{2}
GROUP BY iob.id_store_item
HAVING SUM(iob.quantity
  * CASE WHEN ot.flow*resulted_flow <> 1 THEN 1 ELSE -1 END) <> 0
)
data
LEFT JOIN store_item_id si
ON si.id_store_item = data.id_store_item;", join, joinKeywords, conditions, unitPriceExpression), new Warehouse.Data.DbParam("dje_z76DY72XK_ejd", date));
    }

    /// <summary>
    /// Groups operations by type (Value1) and calls processBatch once for each chunk of a group.
    /// The call passes the comma list of ids, the id parameters that were not inlined, and
    /// optionally a list of abbreviation-prefixed numbers with their parameters.
    /// </summary>
    private void ProcessInBatches(
        List<ObjectsContainer<int, long>> operations,
        Action<string, Warehouse.Data.DbParam[], string, Warehouse.Data.DbParam[]> processBatch)
    {
        foreach (var group in
            operations.GroupBy(operation => operation.Value1))
        {
            var index = 0;
            var groupOperations = group.ToList();
            var operationType = (OperationType)group.Key;
            string abbreviation;
            // When the type has no abbreviation, it stays null and no number list is built for
            // that group.
            DataProvider.OperationAbbreviations.TryGetValue(operationType, out abbreviation);

            while (index < groupOperations.Count)
            {
                // Each chunk starts with the type parameter. With maxRows 1000, a chunk holds at
                // most 999 ids kept as parameters.
                var parameters = new List<Warehouse.Data.DbParam>()
                {
                    new Warehouse.Data.DbParam("dje_zSGB42U4JNPDYHK9B4MM3UBZ63W8", group.Key)
                };

                var idList = new System.Text.StringBuilder();
                var numberParameters = new List<Warehouse.Data.DbParam>();
                var numberList = new System.Text.StringBuilder();
                // The cap is the smallest of MaxInsertedRows, 1000 and MaxParams (when set).
                int maxRows = Math.Min(dataProvider.MaxInsertedRows, 1000);
                if (dataProvider.MaxParams != null)
                    maxRows = Math.Min(maxRows, dataProvider.MaxParams.Value);

                // Only parameters that were not inlined count toward the cap, and number
                // parameters never do. Fully inlined ids therefore put a whole group in one chunk.
                while (index < groupOperations.Count
                    && parameters.Count < maxRows)
                {
                    // Names use the index within the group, so they stay unique across the group's
                    // chunks.
                    var parameterName = @"@list" + index.ToString(CultureInfo.InvariantCulture);
                    var operationId = groupOperations[index].Value2;
                    var parameter = new Warehouse.Data.
                        DbParam(parameterName,
                         operationId);
                    // Whatever comes back in inlinedValue is appended in both cases. The parameter
                    // object is kept only when inlining fails.
                    if (!dataProvider.TryGetInlinedParameter(
                        parameter,
                        out var inlinedValue))
                    {
                        parameters.Add(parameter);
                    }
                    if (idList.Length > 0)
                        idList.Append(',');
                    idList.Append(inlinedValue);

                    // Numbers are built only when an abbreviation exists and the type key is not
                    // 101. For example, abbreviation "X" with id 42 gives "X42".
                    if (abbreviation != null && group.Key != 101)
                    {
                        parameterName = "@sov" + index.ToString(
                                                          CultureInfo.InvariantCulture);
                        parameter = new Warehouse.Data.
                            DbParam(parameterName,
                                abbreviation + operationId.ToString(CultureInfo.InvariantCulture));
                        if (!dataProvider.TryGetInlinedParameter(
                            parameter,
                            out inlinedValue))
                        {
                            numberParameters.Add(parameter);
                        }

                        if (numberList.Length > 0)
                            numberList.Append(',');
                        numberList.Append(inlinedValue);
                    }

                    index++;
                }

                // When no numbers were built, numberList is an empty string and numberParameters
                // an empty array.
                processBatch(idList.ToString(), parameters.ToArray(), numberList.ToString(), numberParameters.ToArray());
            }
        }
    }

    /// <summary>
    /// Pages through operations before the date using a keyset on (registration_date,
    /// id_operation). Each page is filtered, extended with related rows, removed and merged into
    /// adjustments. The loop stops at the first empty raw page.
    /// </summary>
    public void DeletePayableOperationsBefore(System.DateTime date, bool checkExpirations, bool filterLinked, bool excludeDependent, long partnerId, bool includeAllHeadings)
    {
        System.Collections.Generic.List<ObjectsContainer<int, long>> operations;
        // These two parameter objects sit inside the shared array. Setting their Value changes the
        // next page's query without rebuilding the array.
        var lastOperationDate = new Warehouse.Data.DbParam("lastOperationDate", null);
        var lastOperationId = new Warehouse.Data.DbParam("lastOperationId", null);

        var parameters = new Warehouse.Data.DbParam[]
            {
                new Warehouse.Data.DbParam("dje_z76DY72XK_ejd", date),
                new Warehouse.Data.DbParam("dje_zUN8TJ5TR_ejd", partnerId),
                new Warehouse.Data.DbParam("dje_zRJ42SBU249HKAVRV7TMGNVVFQ64F", 2),
                new Warehouse.Data.DbParam("dje_zF5F9J5QXFDJ3CCD444A8LPJ9B98Q", 1),
                new Warehouse.Data.DbParam("dje_z6WLGYDBQ37D2ANHNJ9FJ5ZQW846L", 34),
                new Warehouse.Data.DbParam("dje_zHZDVYKEAKA3G4TST9RUJZEHMYD4K", 39),
                new Warehouse.Data.DbParam("dje_zKLR6G8RD7XKQCAK9BT9T2DXXP9ZR", 4),
                new Warehouse.Data.DbParam("dje_zCY568SJLZHQMTPER3YZ8BL2BD29C", 26),
                new Warehouse.Data.DbParam("dje_zDXCSQPTM4SVRXULKJVWLCZN68457", 37),
                new Warehouse.Data.DbParam("dje_z76ZRSMQ85PBQGP6S74XXA2EH4H7Z", 27),
                new Warehouse.Data.DbParam("dje_zDLDMVK8Y45BKC7HFF7LJF8Q6RS2H", 38),
                lastOperationDate,
                lastOperationId
            };
        // Adjustments accumulate across all pages and are saved once, after the loop.
        var adjustments = new Dictionary<long, Dictionary<int, long>>();
        ObjectsContainer<int, long> lastOperation = null;
        do
        {
            // A new context per page keeps rows collected for one page out of the next.
            var context = new FilteredPageContext();
            context.Owner = this;

            var conditions = string.Empty;
            // The first page has no keyset condition.
            if (lastOperation != null)
                conditions = @"
                        AND (o.registration_date,o.id_operation)>(@lastOperationDate,@lastOperationId)";
            // When includeAllHeadings is false, only operations with a nonzero heading_mode are
            // taken.
            if (!includeAllHeadings)
                conditions +=
                    @"
  AND o.heading_mode<>0";

            if (checkExpirations)
            {
                // This query drops operations that have an expiration row with a nonzero reason, a
                // driven operation with status above 3, or that appear as id_operation_return in
                // operation_expiration.
                operations = dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                    @"
SELECT TOP 1000 o.id_operation_type, o.id_operation
    FROM [operation] o
WHERE o.registration_date<@dje_z76DY72XK_ejd" + conditions + @"
  AND o.id_operation_type IN (SELECT dje_zQS79DJAP6QUSGW55ATEMUTS7VMZY FROM table(dje_zNRXAEFEJA6U5GY3RBVM2NXT6NS2KQALV9K5EGWE7ASYYANEDC8LA(@dje_zRJ42SBU249HKAVRV7TMGNVVFQ64F, @dje_zF5F9J5QXFDJ3CCD444A8LPJ9B98Q, @dje_z6WLGYDBQ37D2ANHNJ9FJ5ZQW846L, @dje_zHZDVYKEAKA3G4TST9RUJZEHMYD4K)))
  AND NOT EXISTS (SELECT * FROM operation_expiration drv WITH (NOLOCK) WHERE drv.id_driver_operation = o.id_operation AND drv.id_operation_reason <> 0)
  AND (
        NOT EXISTS (SELECT * FROM [operation] drv WITH (NOLOCK) WHERE drv.id_driver_operation=o.id_operation AND drv.status_operation>3) 
            AND NOT EXISTS (SELECT TOP 1 * FROM operation_expiration d WITH (NOLOCK) JOIN operation_type t WITH (NOLOCK) ON t.id_operation_type=d.id_generated_operation_type WHERE d.id_operation_return=o.id_operation)
      )
ORDER BY o.registration_date, o.id_operation;", parameters);
                // The key comes from the raw page, before filterLinked replaces the list, so
                // paging skips exactly the rows this query returned.
                lastOperation = operations.LastOrDefault();
                if (filterLinked)
                {
                    var payableCollector =
                        new NestedPayableCollector() { Context = context, Pages = new List<ObjectsContainer<int, long>>() };

                    // The collector's Pages replace the page, so only the rows it loads are
                    // processed further.
                    ProcessInBatches(operations, payableCollector.LoadOperationPages);
                    operations = payableCollector.Pages;
                }
            }
            else
            {
                if (filterLinked)
                {
                    // The number 4 is formatted into the text, excluding operations that have an
                    // expiration row with any other reason.
                    operations = dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                        string.Format(@"
SELECT TOP 1000 o.id_operation_type, o.id_operation
    FROM [operation] o
WHERE o.registration_date<@dje_z76DY72XK_ejd
  AND o.id_operation_type IN (SELECT dje_zQS79DJAP6QUSGW55ATEMUTS7VMZY FROM table(dje_zNRXAEFEJA6U5GY3RBVM2NXT6NS2KQALV9K5EGWE7ASYYANEDC8LA(@dje_zRJ42SBU249HKAVRV7TMGNVVFQ64F, @dje_zF5F9J5QXFDJ3CCD444A8LPJ9B98Q, @dje_z6WLGYDBQ37D2ANHNJ9FJ5ZQW846L, @dje_zHZDVYKEAKA3G4TST9RUJZEHMYD4K)))
  AND NOT EXISTS (SELECT * FROM operation_expiration drv WHERE drv.id_driver_operation = o.id_operation AND drv.id_operation_reason <> {0})" + conditions + @"
ORDER BY o.registration_date, o.id_operation;", 4), parameters);
                }
                else
                {
                    // This drops operations that have a driven operation with status above 3.
                    operations = dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                        @"
SELECT TOP 1000 o.id_operation_type, o.id_operation
    FROM [operation] o
WHERE o.registration_date<@dje_z76DY72XK_ejd
  AND o.id_operation_type IN (SELECT dje_zQS79DJAP6QUSGW55ATEMUTS7VMZY FROM table(dje_zNRXAEFEJA6U5GY3RBVM2NXT6NS2KQALV9K5EGWE7ASYYANEDC8LA(@dje_zRJ42SBU249HKAVRV7TMGNVVFQ64F, @dje_zF5F9J5QXFDJ3CCD444A8LPJ9B98Q, @dje_z6WLGYDBQ37D2ANHNJ9FJ5ZQW846L, @dje_zHZDVYKEAKA3G4TST9RUJZEHMYD4K)))
  AND NOT EXISTS (SELECT * FROM [operation] drv WITH (NOLOCK) WHERE drv.id_driver_operation=o.id_operation AND drv.status_operation>3)" + conditions + @"
ORDER BY o.registration_date, o.id_operation;", parameters);
                }
                lastOperation = operations.LastOrDefault();
            }

            // The paging key is read before the page's rows are removed.
            if (lastOperation != null)
            {
                lastOperationId.Value = lastOperation.Value2;
                // The row carries only type and id, so the registration date is read back from the
                // database for the keyset.
                lastOperationDate.Value = dataProvider.ExecuteScalar<DateTime>("SELECT registration_date FROM [operation] WHERE id_operation = @lastOperationId", lastOperationId);
            }

            if (excludeDependent)
            {
                var excludedCollector =
                    new ExcludedRowCollector()
                    {
                        Context = context,
                        Pages = new List<ObjectsContainer<int, long>>()
                    };
                // Rows the collector loads are subtracted from the page with Except.
                ProcessInBatches(operations, excludedCollector.LoadPages);
                operations = operations.Except(excludedCollector.Pages).ToList();
            }

            // The filtered extra rows are gathered before RemoveLotRecords runs. They are appended
            // afterwards so that MergeLocalAdjustments sees both sets.
            context.Rows = new List<ObjectsContainer<int, long>>();
            ProcessInBatches(operations, context.AppendFilteredRows);
            ProcessInBatches(operations, RemoveLotRecords);
            operations.AddRange(context.Rows);
            MergeLocalAdjustments(adjustments, operations, partnerId);
        } while (lastOperation != null);

        SaveLocalAdjustments(adjustments);
    }

    /// <summary>
    /// Repeats the same first-1000 query with no keyset, so each pass depends on the previous
    /// removal having deleted those rows. With filterLinked, the loop ends once the filtered list
    /// comes back empty.
    /// </summary>
    public void DeleteNonPayableOperations(System.DateTime date, bool filterLinked, long partnerId)
    {
        var parameters = new Warehouse.Data.DbParam[]
            {
                new Warehouse.Data.DbParam("dje_z76DY72XK_ejd", date),
                new Warehouse.Data.DbParam("dje_zUN8TJ5TR_ejd", partnerId),
                new Warehouse.Data.DbParam("dje_z4E8LZXWPXDCR4VXRZWG6JUY6C49Y", 13),
                new Warehouse.Data.DbParam("dje_zM2G4EE3XBQW3W7GKPN4XP4D9U378", 19),
                new Warehouse.Data.DbParam("dje_zYRV4MSUCRRWEHVJF6ZPARH9AR4F3", 14),
                new Warehouse.Data.DbParam("dje_zCUNNSA7SMW3TYLTDJ7AWFV94SJUC", 12),
                new Warehouse.Data.DbParam("dje_z2GCFL6BS2CT384USLJF2HWYUWDSY", 5),
                new Warehouse.Data.DbParam("dje_zMFV9Y8X52RNY39X5TCP7ZMKG7DXU", 6),
                new Warehouse.Data.DbParam("dje_zE7LHV2TNEE7LDMB6QMF42QCGDNWU", 24),
                new Warehouse.Data.DbParam("dje_zKHJLSF4J29TDPYCP8D2HZVXXBAAD", 25),
                new Warehouse.Data.DbParam("dje_z6E62AMJYVL9GGWWQHJ3SVGG7W4YQ", 28),
                new Warehouse.Data.DbParam("dje_zCPFWFA6LWLK79MM87R7GC5C9KEE7", 3),
                new Warehouse.Data.DbParam("otherOperationType", 11)
            };
        var adjustments = new Dictionary<long, Dictionary<int, long>>();
        System.Collections.Generic.List<ObjectsContainer<int, long>> operations;
        do
        {
            operations = dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                @"
SELECT TOP 1000 o.id_operation_type, o.id_operation
    FROM [operation] o
WHERE o.registration_date<@dje_z76DY72XK_ejd
  AND o.id_operation_type IN (SELECT dje_zQS79DJAP6QUSGW55ATEMUTS7VMZY FROM table(dje_zNRXAEFEJA6U5GY3RBVM2NXT6NS2KQALV9K5EGWE7ASYYANEDC8LA(@dje_z4E8LZXWPXDCR4VXRZWG6JUY6C49Y, @dje_zM2G4EE3XBQW3W7GKPN4XP4D9U378, @dje_zYRV4MSUCRRWEHVJF6ZPARH9AR4F3, @dje_zCUNNSA7SMW3TYLTDJ7AWFV94SJUC, @dje_z2GCFL6BS2CT384USLJF2HWYUWDSY, @dje_zMFV9Y8X52RNY39X5TCP7ZMKG7DXU, @dje_zE7LHV2TNEE7LDMB6QMF42QCGDNWU, @dje_zKHJLSF4J29TDPYCP8D2HZVXXBAAD, @dje_z6E62AMJYVL9GGWWQHJ3SVGG7W4YQ, @dje_zCPFWFA6LWLK79MM87R7GC5C9KEE7, @otherOperationType)))
ORDER BY o.registration_date, o.id_operation;", parameters);
            if (filterLinked)
            {
                // LoadRows fills Rows for each chunk. The filtered rows then replace the page.
                var consignmentFilter = new ConsignmentOperationFilter
                {
                    Owner = this,
                    Rows = new List<ObjectsContainer<int, long>>(),
                    ConsignmentTypes = new[]
                    {
                        new Warehouse.Data.DbParam("dje_zFGUZH7WDAZ2UGYELAY92KH4FR5LC2FDVTC2EUCNJEQCGGMHF6A2D", 1002),
                        new Warehouse.Data.DbParam("dje_zW6F9ST55TZ8P8VC4PACPAA96KXB78VUT9N7NWFDSQ9MPJ396MF3P", 1016),
                        new Warehouse.Data.DbParam("dje_z8A9WBCCF9DVFLZENGRAR5TLG68S8", 1033),
                        new Warehouse.Data.DbParam("dje_z25NXU9WAUF8ZT7NA3SX623TG795W", 2002),
                        new Warehouse.Data.DbParam("dje_zGLZ2XTWCYA64RF6GFVLPTPU83W3X", 2016),
                        new Warehouse.Data.DbParam("dje_z7D8ZK3973G2ZAQY4NB5QGQQN9N52", 2033)
                    }
                };
                ProcessInBatches(operations, consignmentFilter.LoadRows);
                operations = consignmentFilter.Rows;
            }

            ProcessInBatches(operations, RemoveOperationRecords);
            MergeLocalAdjustments(adjustments, operations, partnerId);
        } while (operations.Count > 0);

        SaveLocalAdjustments(adjustments);
    }

    /// <summary>
    /// Deletes operations of type 3859 registered before the date, together with the rows the
    /// collector adds for them. It repeats until a query returns nothing.
    /// </summary>
    public void DeleteSalesOfClosedConsignments(System.DateTime date,
        long partnerId)
    {
        var parameters = new Warehouse.Data.DbParam[]
           {
                new Warehouse.Data.DbParam("dje_z76DY72XK_ejd", date),
                new Warehouse.Data.DbParam("dje_zUN8TJ5TR_ejd", partnerId)
           };
        var adjustments = new Dictionary<long, Dictionary<int, long>>();
        System.Collections.Generic.List<ObjectsContainer<int, long>> operations;
        do
        {
            // A new collector per page keeps its Rows from carrying over between pages.
            var closedCollector = new ClosedConsignmentCollector()
            {
                Owner = this
            };
            operations = dataProvider.ExecuteList<ObjectsContainer<int, long>>(
                @"
SELECT TOP 1000 o.id_operation_type, o.id_operation
    FROM [operation] o
WHERE o.registration_date<@dje_z76DY72XK_ejd
  AND o.id_operation_type=3859", parameters);
            closedCollector.Rows = new List<ObjectsContainer<int, long>>();
            ProcessInBatches(operations, closedCollector.AppendRows);
            operations.AddRange(closedCollector.Rows);
            // Removal runs on the page plus the collected rows, and the merge sees the same
            // combined list.
            ProcessInBatches(operations, RemoveLotRecordsWithMain);
            MergeLocalAdjustments(adjustments, operations, partnerId);
        } while (operations.Count > 0);

        SaveLocalAdjustments(adjustments);
    }

    public void DeleteTransfers(System.DateTime date, long[] operationIds)
    {
        // Returning early on an empty array also avoids building "IN ()".
        if (operationIds.Length == 0) return;
        var parameters = new Warehouse.Data.DbParam[]
           {
                new Warehouse.Data.DbParam("dje_z76DY72XK_ejd", date),
                new Warehouse.Data.DbParam("dje_znGURW5PW44MVE83G39RD7BGR64B", 7),
                new Warehouse.Data.DbParam("dje_zD98K7YZR3RJCFPBAQ3GSZJ4F9RTV", 8)
           };
        var adjustments = new Dictionary<long, Dictionary<int, long>>();
        System.Collections.Generic.List<ObjectsContainer<int, long, long>> operations;
        do
        {
            // Ids are joined into the text, and only operations whose type matches one of the two
            // parameters are taken.
            operations = dataProvider.ExecuteList<ObjectsContainer<int, long, long>>(
                string.Format(
                @"
SELECT TOP 1000 o.id_operation_type, o.id_operation, o.id_partner
    FROM [operation] o
WHERE o.registration_date<@dje_z76DY72XK_ejd
  AND o.id_operation_type IN (@dje_znGURW5PW44MVE83G39RD7BGR64B, @dje_zD98K7YZR3RJCFPBAQ3GSZJ4F9RTV)
  AND o.id_operation IN ({0})
ORDER BY o.registration_date, o.id_operation;
", string.Join(",", operationIds)), parameters);
            // Each row is cast to the two-value container that ProcessInBatches takes.
            ProcessInBatches(operations.Cast<ObjectsContainer<int, long>>().ToList(), RemoveLotRecordsShort);
            // No partner is given here, so adjustments are merged per partner read from each row's
            // Value3.
            foreach (var partnerGroup in operations.GroupBy(operation => operation.Value3))
                MergeLocalAdjustments(adjustments, partnerGroup.Cast<ObjectsContainer<int, long>>().ToList(), partnerGroup.Key);
        } while (operations.Count > 0);

        SaveLocalAdjustments(adjustments);
    }
}
