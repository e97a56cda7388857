using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.AdvancedOperations.Business
{
    /// <summary>
    /// The lists of the advanced operations that a <see cref="DataQuery"/> selects.
    /// </summary>
    public static class DataQueryExtensions
    {
        /// <summary>
        /// The sales orders that pass the query's filters.
        /// </summary>
        public static LazyListModel<T> GetAllSalesOrders<T> ( this DataQuery dataQuery )
        {
            return Configuration.DataProviderExtender.GetAllSalesOrders<T> ( dataQuery );
        }

        /// <summary>
        /// The write-offs that pass the query's filters.
        /// </summary>
        public static LazyListModel<T> GetAllWriteOffs<T> ( this DataQuery dataQuery )
        {
            return Configuration.DataProviderExtender.GetAllWriteOffs<T> ( dataQuery );
        }
    }
}
