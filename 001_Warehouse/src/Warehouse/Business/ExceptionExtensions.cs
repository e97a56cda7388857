using System;

namespace Warehouse.Business
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Writes the exception to the error log, as <see cref="ErrorHandling.LogException"/>.
        /// </summary>
        public static void LogException(this Exception ex, ErrorSeverity severity = ErrorSeverity.Error)
        {
            ErrorHandling.LogException(ex, null, severity);
        }

        /// <summary>
        /// Writes the exception to the error log with a context object, as <see cref="ErrorHandling.LogException"/>.
        /// </summary>
        public static void LogException(this Exception ex, object context, ErrorSeverity severity)
        {
            ErrorHandling.LogException(ex, context, severity);
        }
    }
}
