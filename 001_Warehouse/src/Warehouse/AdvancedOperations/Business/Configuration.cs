/*
 * Lazily creates one shared extender and, on every read, rebinds it to the current domain data
 * access provider before returning it.
 */
namespace Warehouse.AdvancedOperations.Business
{
    using Warehouse.AdvancedOperations.Business.Data;
    using Warehouse.Business;

    /// <summary>
    /// Configuration class
    /// </summary>
    public class Configuration
    {
        #region Fields

        private static IDataAccessExtender _access;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the DataProviderExtender
        /// </summary>
        public static IDataAccessExtender DataProviderExtender
        {
            get
            {
                if (_access == null)
                {
                    _access = new BookedGuestsReportExtender();
                }
                // This is set on each access, not once at creation, so a provider replaced after
                // first use still reaches the shared extender.
                _access.Provider = BusinessDomain.DataAccessProvider;
                return _access;
            }
        }
        #endregion
    }
}
