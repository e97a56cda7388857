using System.Collections.Generic;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of entities that a screen can show, search and sort.
    /// </summary>
    public interface IManageableListModel<T> : IList<T>, IListModel<T>, IFilterable
    {
        new int Count { get; }

        new T this[int index] { get; set; }

        /// <summary>
        /// Orders the rows by the value of the named property.
        /// </summary>
        void Sort(string propertyName, SortDirection direction);
    }
}
