/*
 * Optimization states; Active is zero and the server stages follow in declared order.
 */
namespace Warehouse.Sync.Common
{
    public enum OptimizationStatus : int
    {
        Active,
        ServerOptimizationsRequested,
        ServerOptimizationsScheduled,
        ServerOptimizationsReady,
        ServerOptimizationsCleanupScheduled        
    }
}
