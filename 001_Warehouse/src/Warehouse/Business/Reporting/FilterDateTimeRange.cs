using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// A date filter that keeps the time of day: the rows whose date and time lie between
    /// <see cref="FilterDateRange.FromDate"/> and <see cref="FilterDateRange.ToDate"/>.
    /// </summary>
    public class FilterDateTimeRange : FilterDateRange
    {
        public FilterDateTimeRange(bool canChangeVisibility, bool columnVisible, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, fieldFunction, fields)
        {
        }

        protected override bool UsesTime
        {
            get { return true; }
        }
    }
}
