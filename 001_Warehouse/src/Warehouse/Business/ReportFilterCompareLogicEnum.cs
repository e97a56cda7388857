namespace Warehouse.Business
{
    /// <summary>
    /// How a report filter compares a column with its value.
    /// </summary>
    public enum ReportFilterCompareLogicEnum
    {
        Contains,
        HigherThan,
        DifferentAndNotEmpty,
        NotEmpty,
        ExceptToday,
        TimeSpan
    }
}
