using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Data
{
    /// <summary>
    /// Named profiling instances. Each collects the time spent in named sections and reports it
    /// per period (since its last report).
    /// </summary>
    public class Profiler
    {
        private static readonly ConcurrentDictionary<string, Profiler> instances = new ConcurrentDictionary<string, Profiler>();

        private readonly object sync = new object();
        private readonly Dictionary<string, KeyValuePair<int, TimeSpan>> sections = new Dictionary<string, KeyValuePair<int, TimeSpan>>();
        private readonly Stopwatch period = Stopwatch.StartNew();

        private Profiler()
        {
        }

        /// <summary>
        /// Creates the named instance, or starts it over when it exists.
        /// </summary>
        public static Profiler CreateInstance(string name)
        {
            return instances[name] = new Profiler();
        }

        /// <summary>
        /// The named instance, or null when none was created.
        /// </summary>
        public static Profiler GetInstance(string name)
        {
            Profiler profiler;
            return instances.TryGetValue(name, out profiler) ? profiler : null;
        }

        /// <summary>
        /// Adds one run of the named section that took <paramref name="elapsed"/>.
        /// </summary>
        public void Add(string section, TimeSpan elapsed)
        {
            lock (sync)
            {
                KeyValuePair<int, TimeSpan> current;
                sections.TryGetValue(section, out current);
                sections[section] = new KeyValuePair<int, TimeSpan>(current.Key + 1, current.Value + elapsed);
            }
        }

        /// <summary>
        /// The report of the period since the last report, one line per section, and a new period.
        /// </summary>
        public string ToStringAndReset()
        {
            lock (sync)
            {
                StringBuilder report = new StringBuilder();
                report.AppendFormat(CultureInfo.InvariantCulture, "period: {0:F0} ms", period.Elapsed.TotalMilliseconds);
                foreach (var section in sections.OrderByDescending(s => s.Value.Value))
                    report.AppendFormat(CultureInfo.InvariantCulture, "\n{0}: {1} runs, {2:F0} ms", section.Key, section.Value.Key, section.Value.Value.TotalMilliseconds);

                sections.Clear();
                period.Restart();
                return report.ToString();
            }
        }
    }
}
