/*
 * Holds one database row for synchronisation as a table name, the name of its id column, a change
 * type and a dictionary of column values. An item can be built from a ChangeItem (its foreign ids
 * plus the id), copied from another item, or read from the current row of an IDataReader. The
 * table's descriptor in DatabaseRegistry drives the value fixes: FixValuesBeforeSerialization
 * adjusts extreme DateTime values, and FixValuesAfterDeserialization turns JSON tokens and strings
 * back into DateTime and byte[] (or base64 strings). Equality and Diff compare the table, the id
 * value and each column value, with doubles compared through Number.IsEqualTo.
 */
using System ;
using System.Collections.Generic ;
using System.Data ;
using System.Diagnostics ;
using System.Linq ;
using Newtonsoft.Json ;
using Newtonsoft.Json.Linq ;
using Warehouse.Data ;
using String = System.String ;

namespace Warehouse.Sync.Common
{
    [DebuggerDisplay("Table: {Table}, ID: {IdValue}")]
    public class EntityItem
    {
        /// <summary>
        /// Backing store for Values; GetHashCode reads it directly so that hashing never creates an
        /// empty dictionary.
        /// </summary>
        private Dictionary<String, Object> _Values ;

        public EntityItem() { }

        public EntityItem(ChangeItem item)
        {
            this.Table  = item.Table ;

            // Tracked tables are checked before system tables; if both lookups give null, a
            // descriptor built with an empty id field name supplies IdField instead.
            this.IdField  =
                (DatabaseRegistry.TrackedTables [ item.Table ]
                ??
                DatabaseRegistry.SystemTables  [ item.Table ]
                ??
                new TableDescriptor(item.Table,
                                    String.Empty,
                                    new ForeignIdDescriptor[0])).IdField ;

            this.ChangeType = item.ChangeType ;

            // Values starts with the foreign ids only; the id is added by the next step through
            // the IdValue setter.
            this.Values = item.ForeignIds
                              .ToDictionary(r => r.Key,
                                            r => ( object )r.Value) ;

            // Must run after IdField is assigned, because the setter stores the value under
            // Values[IdField].
            this.IdValue  = item.IdValue ;
        }

        public EntityItem(EntityItem item)
        {
            this.Table = item.Table ;

            this.IdField = item.IdField ;

            this.ChangeType = item.ChangeType ;

            // A new dictionary is built, so adding or removing keys on the copy leaves the
            // source's dictionary untouched, though the value objects are the same references.
            this.Values = item.Values.ToDictionary(r => r.Key,
                                                 r => ( object )r.Value) ;

            this.IdValue = item.IdValue ;
        }

        /// <summary>
        /// IdField is not set by this constructor, so callers must assign it before reading IdValue
        /// or comparing items.
        /// </summary>
        public EntityItem(IDataReader reader, string table)
        {
            Table = table ;

            for (var i = 0 ;  i < reader.FieldCount ;  i++)
            {
                var field = reader.GetName(i);

                try
                {
                    var val = reader.GetValue(i);

                    // DBNull becomes null so that the null checks in the fix, diff and compare
                    // methods treat missing database values alike.
                    if (val == DBNull.Value)
                        val = null;

                    Values[field] = val;
                }
                catch (Exception ex)
                {
                    // A failed read is tolerated only for date columns, matched
                    // case-insensitively: the raw text is parsed with Convert.ToDateTime and the
                    // item is flagged Invalid. Any other column rethrows as a FormatException that
                    // carries the raw text.
                    var tdsc = DatabaseRegistry.TrackedTables[table]
                             ??
                               DatabaseRegistry.SystemTables [table] ;

                    var fieldAsLower = field.ToLowerInvariant() ;
                    if (tdsc.DateFields.All(r => r.ToLowerInvariant() != fieldAsLower))
                    {
                        throw new FormatException($"Table '{table}' values '{field}'='{reader.GetString(i)}'", ex) ;
                    }

                    Values[field] = Convert.ToDateTime(reader.GetString(i));

                    Invalid = true ;
                }
            }
        }

        public String Table { get ; set ; }

        public String IdField { get ; set ; }

