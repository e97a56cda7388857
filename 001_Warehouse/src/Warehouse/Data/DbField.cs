using System;

namespace Warehouse.Data
{
    /// <summary>
    /// A data field as the data layer passes it around: a <see cref="DataField"/> member, or a raw
    /// column name where a [DbColumn] names its column by text. Two instances are equal when they
    /// name the same field.
    /// </summary>
    public class DbField : IEquatable<DbField>
    {
        private readonly DataField strongField;
        private readonly string field;

        public DbField(DataField field)
        {
            strongField = field;
            this.field = field.ToString();
        }

        /// <summary>
        /// A field known only by its column name. When the name is a <see cref="DataField"/>
        /// member, the field is that member.
        /// </summary>
        public DbField(string field)
        {
            if (field == null)
                throw new ArgumentNullException(nameof(field));

            this.field = field;
            DataField parsed;
            if (Enum.TryParse(field, false, out parsed) && Enum.IsDefined(typeof(DataField), parsed))
                strongField = parsed;
            else
                strongField = (DataField)(-1);
        }

        /// <summary>
        /// The field as a <see cref="DataField"/> member; -1 for a raw column name that is no member.
        /// </summary>
        public DataField StrongField
        {
            get { return strongField; }
        }

        /// <summary>
        /// The field's name, which is also the name of its database column.
        /// </summary>
        public string Field
        {
            get { return this.field; }
        }

        public static implicit operator DbField(DataField field)
        {
            return new DbField(field);
        }

        /// <summary>
        /// A field known by its column name (see <see cref="DbField(string)"/>).
        /// </summary>
        public static implicit operator DbField(string field)
        {
            return field == null ? null : new DbField(field);
        }

        public static bool operator ==(DbField left, DbField right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.Equals(right);
        }

        public static bool operator !=(DbField left, DbField right)
        {
            return !(left == right);
        }

        public bool Equals(DbField other)
        {
            if (ReferenceEquals(other, null))
                return false;

            return string.Equals(field, other.field, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            DbField other = obj as DbField;
            if (other != null)
                return Equals(other);

            if (obj is DataField)
                return Equals(new DbField((DataField)obj));

            return false;
        }

        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(field);
        }

        public override string ToString()
        {
            return field;
        }
    }
}
