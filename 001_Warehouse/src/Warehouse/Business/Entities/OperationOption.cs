using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Filters for operation lists and reports.
    /// </summary>
    [Flags]
    public enum OperationOption
    {
        None = 0,
        LoggedInUserOnly = 1,
        RestaurantLocationOnly = 2,
        Deleted = 4
    }
}
