using Warehouse.AdvancedOperations.Business.Data;

namespace Warehouse.Business.Operations
{
    public partial class Operation<T1, T2>
    {
        /// <summary>
        /// The data access of the advanced operations (returns, orders, bookings).
        /// </summary>
        protected static IDataAccessExtender DataProviderExtender
        {
            get { return Warehouse.AdvancedOperations.Business.Configuration.DataProviderExtender; }
        }
    }
}
