using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Warehouse.Data.Model
{
    /// <summary>
    /// A list of rows read from a source the first time they are needed. It can be searched
    /// (<see cref="SetFilter"/>) and sorted; both work on the rows already read, and the full set
    /// stays behind the filter so that a new filter starts from every row again.
    /// </summary>
    public class LazyListModelBase<T> : IManageableListModel<T>
    {
        private IEnumerable<T> source;
        /// <summary>
        /// Null until first use; after that it holds every row, in sorted order, whatever the
        /// filter.
        /// </summary>
        private List<T> allRows;
        /// <summary>
        /// The same list object as allRows when no filter applies, so an edit must not be made to
        /// both.
        /// </summary>
        private List<T> rows;
        private string filter;
        private readonly FilterProperties filterProperties = new FilterProperties();

        public LazyListModelBase()
            : this(Enumerable.Empty<T>())
        {
        }

        public LazyListModelBase(IEnumerable<T> source)
        {
            // The source is enumerated only in EnsureLoaded, once after construction and once
            // after each Restart.
            this.source = source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// The rows now shown (after the filter), read from the source on first use.
        /// </summary>
        protected List<T> Rows
        {
            get
            {
                EnsureLoaded();
                return rows;
            }
        }

        private void EnsureLoaded()
        {
            if (allRows != null)
                return;

            // This is a copy, so later changes to the source are not seen until Restart.
            allRows = new List<T>(source);
            // A filter set before loading applies here.
            ApplyFilter();
        }

        /// <summary>
        /// Forgets the rows read so far; the next use reads the source again.
        /// </summary>
        public void Restart()
        {
            // The filter text is kept and applies to the rows read next.
            allRows = null;
            rows = null;
        }

        #region IList<T>

        public T this[int index]
        {
            get { return Rows[index]; }
            set
            {
                T old = Rows[index];
                // Positions among the shown rows differ from positions in the full list, so the
                // row is found there by equality.
                int allIndex = allRows.IndexOf(old);
                if (allIndex >= 0)
                    allRows[allIndex] = value;
                rows[index] = value;
            }
        }

        public int Count
        {
            get { return Rows.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            EnsureLoaded();
            allRows.Add(item);
            // When no filter applies both fields hold one list, and adding to it twice would
            // duplicate the row.
            if (!ReferenceEquals(rows, allRows))
                rows.Add(item);
        }

        public void Clear()
        {
            EnsureLoaded();
            allRows.Clear();
            rows.Clear();
        }

        public bool Contains(T item)
        {
            return Rows.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Rows.CopyTo(array, arrayIndex);
        }

        public int IndexOf(T item)
        {
            return Rows.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            EnsureLoaded();
            // Unfiltered, the index is a position in the full list. Filtered, it is a position
            // among the shown rows, so the full list gets the row at its end.
            if (ReferenceEquals(rows, allRows))
            {
                allRows.Insert(index, item);
                return;
            }

            rows.Insert(index, item);
            allRows.Add(item);
        }

        public bool Remove(T item)
        {
            EnsureLoaded();
            // Each list loses its first equal row; the result is true when either list held it.
            bool removed = allRows.Remove(item);
            if (!ReferenceEquals(rows, allRows))
                removed = rows.Remove(item) || removed;

            return removed;
        }

        public void RemoveAt(int index)
        {
            // Removes by value: the first row equal to the one at this index goes from each list.
            Remove(Rows[index]);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Filter and sort

        public FilterProperties FilterProperties
        {
            get { return filterProperties; }
        }

        public void SetFilter(string filter)
        {
            // Empty text is stored as null, which means no filter.
            this.filter = string.IsNullOrEmpty(filter) ? null : filter;
            // Before the first load there is nothing to filter; EnsureLoaded applies the filter
            // then.
            if (allRows != null)
                ApplyFilter();
        }

        private void ApplyFilter()
        {
            // Active is read on each call, so overrides added since the last call take effect
            // here.
            IList<string> properties = filterProperties.Active;
            if (filter == null || properties.Count == 0)
            {
                // The list is shared, not copied, which is why the edit methods check
                // ReferenceEquals.
                rows = allRows;
                return;
            }

            rows = allRows.Where(row => properties.Any(p =>
            {
                object value = GetPropertyValue(row, p);
                // Values are matched as current-culture text, e.g. 3.5 matches "3,5" in a culture
                // with a comma decimal point.
                return value != null && Convert.ToString(value, CultureInfo.CurrentCulture)
                    .IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
            })).ToList();
        }

        public void Sort(string propertyName, SortDirection direction)
        {
            EnsureLoaded();
            // Comparer.Default puts nulls first and throws when neither value is IComparable.
            Comparison<T> comparison = (x, y) => Comparer.Default.Compare(GetPropertyValue(x, propertyName), GetPropertyValue(y, propertyName));
            if (direction == SortDirection.Descending)
            {
                Comparison<T> ascending = comparison;
                // Swapping the arguments reverses the order.
                comparison = (x, y) => ascending(y, x);
            }

            // A stable order: equal values keep their places.
            List<KeyValuePair<int, T>> sorted = allRows.Select((row, index) => new KeyValuePair<int, T>(index, row)).ToList();
            sorted.Sort((a, b) =>
            {
                int result = comparison(a.Value, b.Value);
                // The original index breaks ties, since List.Sort alone does not keep equal rows
                // in place.
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            // The full list is reordered, so the rows shown after any later filter keep this
            // order.
            allRows = sorted.Select(p => p.Value).ToList();
            ApplyFilter();
        }

        /// <summary>
        /// The value of the named property (or column) of a row.
        /// </summary>
        protected virtual object GetPropertyValue(T row, string propertyName)
        {
            if (row == null)
                return null;

            // The property is looked up on the row's runtime type, so subclass properties are
            // found; an unknown name gives null.
            PropertyInfo property = row.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            return property == null ? null : property.GetValue(row, null);
        }

        #endregion

        #region IListModel

        /// <summary>
        /// The names of the columns of the table form of the rows.
        /// </summary>
        protected virtual string[] GetColumnNames()
        {
            // Only readable, non-indexed properties of simple types are listed, and none marked
            // Browsable(false).
            return typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                .Where(p => p.GetCustomAttributes(typeof(BrowsableAttribute), true).Cast<BrowsableAttribute>().All(b => b.Browsable))
                .Select(p => p.Name)
                .ToArray();
        }

        private static bool IsSimple(Type type)
        {
            // Nullable types such as int? count as their underlying type.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        /// <summary>
        /// Captions must follow the order of GetColumnNames; a shorter array leaves the remaining
        /// columns captioned by property name.
        /// </summary>
        public virtual string[] GetColumnCaptions()
        {
            return GetColumnNames();
        }

        public DataTable ToDataTable(bool captionsAsColumnNames)
        {
            string[] names = GetColumnNames();
            string[] captions = GetColumnCaptions();
            DataTable table = new DataTable(typeof(T).Name);
            for (int i = 0; i < names.Length; i++)
            {
                // A missing caption falls back to the property name.
                string caption = i < captions.Length ? captions[i] : names[i];
                string columnName = captionsAsColumnNames ? caption : names[i];
                // Two equal captions would clash as column names, so the second one uses its
                // property name.
                if (table.Columns.Contains(columnName))
                    columnName = names[i];

                // Columns are typed object so that values of any kind fit; nulls become DBNull
                // below.
                table.Columns.Add(new DataColumn(columnName, typeof(object)) { Caption = caption });
            }

            // Only the rows shown after the filter are exported.
            foreach (T row in Rows)
            {
                object[] values = new object[names.Length];
                for (int i = 0; i < names.Length; i++)
                    values[i] = GetPropertyValue(row, names[i]) ?? DBNull.Value;

                table.Rows.Add(values);
            }

            return table;
        }

        #endregion
    }
}
