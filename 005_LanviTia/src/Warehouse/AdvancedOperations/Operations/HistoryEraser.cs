/*
 * Erases operation history before a cut-off date, one location at a time and then across all
 * locations, and replaces the erased history with stock-takings and cash-book balances.
 * DeletePeriod runs each batch of work on a background thread inside a Snapshot transaction, while
 * the calling thread polls every 50 ms and calls processUi. Quantities are read before anything is
 * deleted, then reduced by UpdateAvailabilityAfterDeletion so they can feed
 * CreatePeriodStockTakings. Failures on the worker are passed back through a shared variable and
 * rethrown on the calling thread.
 */
using static Warehouse.AdvancedOperations.Business.Configuration;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Warehouse.AdvancedOperations.Business;
using BusinessDomain = Warehouse.Business.BusinessDomain;

namespace Warehouse.AdvancedOperations.Operations {
	
	partial class HistoryEraser {
		/// <summary>
		/// Options fixed at construction; DeletePeriod reads them and passes them on to the
		/// DataProviderExtender deletion calls.
		/// </summary>
		private readonly DateTime date;
		private readonly bool globalDeletion;
		private readonly bool keepUnpaidDocuments;
		private readonly bool keepBeforeManagerEndOfDayReport;
		private readonly bool keepWithCashReceipts;
		private readonly bool recalculateAveragePrice;

		public HistoryEraser(DateTime date, bool globalDeletion, bool keepUnpaidDocuments,
			bool keepBeforeManagerEndOfDayReport, bool keepWithCashReceipts, bool recalculateAveragePrice) {
			this.date = date;
			this.globalDeletion = globalDeletion;
			this.keepUnpaidDocuments = keepUnpaidDocuments;
			this.keepBeforeManagerEndOfDayReport = keepBeforeManagerEndOfDayReport;
			this.keepWithCashReceipts = keepWithCashReceipts;
			this.recalculateAveragePrice = recalculateAveragePrice;
		}

		/// <summary>
		/// Also used as the factor by which the command timeout is raised for the whole run.
		/// </summary>
		private const int MAX_STOCKTAKING_DETAILS = 1000;

		/// <summary>
		/// Mutates oldAvailability in place: each entry for one of the given locations has Value5
		/// reduced by the matching entry still present at the date after the deletions, so it keeps
		/// only the difference.
		/// </summary>
		private void UpdateAvailabilityAfterDeletion(
			List<ObjectsContainer<long, long, double, double, double, long, string>> oldAvailability,
			params long[] locationIds) {
			// Entries whose Value5 is zero are dropped, so an old entry with no non-zero current
			// match keeps its full Value5.
			var availability = DataProviderExtender.GetOperationsAvailabilityAt(date, BusinessDomain.AppConfiguration.ItemsManagementUseLots, locationIds)
				.Where(d => !Number.IsZero(d.Value5)).ToList();
			foreach (long id in locationIds) {
			  var id1 = id;
			  foreach (var oldAv in oldAvailability.Where(q => q.Value1 == id1)) {
					// A match needs the same location (Value1), Value2 and Value6, Value3 equal
					// within Number.IsEqualTo, and lots equal under Lot.CompareLots; only the
					// first match is subtracted.
					var currentAv =
						availability.FirstOrDefault(
							q =>
								q.Value1 == id1 && q.Value2 == oldAv.Value2 && Number.IsEqualTo(q.Value3, oldAv.Value3) &&
								q.Value6 == oldAv.Value6 && Lot.CompareLots(q.Value7, oldAv.Value7));
					if (currentAv != null)
						oldAv.Value5 -= currentAv.Value5;
				}
			}
		}
		
