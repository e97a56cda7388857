namespace Warehouse.Data
{
    /// <summary>
    /// What a newly created database is filled with.
    /// </summary>
    public enum CreateDatabaseType
    {
        BlankDatabase = 0,
        BlankDatabaseMaximumRecycling = 1,
        RestaurantSample = 2,
        Mobile = 3,
        Blank = BlankDatabase,
        SampleRestaurantData = RestaurantSample
    }
}
