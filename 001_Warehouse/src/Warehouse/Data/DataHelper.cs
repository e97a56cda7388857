using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using Warehouse.Business;

namespace Warehouse.Data
{
    /// <summary>
    /// Product facts and small helpers of the data layer: background work, gzip, e-mail address
    /// checks, and the events through which field values pass on their way to and from the
    /// database.
    /// </summary>
    public static class DataHelper
    {
        private static readonly object asyncCommandLock = new object();
        private static Task asyncCommand = Task.FromResult(0);

        public static string ProductName { get; set; }

        public static string ProductFullName { get; set; }

        public static string CompanyName { get; set; }

        public static string CompanyWebSite { get; set; }

        public static string ProductSupportEmail { get; set; }

        public static string FeedbackServiceUrl { get; set; }

        /// <summary>
        /// Raised for each field value read from the database; handlers may change the value.
        /// </summary>
        public static event EventHandler<DbFieldEventArgs> GettingValueFromDb;

        /// <summary>
        /// Raised for each field value about to be written to the database; handlers may change
        /// the value.
        /// </summary>
        public static event EventHandler<DbFieldEventArgs> SettingValueToDb;

        /// <summary>
        /// Raised when a stored value is compared with a new one, so that both are in the same form.
        /// </summary>
        public static event EventHandler<DbFieldEventArgs> CheckingValueIsModified;

        /// <summary>
        /// Passes a value read from the database through <see cref="GettingValueFromDb"/>.
        /// </summary>
        public static object OnGettingValueFromDb(DbField field, object value)
        {
            return Raise(GettingValueFromDb, field, value, null);
        }

        /// <summary>
        /// Passes a value to be written to the database through <see cref="SettingValueToDb"/>.
        /// </summary>
        public static object OnSettingValueToDb(DbField field, object value, int? maxLength)
        {
            return Raise(SettingValueToDb, field, value, maxLength);
        }

        /// <summary>
        /// Passes a value to be compared with a stored one through <see cref="CheckingValueIsModified"/>.
        /// </summary>
        public static object OnCheckingValueIsModified(DbField field, object value)
        {
            return Raise(CheckingValueIsModified, field, value, null);
        }

        private static object Raise(EventHandler<DbFieldEventArgs> handler, DbField field, object value, int? maxLength)
        {
            if (handler == null)
                return value;

            DbFieldEventArgs args = new DbFieldEventArgs(field) { Value = value, MaxLength = maxLength };
            handler(null, args);
            return args.Value;
        }

        /// <summary>
        /// Runs the action on a background thread. An exception it throws is logged, not passed on.
        /// </summary>
        public static void FireAndForget(Action action)
        {
            if (action == null)
                return;

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Runs the command in the background after the commands started before it.
        /// </summary>
        public static void StartAsyncCommand(Action command)
        {
            if (command == null)
                return;

            lock (asyncCommandLock)
            {
                asyncCommand = asyncCommand.ContinueWith(previous =>
                {
                    try
                    {
                        command();
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex);
                    }
                }, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Waits until every command started by <see cref="StartAsyncCommand"/> has finished.
        /// </summary>
        public static void WaitAsyncCommandFinished()
        {
            Task pending;
            lock (asyncCommandLock)
                pending = asyncCommand;

            pending.Wait();
        }

        /// <summary>
        /// True when the exception, or one of its inner exceptions, is a <typeparamref name="T"/>.
        /// </summary>
        public static bool HasException<T>(Exception exception) where T : Exception
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is T)
                    return true;

                AggregateException aggregate = current as AggregateException;
                if (aggregate != null && aggregate.InnerExceptions.Any(HasException<T>))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Unpacks gzip-compressed bytes.
        /// </summary>
        public static byte[] GUnZip(byte[] data)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// True when <paramref name="emails"/> is a valid e-mail address or, when
        /// <paramref name="allowMultiple"/>, a list of them separated by ',' or ';'.
        /// </summary>
        public static bool IsValidEmail(string emails, bool allowMultiple)
        {
            if (string.IsNullOrWhiteSpace(emails))
                return false;

            string[] addresses = allowMultiple ?
                emails.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries) :
                new[] { emails };

            if (addresses.Length == 0)
                return false;

            foreach (string address in addresses)
            {
                string trimmed = address.Trim();
                try
                {
                    MailAddress parsed = new MailAddress(trimmed);
                    if (parsed.Address != trimmed || parsed.Host.IndexOf('.') <= 0)
                        return false;
                }
                catch (FormatException)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
