using Warehouse.AdvancedOperations.Business.Data;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class BookingUsage
    {
        /// <summary>
        /// The data access of the advanced operations, as operations reach it.
        /// </summary>
        private static IDataAccessExtender DataProviderExtender
        {
            get { return Configuration.DataProviderExtender; }
        }
    }
}