		public void DeletePeriod(
			AutoResetEvent stopEvent,
			Action<string> progressTitleCallback,
			Action<double, string> progressCallback,
			Action processUi,
			Action transactionStarted, Action transactionFinished) {
			DataProvider provider = BusinessDomain.DataAccessProvider;
			// Saved so the finally block can restore it even if the run fails or is stopped.
			int commandTimeout = provider.CommandTimeout;
			Exception lastException = null;
			try {
				// For example, a timeout of 30 becomes 30000 for every command in the run.
				provider.CommandTimeout *= MAX_STOCKTAKING_DETAILS;
				progressTitleCallback(Translator.GetString("Getting used locations..."));
				string error, warning;
				// With global deletion, every location used before the date is processed;
				// otherwise a location is kept only if it passes CanUseLocationInOperation.
				var locationIds =
					DataProviderExtender.GetUsedLocationIdsBefore(date)
						.Where(
							id =>
								globalDeletion ||
								BusinessDomain.CanUseLocationInOperation(new Operation { OperationType = OperationType.Any }, id, out error, out warning)).ToArray();
				var useLots = BusinessDomain.AppConfiguration.ItemsManagementUseLots;
				// Captured on the calling thread so each worker can attach to the same transaction
				// context.
				var context = TransactionContext.GetCurrent(provider);
				for (int locationIndex = 0; locationIndex < locationIds.Length; locationIndex++) {
					long locationId = locationIds[locationIndex];
					Location location = Location.Cache.GetById(locationId);
					progressTitleCallback(string.Format(
						Translator.GetString("Deleting operations in {0}..."),
						location != null ? location.Name : "???"));
					var locationFinished = new AutoResetEvent(false);
					// The worker lambda uses this copy of the index for its progress values.
					int li = locationIndex;
					// The calling thread blocks below until locationFinished is set, so at most
					// one location is processed at a time.
					DataHelper.FireAndForget(() => {
						try {
							TransactionContext.SetCurrent(context, provider);
							using (var dt = new DbTransaction(provider, IsolationLevel.Snapshot)) {
								try {
									transactionStarted();
									// Each location gets an equal share of 0–90 split into seven
									// steps; with 2 locations, step 1 of the first reports (0 +
									// 1/7) * 90 / 2 ≈ 6.43 and step 7 of the second reports 90.
									progressCallback((li + 1.0 / 7) * 90 / locationIds.Length, Translator.GetString("Getting quantities..."));
									// Read before any deletion, so the later steps can compare
									// these quantities with what remains.
									var quantities = DataProviderExtender.GetOperationsAvailabilityAt(date, useLots, locationId);
									progressCallback((li + 2.0 / 7) * 90 / locationIds.Length,
										Translator.GetString("Deleting payable operations..."));
									DataProviderExtender.DeletePayableOperationsBefore(date, keepUnpaidDocuments, keepBeforeManagerEndOfDayReport, keepWithCashReceipts, locationId, globalDeletion);
									progressCallback((li + 3.0 / 7) * 90 / locationIds.Length,
										Translator.GetString("Deleting non-payable operations..."));
									DataProviderExtender.DeleteNonPayableOperations(date, keepBeforeManagerEndOfDayReport, locationId);
									progressCallback((li + 4.0 / 7) * 90 / locationIds.Length,
										Translator.GetString("Deleting sales of closed consignments..."));
									DataProviderExtender.DeleteSalesOfClosedConsignments(date, locationId);
									progressCallback((li + 5.0 / 7) * 90 / locationIds.Length, Translator.GetString("Updating the cash book..."));
									AddPeriodBalanceToCashbook(locationId);
									progressCallback((li + 6.0 / 7) * 90 / locationIds.Length, Translator.GetString("Updating quantities..."));
									UpdateAvailabilityAfterDeletion(quantities, locationId);
									progressCallback((li + 7.0 / 7) * 90 / locationIds.Length, Translator.GetString("Creating stock-takings..."));
									CreatePeriodStockTakings(useLots, quantities, locationId);
									// Reached only when every step above returned without
									// throwing.
									dt.Complete();
								}
								finally {
									// Runs whether or not the steps succeeded, so every
									// transactionStarted call is paired with a transactionFinished
									// call.
									transactionFinished();
								}
							}
						}
						catch (Exception e) {
							ErrorHandling.LogException(e);
							// Written on the worker and read by the calling thread once
							// locationFinished is set.
							lastException = e;
						}
						finally {
							locationFinished.Set();
							TransactionContext.SetCurrent(null, provider);
						}
					});
					// Keeps the UI responsive while the worker runs.
					while (!locationFinished.WaitOne(50)) {
						processUi();
					}
					if (lastException != null) {
						throw new Exception("History eraser exception", lastException);
					}
					// The stop event is checked only between locations, so the current location
					// always finishes first, and stopping also skips the finishing phase below.
					if (stopEvent.WaitOne(1)) {
						progressCallback(100, Translator.GetString("Stopped"));
						return;
					}
				}
				progressTitleCallback(Translator.GetString("Finishing..."));
				var finished = new AutoResetEvent(false);
				// Final phase over all processed locations, reporting progress from 91.25 to 100
				// after the 0–90 used by the loop.
				DataHelper.FireAndForget(() => {
					try {
						TransactionContext.SetCurrent(context, provider);
						using (var dt = new DbTransaction(provider, IsolationLevel.Snapshot)) {
							try {
								transactionStarted();
								progressCallback(91.25, Translator.GetString("Getting quantities..."));
								// Quantities are again read before DeleteTransfers, then adjusted
								// and turned into stock-takings for the listed locations.
								var quantities = DataProviderExtender.GetOperationsAvailabilityAt(date, useLots, locationIds);
								progressCallback(92.5, Translator.GetString("Deleting transfers..."));
								DataProviderExtender.DeleteTransfers(date, locationIds);
								progressCallback(93.75, Translator.GetString("Updating quantities..."));
								UpdateAvailabilityAfterDeletion(quantities, locationIds);
								progressCallback(95, Translator.GetString("Creating stock-takings..."));
								CreatePeriodStockTakings(useLots, quantities, locationIds);
								dt.Complete();
							}
							finally {
								transactionFinished();
							}
						}
						// A second, separate transaction, so that once the first has completed, a
						// failure here does not stop it from completing.
						using (var dt = new DbTransaction(provider, IsolationLevel.Snapshot)) {
							try {
								transactionStarted();
								// ECR receipts are deleted only when operations with cash receipts
								// are not being kept.
								if(!keepWithCashReceipts) {
									progressCallback(96.25, Translator.GetString("Deleting ECR receipts..."));
									ECRReceipt.DeleteBefore(date);
								}
								progressCallback(97.5, Translator.GetString("Deleting application log..."));
								DataProviderExtender.DeleteApplicationLogEntries(date);
								progressCallback(98.75, Translator.GetString("Deleting transformations..."));
								DataProviderExtender.DeleteTransformations(date);
								if(recalculateAveragePrice) {
									progressCallback(100, Translator.GetString("Recalculating average prices..."));
									DataProviderExtender.RecalculateItemsPriceIn(BusinessDomain.AppConfiguration.ItemsManagementType);
								}
								dt.Complete();
							}
							finally {
								transactionFinished();
							}
						}
					}
					catch (Exception e) {
						ErrorHandling.LogException(e);
						lastException = e;
					}
					finally {
						finished.Set();
						TransactionContext.SetCurrent(null, provider);
					}
				});
				while (!finished.WaitOne(50)) {
					processUi();
				}
				// Rethrown wrapped, after the worker has finished, so the caller sees the error on
				// its own thread.
				if (lastException != null) {
					throw new Exception("History eraser exception", lastException);
				}
				progressCallback(100, Translator.GetString("Done"));
			}
			finally {
				// Restores the timeout saved before it was multiplied.
				provider.CommandTimeout = commandTimeout;
			}
		}

	}

}
