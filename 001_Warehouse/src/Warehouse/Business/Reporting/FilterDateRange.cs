using System;
using System.Globalization;
using Warehouse.Data;

namespace Warehouse.Business.Reporting
{
    /// <summary>
    /// A date filter: the rows whose date lies in a period, either a preset one
    /// (<see cref="DateRanges"/>, counted from today when the query is made) or two dates the user
    /// picked. Whole days: the period runs from the start of <see cref="FromDate"/> to the end of
    /// <see cref="ToDate"/>. An unset side is DateTime.MinValue and is open.
    /// </summary>
    public class FilterDateRange : FilterBase
    {
        private DateTime fromDate = DateTime.MinValue;
        private DateTime toDate = DateTime.MinValue;

        /// <param name="required">False fixes the column's visibility, as the first flag of every filter.</param>
        /// <param name="allowMinMaxDateRanges">Whether the date column is in the result, as the second flag of every filter.</param>
        /// <param name="fieldFunction">The label shown for the filter.</param>
        /// <param name="fields">The date fields the filter applies to.</param>
        public FilterDateRange(bool required, bool allowMinMaxDateRanges, DataFilterLabel fieldFunction, params DbField[] fields)
            : base(required, allowMinMaxDateRanges, fieldFunction, fields)
        {
            DateRange = DateRanges.Custom;
        }

        /// <summary>
        /// The preset period, or Custom for the picked dates.
        /// </summary>
        public DateRanges DateRange { get; private set; }

        /// <summary>
        /// True keeps the time of day of the dates (see <see cref="FilterDateTimeRange"/>).
        /// </summary>
        protected virtual bool UsesTime
        {
            get { return false; }
        }

        public DateTime FromDate
        {
            get
            {
                RefreshPreset();
                return fromDate;
            }
            set
            {
                DateRange = DateRanges.Custom;
                fromDate = Normalize(value);
            }
        }

        public DateTime ToDate
        {
            get
            {
                RefreshPreset();
                return toDate;
            }
            set
            {
                DateRange = DateRanges.Custom;
                toDate = Normalize(value);
            }
        }

        public override bool IsValid
        {
            get { return FromDate != DateTime.MinValue || ToDate != DateTime.MinValue; }
        }

        /// <summary>
        /// Sets the period to a preset one; Custom keeps the dates as they are.
        /// </summary>
        public void SetDateRange(DateRanges dateRange)
        {
            DateRange = dateRange;
            RefreshPreset();
        }

        public override void Clear()
        {
            base.Clear();
            DateRange = DateRanges.Custom;
            fromDate = DateTime.MinValue;
            toDate = DateTime.MinValue;
        }

        /// <summary>
        /// The period in words: the preset's name, or the picked dates.
        /// </summary>
        public string GetExplanation()
        {
            if (DateRange != DateRanges.Custom)
                return GetDateRangeName(DateRange);

            var from = FromDate;
            var to = ToDate;
            if (from == DateTime.MinValue && to == DateTime.MinValue)
                return string.Empty;

            return string.Format("{0} - {1}", FormatDate(from), FormatDate(to));
        }

        private string FormatDate(DateTime date)
        {
            if (date == DateTime.MinValue)
                return "...";

            return UsesTime ? BusinessDomain.GetFormattedDateTime(date) : BusinessDomain.GetFormattedDate(date);
        }

        protected override DataFilterLogic GetLogic()
        {
            return DataFilterLogic.InRange;
        }

        /// <summary>
        /// The first and the last moment of the period as DateTime values (whole days: the end of
        /// <see cref="ToDate"/>); an unset side is DateTime.MinValue.
        /// </summary>
        protected override object[] GetValues()
        {
            var to = ToDate;
            if (!UsesTime && to != DateTime.MinValue)
                to = to.Date.AddDays(1).AddTicks(-1);

            return new object[] { FromDate, to };
        }

        protected override void SetValues(DataFilterLogic logic, object[] values)
        {
            FromDate = values.Length > 0 && values[0] is DateTime ? (DateTime)values[0] : DateTime.MinValue;
            ToDate = values.Length > 1 && values[1] is DateTime ? (DateTime)values[1] : DateTime.MinValue;
            if (values.Length > 2 && values[2] is DateRanges)
                SetDateRange((DateRanges)values[2]);
        }

        private DateTime Normalize(DateTime value)
        {
            return UsesTime || value == DateTime.MinValue ? value : value.Date;
        }

        private void RefreshPreset()
        {
            if (DateRange == DateRanges.Custom)
                return;

            DateTime from;
            DateTime to;
            GetPeriod(DateRange, DateTime.Now, out from, out to);
            fromDate = UsesTime ? from : from.Date;
            toDate = UsesTime ? to : to.Date;
        }

