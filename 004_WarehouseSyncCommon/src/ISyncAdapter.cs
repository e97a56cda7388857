/*
 * Base sync contract: read a tick count, fetch a batch of changes starting at an id, then load the
 * entities for a list of ChangeItem values. It also wipes all data, lists location management
 * pairs and finalizes a restore.
 */
namespace Warehouse.Sync.Common
{
	using System.Collections.Generic;

	public interface ISyncAdapter
	{
		long                                       GetCurrentTickCount();

		ChangeSet                                  GetChangeSet(long firstId, int batchSize);
		EntitySet                                  GetEntities(IList<ChangeItem> changes);

		void                                       WipeAllData();
		IEnumerable<KeyValuePair<long, string>>    GetAllLocationsManagement();
        void                                       FinalizeRestore();
	}
}
