using System;

namespace Warehouse.Business
{
    /// <summary>
    /// Carries an exception to event handlers; only the constructor sets it.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
