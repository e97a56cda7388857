namespace Warehouse.Business.Entities
{
    /// <summary>
    /// How far back a user may see operations.
    /// </summary>
    public enum UserAccessPeriod
    {
        Any = 0,
        Today,
        Yesterday,
        Past3Days,
        Past5Days,
        Past7Days,
        ThisWeek,
        Past15Days,
        ThisMonth,
        PastMonth,
        ThisYear,
        PastYear
    }
}
