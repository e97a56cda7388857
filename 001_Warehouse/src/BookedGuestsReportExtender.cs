/*
 * Builds query text for booking lists and reports by filling format templates from the string
 * table with field aliases and optional clauses, collects the matching DbParam values, and runs
 * the query through the data provider. Each method reads the shared dataProvider and
 * fieldTranslations fields, so both must be assigned before any call. The two list methods return
 * the provider's lazy models as they come. The two report methods first rename the partner,
 * location and user alias columns to labels supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.AdvancedOperations.Business.Data;

internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender
{
    /// <summary>
    /// Every method below dereferences this provider, both to execute queries and to get ready-made
    /// statement fragments.
    /// </summary>
    private Warehouse.Data.SQL.DataProvider dataProvider;
    /// <summary>
    /// Maps DataField values to the column aliases placed in the query text and later looked up
    /// again when result columns are renamed.
    /// </summary>
    private FieldTranslationCollection fieldTranslations;
    private string extraText;
    private readonly DataField[] BookingInExtraFields = new DataField[] {
            DataField.BookingDocumentNumber, DataField.BookingValuationDate, DataField.BookingExpirationDate, DataField.BookingState, DataField.BookingReason, DataField.BookingNameSurname, DataField.BookingExternalReference, DataField.BookingAttempt, DataField.BookingNote
        };

    /// <summary>
    /// Each optional argument both switches on a clause in the template and adds its parameter, and
    /// both happen only when it has a value, so clauses and parameters stay paired. For example,
    /// with only productId set, placeholders 3, 4, 6 and 7 are empty and one parameter is sent.
    /// fromStatement and valuationDateFieldName are spliced into the text, not bound as parameters.
    /// </summary>
    public IManageableListModel<T> GetAllBookings<T>(long? bookingId, long? documentId, long? productId, DateTime? from, DateTime? to, string valuationDateFieldName, string fromStatement)
    {
        // Placeholders 0 and 1 come from the provider, 2 is the operation type, 3 to 5 are the id
        // clauses and 6 to 7 are the date clauses. The date clauses share one prefix string and
        // differ only in the column text and the suffix.
        var filter = string.Format(StringTable.GetString2(-1981905891),
            dataProvider.OperationMainLocationNoChildPartnerAliases,
            dataProvider.OperationMainLocationNoChildPartnerGroupBy,
            (int)OperationType.Bookings,
            bookingId.HasValue ? StringTable.GetString2(-1981905643) : string.Empty,
            documentId.HasValue ? StringTable.GetString2(-1981904189) : string.Empty,
            productId.HasValue ? StringTable.GetString2(-1981904203) : string.Empty,
            from.HasValue ? StringTable.GetString2(-1981904230) + fromStatement + StringTable.GetString2(-1981903897) : string.Empty,
            to.HasValue ? StringTable.GetString2(-1981904230) + valuationDateFieldName + StringTable.GetString2(-1981903929) : string.Empty);

        var parameters = new List<DbParam>();

        if (bookingId.HasValue)
            parameters.Add(new DbParam(StringTable.GetString2(-1981903911), bookingId.Value));
        if (documentId.HasValue)
            parameters.Add(new DbParam(StringTable.GetString2(-1981903960), documentId.Value));
        if (productId.HasValue)
            parameters.Add(new DbParam(StringTable.GetString2(-1981903993), productId.Value));
        if (from.HasValue)
            parameters.Add(new DbParam(StringTable.GetString2(-1981903990), from.Value));
        if (to.HasValue)
            parameters.Add(new DbParam(StringTable.GetString2(-1981903969), to.Value));

        // Parameters are passed in the order they were added, but only those whose clause is
        // present in the text.
        return dataProvider.ExecuteLazyModel<T>(filter, parameters.ToArray());
    }

    /// <summary>
    /// Unlike GetAllBookings, the two statement arguments are bound as parameter values, and the
    /// four leading parameters are always sent even when null. The date parameters use the same
    /// name keys as GetAllBookings.
    /// </summary>
    public LazyListModelBase<T> GetAllBookingUsages<T>(DateTime? valuationDateFrom, DateTime? valuationDateTo,
        string refFromStatement, string refBackStatement, string locationCode, string textFilter)
    {
        var parameters = new List<DbParam>() {
            new DbParam(StringTable.GetString2(-1981904026), locationCode), new DbParam(StringTable.GetString2(-1981904001), refFromStatement),
            new DbParam(StringTable.GetString2(-1981904041), refBackStatement), new DbParam(StringTable.GetString2(-1981904083), textFilter)
        };
        var validFrom = string.Empty;
        if (valuationDateFrom != null)
        {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903990), valuationDateFrom.Value));
            validFrom = StringTable.GetString2(-1981904114);
        }
        var validTo = string.Empty;
        if (valuationDateTo != null)
        {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903969), valuationDateTo.Value));
            validTo = StringTable.GetString2(-1981904662);
        }
        // Placeholders 0 to 5 are booking aliases, 6 is the operation type, and 7 and 8 are filled
        // only when the matching date has a value, like the parameters added above.
        var operationFilter = string.Format(StringTable.GetString2(-1981904696),
            fieldTranslations.GetFieldAlias(DataField.BookingUsageId),
            fieldTranslations.GetFieldAlias(DataField.BookingId),
            fieldTranslations.GetFieldAlias(DataField.BookingPickupdQty),
            fieldTranslations.GetFieldAlias(DataField.BookingPickingQty),
            fieldTranslations.GetFieldAlias(DataField.BookingOrderNumber),
            fieldTranslations.GetFieldAlias(DataField.BookingRelatedLocationCode),
            (int)OperationType.Bookings,
            validFrom, validTo);

        return dataProvider.ExecuteLazyModel<T>(operationFilter, parameters.ToArray());
    }

    /// <summary>
    /// All five parameters are always sent, whatever their values. The last three arguments are
    /// only used as new column names after the query runs.
    /// </summary>
    public DataQueryResult ReportBookings(DataQuery dataQuery, string locationCode, string textFilter, string names, string from,
        string to, string valorizedFromNamess, string boothNamess, string valuatedFromNamess)
    {
        var parameters = new List<DbParam>() {
            new DbParam(StringTable.GetString2(-1981904026), locationCode), new DbParam(StringTable.GetString2(-1981904517), textFilter),
            new DbParam(StringTable.GetString2(-1981904001), names), new DbParam(StringTable.GetString2(-1981904041), from),
            new DbParam(StringTable.GetString2(-1981904556), to)
        };

        // Prepare query
        var bookingFilter = string.Format(StringTable.GetString2(-1981904597),
            fieldTranslations.GetFieldAlias(DataField.DocumentDocumentId), // 0
            fieldTranslations.GetFieldAlias(DataField.PartnerName), // 1
            fieldTranslations.GetFieldAlias(DataField.LocationName), // 2
            fieldTranslations.GetFieldAlias(DataField.DocumentDocumentDate), // 3
            fieldTranslations.GetFieldAlias(DataField.BookingPickingQty), // 4
            fieldTranslations.GetFieldAlias(DataField.BookingPickingWeight), // 5
            fieldTranslations.GetFieldAlias(DataField.BookingId), // 6
            fieldTranslations.GetFieldAlias(DataField.BookingPickupdQty), // 7
            fieldTranslations.GetFieldAlias(DataField.BookingPickupdWeight), // 8
            StringTable.GetString2(-1981903656), // 9
            (int)OperationType.Bookings, // 10
            dataProvider.GetAttachedTagsConcatStatement(StringTable.GetString2(-1981903759), StringTable.GetString2(-1981903805), null, null), // 11
            fieldTranslations.GetFieldAlias(DataField.UserName) // 12
            );

        // Sets the complex id on the query before it is executed, so it is in place when
        // ExecuteDataQuery receives it.
        dataQuery.SetComplexId(DbTable.Documents, DataField.DocumentDocumentId,
            DataField.DocumentCorrected, OperationType.Bookings);
        DataQueryResult result = dataProvider.ExecuteDataQuery(dataQuery, bookingFilter, parameters.ToArray());
        // The renames look up the same aliases that were placed in the query text, so the alias
        // for a field must not change between building the text and renaming.
        result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.PartnerName), valorizedFromNamess);
        result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.LocationName), boothNamess);
        result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.UserName), valuatedFromNamess);
        return result;
    }

    /// <summary>
    /// Instead of being passed through, the date-range and code filters are taken out of dataQuery
    /// and rebuilt as parameters and clauses. Product ids found by code take precedence over
    /// ownerIds.
    /// </summary>
    public DataQueryResult ReportBookableLocations(DataQuery dataQuery, bool checkHourOfDates, List<long> ownerIds, string names,
        string from, string locationCode, string valorizedFromNamess, string boothNamess, string valuatedFromNamess)
    {
        DateTime? from_ = null, to_ = null;
        List<long> productIds = null;
        foreach (DataFilter filter in dataQuery.Filters.Where(IsFilterValid))
        {
            // values must be an object array holding at least two entries that cast to DateTime?;
            // if several filters match, the last one wins.
            if (filter.FilteredFields.Any(MatchesPrimaryFieldCheck))
            {
                object[] values = (object[])filter.Values;
                from_ = (DateTime?)values[0];
                to_ = (DateTime?)values[1];
                // The filter is marked invalid once its values have been taken over into
                // parameters.
                filter.IsValid = false;
            }
            else if (filter.FilteredFields.Any(MatchesSecondaryFieldCheck))
            {
                object[] values = (object[])filter.Values;
                if (values[0] != null)
                {
                    string codesText = values[0].ToString();
                    // Pieces are split on ';' with empty entries dropped, then each goes through
                    // TrimQuotes; an input of three codes with a trailing ';' gives three codes.
                    string[] codes = codesText.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(TrimQuotes).ToArray();
                    DbParam[] codeParams = codes.Select(CreateIndexedParam).ToArray();
                    string codeNames = string.Join(StringTable.GetString2(-1981903788), codes.Select(CreateIndexedName));
                    // One indexed parameter and one indexed name are built per code and joined
                    // into the id lookup query; the returned ids replace any ownerIds.
                    productIds = dataProvider.ExecuteList<long>(string.Format(StringTable.GetString2(-1981903780), codeNames), codeParams);
                }
                else
                {
                    // An empty list, unlike null, stops the fallback to ownerIds below and leaves
                    // the id clause out.
                    productIds = new List<long>();
                }
                filter.IsValid = false;
            }
        }

        // These parameters are always sent; the constants 0, 1 and 0 are bound as given.
        var comptableStatements = new List<DbParam>() {
            new DbParam(StringTable.GetString2(-1981906470), (int)OperationType.Bookings),
            new DbParam(StringTable.GetString2(-1981904001), names), new DbParam(StringTable.GetString2(-1981904041), from),
            new DbParam(StringTable.GetString2(-1981904026), locationCode),
            new DbParam(StringTable.GetString2(-1981903849), 0), new DbParam(StringTable.GetString2(-1981903390), 1),
            new DbParam(StringTable.GetString2(-1981903372), 0)
        };
        if (from_.HasValue)
        {
            // With checkHourOfDates, the start is cut to midnight and the end becomes midnight of
            // the next day, so 14:30 on the end day becomes 00:00 of the following day and the
            // whole end day is covered.
            comptableStatements.Add(new DbParam(StringTable.GetString2(-1981903990), checkHourOfDates ? from_.Value.Date : from_.Value));
        }
        if (to_.HasValue)
        {
            comptableStatements.Add(new DbParam(StringTable.GetString2(-1981903969), checkHourOfDates ? to_.Value.Date.AddDays(1D) : to_.Value));
        }

        // ownerIds is used only when no code filter was present; productIds can still end up null
        // here.
        if (productIds == null)
        {
            productIds = ownerIds;
        }
        StringBuilder builder = new StringBuilder();
        string parameterName;
        if (productIds != null)
        {
            // For three ids this writes a separator before the second and third entries, and adds
            // parameters whose names end in "0", "1" and "2", matching the formatted placeholders.
            int counterint = 0;
            foreach (long ownerParam in productIds)
            {
                if (counterint > 0)
                {
                    builder.Append(StringTable.GetString2(-1981903419));
                }
                // Invariant culture keeps the index digits identical to those in the parameter
                // names.
                parameterName = counterint.ToString(CultureInfo.InvariantCulture);
                builder.AppendFormat(StringTable.GetString2(-1981903413), parameterName);
                comptableStatements.Add(new DbParam(StringTable.GetString2(-1981902081) + parameterName, ownerParam));
                counterint += 1;
            }
        }

        // Prepare query
        var statement = string.Format(StringTable.GetString2(-1981902141),
            fieldTranslations.GetFieldAlias(DataField.PartnerName),
            fieldTranslations.GetFieldAlias(DataField.LocationName),
            fieldTranslations.GetFieldAlias(DataField.UserName),
            builder.Length > 0 ? string.Format(StringTable.GetString2(-1981902015), builder) : string.Empty,
            from_.HasValue ? StringTable.GetString2(-1981902000) : string.Empty,
            to_.HasValue ? StringTable.GetString2(-1981902599) : string.Empty,
            from_.HasValue ? StringTable.GetString2(-1981902748) : string.Empty,
            to_.HasValue ? StringTable.GetString2(-1981902780) : string.Empty,
            dataProvider.GetAttachedTagsConcatStatement(StringTable.GetString2(-1981903759), StringTable.GetString2(-1981903805), null, null));

        // The caller's remaining valid filters stay in dataQuery, while the consumed ones are
        // expressed only through this text and its parameters.
        DataQueryResult result = dataProvider.ExecuteDataQuery(dataQuery, statement, comptableStatements.ToArray());
        result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.PartnerName), valorizedFromNamess);
        result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.LocationName), boothNamess);
        result.RenameColumn(fieldTranslations.GetFieldAlias(DataField.UserName), valuatedFromNamess);
        return result;
    }
}
