using System.Collections.Generic;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of rows read from a query's result the first time they are needed.
    /// </summary>
    public class LazyListModel<T> : LazyListModelBase<T>
    {
        public LazyListModel()
        {
        }

        public LazyListModel(IEnumerable<T> source)
            : base(source)
        {
        }
    }
}
