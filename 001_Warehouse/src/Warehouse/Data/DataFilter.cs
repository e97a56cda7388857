using System.Linq;

namespace Warehouse.Data
{
    /// <summary>
    /// One condition of a <see cref="DataQuery"/>: the fields it tests, how it compares them
    /// (<see cref="Logic"/>) and the values it compares them with. A filter that is not valid is
    /// left out of the query; a filter that shows its columns also adds its fields to the result.
    /// </summary>
    public class DataFilter
    {
        private DbField[] filteredFields;
        private object[] values = new object[0];

        public DataFilter()
            : this(DataFilterLogic.Equal)
        {
        }

        public DataFilter(params DbField[] fields)
            : this(DataFilterLogic.Equal, fields)
        {
        }

        public DataFilter(DataFilterLogic logic, params DbField[] fields)
        {
            Logic = logic;
            filteredFields = fields ?? new DbField[0];
            IsValid = true;
            ShowColumns = true;
        }

        /// <summary>
        /// The fields the condition tests; a row passes when any of them matches.
        /// </summary>
        public DbField[] FilteredFields
        {
            get { return filteredFields; }
            set { filteredFields = value ?? new DbField[0]; }
        }

        /// <summary>
        /// The first of the filtered fields, or null when there is none.
        /// </summary>
        public DbField Field
        {
            get { return filteredFields.FirstOrDefault(); }
        }

        /// <summary>
        /// The table the filtered fields belong to, when the filter names one.
        /// </summary>
        public DbTable? Table { get; set; }

        public DataFilterLogic Logic { get; set; }

        /// <summary>
        /// How this condition joins the conditions before it.
        /// </summary>
        public DataFilterCombineLogic CombineLogic { get; set; }

        /// <summary>
        /// The values compared with the fields. Range filters hold the lower bound at 0 and the
        /// upper bound at 1, either of which may be null for an open side.
        /// </summary>
        public object[] Values
        {
            get { return values; }
            set { values = value ?? new object[0]; }
        }

        /// <summary>
        /// False leaves the condition out of the query (set by code that applies it by hand).
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// True adds the filtered fields to the columns of the result.
        /// </summary>
        public bool ShowColumns { get; set; }

        public override string ToString()
        {
            return string.Join(",", filteredFields.Select(f => f == null ? string.Empty : f.Field)) + " " + Logic + " " +
                string.Join(",", values.Select(v => v == null ? "null" : v.ToString()));
        }
    }
}
