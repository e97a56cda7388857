/*
 * Units for an optimization period, from Days (0) to Years (3).
 */
namespace Warehouse.Sync.Common
{

    public enum OptimizationPeriodType : int
    {
        Days,
        Weeks,
        Months,
        Years
    }
}
