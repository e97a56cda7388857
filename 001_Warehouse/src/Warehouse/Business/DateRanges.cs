/*
 * Preset date ranges, relative to now, plus a user-defined Custom choice.
 */
namespace Warehouse.Business
{
    public enum DateRanges
    {
        /// <summary>
        /// Custom is 0, the default; each other member's value is its position, so Today is 1.
        /// </summary>
        Custom,
        Today,
        Past24h,
        Yesterday,
        ThisWeek,
        PastWeek,
        LastWeek,
        ThisMonth,
        PastMonth,
        LastMonth,
        ThisYear,
        PastYear,
        LastYear,
        ThisQuarter,
        PastQuarter,
        LastQuarter,
        LastYearAndThis,
        Past2Years,
        Last2Years,
        Last2YearsAndThis,
        Past3Years,
        Last3Years,
        Last3YearsAndThis
    }
}
