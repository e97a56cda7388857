/*
 * Fits the shared SQL sync adapter to a SQLite provider. Provisioning info always records big IDs
 * whatever is requested, and the auto-ID switch is the AutoIdDisabled row in `syncdata`, which the
 * SQLite triggers read.
 */
using Warehouse.Data;
using Warehouse.Data.SQLite;
using Warehouse.Sync.Common;
using Warehouse.Sync.Data.SQL;
using DataProvider = Warehouse.Data.SQLite.DataProvider;

namespace Warehouse.Sync.Data.SQLite
{
    internal class DatabaseAdapter : DatabaseAdapter<DataProvider, Provisioner>
    {
        public DatabaseAdapter(DataProvider db) : base(db) { }

        protected override Provisioner GetNewProvisioner()
        {
            return new Provisioner(db);
        }

        protected override void SetProvisioningInfo(int offset, int step, bool useBigIds)
        {
            // The caller's useBigIds is ignored and true is always passed.
            base.SetProvisioningInfo(offset, step, true);
        }

        protected override void EnableAutoIdTrigger()
        {
            // Setting 0 re-enables ID generation, and INSERT OR REPLACE creates the row if it is
            // missing.
            db.ExecuteNonQuery("INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('AutoIdDisabled', 0)");
        }

        protected override void DisableAutoIdTrigger()
        {
            db.ExecuteNonQuery("INSERT OR REPLACE INTO `syncdata` (`Key`, `IntValue`) VALUES('AutoIdDisabled', 1)");
        }
    }
}
