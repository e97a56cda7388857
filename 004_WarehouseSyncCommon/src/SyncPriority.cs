/*
 * Priority with explicit values: Low is −1, Normal is 0 and High is 1. The default is Normal, and
 * a higher number means a higher priority.
 */
namespace Warehouse.Sync.Common
{
	public enum SyncPriority : int
	{
		Low     = -1,
		Normal  =  0,
		High    =  1
	}
}
