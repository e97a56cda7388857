/*
 * Exception that wraps a lower-level failure and reports that the DROP command was denied to the
 * current user.
 */
namespace Warehouse.Sync.Data
{
    using System;

    internal class DropCommandDeniedException : Exception
    {
        #region Constructors

        public DropCommandDeniedException(Exception innerException)
            : base("DROP command denied to the current user!", innerException)
        {
        }
        #endregion
    }
}
