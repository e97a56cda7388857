/*
 * Enumerates two quantity multipliers; One is value 0, the default.
 */
namespace Warehouse.AdvancedOperations.Business.Operations
{
    public enum QuantityMultiplier
    {
        One, PerAdult
    }
}
