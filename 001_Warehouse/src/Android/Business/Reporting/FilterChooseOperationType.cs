using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Data;

namespace Android.Business.Reporting
{
    /// <summary>
    /// A filter on the operation type: the choices are the operation types that have a name, by
    /// their number; -1 ("All") does not restrict the rows.
    /// </summary>
    public class FilterChooseOperationType : FilterChoose
    {
        /// <param name="includeAll">True offers "All" (-1) as the first choice.</param>
        public FilterChooseOperationType(bool canChangeVisibility, bool columnVisible, bool includeAll, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(canChangeVisibility, columnVisible, GetChoices(includeAll), fieldFunction, fields)
        {
        }

        private static KeyValuePair<int, string>[] GetChoices(bool includeAll)
        {
            var result = new List<KeyValuePair<int, string>>();
            if (includeAll)
                result.Add(new KeyValuePair<int, string>(-1, Translator.GetString("All")));

            result.AddRange(Enum.GetValues(typeof(OperationType)).Cast<OperationType>()
                .Select(t => (int)t)
                .Where(t => t > 0)
                .Distinct()
                .Select(t => new KeyValuePair<int, string>(t, Translator.GetOperationTypeName((OperationType)t)))
                .Where(p => !string.IsNullOrEmpty(p.Value)));
            return result.ToArray();
        }
    }
}
