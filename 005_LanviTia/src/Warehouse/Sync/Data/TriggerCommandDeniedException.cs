/*
 * Exception that wraps a lower-level failure and reports that the TRIGGER command was denied to
 * the current user.
 */
namespace Warehouse.Sync.Data
{
    using System;

    internal class TriggerCommandDeniedException : Exception
    {
        #region Constructors

        public TriggerCommandDeniedException(Exception innerException)
            : base("TRIGGER command denied to the current user!", innerException)
        {
        }
        #endregion
    }
}
