namespace Warehouse.Data
{
    /// <summary>
    /// Order of the rows of a query. The short lower-case names are the same directions.
    /// </summary>
    public enum SortDirection
    {
        Ascending = 0,
        Descending = 1,
        asc = Ascending,
        desc = Descending
    }
}
