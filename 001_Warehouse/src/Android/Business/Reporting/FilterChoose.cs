using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Data;

namespace Android.Business.Reporting
{
    /// <summary>
    /// A filter with a list of numbered choices; the choice -1 ("All", "Any level") does not
    /// restrict the rows.
    /// </summary>
    public class FilterChoose : Warehouse.Business.Reporting.FilterChoose<int>
    {
        public FilterChoose(bool canChangeVisibility, bool columnVisible, KeyValuePair<int, string>[] values, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, values, fieldFunction, fields)
        {
            InvalidValue = -1;
        }
    }
}
