using System;

namespace Warehouse.Data
{
    /// <summary>
    /// A field value on its way between an entity and the database. Handlers may replace
    /// <see cref="Value"/> (for example to encrypt or decrypt it).
    /// </summary>
    public class DbFieldEventArgs : EventArgs
    {
        public DbFieldEventArgs(DbField field)
        {
            Field = field;
        }

        public DbField Field { get; }

        public object Value { get; set; }

        /// <summary>
        /// The longest text the column holds, or null when not limited.
        /// </summary>
        public int? MaxLength { get; set; }
    }
}
