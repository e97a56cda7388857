using System;

namespace Data
{
    /// <summary>
    /// The data helper as code outside the Warehouse namespaces names it; see
    /// <see cref="Warehouse.Data.DataHelper"/>.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// Runs the action on a background thread; an exception it throws is logged.
        /// </summary>
        public static void FireAndForget(Action action)
        {
            Warehouse.Data.DataHelper.FireAndForget(action);
        }
    }
}
