namespace Warehouse.AdvancedOperations.Business.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds information about the usage of a document on a per hour basis
    /// </summary>
    public class DateTimeHourlyUsageContainer
    {
        #region Fields
        /// <summary>
        /// Keys are always whole hours produced by AdjustForHour, so any time within an hour reads
        /// and writes the same counter.
        /// </summary>
        private readonly Dictionary<DateTime, int> _usage = new Dictionary<DateTime, int>();
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets/sets the usage at the specified date time
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public int this[DateTime dateTime]
        {
            get
            {
                // An hour that was never set counts as zero usage.
                if (!_usage.TryGetValue(AdjustForHour(dateTime), out var value))
                {
                    return 0;
                }
                return value;
            }

            set
            {
                _usage[AdjustForHour(dateTime)] = value;
            }
        }
        #endregion

        /// <summary>
        /// Drops minutes, seconds and smaller parts: 14:37:20 on a day becomes 14:00 on that day.
        /// The DateTimeKind is kept, so the same hour in different kinds is a different key.
        /// </summary>
        private static DateTime AdjustForHour(DateTime dateTime)
        {
            return dateTime.Date.AddHours(dateTime.Hour);
        }

        /// <summary>
        /// Sets all hours as in use
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public void SetRangeInUse(DateTime from, DateTime to)
        {
            // A reversed range adds nothing.
            if (from > to)
            {
                return;
            }

            // The end hour is excluded. From 09:30 to 11:15 counts the hours starting 09:00 and
            // 10:00. A range inside one hour, such as 09:10 to 09:50, counts nothing.
            for (var dt = AdjustForHour(from); dt < AdjustForHour(to); dt = dt.AddHours(1))
            {
                var adjusted = dt;
                // Each call adds one to every covered hour, so overlapping bookings stack. Two
                // bookings covering 10:00 leave that hour at 2.
                this[adjusted] = this[adjusted] + 1;
            }
        }

        /// <summary>
        /// Gets the max usage across the entire container
        /// </summary>
        /// <returns></returns>
        public int GetMaxUsage()
        {
            // Max would throw on an empty dictionary, so an empty container reports zero.
            if (_usage.Count == 0)
            {
                return 0;
            }
            return _usage.Max(pair => pair.Value);
        }

        /// <summary>
        /// Gets the max usage between the specified time period
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public int GetMaxUsage(DateTime from, DateTime to)
        {
            // The end hour is excluded here in the same way as in SetRangeInUse, so a booking's
            // own range is measured over exactly the hours it adds. A reversed range returns zero.
            if (_usage.Count == 0)
            {
                return 0;
            }

            var result = 0;
            for (var dt = AdjustForHour(from); dt < AdjustForHour(to); dt = dt.AddHours(1))
            {
                var usage = this[dt];
                if (usage > result)
                {
                    result = usage;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the usage at the specified hour
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public int GetUsageAt(DateTime dateTime)
        {
            if (!_usage.TryGetValue(AdjustForHour(dateTime), out var result))
            {
                return 0;
            }
            return result;
        }
    }
}
