using System.Linq;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Android.Business.Reporting
{
    /// <summary>
    /// Reads the cells of one report row by field, through the result's columns.
    /// </summary>
    public class RowReader
    {
        private readonly LazyTableDataRow row;
        private readonly ColumnInfo[] columns;

        public RowReader(LazyTableDataRow row, ColumnInfo[] columns)
        {
            this.row = row;
            this.columns = columns ?? new ColumnInfo[0];
        }

        /// <summary>
        /// The cell of the field's column; false when the result has no such column.
        /// </summary>
        public bool TryGetValue(DbField field, out object value)
        {
            value = null;
            if (row == null || field == null)
                return false;

            var index = columns.IndexOf(c => c != null && c.Field == field);
            if (index < 0)
                return false;

            value = row[index];
            return true;
        }

        /// <summary>
        /// The cell of the field's column; null when the result has no such column.
        /// </summary>
        public object this[DbField field]
        {
            get
            {
                object value;
                return TryGetValue(field, out value) ? value : null;
            }
        }
    }
}
