using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Android.Business.Reporting
{
    /// <summary>
    /// The id of the entity a report row shows: the table it comes from and the values of its id
    /// fields, read from the row or, for id fields the row has no column for, taken from the
    /// constants of the report's query (such as the operation type).
    /// </summary>
    public class SourceItemId
    {
        private readonly DbField[] fields;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<DbField> missing = new List<DbField>();

        public SourceItemId(DbTable table, RowReader reader, DbField[] fields)
        {
            Table = table;
            this.fields = fields ?? new DbField[0];
            foreach (var field in this.fields.Where(f => f != null))
            {
                object value;
                if (reader != null && reader.TryGetValue(field, out value))
                    values[field.Field] = value;
                else
                    missing.Add(field);
            }
        }

        public DbTable Table { get; private set; }

        public DbField[] Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// Gives the id fields that the row has no column for their values, in order.
        /// </summary>
        public void AddConstants(object[] constants)
        {
            if (constants == null)
                return;

            for (var i = 0; i < constants.Length && missing.Count > 0; i++)
            {
                values[missing[0].Field] = constants[i];
                missing.RemoveAt(0);
            }
        }

        /// <summary>
        /// Gives the id fields that the row has no column for the constant of the same field.
        /// </summary>
        public void AddConstants(IEnumerable<KeyValuePair<DbField, object>> constants)
        {
            if (constants == null)
                return;

            foreach (var constant in constants)
            {
                var field = missing.FirstOrDefault(f => constant.Key != null && f.Field == constant.Key.Field);
                if (field == null)
                    continue;

                values[field.Field] = constant.Value;
                missing.Remove(field);
            }
        }

        /// <summary>
        /// The value of an id field; null when it has none.
        /// </summary>
        public object this[DbField field]
        {
            get
            {
                object value;
                return field != null && values.TryGetValue(field.Field, out value) ? value : null;
            }
        }
    }
}
