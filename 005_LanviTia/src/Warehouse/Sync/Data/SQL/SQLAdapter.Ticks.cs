namespace Warehouse.Sync.Data.SQL
{
    internal abstract partial class DatabaseAdapter<TProvider, TProvisioner>
    {
        /// <summary>
        /// The tick count to write back when the last sync tick setting was lost (e.g. the
        /// "configuration" rows were replaced by the server) and GetLastSyncTickCount has no
        /// cached value for this database either: 0, the start of the tracking table, so every
        /// local change is sent again rather than skipped.
        /// </summary>
        private long GetLastValidSyncTickCount ()
        {
            return 0;
        }
    }
}
