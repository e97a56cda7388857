using System.Data;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of rows that can be shown as a table: its row count, its column captions and its
    /// rows as a <see cref="DataTable"/>.
    /// </summary>
    public interface IListModel
    {
        int Count { get; }

        string[] GetColumnCaptions();

        /// <param name="captionsAsColumnNames">true names the table's columns by their captions</param>
        DataTable ToDataTable(bool captionsAsColumnNames);
    }
}
