using Warehouse.AdvancedOperations.Business.Data;

namespace Warehouse.Data
{
    public abstract partial class DataProvider
    {
        private readonly FieldTranslationCollection fieldsTable = new FieldTranslationCollection ();

        /// <summary>
        /// The names under which the fields appear in query results (aliases are the DataField
        /// names, the columns of this provider's tables).
        /// </summary>
        public FieldTranslationCollection FieldsTable
        {
            get { return fieldsTable; }
        }
    }
}
