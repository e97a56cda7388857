/*
 * String status values for a group sync; each value equals its constant's name.
 */
namespace Warehouse.Sync.Common
{
	public static class GroupSyncStatus
	{
		public const string Idle = "Idle";
		public const string GettingData = "GettingData";
		public const string MergingData = "MergingData";
		public const string Error = "Error";
	}
}
