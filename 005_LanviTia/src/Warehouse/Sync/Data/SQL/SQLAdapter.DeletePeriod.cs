using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Sync.Common;

namespace Warehouse.Sync.Data.SQL
{
    internal abstract partial class DatabaseAdapter<TProvider, TProvisioner>
    {
        /// <summary>
        /// Deletes the operations of a period through the "DeletePeriod" command handler (see
        /// PrepareDatabaseAdapter). Change tracking is off inside each transaction the handler opens, so the
        /// deletion is not sent back to the server as changes.
        /// </summary>
        public OptimizationResultType DeletePeriod(Dictionary<string, object> pars, Action<double> progressHandler)
        {
            ISyncCommandHandler deletePeriodHandler = customSyncCommandHandlers.FirstOrDefault(c => c.CommandName == "DeletePeriod");

            if (deletePeriodHandler == null)
                return OptimizationResultType.CommandNotSupported;

            Dictionary<string, object> handlerPars = new Dictionary<string, object>(pars);
            handlerPars["TransactionStarted"] = (Action)(() => db.DisableTracking());
            handlerPars["TransactionFinished"] = (Action)(() => db.EnableTracking());

            return (OptimizationResultType)Convert.ToInt32(deletePeriodHandler.Execute(handlerPars, progressHandler ?? (p => { })));
        }
    }
}
