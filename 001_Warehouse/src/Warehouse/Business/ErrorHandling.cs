using System;
using System.Diagnostics;
using System.IO;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// Writes errors to the error log in the user data folder and passes them on to the
    /// subscribers (the host forwards them to the feedback provider).
    /// </summary>
    public static class ErrorHandling
    {
        private const string LogFileName = "errors.log";
        private static readonly object logLock = new object();

        public static event Action<Exception, ErrorSeverity> ExceptionOccurred;

        public static event Action<string, ErrorSeverity> ErrorOccurred;

        /// <summary>
        /// Logs an exception; <paramref name="context"/> is a message or the object being processed.
        /// </summary>
        public static void LogException(Exception ex, object context = null, ErrorSeverity severity = ErrorSeverity.Error)
        {
            if (ex == null)
                return;

            string text = context == null ? ex.ToString() : context + Environment.NewLine + ex;
            WriteEntry(severity, text);
            ExceptionOccurred?.Invoke(ex, severity);
        }

        public static void LogError(string error, ErrorSeverity severity = ErrorSeverity.Error)
        {
            WriteEntry(severity, error);
            ErrorOccurred?.Invoke(error, severity);
        }

        private static void WriteEntry(ErrorSeverity severity, string text)
        {
            string entry = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, severity, text);
            Trace.WriteLine(entry);

            string folder = StoragePaths.UserAppDataFolder;
            if (string.IsNullOrEmpty(folder))
                return;

            try
            {
                lock (logLock)
                    File.AppendAllText(Path.Combine(folder, LogFileName), entry + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
