/*
 * Handles the "DeletePeriod" sync command by reading its options from the parameter dictionary and
 * running HistoryEraser.DeletePeriod synchronously. The stop event is never signalled, title and
 * UI callbacks do nothing, and only the numeric progress is forwarded.
 */
using Warehouse.AdvancedOperations.Operations;
using Warehouse.Sync.Common;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Warehouse.AdvancedOperations.Sync {
	internal class SyncDeletePeriod : ISyncCommandHandler {
		public string CommandName {
			get { return "DeletePeriod"; }
		}

		/// <summary>
		/// A missing key makes the Dictionary indexer throw KeyNotFoundException, and exceptions
		/// from DeletePeriod propagate to the caller; on success the result is the string "1".
		/// </summary>
		public string Execute(Dictionary<string, object> pars, Action<double> progressHandler) {
			var date = Convert.ToDateTime(pars["Date"]);
			var keepUnpaid = Convert.ToBoolean(pars["KeepUnpaid"]);
			var keepOperationsBeforeEndOfDayReport = Convert.ToBoolean(pars["KeepOperationsBeforeManagerEndOfDayReport"]);
			var keepOperationsWithCashReceipts = Convert.ToBoolean(pars["KeepOperationsWithCashReceipts"]);
			var recalcPurchaePrice = Convert.ToBoolean(pars["RecalcAveragePurchasePrice"]);
			var globalDeletion = Convert.ToBoolean(pars["GlobalDeletion"]);
			// The transaction callbacks come from the caller as Action instances; the cast throws
			// if a value is of another type.
			var transactionStarted = (Action)pars["TransactionStarted"];
			var transactionFinished = (Action)pars["TransactionFinished"];
			var eraser = new HistoryEraser(date, globalDeletion, keepUnpaid, keepOperationsBeforeEndOfDayReport, keepOperationsWithCashReceipts,
				recalcPurchaePrice);
			eraser.DeletePeriod(new AutoResetEvent(false),
				t => { },
				(p, t) => progressHandler(p),
				() => { }, 
				transactionStarted,
				transactionFinished);
			return 1.ToString();
		}
	}
}
