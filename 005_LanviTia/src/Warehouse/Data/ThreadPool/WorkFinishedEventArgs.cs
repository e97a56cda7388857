using System;

namespace Warehouse.Data.ThreadPool
{
    /// <summary>
    /// Tells that a job finished; Exception is what the job threw, or null.
    /// </summary>
    internal class WorkFinishedEventArgs : EventArgs
    {
        public WorkFinishedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
