/*
 * Joins client sync, the base sync adapter and provisioning into one contract. It adds location
 * ownership data, cache clearing, custom command handlers and on/off control of pending
 * operations.
 */
namespace Warehouse.Sync.Common
{
	using System.Collections.Generic;

	public interface IClientManagingAdapter : IClientSyncAdapter, ISyncAdapter, ISyncProvisioner
	{
		Dictionary<long, string>      LocationsManagement { get; }
		HashSet<long>                 AllLocalLocations   { get; }

		/// <summary>
		/// Write-only, so callers can assign handlers but cannot read them back through this
		/// interface.
		/// </summary>
		ISyncCommandHandler[]         CustomSyncCommandHandlers { set; }

		void ClearCaches();
		void EnablePendingOperationsProcessing();
		void DisablePendingOperationsProcessing();
	}
}
