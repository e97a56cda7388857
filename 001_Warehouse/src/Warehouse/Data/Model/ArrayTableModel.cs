using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// The rows of a query's result with the names of its columns.
    /// </summary>
    public class ArrayTableModel : LazyListModel<LazyTableDataRow>
    {
        private readonly List<string> columns;

        public ArrayTableModel(IEnumerable<LazyTableDataRow> rows, IEnumerable<string> columns)
            : base(rows)
        {
            this.columns = new List<string>(columns ?? Enumerable.Empty<string>());
        }

        /// <summary>
        /// The column names, in the order of the cells of each row.
        /// </summary>
        public IList<string> Columns
        {
            get { return columns; }
        }

        protected override object GetPropertyValue(LazyTableDataRow row, string propertyName)
        {
            int index = columns.FindIndex(c => string.Equals(c, propertyName, StringComparison.OrdinalIgnoreCase));
            return index < 0 || row == null ? null : row[index];
        }

        protected override string[] GetColumnNames()
        {
            return columns.ToArray();
        }
    }
}
