using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Warehouse.Business;

namespace LanviTia.Feedback.Matomo
{
    /// <summary>
    /// Sends usage events and errors to a Matomo server through its HTTP tracking API (one GET request per
    /// event, with idsite, rec=1 and the event fields). Requests are sent one by one on a background thread;
    /// failed requests are dropped. With no tracker address set (MatomoConfiguration) nothing is sent.
    /// </summary>
    public class MatomoProvider : IFeedbackProvider
    {
        /// <summary>
        /// Unbounded, so Enqueue never blocks the caller.
        /// </summary>
        private readonly BlockingCollection<Dictionary<string, string>> queue = new BlockingCollection<Dictionary<string, string>>();
        /// <summary>
        /// Bounds how long an unreachable server holds the single sender thread.
        /// </summary>
        private readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>
        /// One random visitor per provider instance: a 32-character hex GUID cut to 16 characters.
        /// </summary>
        private readonly string visitorId = Guid.NewGuid().ToString("N").Substring(0, 16);
        private readonly Thread sender;

        public MatomoProvider()
        {
            // A background thread does not keep the process alive at exit.
            sender = new Thread(Send) { Name = "Matomo Feedback", IsBackground = true };
            sender.Start();
        }

        public void InitFirstTimeUse()
        {
            TrackEvent("Application", "FirstTimeUse");
        }

        public void TrackPageOpened(string pageName)
        {
            Enqueue(new Dictionary<string, string> { { "action_name", pageName }, { "url", "app://lanvitia/" + pageName } });
        }

        public void TrackEvent(string category, string eventName)
        {
            Enqueue(new Dictionary<string, string> { { "e_c", category }, { "e_a", eventName } });
        }

        public void TrackError(string description, ErrorSeverity severity)
        {
            Enqueue(new Dictionary<string, string> { { "e_c", "Error" }, { "e_a", severity.ToString() }, { "e_n", description } });
        }

        public void TrackException(string description, ErrorSeverity severity)
        {
            Enqueue(new Dictionary<string, string> { { "e_c", "Exception" }, { "e_a", severity.ToString() }, { "e_n", description } });
        }

        public void Dispose()
        {
            // Ends the sending loop once the queue drains. Join waits up to 5 s, and then the
            // client is disposed whether or not the thread has finished.
            queue.CompleteAdding();
            sender.Join(5000);
            client.Dispose();
        }

        private void Enqueue(Dictionary<string, string> fields)
        {
            // Events after Dispose are dropped; the catch covers adding being completed between
            // this check and Add.
            if (queue.IsAddingCompleted)
                return;

            // rand keeps each request URL unique. h, m and s record the local time the event
            // happened, not when it is sent.
            fields["rand"] = Guid.NewGuid().ToString("N");
            fields["_id"] = visitorId;
            fields["h"] = DateTime.Now.Hour.ToString(CultureInfo.InvariantCulture);
            fields["m"] = DateTime.Now.Minute.ToString(CultureInfo.InvariantCulture);
            fields["s"] = DateTime.Now.Second.ToString(CultureInfo.InvariantCulture);
            try
            {
                queue.Add(fields);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Send()
        {
            // Blocks until an event arrives or adding is completed and the queue is empty.
            foreach (Dictionary<string, string> fields in queue.GetConsumingEnumerable())
            {
                try
                {
                    MatomoConfiguration config = MatomoConfiguration.Addin;
                    // Events taken while no address is set are dropped, not kept for later.
                    if (string.IsNullOrWhiteSpace(config.MatomoTrackerUrl))
                        continue;

                    fields["idsite"] = config.MatomoSiteId;
                    fields["rec"] = "1";
                    fields["apiv"] = "1";
                    // A null value is sent as an empty parameter.
                    string query = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? string.Empty)));
                    // Joined with "&" when the configured address already has a query.
                    string url = config.MatomoTrackerUrl + (config.MatomoTrackerUrl.Contains("?") ? "&" : "?") + query;
                    // Waiting sends the requests one at a time, in queue order.
                    client.GetAsync(url).Wait();
                }
                catch (Exception)
                {
                    // Feedback is best effort; an unreachable tracker must not disturb the application.
                }
            }
        }
    }
}
