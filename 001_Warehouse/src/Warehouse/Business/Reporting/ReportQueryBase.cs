using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// Base of every report: its name, the filters and sort orders the user can set before it
    /// runs (in the order they are offered), and <see cref="ExecuteReport"/>, which runs it for a
    /// query made from those filters.
    /// </summary>
    public abstract class ReportQueryBase
    {
        private static readonly Dictionary<OperationType, List<Func<FilterBase>>> operTypeAddonFilters = new Dictionary<OperationType, List<Func<FilterBase>>>();
        private readonly List<FilterBase> filters = new List<FilterBase>();
        private readonly List<Order> orders = new List<Order>();

        public string Name { get; set; }

        /// <summary>
        /// The key of the report, by which it is remembered (its last query, its settings).
        /// </summary>
        public virtual string ReportType
        {
            get { return GetType().FullName; }
        }

        /// <summary>
        /// The report's name as it is remembered and logged (not translated).
        /// </summary>
        public virtual string ReportTypeName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// The help topic of the report; empty for none.
        /// </summary>
        public virtual string HelpFile
        {
            get { return string.Empty; }
        }

        public IList<FilterBase> Filters
        {
            get { return filters; }
        }

        public IList<Order> Orders
        {
            get { return orders; }
        }

        protected void AppendFilter(FilterBase filter)
        {
            if (filter != null)
                filters.Add(filter);
        }

        protected void AppendOrder(Order order)
        {
            if (order != null)
                orders.Add(order);
        }

        /// <summary>
        /// Appends the filters that extensions registered for the operation type (see
        /// <see cref="RegisterOperTypeAddonFilter"/>), a new instance of each.
        /// </summary>
        protected void AppendOperTypeAddonFilters(OperationType operationType)
        {
            List<Func<FilterBase>> factories;
            lock (operTypeAddonFilters)
            {
                if (!operTypeAddonFilters.TryGetValue(operationType, out factories))
                    return;

                factories = factories.ToList();
            }

            foreach (var factory in factories)
                AppendFilter(factory());
        }

        /// <summary>
        /// Lets an extension that stores more data on operations of a type offer a filter on it in
        /// the reports of that type.
        /// </summary>
        public static void RegisterOperTypeAddonFilter(OperationType operationType, Func<FilterBase> factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            lock (operTypeAddonFilters)
            {
                List<Func<FilterBase>> factories;
                if (!operTypeAddonFilters.TryGetValue(operationType, out factories))
                    operTypeAddonFilters[operationType] = factories = new List<Func<FilterBase>>();

                factories.Add(factory);
            }
        }

        /// <summary>
        /// The query the filters and the chosen order make: one condition per filter (valid when
        /// the user entered a value), with the configured price settings.
        /// </summary>
        public DataQuery GetDataQuery()
        {
            var dataQuery = ReportProvider.CreateDataQuery();
            foreach (var filter in filters)
                dataQuery.Filters.Add(filter.GetDataFilter());

            foreach (var order in orders)
                order.Apply(dataQuery);

            return dataQuery;
        }

        /// <summary>
        /// Runs the report for the query (see <see cref="GetDataQuery"/>) and returns its rows.
        /// </summary>
        public abstract DataQueryResult ExecuteReport(DataQuery dataQuery);

        public override string ToString()
        {
            return Name ?? ReportTypeName;
        }
    }
}
