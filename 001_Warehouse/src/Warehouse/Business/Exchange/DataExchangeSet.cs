/*
 * Bundles one exportable data set: a title, a table of rows, a footer flag, column types and an
 * optional list model that can supply the table and captions when no table is given. Exporters
 * read header and row text through two methods that use replaceable callbacks when set, or fall
 * back to captions and per-cell text.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.Business.Exchange
{
    public class DataExchangeSet
    {
        private readonly string _title;
        private DataTable _contents;
        private readonly bool _hasFooter;
        private readonly DataType[] _columnTypes;
        private readonly IListModel _model;
        private string[] _columnCaptions;

        public DataExchangeSet(string title, DataTable contents = null, bool hasFooter = false,
            DataType[] columnTypes = null, IListModel model = null)
        {
            _title = title;
            _contents = contents;
            _hasFooter = hasFooter;
            _columnTypes = columnTypes;
            _model = model;
        }

        public string Title => _title;

        /// <summary>
        /// Built from the model on first read and cached; with neither a table nor a model it stays
        /// null.
        /// </summary>
        public DataTable Contents => _contents ?? (_contents = Model?.ToDataTable(false));

        public bool HasFooter => _hasFooter;

        public DataType[] ColumnTypes => _columnTypes;

        public IListModel Model => _model;

        public string[] ColumnCaptions
        {
            get
            {
                // Computed once and cached. It reads the field rather than Contents, so a table
                // built from the model is used only if Contents was read first; otherwise the
                // captions come from the model.
                if (_columnCaptions == null)
                {
                    if (_contents != null)
                    {
                        _columnCaptions = new string[_contents.Columns.Count];
                        for (int i = 0; i < _contents.Columns.Count; i++)
                        {
                            _columnCaptions[i] = _contents.Columns[i].Caption;
                            // A blank caption falls back to the column name, so a column named Qty
                            // with no caption yields Qty.
                            if (string.IsNullOrWhiteSpace(_columnCaptions[i]))
                            {
                                _columnCaptions[i] = _contents.Columns[i].ColumnName;
                            }
                        }
                    }
                    if (_columnCaptions == null)
                    {
                        // Empty array when there is neither a table nor a model, so callers can
                        // enumerate it without a null check.
                        _columnCaptions = Model?.GetColumnCaptions() ?? new string[0];
                    }
                }
                return _columnCaptions;
            }
        }

        public delegate IEnumerable<string> GetStringHeaderValuesCallback();

        public GetStringHeaderValuesCallback GetStringHeaderValuesHandler { get; set; }

        public delegate IEnumerable<string> GetStringRowValuesCallback(DataRow row);

        public GetStringRowValuesCallback GetStringRowValuesHandler { get; set; }

        public IEnumerable<string> GetStringHeaderValues()
        {
            return GetStringHeaderValuesHandler != null ? GetStringHeaderValuesHandler() : ColumnCaptions;
        }

        public IEnumerable<string> GetStringRowValues(DataRow row)
        {
            return GetStringRowValuesHandler != null
                ? GetStringRowValuesHandler(row)
                : row.ItemArray.Select(o => o is System.DateTime dt
                    ? dt.ToString(System.Globalization.CultureInfo.InvariantCulture) : (o?.ToString() ?? string.Empty));
        }
    }
}
