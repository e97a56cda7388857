using System.Collections.Generic;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// One row of a query's result table: its cell values by column index. Setting a cell past the
    /// end grows the row.
    /// </summary>
    public class LazyTableDataRow
    {
        private readonly List<object> values;

        public LazyTableDataRow()
        {
            values = new List<object>();
        }

        public LazyTableDataRow(object[] values)
        {
            this.values = new List<object>(values ?? new object[0]);
        }

        /// <summary>
        /// The value of a cell; null past the end of the row.
        /// </summary>
        public object this[int index]
        {
            get { return index >= 0 && index < values.Count ? values[index] : null; }
            set
            {
                while (values.Count <= index)
                    values.Add(null);

                values[index] = value;
            }
        }

        public int Count
        {
            get { return values.Count; }
        }
    }
}
