/*
 * Queue priority levels numbered 0 to 4 in order; unlike SyncPriority, the default value here is
 * Low.
 */
namespace Warehouse.Sync.Common
{

    public enum SyncQueuePriority : int
    {
        Low,
        Slow,
        Normal,
        High,
        Urgent
    }

}
