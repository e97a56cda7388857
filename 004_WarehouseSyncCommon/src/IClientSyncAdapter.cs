/*
 * Client-side sync contract that extends ISyncAdapter with paged enumeration and saving of
 * entities. It adds paired getters and setters for replica state: id, last sync tick count,
 * initialized flag, managing replica per location and last sync time. Long operations take a
 * progress value or handler so callers can report work.
 */
namespace Warehouse.Sync.Common
{
	using System;
	using System.Collections.Generic;

	public interface IClientSyncAdapter : ISyncAdapter
	{
		/// <summary>
		/// Enumeration is cursor-based, so repeated calls with the returned state walk the whole
		/// set in batches of batchSize.
		/// </summary>
		EntitySet GetAllEntities(EnumerationCursor cursor, int batchSize, double progress);
		/// <summary>
		/// Boolean flags choose change tracking, relation fixing and asynchronous saving; progress
		/// here is a plain double, not a callback.
		/// </summary>
		void SaveEntities(IList<EntityItem> entities, bool trackChanges, bool fixRelations, double progress, bool async);

		string    LastError { get; }
		bool      ConfigChanged { get; set; }

		/// <summary>
		/// The nullable return lets an implementation report that no replica id is set.
		/// </summary>
		Guid?     GetReplicaId(bool throwDatabaseConnectionExceptions = false);
		void      SetReplicaId(Guid id);

		long      GetLastSyncTickCount();
		void      SetLastSyncTickCount(long tick);

		long      CleanupChanges(long firstId, long lastId);

		string    GetSchemaVersion();

		void      SetReplicaInitialized(bool state);
		bool      GetReplicaInitialized();

		Guid?     GetManagingReplicaForLocation(long locationId);
		void      SetManagingReplicaForLocation(long locationId, Guid replicaId);

		bool      GetUsesLots();

		void      SetError(string error);

		QueryResult ExecuteQuery(string query);

		/// <summary>
		/// Parameters arrive as a name-to-object dictionary, and the outcome comes back as an
		/// OptimizationResultType value.
		/// </summary>
		OptimizationResultType   DeletePeriod(Dictionary<string, object> pars, Action<double> progressHandler);
		OptimizationResultType   RestoreDeletedPeriod();

		DateTime? GetLastSyncTime();
		void      SetLastSyncTime(DateTime dateTime);
	}
}
