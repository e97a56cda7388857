using Warehouse.Data.Model;

namespace Warehouse.Data
{
    /// <summary>
    /// The answer to a <see cref="DataQuery"/>: the query itself (filters, order, row id), the
    /// columns of the result and its rows.
    /// </summary>
    public class DataQueryResult : DataQuery
    {
        public DataQueryResult(DataQuery query)
            : base(query == null ? new DataFilter[0] : query.Filters.ToArray())
        {
            Columns = new ColumnInfo[0];
            if (query == null)
                return;

            OrderBy = query.OrderBy;
            OrderDirection = query.OrderDirection;
            VatIsIncluded = query.VatIsIncluded;
            CurrencyPrecision = query.CurrencyPrecision;
            RoundPrices = query.RoundPrices;
            CopyIdFrom(query);
        }

        public ColumnInfo[] Columns { get; set; }

        /// <summary>
        /// The rows; each row holds one cell per column of <see cref="Columns"/>.
        /// </summary>
        public ArrayTableModel Result { get; set; }

        /// <summary>
        /// Renames the result column whose field is named <paramref name="oldName"/>.
        /// </summary>
        public void RenameColumn(string oldName, string newName)
        {
            if (Columns == null)
                return;

            for (int i = 0; i < Columns.Length; i++)
            {
                ColumnInfo column = Columns[i];
                if (column == null || column.Field == null || column.Field.Field != oldName)
                    continue;

                Columns[i] = new ColumnInfo { Field = newName, IsHidden = column.IsHidden };
                if (Result != null && i < Result.Columns.Count)
                    Result.Columns[i] = newName;
            }
        }
    }
}
