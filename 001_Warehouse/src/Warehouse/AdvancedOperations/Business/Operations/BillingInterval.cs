/*
 * Enumerates two billing intervals; Daily is value 0, the default.
 */
namespace Warehouse.AdvancedOperations.Business.Operations
{
    public enum BillingInterval
    {
        Daily, Hourly
    }
}