        /// <summary>
        /// The first and the last moment of a preset period as seen at <paramref name="now"/>. Past
        /// periods count back from now; Last periods are the previous calendar ones.
        /// </summary>
        public static void GetPeriod(DateRanges dateRange, DateTime now, out DateTime from, out DateTime to)
        {
            var today = now.Date;
            var endOfToday = today.AddDays(1).AddTicks(-1);
            var weekStart = today.AddDays(-(((int)today.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));
            var monthStart = new DateTime(today.Year, today.Month, 1);
            var quarterStart = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1);
            var yearStart = new DateTime(today.Year, 1, 1);

            switch (dateRange)
            {
                case DateRanges.Today:
                    from = today;
                    to = endOfToday;
                    break;
                case DateRanges.Past24h:
                    from = now.AddHours(-24);
                    to = now;
                    break;
                case DateRanges.Yesterday:
                    from = today.AddDays(-1);
                    to = today.AddTicks(-1);
                    break;
                case DateRanges.ThisWeek:
                    from = weekStart;
                    to = weekStart.AddDays(7).AddTicks(-1);
                    break;
                case DateRanges.PastWeek:
                    from = today.AddDays(-7);
                    to = endOfToday;
                    break;
                case DateRanges.LastWeek:
                    from = weekStart.AddDays(-7);
                    to = weekStart.AddTicks(-1);
                    break;
                case DateRanges.ThisMonth:
                    from = monthStart;
                    to = monthStart.AddMonths(1).AddTicks(-1);
                    break;
                case DateRanges.PastMonth:
                    from = today.AddMonths(-1);
                    to = endOfToday;
                    break;
                case DateRanges.LastMonth:
                    from = monthStart.AddMonths(-1);
                    to = monthStart.AddTicks(-1);
                    break;
                case DateRanges.ThisQuarter:
                    from = quarterStart;
                    to = quarterStart.AddMonths(3).AddTicks(-1);
                    break;
                case DateRanges.PastQuarter:
                    from = today.AddMonths(-3);
                    to = endOfToday;
                    break;
                case DateRanges.LastQuarter:
                    from = quarterStart.AddMonths(-3);
                    to = quarterStart.AddTicks(-1);
                    break;
                case DateRanges.ThisYear:
                    from = yearStart;
                    to = yearStart.AddYears(1).AddTicks(-1);
                    break;
                case DateRanges.PastYear:
                    from = today.AddYears(-1);
                    to = endOfToday;
                    break;
                case DateRanges.LastYear:
                    from = yearStart.AddYears(-1);
                    to = yearStart.AddTicks(-1);
                    break;
                case DateRanges.LastYearAndThis:
                    from = yearStart.AddYears(-1);
                    to = yearStart.AddYears(1).AddTicks(-1);
                    break;
                case DateRanges.Past2Years:
                    from = today.AddYears(-2);
                    to = endOfToday;
                    break;
                case DateRanges.Last2Years:
                    from = yearStart.AddYears(-2);
                    to = yearStart.AddTicks(-1);
                    break;
                case DateRanges.Last2YearsAndThis:
                    from = yearStart.AddYears(-2);
                    to = yearStart.AddYears(1).AddTicks(-1);
                    break;
                case DateRanges.Past3Years:
                    from = today.AddYears(-3);
                    to = endOfToday;
                    break;
                case DateRanges.Last3Years:
                    from = yearStart.AddYears(-3);
                    to = yearStart.AddTicks(-1);
                    break;
                case DateRanges.Last3YearsAndThis:
                    from = yearStart.AddYears(-3);
                    to = yearStart.AddYears(1).AddTicks(-1);
                    break;
                default:
                    from = DateTime.MinValue;
                    to = DateTime.MinValue;
                    break;
            }
        }

        /// <summary>
        /// The name of a preset period as shown to the user.
        /// </summary>
        public static string GetDateRangeName(DateRanges dateRange)
        {
            switch (dateRange)
            {
                case DateRanges.Today:
                    return Translator.GetString("Today");
                case DateRanges.Past24h:
                    return Translator.GetString("Past 24 hours");
                case DateRanges.Yesterday:
                    return Translator.GetString("Yesterday");
                case DateRanges.ThisWeek:
                    return Translator.GetString("This week");
                case DateRanges.PastWeek:
                    return Translator.GetString("Past week");
                case DateRanges.LastWeek:
                    return Translator.GetString("Last week");
                case DateRanges.ThisMonth:
                    return Translator.GetString("This month");
                case DateRanges.PastMonth:
                    return Translator.GetString("Past month");
                case DateRanges.LastMonth:
                    return Translator.GetString("Last month");
                case DateRanges.ThisYear:
                    return Translator.GetString("This year");
                case DateRanges.PastYear:
                    return Translator.GetString("Past year");
                case DateRanges.LastYear:
                    return Translator.GetString("Last year");
                case DateRanges.ThisQuarter:
                    return Translator.GetString("This quarter");
                case DateRanges.PastQuarter:
                    return Translator.GetString("Past quarter");
                case DateRanges.LastQuarter:
                    return Translator.GetString("Last quarter");
                case DateRanges.LastYearAndThis:
                    return Translator.GetString("Last year and this");
                case DateRanges.Past2Years:
                    return Translator.GetString("Past 2 years");
                case DateRanges.Last2Years:
                    return Translator.GetString("Last 2 years");
                case DateRanges.Last2YearsAndThis:
                    return Translator.GetString("Last 2 years and this");
                case DateRanges.Past3Years:
                    return Translator.GetString("Past 3 years");
                case DateRanges.Last3Years:
                    return Translator.GetString("Last 3 years");
                case DateRanges.Last3YearsAndThis:
                    return Translator.GetString("Last 3 years and this");
                default:
                    return Translator.GetString("Custom");
            }
        }
    }
}
