using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Warehouse.Data
{
    public abstract partial class DataProvider
    {
        /// <summary>
        /// One [DbColumn] member of an entity type: the column (named after its DataField), the
        /// maximum length and whether it is only read (joined from another table).
        /// </summary>
        protected internal sealed class ColumnMap
        {
            public DataField Field;
            public DbField DbField;
            public string Name;
            public int? Size;
            public bool ReadOnly;
            public Type Type;
            public Func<object, object> Get;
            public Action<object, object> Set;
        }

        /// <summary>
        /// Built once per type and shared by all threads. GetOrAdd may run the factory more than
        /// once under a race, but every run yields an equal array.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ColumnMap[]> columnMaps = new ConcurrentDictionary<Type, ColumnMap[]>();

        /// <summary>
        /// The [DbColumn] members of a type, the most derived declaration of each name first. The
        /// attribute is read through its constructor arguments: (field), (field, size) or
        /// (field, readOnly).
        /// </summary>
        protected internal static ColumnMap[] GetColumnMaps(Type type)
        {
            return columnMaps.GetOrAdd(type, t =>
            {
                var result = new List<ColumnMap>();
                var seen = new HashSet<string>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                // Walks from the most derived type towards its bases. DeclaredOnly makes each
                // level yield only its own members, so together with "seen" a redeclared column in
                // a derived type wins over the base one.
                for (var current = t; current != null && current != typeof(object); current = current.BaseType)
                {
                    foreach (var member in current.GetMembers(flags))
                    {
                        if (!(member is PropertyInfo) && !(member is FieldInfo))
                            continue;

                        var attribute = member.GetCustomAttributesData()
                            .FirstOrDefault(a => a.AttributeType == typeof(DbColumnAttribute));
                        if (attribute == null || attribute.ConstructorArguments.Count == 0)
                            continue;

                        // The column is a DataField member (or its number), or a name given as text.
                        var first = attribute.ConstructorArguments[0].Value;
                        var field = first is string text ? new DbField(text).StrongField : (DataField)Enum.ToObject(typeof(DataField), first);
                        // A numeric argument that is no defined DataField member names the column
                        // by its digits, since Enum.ToString falls back to the number.
                        var name = first is string columnName ? columnName : field.ToString();
                        // A second member with the same column name is skipped, so the most
                        // derived or first-met declaration is the one that counts.
                        if (!seen.Add(name))
                            continue;

                        var map = new ColumnMap { Field = field, DbField = new DbField(name), Name = name };
                        // Arguments after the first are told apart by type only: a bool sets
                        // ReadOnly and an int sets Size. Any other type is ignored, and a repeated
                        // kind keeps the last one.
                        for (var i = 1; i < attribute.ConstructorArguments.Count; i++)
                        {
                            var value = attribute.ConstructorArguments[i].Value;
                            if (value is bool b)
                                map.ReadOnly = b;
                            else if (value is int size)
                                map.Size = size;
                        }

                        if (member is PropertyInfo property)
                        {
                            map.Type = property.PropertyType;
                            var getter = property.GetGetMethod(true);
                            var setter = property.GetSetMethod(true);
                            // Non-public accessors count too. Indexers have parameters and are
                            // left out, and a property without a setter is never filled from a
                            // row.
                            if (getter != null && getter.GetParameters().Length == 0)
                                map.Get = o => property.GetValue(o, null);
                            if (setter != null && setter.GetParameters().Length == 1)
                                map.Set = (o, v) => property.SetValue(o, v, null);
                        }
                        else
                        {
                            var f = (FieldInfo)member;
                            map.Type = f.FieldType;
                            map.Get = o => f.GetValue(o);
                            // Readonly fields can be read for saving but are never filled from a
                            // row.
                            if (!f.IsInitOnly)
                                map.Set = (o, v) => f.SetValue(o, v);
                        }
                        result.Add(map);
                    }
                }
                return result.ToArray();
            });
        }

        /// <summary>Column name of a field: the name of its DataField member.</summary>
        public static string GetColumnName(DataField field)
        {
            return field.ToString();
        }

        private static bool IsSimpleType(Type type)
        {
            // Nullable<X> counts as X, and object counts as simple, so reading T=object yields the
            // raw first column.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]) ||
                type == typeof(object);
        }

        /// <summary>
        /// Turns the rows of a reader into T. A simple T (number, text, date, enum) takes the first
        /// column. A T with [DbColumn] members gets each column whose name matches a member's
        /// DataField name. Any other T (e.g. ObjectsContainer) gets the columns in order, in its
        /// Value1, Value2, ... properties.
        /// </summary>
        protected internal sealed class RowReader<T>
        {
            private readonly IDataRecord record;
            private readonly bool simple;
            private readonly KeyValuePair<int, ColumnMap>[] columns;
            private readonly PropertyInfo[] positional;

            public RowReader(IDataRecord record)
            {
                this.record = record;
                var type = typeof(T);
                simple = IsSimpleType(type);
                if (simple)
                    return;

                var maps = GetColumnMaps(type);
                if (maps.Length > 0)
                {
                    var byName = new Dictionary<string, ColumnMap>(StringComparer.OrdinalIgnoreCase);
                    foreach (var map in maps)
                        if (map.Set != null)
                            byName[map.Name] = map;
                    // A column named "table.Column" is read from the result column "Column".
                    foreach (var map in maps)
                    {
                        var dot = map.Name.LastIndexOf('.');
                        // Full names are entered first, so an exact match always wins.
                        // "Items.Code" also answers to a result column "Code", but only if no
                        // member is named "Code" itself.
                        if (map.Set != null && dot >= 0 && !byName.ContainsKey(map.Name.Substring(dot + 1)))
                            byName[map.Name.Substring(dot + 1)] = map;
                    }

                    var list = new List<KeyValuePair<int, ColumnMap>>();
                    for (var i = 0; i < record.FieldCount; i++)
                    {
                        ColumnMap map;
                        // Each member takes at most one result column, the first one that matches,
                        // so a repeated column name cannot overwrite it.
                        if (byName.TryGetValue(record.GetName(i), out map) && !list.Any(c => c.Value == map))
                            list.Add(new KeyValuePair<int, ColumnMap>(i, map));
                    }
                    columns = list.ToArray();
                    return;
                }

                // Value1 takes column 0, and so on. A column without a matching public property
                // gets null here and is skipped in Read.
                positional = Enumerable.Range(1, record.FieldCount)
                    .Select(i => type.GetProperty("Value" + i, BindingFlags.Instance | BindingFlags.Public))
                    .ToArray();
            }

            public T Read()
            {
                if (simple)
                    return (T)(FromDbValue(record.GetValue(0), typeof(T)) ?? default(T));

                // Non-public parameterless constructors are allowed. A T without any parameterless
                // constructor throws here.
                var entity = (T)Activator.CreateInstance(typeof(T), true);
                if (columns != null)
                {
                    var notifiable = entity as ISerializationNotifiableObject;
                    foreach (var pair in columns)
                    {
                        // Order matters: the DataHelper hook sees the raw database value, the
                        // entity hook then sees the converted value and may replace it.
                        var raw = DataHelper.OnGettingValueFromDb(pair.Value.DbField, record.GetValue(pair.Key));
                        var value = FromDbValue(raw, pair.Value.Type);
                        if (notifiable != null)
                            value = notifiable.OnPropertyDeserialized(pair.Value.DbField, value);
                        // Null cannot go into a non-nullable value type, so such a member keeps
                        // whatever the constructor gave it.
                        if (value == null && pair.Value.Type.IsValueType && Nullable.GetUnderlyingType(pair.Value.Type) == null)
                            continue;

                        pair.Value.Set(entity, value);
                    }
                    return entity;
                }

                for (var i = 0; i < positional.Length; i++)
                {
                    var property = positional[i];
                    if (property == null || !property.CanWrite)
                        continue;

                    var value = FromDbValue(record.GetValue(i), property.PropertyType);
                    if (value == null && property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
                        continue;

                    property.SetValue(entity, value, null);
                }
                return entity;
            }
        }

        /// <summary>
        /// The values an entity stores in its table, by column name: every [DbColumn] member that
        /// is not read-only, as passed through the entity's serialization hook and
        /// DataHelper.SettingValueToDb (read values pass through DataHelper.GettingValueFromDb).
        /// </summary>
        protected internal static List<KeyValuePair<string, object>> GetEntityValues(object entity)
        {
            var result = new List<KeyValuePair<string, object>>();
            var notifiable = entity as ISerializationNotifiableObject;
            foreach (var map in GetColumnMaps(entity.GetType()))
            {
                // Read-only columns come from joined tables and are never written back, and
                // neither are members without a getter.
                if (map.ReadOnly || map.Get == null)
                    continue;

                var value = map.Get(entity);
                if (notifiable != null)
                    value = notifiable.OnPropertySerialized(map.DbField, value, map.Size);
                value = DataHelper.OnSettingValueToDb(map.DbField, value, map.Size);
                // Clipping comes after both hooks, so their output is what gets cut: with Size 10,
                // "ABCDEFGHIJKL" is stored as "ABCDEFGHIJ". Only strings are clipped.
                if (map.Size.HasValue && value is string s && s.Length > map.Size.Value)
                    value = s.Substring(0, map.Size.Value);
                result.Add(new KeyValuePair<string, object>(map.Name, value));
            }
            return result;
        }

        /// <summary>Value of one [DbColumn] member of an entity.</summary>
        protected internal static object GetEntityValue(object entity, DataField field)
        {
            // The first member whose DataField matches is used. The result is null when there is
            // no such member or it has no getter.
            var map = GetColumnMaps(entity.GetType()).FirstOrDefault(m => m.Field.Equals(field));
            return map?.Get?.Invoke(entity);
        }

        /// <summary>Sets one [DbColumn] member of an entity, converting the value to its type.</summary>
        protected internal static void SetEntityValue(object entity, DataField field, object value)
        {
            var map = GetColumnMaps(entity.GetType()).FirstOrDefault(m => m.Field.Equals(field));
            // A missing member or one without a setter is silently left alone, and so is a null
            // meant for a non-nullable value type.
            if (map?.Set == null)
                return;

            var converted = FromDbValue(value, map.Type);
            if (converted == null && map.Type.IsValueType && Nullable.GetUnderlyingType(map.Type) == null)
                return;

            map.Set(entity, converted);
        }

        /// <summary>
        /// A reader that keeps the provider locked until it is disposed, so that no other command
        /// runs on the connection while it is read.
        /// </summary>
        private sealed class LockedDataReader : IDataReader
        {
            private readonly IDataReader reader;
            private readonly IDbCommand command;
            private object syncRoot;

            public LockedDataReader(IDataReader reader, IDbCommand command, object syncRoot)
            {
                this.reader = reader;
                this.command = command;
                this.syncRoot = syncRoot;
            }

            public void Dispose()
            {
                // The reader and command are closed before the lock is let go, so the next command
                // never starts while this one is still open.
                reader.Dispose();
                command.Dispose();
                // Clearing syncRoot makes a second Dispose or Close skip Monitor.Exit, so one
                // entry is released exactly once.
                var root = Interlocked.Exchange(ref syncRoot, null);
                if (root != null)
                    Monitor.Exit(root);
            }

            /// <summary>
            /// Closing releases the lock just as Dispose does.
            /// </summary>
            public void Close() => Dispose();
            public object this[int i] => reader[i];
            public object this[string name] => reader[name];
            public int Depth => reader.Depth;
            public bool IsClosed => reader.IsClosed;
            public int RecordsAffected => reader.RecordsAffected;
            public int FieldCount => reader.FieldCount;
            public bool GetBoolean(int i) => reader.GetBoolean(i);
            public byte GetByte(int i) => reader.GetByte(i);
            public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
            public char GetChar(int i) => reader.GetChar(i);
            public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
            public IDataReader GetData(int i) => reader.GetData(i);
            public string GetDataTypeName(int i) => reader.GetDataTypeName(i);
            public DateTime GetDateTime(int i) => reader.GetDateTime(i);
            public decimal GetDecimal(int i) => reader.GetDecimal(i);
            public double GetDouble(int i) => reader.GetDouble(i);
            public Type GetFieldType(int i) => reader.GetFieldType(i);
            public float GetFloat(int i) => reader.GetFloat(i);
            public Guid GetGuid(int i) => reader.GetGuid(i);
            public short GetInt16(int i) => reader.GetInt16(i);
            public int GetInt32(int i) => reader.GetInt32(i);
            public long GetInt64(int i) => reader.GetInt64(i);
            public string GetName(int i) => reader.GetName(i);
            public int GetOrdinal(string name) => reader.GetOrdinal(name);
            public DataTable GetSchemaTable() => reader.GetSchemaTable();
            public string GetString(int i) => reader.GetString(i);
            public object GetValue(int i) => reader.GetValue(i);
            public int GetValues(object[] values) => reader.GetValues(values);
            public bool IsDBNull(int i) => reader.IsDBNull(i);
            public bool NextResult() => reader.NextResult();
            public bool Read() => reader.Read();
        }
    }
}
