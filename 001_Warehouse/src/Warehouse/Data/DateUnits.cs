namespace Warehouse.Data
{
    /// <summary>
    /// Units of a period of time.
    /// </summary>
    public enum DateUnits
    {
        Day = 0,
        Week = 1,
        Month = 2,
        Year = 3
    }
}