        [JsonIgnore]
        public String IdValue
        {
            // Null reads as an empty string, and an id of 42 reads as "42"; when IdField is not a
            // key, the dictionary indexer throws KeyNotFoundException.
            get { return (Values[IdField] ?? string.Empty).ToString() ; }
            set { Values[IdField] = value ; }
        }

        public ChangeType ChangeType { get ; set ; }

        /// <summary>
        /// Set only by the reader constructor after the text fallback for a date column; ToString
        /// appends " INVALID" when it is true.
        /// </summary>
        public Boolean Invalid { get ; set ; }

        public Dictionary<String, Object> Values
        {
            // Created lazily, so the getter returns an empty dictionary even after null has been
            // assigned.
            get { return this._Values ?? (this._Values = new Dictionary<String, Object>()) ; }
            set { this._Values = value ; }
        }

        /// <summary>
        /// Returns false without changing anything when neither registry knows the table; otherwise
        /// it returns true if any value was rewritten or removed.
        /// </summary>
        public bool FixValuesAfterDeserialization(bool blobsToByteArray = true)
        {
            var tdsc = DatabaseRegistry.TrackedTables[Table]
                     ??
                        DatabaseRegistry.SystemTables[Table] ;

            if (tdsc == null)
                return false ;

            Object val ;

            var hadChanges = false ;

            foreach (var dateField in tdsc.DateFields)
            {
                Object dateFieldValue ;

                // A present value that is not a DateTime is rewritten. A JToken becomes a nullable
                // DateTime, or null for JSON null; any other non-null value is parsed and
                // converted to UTC. Even a plain null is written back and counted as a change.
                if ((Values.TryGetValue(dateField, out dateFieldValue)) &&
                    (!(dateFieldValue is DateTime)))
                {
                    var dateFieldObjValue = dateFieldValue as JToken ;
                    if (dateFieldObjValue != null)
                    {
                        dateFieldValue =
                            dateFieldObjValue.Type != JTokenType.Null
                            ? (DateTime?)dateFieldObjValue
                            : null ;
                    }
                    else
                        if (dateFieldValue != null)
                        {
                            dateFieldValue = Convert.ToDateTime(dateFieldValue).ToUniversalTime() ;
                        }

                    Values[dateField] = dateFieldValue ;

                    hadChanges = true ;
                }
            }

            // With blobsToByteArray the value is brought to byte[] (a token is cast, a string is
            // base64-decoded); without it the value is brought to a string (a token is cast, a
            // byte[] is base64-encoded). A value already in the target type is left alone.
            foreach (var blobField in tdsc.BlobFields)
            {
                if ((Values.TryGetValue(blobField, out val)))
                {
                    if (blobsToByteArray)
                    {
                        if (!(val is byte[]))
                        {
                            var blobFieldObjValue = val as JToken ;
                            if (blobFieldObjValue != null)
                            {
                                val =
                                    blobFieldObjValue.Type != JTokenType.Null
                                    ? (byte[])blobFieldObjValue
                                    : null ;
                            }
                            else
                                if (val is String)
                                {
                                    val = Convert.FromBase64String(((String)val)) ;
                                }

                            // Other types pass through unchanged but are still written back and
                            // reported as a change.
                            Values[blobField] = val ;

                            hadChanges = true ;
                        }
                    }
                    else
                    {
                        if (!(val is String))
                        {
                            var blobFieldObjValue = val as JToken ;
                            if (blobFieldObjValue != null)
                            {
                                val =
                                    blobFieldObjValue.Type != JTokenType.Null
                                    ? (String)blobFieldObjValue
                                    : null ;
                            }
                            else
                                if (val is byte[])
                                {
                                    val = Convert.ToBase64String(((byte[])val)) ;
                                }

                            Values[blobField] = val ;

                            hadChanges = true ;
                        }
                    }
                }
            }

            // For the dummy system table, DummyField is dropped from the values.
            if (this.Table == nameof(SystemTables.__dummy) &&
                Values.ContainsKey(nameof(SystemTables.__dummy.DummyField)))
            {
                Values.Remove(nameof(SystemTables.__dummy.DummyField)) ;

                hadChanges = true ;
            }

            return hadChanges ;
        }

