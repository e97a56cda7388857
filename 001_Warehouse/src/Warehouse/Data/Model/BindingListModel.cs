using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of entities held in memory, shown and searched like a query's list.
    /// </summary>
    public class BindingListModel<T> : LazyListModelBase<T>
    {
        public BindingListModel()
            : base(new List<T>())
        {
        }

        public BindingListModel(IEnumerable<T> items)
            : this(items, false)
        {
        }

        /// <param name="items">the entities</param>
        /// <param name="takeNow">true reads the items at once instead of on first use</param>
        public BindingListModel(IEnumerable<T> items, bool takeNow)
            : base(takeNow ? (items ?? Enumerable.Empty<T>()).ToList() : items)
        {
        }

        /// <summary>
        /// The entities of a list whose items are typed object (e.g. clones); each must be a
        /// <typeparamref name="T"/>.
        /// </summary>
        public BindingListModel(IEnumerable items, bool takeNow)
            : this(items == null ? null : items.Cast<T>(), takeNow)
        {
        }
    }
}
