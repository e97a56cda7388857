using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// The fields a report's rows can be sorted by, in the order they are offered, with the chosen
    /// field and direction.
    /// </summary>
    public class Order
    {
        public Order(params DbField[] fields)
        {
            Fields = fields ?? new DbField[0];
            Direction = SortDirection.Ascending;
        }

        public DbField[] Fields { get; private set; }

        /// <summary>
        /// The field chosen to sort by; null for the report's own order.
        /// </summary>
        public DbField Selected { get; set; }

        public SortDirection Direction { get; set; }

        /// <summary>
        /// The fields with the names shown to the user.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<DbField, string>[] GetChoices()
        {
            return Fields.Select(f => new System.Collections.Generic.KeyValuePair<DbField, string>(f, Translator.GetReportFieldColumnName(f))).ToArray();
        }

        /// <summary>
        /// Sets the query's order to the chosen field, when it is one of the offered fields.
        /// </summary>
        public void Apply(DataQuery dataQuery)
        {
            if (dataQuery == null || Selected == null || !Fields.Contains(Selected))
                return;

            dataQuery.OrderBy = Selected;
            dataQuery.OrderDirection = Direction;
        }

        public void Clear()
        {
            Selected = null;
            Direction = SortDirection.Ascending;
        }
    }
}