        /// <summary>
        /// Touches only date fields: DateTime.MinValue moves forward one day and DateTime.MaxValue
        /// back one day, while other DateTimes are skipped by the continue. Any non-null value that
        /// is not a DateTime is replaced by MinValue plus one day, and nulls are left as they are.
        /// </summary>
        public bool FixValuesBeforeSerialization()
        {
            var tdsc = DatabaseRegistry.TrackedTables[Table]
                     ??
                        DatabaseRegistry.SystemTables[Table] ;

            if (tdsc == null)
                return false ;

            var hadChanges = false ;

            foreach (var dateField in tdsc.DateFields)
            {
                Object val ;

                if ((Values.TryGetValue(dateField, out val)) &&
                    (val != null))
                {
                    DateTime realVal ;

                    if (val is DateTime)
                    {
                        var dt = ( DateTime)val ;
                        realVal = dt ;

                        if (realVal == DateTime.MinValue)
                        {
                            realVal = realVal.AddDays(1) ;
                        }
                        else
                            if (realVal == DateTime.MaxValue)
                            {
                                realVal = realVal.AddDays(-1) ;
                            }
                            else
                                continue ;
                    }
                    else
                    {
                        realVal = DateTime.MinValue.AddDays(1) ;
                    }

                    Values[dateField] = realVal ;

                    hadChanges = true ;
                }
            }

            return hadChanges ;
        }

        /// <summary>
        /// Returns false when item is null or when either side lacks the key; otherwise both values
        /// go through the private comparison.
        /// </summary>
        public Boolean ValueIsEqual(EntityItem item, string key)
        {
            if (item == null)
                return false ;

            Object itemValue ;
            if (!this.Values.TryGetValue(key, out itemValue))
                return false ;

            Object thisValue ;
            if (!item.Values.TryGetValue(key, out thisValue))
                return false ;

            return ValueIsEqual(itemValue, thisValue);
        }

        /// <summary>
        /// Returns false when this item lacks the key; otherwise compares the stored value with the
        /// given one.
        /// </summary>
        public Boolean ValueIsEqual(string key, Object value)
        {
          Object itemValue ;
          if (!this.Values.TryGetValue(key, out itemValue))
            return false ;

          return ValueIsEqual(itemValue, value) ;
    }

        /// <summary>
        /// Returns "Null" for a null argument and null for the same reference or when nothing
        /// differs; otherwise it returns one line per difference, joined by newlines.
        /// </summary>
        public String Diff(EntityItem b)
        {
            if (b == null)
                return "Null" ;

            if (ReferenceEquals(this, b))
                return null ;

            var list = new List<String>() ;

            if (this.Table != b.Table)
                list.Add("TABLE: This=" + this.Table + ", B=" + b.Table) ;

            if (this.IdValue != b.IdValue)
                list.Add("IDVALUE: This=" + this.IdValue + ", B=" + b.IdValue) ;

            if (this.Values.Count != b.Values.Count)
                list.Add($"COUNT: This={Values.Count}, B={b.Values.Count}");

            // Only this item's keys are walked, so extra keys in b show up only through the COUNT
            // line.
            foreach (var val in this.Values)
            {
                Object bVal ;
                // A missing key leaves bVal null, so a One-NULL line follows unless this item's
                // value is also null.
                if (!b.Values.TryGetValue(val.Key, out bVal))
                    list.Add("MISSING-KEY: B does not contain key - " + val.Key + ")") ;

                var thisVal = val.Value ;

                var bIsNull    = bVal == null ;
                var thisIsNull = thisVal == null ;

                if (bIsNull && thisIsNull)
                    continue ;

                if (bIsNull)
                    list.Add($"One-NULL: This.{val.Key}={val.Value}, B.{val.Key}=NULL") ;

                if (thisIsNull)
                    list.Add($"One-NULL: This.{val.Key}=NULL, B.{val.Key}={bVal}") ;

                if (bIsNull || thisIsNull)
                    continue ;

                if (!ValueIsEqual(bVal, thisVal))
                    list.Add($"Not-Match: This.{val.Key}={bVal}, B.{val.Key}={thisVal}");
            }

            if (list.Count > 0)
                return string.Join("\n", list) ;

            return null ;
        }

