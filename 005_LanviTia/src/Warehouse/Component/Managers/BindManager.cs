using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace Warehouse.Component.Managers
{
    /// <summary>
    /// A list source seen as rows and named columns, for the widgets that show one value and one text per row
    /// (ComponentHelper.Load fills a spinner from it). The source is any enumerable (entities, key/value pairs,
    /// plain values) or a DataTable; a row's column is the member of that name on the row's object.
    /// </summary>
    public class BindManager
    {
        private readonly BindRowCollection rows;
        private readonly BindColumnCollection columns;

        public BindManager(object source)
        {
            var items = new List<object>();
            if (source is DataTable table)
            {
                foreach (DataRow row in table.Rows)
                    items.Add(row);
            }
            else if (source is IEnumerable enumerable && !(source is string))
            {
                foreach (object item in enumerable)
                    items.Add(item);
            }
            else if (source != null)
            {
                items.Add(source);
            }

            rows = new BindRowCollection(items);
            columns = new BindColumnCollection(items.Find(i => i != null));
        }

        public BindRowCollection Rows
        {
            get { return rows; }
        }

        public BindColumnCollection Columns
        {
            get { return columns; }
        }
    }

    /// <summary>The rows of a <see cref="BindManager"/>, in the source's order.</summary>
    public class BindRowCollection
    {
        private readonly List<BindRow> rows = new List<BindRow>();

        internal BindRowCollection(IEnumerable<object> items)
        {
            foreach (object item in items)
                rows.Add(new BindRow(item));
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public BindRow this[int index]
        {
            get { return rows[index]; }
        }
    }

    /// <summary>One source object; the indexer reads one of its members by name.</summary>
    public class BindRow
    {
        private readonly object value;

        internal BindRow(object value)
        {
            this.value = value;
        }

        /// <summary>The row's object itself.</summary>
        public object Value
        {
            get { return value; }
        }

        /// <summary>The named member of the row's object (DataRow column, dictionary entry, property or field); null when it has none.</summary>
        public object this[string member]
        {
            get
            {
                if (value == null || string.IsNullOrEmpty(member))
                    return value;

                if (value is DataRow dataRow)
                    return dataRow.Table.Columns.Contains(member) ? dataRow[member] : null;

                if (value is IDictionary dictionary && !(value is ICustomTypeDescriptor) && dictionary.Contains(member))
                    return dictionary[member];

                Type type = value.GetType();
                PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.GetIndexParameters().Length == 0)
                    return property.GetValue(value, null);

                FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return field.GetValue(value);

                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(value).Find(member, false);
                return descriptor != null ? descriptor.GetValue(value) : null;
            }
        }
    }

    /// <summary>Whether the rows have named columns (objects with members) or are plain values (numbers, texts, enums).</summary>
    public class BindColumnCollection
    {
        private readonly bool namedColumns;

        internal BindColumnCollection(object sample)
        {
            if (sample == null)
                return;

            Type type = sample.GetType();
            namedColumns = !(type.IsPrimitive || type.IsEnum || sample is string || sample is decimal || sample is DateTime || sample is TimeSpan || sample is Guid);
        }

        public bool NamedColumns
        {
            get { return namedColumns; }
        }
    }
}
