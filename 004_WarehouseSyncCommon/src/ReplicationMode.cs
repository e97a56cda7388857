/*
 * Replication mode of a replica: FullSync is 0 and ReadOnly is 1.
 */
namespace Warehouse.Sync.Common
{
	public enum  ReplicationMode : int
	{
		FullSync,
		ReadOnly
	}
}
