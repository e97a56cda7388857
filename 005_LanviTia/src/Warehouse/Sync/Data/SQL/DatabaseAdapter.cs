using System.Collections.Generic;
using Warehouse.Data;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data.SQL;
using Warehouse.Sync.Common;
using Warehouse.Business.Operations;

namespace Warehouse.Sync.Data.SQL
{
    /// <summary>
	/// Base class for all SQL synchronizing adapters: client, web and server.
	/// Methods (and their parameters) are implemented exactly as the <see cref="ISyncAdapter"/> interface prescribes.
	/// </summary>
	internal abstract partial class DatabaseAdapter<TProvider, TProvisioner>
     : DatabaseAdapterBase, IClientManagingAdapter, IClientSyncAdapter, ISyncAdapter, ISyncProvisioner // Support managing replica checks on client
	{

        #region IClientManagingAdapter Implementation

        /// <summary>
        /// The explicit interface members only forward to the base class, so the managing-replica
        /// checks are reachable through IClientManagingAdapter without becoming public members of
        /// this class.
        /// </summary>
        Dictionary<long, string> IClientManagingAdapter.LocationsManagement
        {
            get { return base.LocationsManagement; }
        }

        HashSet<long> IClientManagingAdapter.AllLocalLocations
        {
            get { return base.AllLocalLocations; }
        }

        /// <summary>
        /// Callers should pair this with DisablePendingOperationsProcessing; the state lives in the
        /// base class.
        /// </summary>
        void IClientManagingAdapter.EnablePendingOperationsProcessing()
        {
            base.EnablePendingOperationsProcessing();
        }

        void IClientManagingAdapter.DisablePendingOperationsProcessing()
        {
            base.DisablePendingOperationsProcessing();
        }

        #endregion

    }
}