        /// <summary>
        /// Strict comparison: both items must have the same key count, and a key missing from b
        /// makes them unequal.
        /// </summary>
        public static bool operator == (EntityItem a, EntityItem b)
        {
            return AreSame(a, b, false) ;
        }

        /// <summary>
        /// With ignoreMissingValuesInB, b may lack keys but may not have more keys than a, and keys
        /// listed in ignoredValues are skipped. Example: a {Id, Name, Qty} and b {Id, Name} pass
        /// the count check (3 is not less than 2), Qty is skipped as missing, and the result
        /// depends on Id and Name.
        /// </summary>
        public static bool AreSame(EntityItem a, EntityItem b, bool ignoreMissingValuesInB, params string[] ignoredValues)
        {
            var aIsNull = ReferenceEquals(a, null) ;
            var bIsNull = ReferenceEquals(b, null) ;

            if (aIsNull && bIsNull)
                return true ;

            if (aIsNull || bIsNull)
                return false ;

            if (ReferenceEquals(a, b))
                return true ;

            if (a.Table != b.Table || a.IdValue != b.IdValue)
                return false ;

            if (!ignoreMissingValuesInB &&
                a.Values.Count != b.Values.Count)
                return false ;

            if (ignoreMissingValuesInB &&
                a.Values.Count < b.Values.Count)
                return false ;

            foreach (var aVal in a.Values)
            {
                if (ignoredValues.Contains(aVal.Key))
                    continue ;

                Object bVal ;
                if (!b.Values.TryGetValue(aVal.Key, out bVal))
                {
                    if (!ignoreMissingValuesInB)
                        return false ;
                    else
                        continue ;
                }

                var aVal2 = aVal.Value ;

                var bIsNull2 = bVal  == null ;
                var aIsNull2 = aVal2 == null ;

                if (bIsNull2 && aIsNull2)
                    continue ;

                if (bIsNull2 || aIsNull2)
                    return false ;

                if (!ValueIsEqual(bVal, aVal2))
                    return false ;
            }

            return true ;
        }

        /// <summary>
        /// Number.IsEqualTo is used only when both values are doubles; every other pair uses
        /// Equals, so a boxed int 1 and a double 1.0 compare unequal.
        /// </summary>
        private static bool ValueIsEqual(Object bVal, object aVal2)
        {
            if (bVal is double)
            {
                var bDbl = ( double )bVal ;
                if (aVal2 is double)
                {
                    var aDbl2 = ( double )aVal2 ;
                    return Number.IsEqualTo(bDbl, aDbl2) ;
                }
            }

            return bVal.Equals(aVal2) ;
        }

        public static bool operator != (EntityItem a, EntityItem b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Delegates to ==, which is AreSame with no tolerance for missing keys and nothing
        /// ignored.
        /// </summary>
        protected Boolean Equals(EntityItem other)
        {
            return this == other;
        }

        public override Boolean Equals(Object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a derived instance never equals a base instance.
            if (obj.GetType() != GetType())
                return false;

            return Equals((EntityItem)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Table != null ? Table.GetHashCode() : 0) ;
                // Hashes only the table and the id value, which equal items share, and skips the
                // id when IdField is absent from the values so that IdValue is not read; unchecked
                // lets the multiply wrap on overflow.
                hashCode = (hashCode * 397) ^ (this._Values != null && IdField != null && this._Values.ContainsKey(IdField) ? IdValue.GetHashCode() : 0) ;
                return hashCode ;
            }
        }

        public override string ToString()
        {
            // Gives table, id, change type, then key=value pairs joined by semicolons in brackets,
            // e.g. "Orders/ 42/ …: [Id=42;Qty=3]", with " INVALID" appended for flagged items.
            return string.Format("{0}/ {1}/ {2}: [{3}]{4}", Table, IdValue, ChangeType, string.Join(";", Values.Select(r => $"{r.Key}={r.Value}")), Invalid ? " INVALID" : string.Empty);
        }
    }
}
