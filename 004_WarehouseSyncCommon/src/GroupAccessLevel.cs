/*
 * Access levels for a group, numbered from zero in declared order.
 */
namespace Warehouse.Sync.Common
{
	public enum  GroupAccessLevel : int
	{
		/// <summary>
		/// Administrator is 0 and NoAccess is 6, so reordering members changes their numeric
		/// values.
		/// </summary>
		Administrator,
		Manager,
		ReadWrite,
		ReadOnly,
		LocalDataOnly,
		ReadOnlyLocalDataOnly,
		NoAccess
	}
}
