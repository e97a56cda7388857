using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business.Data
{
    /// <summary>
    /// The column names and result aliases of the fields in a provider's SQL: a column is named
    /// after its DataField member, and so is the alias it is read back under.
    /// </summary>
    public class FieldTranslationCollection
    {
        /// <summary>
        /// The column the field is read from.
        /// </summary>
        public string GetFieldName(DataField field)
        {
            return field.ToString();
        }

        /// <summary>
        /// The name the field has in query results.
        /// </summary>
        public string GetFieldAlias(DataField field)
        {
            return field.ToString();
        }

        /// <summary>
        /// As GetFieldName ( DataField ); a field given by name is its own column.
        /// </summary>
        public string GetFieldName(DbField field)
        {
            return field.Field;
        }

        /// <summary>
        /// As GetFieldAlias ( DataField ); a field given by name is its own alias.
        /// </summary>
        public string GetFieldAlias(DbField field)
        {
            return field.Field;
        }

        /// <summary>
        /// The full column name of the field as it is written in SQL.
        /// </summary>
        public string GetFieldFullName(DataField field)
        {
            return GetFieldName(field);
        }

        /// <summary>
        /// Asks for the alternative (VAT-included) column names; in this schema every field has
        /// one column, so the names do not change.
        /// </summary>
        public bool UseAltNames { get; set; }
    }
}
