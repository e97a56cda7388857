using System;
using Warehouse.Business.Reporting;
using Warehouse.Data;

namespace LanviTia.Reporting
{
    /// <summary>
    /// A filter row of a report screen: the filter's label and the widgets that edit a
    /// Warehouse.Business.Reporting filter.
    /// </summary>
    abstract class ReportFilterBase : ReportEntryBase
    {
        private readonly FilterBase filterBase;

        protected ReportFilterBase(Activities.BaseActivity context, FilterBase filter) : base(context)
        {
            filterBase = filter;
            entry.AddView(lblFieldName);
        }

        /// <summary>
        /// The fields the filter applies to (how saved data filters find their row).
        /// </summary>
        public DbField[] FilteredFields => filterBase.FilteredFields;

        /// <summary>
        /// True when the entered values can be used; a row left empty filters nothing and is
        /// valid.
        /// </summary>
        public virtual bool ValidateFilter(bool selectErrors, bool skipNulls)
        {
            return true;
        }

        public abstract void ClearFilter();

        /// <summary>
        /// The filter as entered (the widgets' values are written to the filter first).
        /// </summary>
        public virtual DataFilter GetDataFilter()
        {
            return filterBase.GetDataFilter();
        }

        /// <summary>
        /// Shows the values of a saved data filter.
        /// </summary>
        public abstract void SetDataFilter(DataFilter dataFilter);
    }
}
