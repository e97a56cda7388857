/*
 * String status values for web store sync; each equals its constant's name, and Idle and Error
 * have the same text as in GroupSyncStatus.
 */
namespace Warehouse.Sync.Common
{
	public static class WebStoreStatus
	{
		public const string Idle = "Idle";
		public const string GettingWebStoreData = "GettingWebStoreData";
		public const string MergingWebStoreData = "MergingWebStoreData";
		public const string Error = "Error";
	}
}
