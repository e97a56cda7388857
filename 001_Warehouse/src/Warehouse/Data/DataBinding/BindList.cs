using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CustomListChangedEventArgs = Warehouse.AdvancedOperations.Business.Operations.CustomListChangedEventArgs;

namespace Warehouse.Data.DataBinding
{
    /// <summary>
    /// A list that tells its listeners about every change (an operation's details, its payments).
    /// A removal is reported as a <see cref="CustomListChangedEventArgs"/> that carries the
    /// removed item, since it can no longer be read from the list by index.
    /// </summary>
    public class BindList<T> : BindingList<T>
    {
        private bool removing;
        private object removedItem;

        public BindList()
        {
        }

        /// <summary>
        /// A list holding a copy of <paramref name="items"/>.
        /// </summary>
        public BindList(IEnumerable<T> items)
            : base(items == null ? new List<T>() : items.ToList())
        {
        }

        /// <summary>
        /// Adds the items one by one, each reported as added.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
                return;

            foreach (T item in items.ToList())
                Add(item);
        }

        protected override void RemoveItem(int index)
        {
            removing = true;
            removedItem = this[index];
            try
            {
                base.RemoveItem(index);
            }
            finally
            {
                removing = false;
                removedItem = null;
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            if (removing && e.ListChangedType == ListChangedType.ItemDeleted && !(e is CustomListChangedEventArgs))
                e = new CustomListChangedEventArgs(ListChangedType.ItemDeleted, e.NewIndex, removedItem);

            base.OnListChanged(e);
        }
    }
}
