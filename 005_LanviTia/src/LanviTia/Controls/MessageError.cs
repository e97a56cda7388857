using System;
using Android.App;
using Warehouse.Business;

namespace LanviTia.Controls
{
    /// <summary>
    /// An error message over the current screen, with the error logged.
    /// </summary>
    internal static class MessageError
    {
        /// <summary>
        /// Logs the message (and the exception) with its severity and shows it with an OK button;
        /// with no current screen it is only logged. Safe to call from any thread.
        /// </summary>
        public static void ShowDialog(string message, ErrorSeverity severity = ErrorSeverity.Error, Exception exception = null)
        {
            if (exception != null)
                ErrorHandling.LogException(exception, message, severity);
            else
                ErrorHandling.LogError(message, severity);

            ApplicationDomain.Invoke(() =>
            {
                var activity = ApplicationDomain.CurrentActivity;
                if (activity == null || activity.IsFinishing)
                    return;

                new AlertDialog.Builder(activity)
                    .SetTitle(severity == ErrorSeverity.Warning ? Translator.GetString("Warning") : Translator.GetString("Error"))
                    .SetMessage(message)
                    .SetNeutralButton(Translator.GetString("OK"), (sender, e) => { })
                    .Show();
            });
        }
    }
}
