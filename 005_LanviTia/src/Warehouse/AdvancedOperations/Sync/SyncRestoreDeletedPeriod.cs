/*
 * Handles the "RestoreDeletedPeriod" sync command by calling DeleteLocalPeriodAdjustments with the
 * command timeout raised 1000-fold, then restoring it even if the call throws, and returning "1".
 */
using static Warehouse.AdvancedOperations.Business.Configuration;
using Warehouse.Business;
using Warehouse.Sync.Common;
using System;
using System.Collections.Generic;

namespace Warehouse.AdvancedOperations.Sync {
	internal class SyncRestoreDeletedPeriod : ISyncCommandHandler {
		public string CommandName {
			get { return "RestoreDeletedPeriod"; }
		}

		public string Execute(Dictionary<string, object> pars, Action<double> progressHandler) {
			int oldCommandTimeout = BusinessDomain.DataAccessProvider.CommandTimeout;
			try {
				BusinessDomain.DataAccessProvider.CommandTimeout *= 1000;
				DataProviderExtender.DeleteLocalPeriodAdjustments();
			}
			finally {
				BusinessDomain.DataAccessProvider.CommandTimeout = oldCommandTimeout;
			}
			return 1.ToString();
		}
	}
}
