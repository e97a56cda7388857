/*
 * Fits the shared SQL sync adapter to a MySQL provider and its provisioner, and turns
 * permission-denied errors raised while provisioning into dedicated exceptions.
 */
using System;
using Warehouse.Data;
using Warehouse.Data.MySQL;
using Warehouse.Sync.Common;
using Warehouse.Sync.Data.SQL;
using DataProvider = Warehouse.Data.MySQL.DataProvider;

namespace Warehouse.Sync.Data.MySQL
{
    internal class DatabaseAdapter : DatabaseAdapter<DataProvider, Provisioner>
    {
        public DatabaseAdapter(DataProvider db) : base(db) { }

        protected override Provisioner GetNewProvisioner()
        {
            return new Provisioner(db);
        }

        public override void Provision(int offset, int step, bool useBigIds, Action<double> progress, Guid replicaId)
        {
            try
            {
                base.Provision(offset, step, useBigIds, progress, replicaId);
            }
            catch (Exception ex)
            {
                // Matching is by message substring only; any other error is rethrown unchanged
                // with its stack.
                if (ex.Message.Contains("TRIGGER command denied"))
                    throw new TriggerCommandDeniedException(ex);
                if (ex.Message.Contains("DROP command denied"))
                    throw new DropCommandDeniedException(ex);

                throw;
            }
        }
    }
}
