/*
 * Builds and runs three booked-guest report queries that share one pattern. Each finds a
 * date-range filter in the incoming query through a lazily cached predicate, reads its from and to
 * bounds, and switches that filter off. It then gathers the caller's status, code and group
 * strings as named parameters, adds optional date parameters together with matching where-clause
 * text, and fills a SQL template with translated field aliases and a days-difference expression
 * from the provider's SQL helper. The query, the finished SQL and the parameter array go to the
 * data provider in one call, and the ESTI report also renames several result columns afterwards.
 */
using Warehouse.AdvancedOperations.Business.Data;
using Warehouse.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
internal sealed partial class BookedGuestsReportExtender : IDataAccessExtender {
    /// <summary>
    /// Summary report: three status strings and two code strings become parameters, and the
    /// days-difference expression depends on which date bounds the filter supplied.
    /// </summary>
    public DataQueryResult ReportBookedGuestsSummary(DataQuery query, string firstStatus, string secondStatus, string thirdStatus, string firstCode, string secondCode) {
        DateTime? fromDate = null;
        DateTime? toDate = null;
        // The predicate delegate is created on first use and stored in a static field, so later
        // calls reuse it; only the first matching filter is used, and with no match both bounds
        // stay null and the report runs unbounded.
        DataFilter dateFilter = query.Filters.FirstOrDefault(BookedGuestsReportExtender.PredicateCache.CachedLegacyFilter ?? (BookedGuestsReportExtender.PredicateCache.CachedLegacyFilter = new Func<DataFilter, bool>(BookedGuestsReportExtender.PredicateCache.SharedInstance.HasPrimaryFilteredField)));
        if (dateFilter != null) {
            // Values must be an object array with at least two entries, start bound first; a null
            // entry casts to a null DateTime? and leaves that side open, while a non-array value
            // or a shorter array throws.
            fromDate = (DateTime?)((object[])dateFilter.Values)[0];
            toDate = (DateTime?)((object[])dateFilter.Values)[1];
            // The bounds are applied below through parameters and where-clause text, so the
            // original filter is marked invalid once they have been read.
            dateFilter.IsValid = false;
            // When the date filter hides its columns, filters on fields 346 and 348 are added with
            // ShowColumns also false, which carries the hidden setting over to those fields.
            if (!dateFilter.ShowColumns) {
                query.Filters.Add(new DataFilter(new DbField[] { (DbField)(DataField)346 }) {
                    ShowColumns = false
                });
                query.Filters.Add(new DataFilter(new DbField[] { (DbField)(DataField)348 }) {
                    ShowColumns = false
                });
            }
        }
        // The fixed integer 104 is passed first, followed by the caller's strings; the same name
        // keys are reused by all three reports for the shared status and code parameters.
        List<DbParam> parameters = new List<DbParam>() {
            new DbParam(StringTable.GetString2(-1981906470), 104),
            new DbParam(StringTable.GetString2(-1981904001), firstStatus),
            new DbParam(StringTable.GetString2(-1981904041), secondStatus),
            new DbParam(StringTable.GetString2(-1981904517), thirdStatus),
            new DbParam(StringTable.GetString2(-1981902810), firstCode),
            new DbParam(StringTable.GetString2(-1981902787), secondCode)
        };
        // The where fragment stays empty when neither bound is present, and string.Format then
        // writes an empty string into the template.
        var whereClause = new StringBuilder();
        string startExpression, endExpression;
        // A start bound contributes three things together: a parameter truncated to midnight, a
        // where fragment and the start expression for the day count; without one, an alternative
        // start expression is used and no parameter is added.
        if (fromDate.HasValue) {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903990), fromDate.Value.Date));
            whereClause.Append(StringTable.GetString2(-1981902830));
            startExpression = StringTable.GetString2(-1981902352);
        }
        else {
            startExpression = StringTable.GetString2(-1981902458);
        }
        if (toDate.HasValue) {
            // The end date is truncated and moved forward one day so that the whole last day is
            // covered: an end value of 15:30 on a given day becomes midnight at the start of the
            // following day.
            parameters.Add(new DbParam(StringTable.GetString2(-1981903969), toDate.Value.Date.AddDays(1)));
            whereClause.Append(StringTable.GetString2(-1981902446));
            endExpression = StringTable.GetString2(-1981902478);
        }
        else {
            endExpression = StringTable.GetString2(-1981902532);
        }
        // The helper produces the days-difference text from the chosen start and end expressions,
        // so its SQL form comes from the provider and not from this code.
        SqlHelper sqlHelper = ((DataProvider)dataProvider).GetSqlHelper();
        // The array position of each argument is its format item index in the template, so the
        // template and this list must change together; the days difference is item 6 and the where
        // fragment is last, at item 9.
        string sql = string.Format(StringTable.GetString2(-1981902584), new object[] {
            fieldTranslations.GetFieldAlias((DbField)(DataField)239),
            fieldTranslations.GetFieldAlias((DbField)(DataField)346),
            fieldTranslations.GetFieldAlias((DbField)(DataField)348),
            fieldTranslations.GetFieldAlias((DbField)(DataField)345),
            fieldTranslations.GetFieldAlias((DbField)(DataField)535),
            fieldTranslations.GetFieldAlias((DbField)(DataField)569),
            sqlHelper.GetDaysDiff(startExpression, endExpression),
            fieldTranslations.GetFieldAlias((DbField)(DataField)316),
            fieldTranslations.GetFieldAlias((DbField)(DataField)317),
            whereClause
        });
        // The caller's query, which may now carry the extra hidden filters, is passed along with
        // the SQL and the parameters collected in list order.
        return ((DataProvider)dataProvider).ExecuteDataQuery(query, sql, parameters.ToArray());
    }
    /// <summary>
    /// Details report: two statuses, two codes and four group strings are passed; the date handling
    /// matches the summary report, but the template and alias list are different.
    /// </summary>
    public DataQueryResult ReportBookedGuestsDetails(DataQuery query, string firstStatus, string secondStatus, string firstCode, string secondCode, string firstGroup, string secondGroup, string thirdGroup, string fourthGroup) {
        DateTime? fromDate = null;
        DateTime? toDate = null;
        // This report uses its own cached delegate field and predicate, so it can pick out a
        // different filter from the one the summary report selects.
        DataFilter dateFilter = query.Filters.FirstOrDefault(BookedGuestsReportExtender.PredicateCache.CachedDetailsFilter ?? (BookedGuestsReportExtender.PredicateCache.CachedDetailsFilter = new Func<DataFilter, bool>(BookedGuestsReportExtender.PredicateCache.SharedInstance.HasLegacyFilteredField)));
        if (dateFilter != null) {
            fromDate = (DateTime?)((object[])dateFilter.Values)[0];
            toDate = (DateTime?)((object[])dateFilter.Values)[1];
            dateFilter.IsValid = false;
            if (!dateFilter.ShowColumns) {
                query.Filters.Add(new DataFilter(new DbField[] { (DbField)(DataField)346 }) {
                    ShowColumns = false
                });
                query.Filters.Add(new DataFilter(new DbField[] { (DbField)(DataField)348 }) {
                    ShowColumns = false
                });
            }
        }
        // There is no third status here; the four group parameters use name keys that the ESTI
        // report shares.
        List<DbParam> parameters = new List<DbParam>() {
            new DbParam(StringTable.GetString2(-1981906470), 104),
            new DbParam(StringTable.GetString2(-1981904001), firstStatus),
            new DbParam(StringTable.GetString2(-1981904041), secondStatus),
            new DbParam(StringTable.GetString2(-1981902810), firstCode),
            new DbParam(StringTable.GetString2(-1981902787), secondCode),
            new DbParam(StringTable.GetString2(-1981901581), firstGroup),
            new DbParam(StringTable.GetString2(-1981901616), secondGroup),
            new DbParam(StringTable.GetString2(-1981901644), thirdGroup),
            new DbParam(StringTable.GetString2(-1981901686), fourthGroup)
        };
        var whereClause = new StringBuilder();
        string startExpression, endExpression;
        if (fromDate.HasValue) {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903990), fromDate.Value.Date));
            whereClause.Append(StringTable.GetString2(-1981902830));
            startExpression = StringTable.GetString2(-1981902352);
        }
        else {
            startExpression = StringTable.GetString2(-1981902458);
        }
        if (toDate.HasValue) {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903969), toDate.Value.Date.AddDays(1)));
            whereClause.Append(StringTable.GetString2(-1981902446));
            endExpression = StringTable.GetString2(-1981902478);
        }
        else {
            endExpression = StringTable.GetString2(-1981902532);
        }
        SqlHelper sqlHelper = ((DataProvider)dataProvider).GetSqlHelper();
        // The days difference is format item 12 and the where fragment item 14; each alias index
        // must match its placeholder in this report's template.
        string sql = string.Format(StringTable.GetString2(-1981901714), new object[] {
            fieldTranslations.GetFieldAlias((DbField)(DataField)239),
            fieldTranslations.GetFieldAlias((DbField)(DataField)257),
            fieldTranslations.GetFieldAlias((DbField)(DataField)570),
            fieldTranslations.GetFieldAlias((DbField)(DataField)535),
            fieldTranslations.GetFieldAlias((DbField)(DataField)571),
            fieldTranslations.GetFieldAlias((DbField)(DataField)572),
            fieldTranslations.GetFieldAlias((DbField)(DataField)569),
            fieldTranslations.GetFieldAlias((DbField)(DataField)575),
            fieldTranslations.GetFieldAlias((DbField)(DataField)573),
            fieldTranslations.GetFieldAlias((DbField)(DataField)195),
            fieldTranslations.GetFieldAlias((DbField)(DataField)346),
            fieldTranslations.GetFieldAlias((DbField)(DataField)348),
            sqlHelper.GetDaysDiff(startExpression, endExpression),
            fieldTranslations.GetFieldAlias((DbField)(DataField)316),
            whereClause
        });
        return ((DataProvider)dataProvider).ExecuteDataQuery(query, sql, parameters.ToArray());
    }
    /// <summary>
    /// ESTI report: it also takes a source name and an extra code, and renames result columns after
    /// the query runs.
    /// </summary>
    public DataQueryResult ReportBookedGuestsESTI(DataQuery query, string sourceName, string firstStatus, string secondStatus, string firstCode, string extraCode, string secondCode, string firstGroup, string secondGroup, string thirdGroup, string fourthGroup) {
        DataQueryResult result;
        DateTime? fromDate = null;
        DateTime? toDate = null;
        // This is a third cached predicate, with the same lazy creation and first-match rule as
        // the other reports.
        DataFilter dateFilter = query.Filters.FirstOrDefault(BookedGuestsReportExtender.PredicateCache.CachedSecondaryFilter ?? (BookedGuestsReportExtender.PredicateCache.CachedSecondaryFilter = new Func<DataFilter, bool>(BookedGuestsReportExtender.PredicateCache.SharedInstance.HasTertiaryFilteredField)));
        if (dateFilter != null) {
            fromDate = (DateTime?)((object[])dateFilter.Values)[0];
            toDate = (DateTime?)((object[])dateFilter.Values)[1];
            dateFilter.IsValid = false;
            if (!dateFilter.ShowColumns) {
                query.Filters.Add(new DataFilter(new DbField[] { (DbField)(DataField)346 }) {
                    ShowColumns = false
                });
                query.Filters.Add(new DataFilter(new DbField[] { (DbField)(DataField)348 }) {
                    ShowColumns = false
                });
            }
        }
        // This list adds the fixed value 2 and the extra code to the shared parameters used by the
        // details report.
        List<DbParam> parameters = new List<DbParam>() {
            new DbParam(StringTable.GetString2(-1981906470), 104),
            new DbParam(StringTable.GetString2(-1981900277), 2),
            new DbParam(StringTable.GetString2(-1981904001), firstStatus),
            new DbParam(StringTable.GetString2(-1981904041), secondStatus),
            new DbParam(StringTable.GetString2(-1981902810), firstCode),
            new DbParam(StringTable.GetString2(-1981900264), extraCode),
            new DbParam(StringTable.GetString2(-1981902787), secondCode),
            new DbParam(StringTable.GetString2(-1981901581), firstGroup),
            new DbParam(StringTable.GetString2(-1981901616), secondGroup),
            new DbParam(StringTable.GetString2(-1981901644), thirdGroup),
            new DbParam(StringTable.GetString2(-1981901686), fourthGroup)
        };
        // The date bounds only add parameters and where text here; no start or end expression is
        // selected.
        var whereClause = new StringBuilder();
        if (fromDate.HasValue) {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903990), fromDate.Value.Date));
            whereClause.Append(StringTable.GetString2(-1981902830));
        }
        if (toDate.HasValue) {
            parameters.Add(new DbParam(StringTable.GetString2(-1981903969), toDate.Value.Date.AddDays(1)));
            whereClause.Append(StringTable.GetString2(-1981902446));
        }
        SqlHelper sqlHelper = ((DataProvider)dataProvider).GetSqlHelper();
        // sourceName is format item 0 ahead of the aliases, and both days-difference items are
        // built from the expressions the other reports use when no bounds are given, whether or
        // not dates were filtered.
        string sql = string.Format(StringTable.GetString2(-1981899777), new object[] {
            sourceName,
            fieldTranslations.GetFieldAlias((DbField)(DataField)196),
            fieldTranslations.GetFieldAlias((DbField)(DataField)267),
            fieldTranslations.GetFieldAlias((DbField)(DataField)254),
            fieldTranslations.GetFieldAlias((DbField)(DataField)570),
            fieldTranslations.GetFieldAlias((DbField)(DataField)535),
            fieldTranslations.GetFieldAlias((DbField)(DataField)536),
            fieldTranslations.GetFieldAlias((DbField)(DataField)829),
            fieldTranslations.GetFieldAlias((DbField)(DataField)571),
            fieldTranslations.GetFieldAlias((DbField)(DataField)572),
            fieldTranslations.GetFieldAlias((DbField)(DataField)574),
            fieldTranslations.GetFieldAlias((DbField)(DataField)575),
            fieldTranslations.GetFieldAlias((DbField)(DataField)573),
            fieldTranslations.GetFieldAlias((DbField)(DataField)194),
            fieldTranslations.GetFieldAlias((DbField)(DataField)195),
            fieldTranslations.GetFieldAlias((DbField)(DataField)346),
            fieldTranslations.GetFieldAlias((DbField)(DataField)348),
            fieldTranslations.GetFieldAlias((DbField)(DataField)71),
            sqlHelper.GetDaysDiff(StringTable.GetString2(-1981902458), StringTable.GetString2(-1981902532)),
            sqlHelper.GetDaysDiff(StringTable.GetString2(-1981902458), StringTable.GetString2(-1981902532)),
            fieldTranslations.GetFieldAlias((DbField)(DataField)262),
            fieldTranslations.GetFieldAlias((DbField)(DataField)828),
            whereClause
        });
        // The column renames must follow execution, because they replace the translated alias
        // names that the result carries.
        result = ((DataProvider)dataProvider).ExecuteDataQuery(query, sql, parameters.ToArray());
        // Eight aliased columns receive fixed display names; each rename is looked up by the same
        // alias call that was used to build the SQL.
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)196), StringTable.GetString2(-1981899234));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)535), StringTable.GetString2(-1981898783));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)536), StringTable.GetString2(-1981898764));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)829), StringTable.GetString2(-1981898801));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)194), StringTable.GetString2(-1981898790));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)71), StringTable.GetString2(-1981898837));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)262), StringTable.GetString2(-1981898874));
        result.RenameColumn(fieldTranslations.GetFieldAlias((DbField)(DataField)828), StringTable.GetString2(-1981898893));
        return result;
    }
}
