using System;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Entry of the application log
    /// </summary>
    public class ApplicationLogEntry
    {
        #region Properties
        private long m_Id;
        /// <summary>
        /// Id of the log entry
        /// </summary>
        [DbColumn(DataField.AppLogId)]
        public long Id
        {
            get { return this.m_Id; }
            set { this.m_Id = value; }
        }
        private string m_Message;
        /// <summary>
        /// Message of the log entry
        /// </summary>
        [DbColumn(DataField.AppLogMessage, 255)]
        public string Message
        {
            get { return this.m_Message; }
            set { this.m_Message = value; }
        }
        private int m_UserId;
        /// <summary>
        /// Id of the user associated to the log entry
        /// </summary>
        [DbColumn(DataField.AppLogUserId)]
        public int UserId
        {
            get { return this.m_UserId; }
            set { this.m_UserId = value; }
        }
        private DateTime m_TimeStamp;
        /// <summary>
        /// Datetime of the log entry
        /// </summary>
        [DbColumn(DataField.AppLogTimeStamp)]
        public DateTime TimeStamp
        {
            get { return this.m_TimeStamp; }
            set { this.m_TimeStamp = value; }
        }
        private string m_MessageSource;
        /// <summary>
        /// Message source of the log entry
        /// </summary>
        [DbColumn(DataField.AppLogMessageSource, 50)]
        public string MessageSource
        {
            get { return this.m_MessageSource; }
            set { this.m_MessageSource = value; }
        }
        #endregion Properties

        /// <summary>
        /// Creates a new log entry with the specified message, user id and datetime
        /// </summary>
        /// <param name="message">Message of the log entry</param>
        /// <param name="userId">The id of the user</param>
        /// <param name="timeStamp">Datetime of the log entry</param>
        /// <param name="source">Source of the entry - by default the entry source is the product name</param>
        public static void AddNew(string message, long? userId = null, DateTime? timeStamp = null, string source = null)
        {
            // The message is cut to 255 characters and the source to 50, matching the column sizes
            // declared on Message and MessageSource.
            if (message?.Length > 255)
            {
                message = message.Substring(0, 255);
            }
            // A missing user falls back to the logged-in user, and a missing time to
            // BusinessDomain.Now.
            if (!userId.HasValue)
            {
                userId = BusinessDomain.LoggedInUser.Id;
            }
            if (!timeStamp.HasValue)
            {
                timeStamp = BusinessDomain.Now;
            }
            if (source == null)
            {
                source = Data.DataHelper.ProductFullName + " desktop";
            }
            if (source?.Length > 50)
            {
                source = source.Substring(0, 50);
            }
            // Nothing is stored when no data access provider is set.
            BusinessDomain.DataAccessProvider?.AddApplicationLogEntry(message, userId.Value, timeStamp.Value, source);
        }

        private static string machineName;
        private static System.Net.IPAddress ipAddress;
        /// <summary>
        /// Adds a new detailed entry to the log.
        /// </summary>
        /// <param name="message">Message of the log entry.</param>
        /// <param name="userId">Optional parameter, the id of the user.</param>
        public static void AddNewDetailedMessage(string message, long? userId = null)
        {
            // Host name and IPv4 address are resolved once and cached in static fields. If
            // resolution fails or finds no IPv4 address, ipAddress stays null, the lookup is
            // retried on the next call, and "---" is logged meanwhile.
            if (ipAddress == null)
            {
                try
                {
                    // The host name is cached separately, so a retry repeats only the address
                    // lookup.
                    if (machineName == null)
                    {
                        machineName = System.Net.Dns.GetHostName();
                    }
                    // Only the first IPv4 address is kept, and IPv6 addresses are ignored.
                    ipAddress = System.Net.Dns.GetHostAddresses(machineName).FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                }
                catch (Exception ex)
                {
                    ErrorHandling.LogException(ex);
                }
            }
            // The format string goes through Translator, so a translation must keep the three
            // placeholders.
            var sb = string.Format(Translator.GetString("{0} hostname: {1} ip address: {2}"), message, machineName ?? "---", ipAddress?.ToString() ?? "---");
            AddNew(sb, userId ?? BusinessDomain.LoggedInUser.Id);
        }

        /// <summary>
        /// Returns the list of stored log entries
        /// </summary>
        /// <param name="userId">Optional parameter, the id of the user</param>
        /// <param name="maxEntries">Maximum number of log entries to be retrieved</param>
        /// <returns>Log entries that match the specified user id and maximum number of log entries</returns>
        public static Data.Model.LazyListModelBase<ApplicationLogEntry> GetLast(long? userId, int? maxEntries)
        {
            return BusinessDomain.DataAccessProvider.GetLastApplicationLogEntries<ApplicationLogEntry>(userId, maxEntries);
        }
    }
}
