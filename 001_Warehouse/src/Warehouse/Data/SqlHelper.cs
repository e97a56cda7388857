using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Warehouse.Data
{
    /// <summary>
    /// Builds the parts of an SQL statement that writes objects: each [DbColumn] property of the
    /// added objects becomes a parameter named "@" + its column, and the statement parts list the
    /// columns with those parameters. A later object's value of a column replaces an earlier
    /// one's. The parts that depend on the SQL dialect (dates) are virtual; a data provider gives
    /// its own helper through GetSqlHelper.
    /// </summary>
    public class SqlHelper
    {
        private sealed class Column
        {
            public DbField Field;
            public object Value;
            public int? MaxLength;
            public bool ReadOnly;
            public readonly List<KeyValuePair<object, PropertyInfo>> Owners = new List<KeyValuePair<object, PropertyInfo>>();
        }

        private readonly List<object> objects = new List<object>();
        private readonly List<Column> columns = new List<Column>();
        private readonly List<DbParam> extraParameters = new List<DbParam>();
        private readonly List<DataField> updateTimeStamps = new List<DataField>();

        /// <summary>
        /// Columns that take the time of the update (<see cref="CurrentUpdateDateTimeValue"/>)
        /// in the statements instead of an object's value.
        /// </summary>
        public List<DataField> UpdateTimeStamps
        {
            get { return updateTimeStamps; }
        }

        /// <summary>
        /// The parameters: one for each column of the added objects, then those added with
        /// <see cref="AddParameters"/>.
        /// </summary>
        public DbParam[] Parameters
        {
            get
            {
                List<DbParam> result = columns.Select(c => new DbParam(GetParameterName(c.Field), c.Value)).ToList();
                foreach (DbParam param in extraParameters)
                {
                    result.RemoveAll(p => string.Equals(p.ParameterName, param.ParameterName, StringComparison.OrdinalIgnoreCase));
                    result.Add(param);
                }

                return result.ToArray();
            }
        }

        #region Dialect

        /// <summary>
        /// SQL expression for today's date.
        /// </summary>
        public virtual string CurrentDateValue
        {
            get { return "date('now', 'localtime')"; }
        }

        /// <summary>
        /// SQL expression for the current date and time, written to the update time stamp columns.
        /// </summary>
        public virtual string CurrentUpdateDateTimeValue
        {
            get { return "datetime('now', 'localtime')"; }
        }

        /// <summary>
        /// SQL expression for the whole days from <paramref name="startExpression"/> to
        /// <paramref name="endExpression"/>.
        /// </summary>
        public virtual string GetDaysDiff(string startExpression, string endExpression)
        {
            return string.Format("CAST(julianday(date({1})) - julianday(date({0})) AS INTEGER)", startExpression, endExpression);
        }

        /// <summary>
        /// The name of the column that holds <paramref name="field"/>.
        /// </summary>
        public virtual string GetFieldName(DbField field)
        {
            return field.Field;
        }

        /// <summary>
        /// The name of the parameter that holds the value of <paramref name="field"/>.
        /// </summary>
        public virtual string GetParameterName(DbField field)
        {
            return "@" + field.Field.Replace('.', '_');
        }

        #endregion

        #region Objects and parameters

        /// <summary>
        /// Adds the [DbColumn] properties of <paramref name="obj"/> as parameters.
        /// </summary>
        public void AddObject(object obj)
        {
            if (obj == null)
                return;

            objects.Add(obj);
            foreach (KeyValuePair<PropertyInfo, DbColumnAttribute> property in GetColumnProperties(obj.GetType()))
            {
                DbColumnAttribute attribute = property.Value;
                Column column = FindColumn(attribute.DbField);
                if (column == null)
                {
                    column = new Column { Field = attribute.DbField };
                    columns.Add(column);
                }

                object value = property.Key.CanRead ? property.Key.GetValue(obj, null) : null;
                column.Value = DataHelper.OnSettingValueToDb(attribute.DbField, value, attribute.MaxLength);
                column.MaxLength = attribute.MaxLength;
                column.ReadOnly = attribute.ReadOnly;
                column.Owners.Add(new KeyValuePair<object, PropertyInfo>(obj, property.Key));
            }
        }

        /// <summary>
        /// Replaces the added objects with <paramref name="obj"/>; parameters added with
        /// <see cref="AddParameters"/> stay.
        /// </summary>
        public void ChangeObject(object obj)
        {
            objects.Clear();
            columns.Clear();
            AddObject(obj);
        }

        /// <summary>
        /// Adds parameters that come from no object. One with the name of an existing parameter
        /// replaces it.
        /// </summary>
        public void AddParameters(params DbParam[] parameters)
        {
            if (parameters == null)
                return;

            foreach (DbParam param in parameters)
            {
                if (param == null)
                    continue;

                extraParameters.RemoveAll(p => string.Equals(p.ParameterName, param.ParameterName, StringComparison.OrdinalIgnoreCase));
                extraParameters.Add(param);
            }
        }

        /// <summary>
        /// The value of <paramref name="field"/> taken from the added objects, or null.
        /// </summary>
        public object GetObjectValue(DataField field)
        {
            Column column = FindColumn(field);
            return column == null ? null : column.Value;
        }

        /// <summary>
        /// Sets <paramref name="field"/> on the added objects that have it, and its parameter.
        /// </summary>
        public void SetObjectValue(DataField field, object value)
        {
            Column column = FindColumn(field);
            if (column == null)
            {
                column = new Column { Field = field };
                columns.Add(column);
            }

            column.Value = value;
            foreach (KeyValuePair<object, PropertyInfo> owner in column.Owners)
            {
                if (!owner.Value.CanWrite)
                    continue;

                Type type = Nullable.GetUnderlyingType(owner.Value.PropertyType) ?? owner.Value.PropertyType;
                object converted = value;
                if (value != null && !type.IsInstanceOfType(value))
                    converted = type.IsEnum
                        ? Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture))
                        : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

                owner.Value.SetValue(owner.Key, converted, null);
            }
        }

        /// <summary>
        /// The value of the parameter named <paramref name="parameterName"/> ("@" may be left
        /// out), or null.
        /// </summary>
        public object GetParameterValue(string parameterName)
        {
            if (string.IsNullOrEmpty(parameterName))
                return null;

            string name = parameterName[0] == '@' ? parameterName : "@" + parameterName;
            DbParam param = Parameters.LastOrDefault(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
            return param == null ? null : param.Value;
        }

        #endregion

        #region Statement parts

        /// <summary>
        /// The stored columns of the added objects without <paramref name="exclude"/>.
        /// </summary>
        public string[] GetColumns(params DataField[] exclude)
        {
            return GetWritable(exclude).Select(c => GetFieldName(c.Field)).ToArray();
        }

        /// <summary>
        /// The parameters of the stored columns without <paramref name="exclude"/>, in the order
        /// of <see cref="GetColumns"/>.
        /// </summary>
        public List<DbParam> GetParameters(params DataField[] exclude)
        {
            return GetWritable(exclude).Select(c => new DbParam(GetParameterName(c.Field), GetStatementValue(c))).ToList();
        }

        /// <summary>
        /// "col1 = @col1, col2 = @col2" for the stored columns without <paramref name="exclude"/>.
        /// </summary>
        public string GetSetStatement(params DataField[] exclude)
        {
            return string.Join(", ", GetWritable(exclude).Select(c => GetFieldName(c.Field) + " = " + GetValueExpression(c)));
        }

        /// <summary>
        /// "(col1, col2) VALUES (@col1, @col2)" for the stored columns without
        /// <paramref name="exclude"/>.
        /// </summary>
        public string GetColumnsAndValuesStatement(params DataField[] exclude)
        {
            List<Column> writable = GetWritable(exclude);
            return "(" + string.Join(", ", writable.Select(c => GetFieldName(c.Field))) + ") VALUES (" +
                string.Join(", ", writable.Select(GetValueExpression)) + ")";
        }

        /// <summary>
        /// True when a stored column without <paramref name="exclude"/> holds in
        /// <paramref name="storedRow"/> (column name to value) another value than the objects.
        /// </summary>
        public bool CheckForChanges(Dictionary<string, object> storedRow, params DataField[] exclude)
        {
            if (storedRow == null)
                return true;

            foreach (Column column in GetWritable(exclude))
            {
                if (IsTimeStamp(column.Field))
                    continue;

                object stored;
                if (!TryGetStored(storedRow, GetFieldName(column.Field), out stored))
                    continue;

                stored = DataHelper.OnCheckingValueIsModified(column.Field, stored);
                if (!AreEqual(stored, column.Value))
                    return true;
            }

            return false;
        }

        #endregion

        #region Helpers

        private Column FindColumn(DbField field)
        {
            return columns.FirstOrDefault(c => c.Field == field);
        }

        private List<Column> GetWritable(DataField[] exclude)
        {
            HashSet<DbField> excluded = new HashSet<DbField>((exclude ?? new DataField[0]).Select(f => new DbField(f)));
            List<Column> result = columns.Where(c => !c.ReadOnly && !excluded.Contains(c.Field)).ToList();
            foreach (DataField stamp in updateTimeStamps)
            {
                DbField field = new DbField(stamp);
                if (!excluded.Contains(field) && result.All(c => c.Field != field))
                    result.Add(new Column { Field = field });
            }

            return result;
        }

        private bool IsTimeStamp(DbField field)
        {
            return updateTimeStamps.Any(f => new DbField(f) == field);
        }

        private string GetValueExpression(Column column)
        {
            return IsTimeStamp(column.Field) ? CurrentUpdateDateTimeValue : GetParameterName(column.Field);
        }

        private object GetStatementValue(Column column)
        {
            return IsTimeStamp(column.Field) ? DateTime.Now : column.Value;
        }

        private static bool TryGetStored(Dictionary<string, object> row, string name, out object value)
        {
            if (row.TryGetValue(name, out value))
                return true;

            foreach (KeyValuePair<string, object> pair in row)
            {
                if (!string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                    continue;

                value = pair.Value;
                return true;
            }

            value = null;
            return false;
        }

        private static bool AreEqual(object stored, object value)
        {
            stored = Normalize(stored);
            value = Normalize(value);
            if (stored == null || value == null)
                return stored == null && value == null;

            if (IsNumber(stored) && IsNumber(value))
                return Math.Abs(Convert.ToDouble(stored, CultureInfo.InvariantCulture) - Convert.ToDouble(value, CultureInfo.InvariantCulture)) < 0.0000001;

            if (stored is DateTime || value is DateTime)
            {
                DateTime storedDate, date;
                return TryGetDate(stored, out storedDate) && TryGetDate(value, out date) && storedDate == date;
            }

            if (stored is byte[] && value is byte[])
                return ((byte[])stored).SequenceEqual((byte[])value);

            return string.Equals(Convert.ToString(stored, CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }

        private static object Normalize(object value)
        {
            if (value == null || value is DBNull)
                return null;
            if (value is Enum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? 1L : 0L;
            if (value is DbField)
                return (long)((DbField)value).StrongField;

            return value;
        }

        private static bool IsNumber(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint ||
                value is long || value is ulong || value is float || value is double || value is decimal;
        }

        private static bool TryGetDate(object value, out DateTime date)
        {
            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }

            return DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static IEnumerable<KeyValuePair<PropertyInfo, DbColumnAttribute>> GetColumnProperties(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.GetIndexParameters().Length > 0)
                    continue;

                DbColumnAttribute attribute = (DbColumnAttribute)Attribute.GetCustomAttribute(property, typeof(DbColumnAttribute), true);
                if (attribute != null)
                    yield return new KeyValuePair<PropertyInfo, DbColumnAttribute>(property, attribute);
            }
        }

        #endregion
    }
}
