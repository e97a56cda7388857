using System.Collections.Generic;
using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// What a report or list query asks for: its filters, its order, how prices are shown, and
    /// how each result row is identified (the table the row comes from and the fields that make
    /// its id).
    /// </summary>
    public class DataQuery
    {
        private readonly List<DataFilter> filters;
        private DbField[] idFields = new DbField[0];
        private object[] idValues = new object[0];

        public DataQuery()
        {
            filters = new List<DataFilter>();
            OrderDirection = SortDirection.Ascending;
        }

        public DataQuery(params DataFilter[] filters)
            : this()
        {
            if (filters != null)
                this.filters.AddRange(filters);
        }

        public List<DataFilter> Filters
        {
            get { return filters; }
        }

        /// <summary>
        /// The field the rows are ordered by, or null for the query's own order.
        /// </summary>
        public DbField OrderBy { get; set; }

        public SortDirection OrderDirection { get; set; }

        /// <summary>
        /// True when prices in the result include VAT.
        /// </summary>
        public bool VatIsIncluded { get; set; }

        /// <summary>
        /// Decimal places of money values in the result.
        /// </summary>
        public int CurrencyPrecision { get; set; }

        /// <summary>
        /// True rounds prices to <see cref="CurrencyPrecision"/>.
        /// </summary>
        public bool RoundPrices { get; set; }

        /// <summary>
        /// The table the result rows come from; null until an id is set.
        /// </summary>
        public DbTable? IdTable { get; private set; }

        /// <summary>
        /// The result fields whose values make a row's id.
        /// </summary>
        public DbField[] IdFields
        {
            get { return idFields; }
        }

        /// <summary>
        /// Fixed parts of every row's id (such as the operation type of the rows).
        /// </summary>
        public object[] IdValues
        {
            get { return idValues; }
        }

        /// <summary>
        /// Rows are identified by two fields of <paramref name="table"/> plus the fixed values given.
        /// </summary>
        public void SetComplexId(DbTable table, DbField firstField, DbField secondField, params object[] values)
        {
            IdTable = table;
            idFields = new[] { firstField, secondField };
            idValues = values ?? new object[0];
        }

        /// <summary>
        /// Rows are identified by one field of <paramref name="table"/> plus the fixed value given.
        /// </summary>
        public void SetSimpleId(DbTable table, DbField field, object value)
        {
            IdTable = table;
            idFields = new[] { field };
            idValues = new[] { value };
        }

        /// <summary>
        /// Takes the row id of another query.
        /// </summary>
        protected void CopyIdFrom(DataQuery other)
        {
            IdTable = other.IdTable;
            idFields = other.idFields;
            idValues = other.idValues;
        }
    }
}
