using System;

namespace Warehouse.Data
{
    /// <summary>
    /// Marks an entity property as the value of a database column. The column is named after the
    /// field. A read-only column is filled when rows are read (it comes from a joined table or is
    /// computed) and is never written back to the entity's own table.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class DbColumnAttribute : Attribute
    {
        private readonly DbField dbField;
        private readonly int? maxLength;
        private readonly bool readOnly;

        public DbColumnAttribute(DataField field)
            : this(new DbField(field), null, false)
        {
        }

        /// <param name="field">the column's field</param>
        /// <param name="maxLength">the longest text the column holds</param>
        public DbColumnAttribute(DataField field, int maxLength)
            : this(new DbField(field), maxLength, false)
        {
        }

        public DbColumnAttribute(DataField field, bool readOnly)
            : this(new DbField(field), null, readOnly)
        {
        }

        /// <summary>
        /// The field given by its <see cref="DataField"/> number (Workstation, WorkstationsGroup).
        /// </summary>
        public DbColumnAttribute(int field)
            : this(new DbField((DataField)field), null, false)
        {
        }

        public DbColumnAttribute(int field, int maxLength)
            : this(new DbField((DataField)field), maxLength, false)
        {
        }

        /// <summary>
        /// A column known only by its name (e.g. "tracking.ForeignIDs").
        /// </summary>
        public DbColumnAttribute(string columnName)
            : this(new DbField(columnName), null, false)
        {
        }

        private DbColumnAttribute(DbField dbField, int? maxLength, bool readOnly)
        {
            this.dbField = dbField;
            this.maxLength = maxLength;
            this.readOnly = readOnly;
        }

        public DbField DbField
        {
            get { return dbField; }
        }

        /// <summary>
        /// The longest text the column holds, or null when not limited.
        /// </summary>
        public int? MaxLength
        {
            get { return maxLength; }
        }

        /// <summary>
        /// True for a column that is read with the entity but not stored in its table.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
        }
    }
}
