using System.Globalization;
using System.Linq;

namespace Warehouse.Data.SQL
{
    /// <summary>
    /// The SQL parts that report and list queries are made of: column lists and expressions over
    /// the operation lines (alias o), their items (i), locations (l), partners (p) and users (u).
    /// </summary>
    public abstract partial class DataProvider
    {
        /// <summary>The columns of a list of documents (invoices) of operations, from operation alias o.</summary>
        public virtual string DocumentDefaultAliases => "o.OperationNumber AS OperationNumber, o.OperationType AS OperationType, o.OperationDate AS OperationDate, " +
            "MAX(o.OperationDetailReferenceId) AS DocumentNumber";

        public virtual string OperationMainLocationAliases => OperationDefaultAliases + ", l.LocationName AS LocationName";

        public virtual string OperationMainLocationGroupBy => OperationDefaultGroupBy + ", l.LocationName";

        /// <summary>Like OperationMainLocationPartnerAliases, for operations whose partner is not a child location.</summary>
        public virtual string OperationMainLocationNoChildPartnerAliases => OperationMainLocationPartnerAliases;

        public virtual string OperationMainLocationNoChildPartnerGroupBy => OperationMainLocationPartnerGroupBy;

        /// <summary>"expression AS Field" for each field: the operation's value of the field.</summary>
        public string GetAliasesString(params DataField[] fields)
        {
            return string.Join(", ", (fields ?? new DataField[0]).Select(f => "o." + Quote(f.ToString()) + " AS " + Quote(f.ToString())));
        }

        /// <summary>
        /// SQL that lists the names of the tags attached to the row whose id is in idExpression
        /// (tags of kind tagKind), separated by commas.
        /// </summary>
        public virtual string GetAttachedTagsConcatStatement(string idExpression, string tagKind, string separator, string alias)
        {
            return "( SELECT GROUP_CONCAT(t.ItemsTagName" + (string.IsNullOrEmpty(separator) ? string.Empty : ", '" + separator.Replace("'", "''") + "'") +
                ") FROM TagsConnections c JOIN goodstags t ON t.ItemsTagId = c.TagId WHERE c.TagKind = 'Item' AND c.IsGroup = 0 AND c.ParentId = " + idExpression + " )" +
                (string.IsNullOrEmpty(alias) ? string.Empty : " AS " + alias);
        }

        /// <summary>The measurement unit of an operation line (item alias i).</summary>
        public virtual string GetOperationDetailMeasureColumn()
        {
            return "i.ItemMeasUnit";
        }

        /// <summary>The sale price of an operation line (alias o), with VAT when the query shows prices with VAT.</summary>
        public virtual string GetOperationDetailPriceOut(DataQuery query)
        {
            return query != null && query.VatIsIncluded ? "( o.OperationDetailPriceOut + COALESCE(o.OperationDetailVatOut, 0) )" : "o.OperationDetailPriceOut";
        }

        /// <summary>The purchase total of an operation line (alias o).</summary>
        public virtual string GetOperationDetailTotalIn(DataQuery query)
        {
            return RoundPrice(query, "o.OperationDetailQuantity * o.OperationDetailPriceIn");
        }

        /// <summary>The sale total of an operation line (alias o), less its discount percent.</summary>
        public virtual string GetOperationDetailTotalOut(DataQuery query)
        {
            return RoundPrice(query, "o.OperationDetailQuantity * " + GetOperationDetailPriceOut(query) + " * ( 100 - COALESCE(o.OperationDetailDiscount, 0) ) / 100");
        }

        private static string RoundPrice(DataQuery query, string expression)
        {
            return query != null && query.RoundPrices
                ? "ROUND(" + expression + ", " + query.CurrencyPrecision.ToString(CultureInfo.InvariantCulture) + ")"
                : expression;
        }

        /// <summary>Purchase price and total columns of operation lines (alias o); summed when grouped.</summary>
        public virtual string GetOperationPriceInColumns(DataQuery query, bool sum, bool includeVat)
        {
            var total = GetOperationDetailTotalIn(query);
            return (sum ? "SUM(o.OperationDetailQuantity) AS OperationQuantity, SUM(" + total + ")" : "o.OperationDetailPriceIn AS OperationDetailPriceIn, " + total) + " AS OperationDetailTotalIn";
        }

        /// <summary>Sale price and total columns of operation lines (alias o); summed when grouped.</summary>
        public virtual string GetOperationPriceOutColumns(DataQuery query, bool sum, bool includeVat)
        {
            var total = GetOperationDetailTotalOut(query);
            return (sum ? "SUM(o.OperationDetailQuantity) AS OperationQuantity, SUM(" + total + ")" : GetOperationDetailPriceOut(query) + " AS OperationDetailPriceOut, " + total) +
                " AS OperationDetailTotalOut";
        }

        /// <summary>The state of the operation (alias o) from its number row.</summary>
        public virtual string GetOperationStatusColumn(DataQuery query)
        {
            return "( SELECT n.OperationState FROM OperationNumbers n WHERE n.OperationType = o.OperationType AND n.OperationNumber = o.OperationNumber ) AS OperationStatus";
        }
    }
}
