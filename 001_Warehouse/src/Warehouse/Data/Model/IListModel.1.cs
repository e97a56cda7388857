using System.Collections.Generic;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of rows of type <typeparamref name="T"/> that a list screen shows one by one
    /// (and enumerates, e.g. to total a column).
    /// </summary>
    public interface IListModel<T> : IListModel, IEnumerable<T>
    {
        T this [int index] { get; }
    }
}
