using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// One filter of a report: the label shown to the user, the fields it applies to, whether the
    /// column of those fields is shown in the result, and the value the user entered. It turns
    /// into a <see cref="DataFilter"/> for the query (<see cref="GetDataFilter"/>) and is set back
    /// from one (<see cref="SetDataFilter"/>).
    /// </summary>
    public abstract class FilterBase
    {
        private readonly bool defaultColumnVisible;
        private bool columnVisible;

        /// <param name="canChangeVisibility">False fixes the column's visibility (see <see cref="ConstantVisibility"/>).</param>
        /// <param name="columnVisible">Whether the column of the filtered fields is in the result.</param>
        /// <param name="fieldFunction">The label shown for the filter.</param>
        /// <param name="fields">The fields the filter applies to; a row passes when any of them matches.</param>
        protected FilterBase(bool canChangeVisibility, bool columnVisible, DataFilterLabel fieldFunction, params DbField[] fields)
        {
            ConstantVisibility = !canChangeVisibility;
            defaultColumnVisible = columnVisible;
            this.columnVisible = columnVisible;
            FieldFunction = fieldFunction;
            FilteredFields = fields ?? new DbField[0];
        }

        public DataFilterLabel FieldFunction { get; private set; }

        public DbField[] FilteredFields { get; private set; }

        /// <summary>
        /// True when the user may not show or hide the column: the report always shows it (it
        /// groups its rows by it).
        /// </summary>
        public bool ConstantVisibility { get; private set; }

        /// <summary>
        /// Whether the column of the filtered fields is in the result. Ignored when the visibility
        /// is constant.
        /// </summary>
        public bool ColumnVisible
        {
            get { return columnVisible; }
            set
            {
                if (!ConstantVisibility)
                    columnVisible = value;
            }
        }

        /// <summary>
        /// True when the user entered a value, so the filter restricts the rows.
        /// </summary>
        public abstract bool IsValid { get; }

        /// <summary>
        /// The text shown before the filter's value.
        /// </summary>
        public virtual string GetLabel()
        {
            return Translator.GetReportFilterName(FieldFunction);
        }

        /// <summary>
        /// Clears the entered value and restores the column's visibility.
        /// </summary>
        public virtual void Clear()
        {
            columnVisible = defaultColumnVisible;
        }

        /// <summary>
        /// The condition for the query: the filtered fields, the comparison and the values; it is
        /// valid only when the user entered a value.
        /// </summary>
        public DataFilter GetDataFilter()
        {
            var dataFilter = new DataFilter(GetLogic(), FilteredFields)
            {
                Values = GetValues(),
                IsValid = IsValid,
                ShowColumns = ColumnVisible
            };
            return dataFilter;
        }

        /// <summary>
        /// Takes the value and the column visibility of a condition made by
        /// <see cref="GetDataFilter"/> (such as a remembered query); conditions on other fields
        /// are ignored.
        /// </summary>
        public void SetDataFilter(DataFilter dataFilter)
        {
            if (dataFilter == null || !AppliesTo(dataFilter))
                return;

            ColumnVisible = dataFilter.ShowColumns;
            if (dataFilter.IsValid)
                SetValues(dataFilter.Logic, dataFilter.Values);
            else
                ClearValues();
        }

        /// <summary>
        /// True when the condition is on the same fields as this filter, or names none (a condition
        /// made for this filter, such as a screen's default period).
        /// </summary>
        public bool AppliesTo(DataFilter dataFilter)
        {
            return dataFilter.FilteredFields.Length == 0 || dataFilter.FilteredFields.Length == FilteredFields.Length &&
                dataFilter.FilteredFields.All(f => FilteredFields.Contains(f));
        }

        protected abstract DataFilterLogic GetLogic();

        protected abstract object[] GetValues();

        protected abstract void SetValues(DataFilterLogic logic, object[] values);

        private void ClearValues()
        {
            var visible = columnVisible;
            Clear();
            columnVisible = visible;
        }
    }
}
