/*
 * Decides whether the current database may create, edit or annul an operation or payment when the
 * sync adapter reports that its location is managed by another replica. Initialize must run first.
 * It stores the provider and the adapter that SyncHelper resolves, and it subscribes to
 * LocationAdded so that each new location gets a managing replica; Deinitialize undoes this. Most
 * checks share the same gate: support mode, a missing adapter, a missing replica id or a lookup
 * that throws all let the action through. Subclasses supply the handling of locations managed by
 * the ReplicaDescription.SeldaNexReplicaId replica, and may override the hooks used by the
 * pending-operation wait loops.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Business;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Sync.Common;

namespace Warehouse.Sync
{
	/// <summary>
	/// Provides a bridge between the basic business entities and the sync package
	/// </summary>
	internal abstract class DataExtenderBase : IDataExtender
	{
		private IClientManagingAdapter adapter;
		private DataProvider db;
		/// <summary>
		/// Locations whose payment-edit message has already been given; for the life of this
		/// instance, CanEditPayment returns for them before setting a message.
		/// </summary>
		private readonly HashSet<long> warnedLocationsForPaymentEdit = new HashSet<long>();

		/// <summary>
		/// Allows business logic to restrict its behavior depending on the existence of locations managed by other databases
		/// </summary>
		/// <param name="operation">Operation business object. This is either a <see cref="Transfer"/> or a <see cref="Sale"/>.</param>
		/// <param name="locationId">The identifier of the location</param>
		/// <param name="error">If restricted by the sync logic, will be filled with appropriate error message</param>
		/// <param name="warning">If restricted by the sync logic, will be filled with appropriate warning message</param>
		/// <returns>Whether the operation can be created, changed and annulled</returns>
		public bool CanUseLocationInOperation(Operation operation, long locationId, out string error, out string warning)
		{
			error = null;
			warning = null;

			OperationType operationType = operation.OperationType;
			// Operation types with unrestricted editing skip every location check.
			if (DatabaseRegistry.IsUnrestrictedEditAvailable(operationType))
				return true;

			if (SyncClient.IsSupport)
				return true;

			// Without an adapter or a replica id, this database takes no part in sync, so nothing
			// is restricted.
			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return true;

			Guid managingReplicaId;
			try
			{
				string value;
				// A location with no entry in LocationsManagement, or whose entry is not a GUID,
				// is treated as unmanaged and allowed; a lookup that throws is logged and also
				// allows the operation.
				if (!adapter.LocationsManagement.TryGetValue(locationId, out value) || !Guid.TryParse(value, out managingReplicaId))
					return true;
			}
			catch (Exception e)
			{
				ErrorHandling.LogException(e);
				return true;
			}

			if (replicaId.Value == managingReplicaId)
				return true;

			// The subclass may still allow stock taking at a location of this replica; if it
			// refuses, the normal warning or error below applies.
			if (operationType == OperationType.StockTaking && managingReplicaId == ReplicaDescription.SeldaNexReplicaId)
			{
				if (CanUseLocationInSeldaNexStockTaking(locationId, replicaId))
					return true;
			}

			// Completed operations are edits, so pending-edit support chooses between a warning
			// and an error; other states depend on pending-creation support for the location. In
			// every case the method returns false, and the caller can tell from the warning
			// whether the user may continue.
			if (operation.State == OperationState.Completed)
			{
				if (DatabaseRegistry.IsPendingEditAvailable(operationType))
					warning = Translator.GetString("This location is managed by another database! You can save your changes and let the managing system for this location to complete it. Do you want to continue?");
				else
					error = Translator.GetString("This location cannot be used from the current database! To use the selected location connect to the database that manages it.");
			}
			else
			{
				if (DatabaseRegistry.IsPendingCreationAvailable(operationType, locationId))
					warning = Translator.GetString("This location is managed by another database! You can save the operation information and let the managing system for this location to complete it. Do you want to continue?");
				else
					error = Translator.GetString("This location cannot be used from the current database! To use the selected location connect to the database that manages it.");
			}

			return false;
		}

		/// <summary>
		/// Called only for stock taking at a location managed by the SeldaNexReplicaId replica;
		/// returning true allows it.
		/// </summary>
		protected abstract bool CanUseLocationInSeldaNexStockTaking(long locationId, Guid? replicaId);

		/// <summary>
		/// Polls every 100 ms, refreshing the id from the detail, until the operation is Completed
		/// or msecs pass; for example, msecs = 1000 gives about ten polls. The loop body runs at
		/// least once, even for msecs of 0, and a failed pulse or RefreshIDByDetail returns false
		/// at once.
		/// </summary>
		public bool WaitForPendingOperationToComplete(Operation operation, int msecs)
		{
			if (operation.State == OperationState.Completed)
				return true;

			var end = DateTime.Now.AddMilliseconds(msecs);

			object context;
			// Start, pulse and end hooks let a subclass keep state across one wait; the end hook
			// runs in finally, so it also runs on an early return.
			WaitForPendingStart(out context);
			try
			{
				do
				{
					if (!WaitForPendingPulse(context))
						return false;
					Thread.Sleep(100);
					if (!operation.RefreshIDByDetail())
						return false;
				}
				while (operation.State != OperationState.Completed && DateTime.Now < end);
			}
			finally
			{
				WaitForPendingEnd(context);
			}

			return operation.State == OperationState.Completed;
		}

		/// <summary>
		/// Same wait, keyed by a detail id. A positive id from Operation.GetIdByDetailId means the
		/// operation exists. A null id inside the loop ends the wait with false, while zero or a
		/// negative id keeps polling until the deadline.
		/// </summary>
		public bool WaitForPendingOperationToComplete(long detailId, int msecs)
		{
			var end = DateTime.Now.AddMilliseconds(msecs);

			var id = Operation.GetIdByDetailId(detailId);
			if (id > 0)
				return true;

			object context;
			WaitForPendingStart(out context);
			try
			{
				do
				{
					if (!WaitForPendingPulse(context))
						return false;
					Thread.Sleep(100);
					id = Operation.GetIdByDetailId(detailId);
					if (id == null)
						return false;
				}
				while (id <= 0 && DateTime.Now < end);
			}
			finally
			{
				WaitForPendingEnd(context);
			}

			return id > 0;
		}

		/// <summary>
		/// Default hooks keep no context, and the default pulse never aborts the wait; only a pulse
		/// returning false does.
		/// </summary>
		protected virtual void WaitForPendingStart(out object context)
		{
			context = null;
		}

		protected virtual bool WaitForPendingPulse(object context)
		{
			return true;
		}

		protected virtual void WaitForPendingEnd(object context)
		{
		}

		/// <summary>
		/// Initializes the data extender
		/// </summary>
		public void Initialize(DataProvider provider)
		{
			// The adapter may be null, which every check treats as a database that is not synced.
			adapter = SyncHelper.GetSyncAdapter(provider);
			db = provider;
			db.LocationAdded += OnLocationAdded;
		}

		/// <summary>
		/// A new location is assigned to this database when document numbers are per location,
		/// otherwise to the proxy's primary replica if one is known; with neither, nothing is
		/// recorded.
		/// </summary>
		private void OnLocationAdded(object sender, LocationAddedArgs e)
		{
			var replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return;

			if (BusinessDomain.AppConfiguration.DocumentNumbersPerLocation)
				adapter.SetManagingReplicaForLocation(e.LocationId, replicaId.Value);
			else if (SyncClient.PrimaryReplicaId != Guid.Empty)
				adapter.SetManagingReplicaForLocation(e.LocationId, SyncClient.PrimaryReplicaId);
		}

		/// <summary>
		/// Deinitializes the data extender
		/// </summary>
		public void Deinitialize()
		{
			// Calling this twice, or before Initialize, does nothing.
			if (db == null)
				return;

			db.LocationAdded -= OnLocationAdded;

			db = null;
			adapter = null;
		}

		/// <summary>
		/// Once sync applies, pending operations are always refused. A transfer needs both ends
		/// managed by the same replica, and a booking passes when every located detail is local.
		/// Any other operation needs a local location unless its type allows unrestricted or
		/// pending editing. Objects that are not operations are allowed.
		/// </summary>
		public bool CanEditOperation(object operation, out string message, out bool readOnlyView)
		{
			message = null;
			readOnlyView = false;

			if (SyncClient.IsSupport)
				return true;

			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return true;

			var op = operation as Operation;
			if (op == null)
				return true;
			if (op.State == OperationState.Pending)
			{
				message = Translator.GetString("Pending operations cannot be edited! Please wait for the operation to be completed at the managing database.");
				return false;
			}

			var transfer = operation as Transfer;
			if (transfer != null)
			{
				try
				{
					transfer.LoadDetails();
				}
				catch (ArgumentException)
				{
					// A transfer whose details cannot be loaded is refused without a message.
					return false;
				}
				// Missing or unparseable entries leave Guid.Empty, so two unmanaged ends compare
				// equal and the transfer stays editable.
				Guid sourceManagingReplicaId = Guid.Empty;
				Guid targetManagingReplicaId = Guid.Empty;
				try
				{
					string value;
					if (adapter.LocationsManagement.TryGetValue(transfer.SourceLocationId, out value))
						Guid.TryParse(value, out sourceManagingReplicaId);
					if (adapter.LocationsManagement.TryGetValue(transfer.TargetLocationId, out value))
						Guid.TryParse(value, out targetManagingReplicaId);
				}
				catch (Exception e)
				{
					ErrorHandling.LogException(e);
					return true;
				}
				var canEditTransfer = sourceManagingReplicaId == targetManagingReplicaId;
				if (!canEditTransfer)
				{
					message = Translator.GetString("Editing of transfers between locations managed by different databases is not allowed! You can only create transfers from the database managing the source location and annul from the database managing the destination location.");
				}
				return canEditTransfer;
			}

			var booking = operation as Booking;
			if (booking != null)
			{
				booking.LoadAdditionalDetails();
				// Details with a location id of 0 or less are ignored, so a booking without
				// located details passes. A booking with any remote detail falls through to the
				// general checks.
				if (booking.AdditionalDetails.Where(d => d.LocationId > 0).All(d => adapter.AllLocalLocations.Contains(d.LocationId)))
					return true;
			}

			if (DatabaseRegistry.IsUnrestrictedEditAvailable(op.OperationType))
				return true;

			bool canEdit;
			try
			{
				canEdit = adapter.AllLocalLocations.Contains(op.LocationId);
			}
			catch (Exception e)
			{
				ErrorHandling.LogException(e);
				return true;
			}
			if (!canEdit)
			{
				// Pending-edit types return true even though the location is remote.
				if (DatabaseRegistry.IsPendingEditAvailable(op.OperationType))
					return true;

				// The message comes from the subclass hook; readOnlyView is set only when the hook
				// fails, and the method returns false either way.
				if (!ChangeUserForSeldaNexOperation(op, out message))
					readOnlyView = true;
			}
			return canEdit;
		}

		/// <summary>
		/// Reached for a remote operation whose type allows neither unrestricted nor pending
		/// editing; false makes the view read-only.
		/// </summary>
		protected abstract bool ChangeUserForSeldaNexOperation(Operation operation, out string message);

		public bool RequestOperationEdit(Operation operation)
		{
			return Helper.RequestOperationEdit(operation);
		}

		/// <summary>
		/// A transfer is judged by the replica managing its target location. A transfer, sale or
		/// stock taking at a location of the SeldaNexReplicaId replica is handed to the matching
		/// subclass annul hook, and the method reports false. Any other operation needs LocationId
		/// -1 or a local location.
		/// </summary>
		public bool CanAnnulOperation(object operation, out string error, out string warning)
		{
			error = null;
			warning = null;

			if (SyncClient.IsSupport)
				return true;

			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return true;

			string managingReplicaStr;
			Guid managingReplicaId = Guid.Empty;

			var transfer = operation as Transfer;
			if (transfer != null)
			{
				try
				{
					transfer.LoadDetails();
				}
				catch (ArgumentException)
				{
					return false;
				}
				try
				{
					if (adapter.LocationsManagement.TryGetValue(transfer.TargetLocationId, out managingReplicaStr))
						Guid.TryParse(managingReplicaStr, out managingReplicaId);
				}
				catch (Exception e)
				{
					ErrorHandling.LogException(e);
					return true;
				}
				if (managingReplicaId == ReplicaDescription.SeldaNexReplicaId)
				{
					AnnulSeldaNexTransfer(transfer, replicaId);
					return false;
				}
				// A refused transfer gets only a warning, which offers to send an annul request to
				// the managing system.
				var canAnnulTransfer = replicaId == managingReplicaId;
				if (!canAnnulTransfer)
					warning = Translator.GetString("Annulling of transfers to locations not managed by the current database is not allowed! Do you want to send a request to the managing system for this location to annul the transfer?");
				return canAnnulTransfer;
			}

			// A sale or stock taking managed by any other replica falls through to the general
			// location check below.
			var sale = operation as Sale;
			if (sale != null)
			{
				try
				{
					if (adapter.LocationsManagement.TryGetValue(sale.LocationId, out managingReplicaStr))
						Guid.TryParse(managingReplicaStr, out managingReplicaId);
				}
				catch (Exception e)
				{
					ErrorHandling.LogException(e);
					return true;
				}
				if (managingReplicaId == ReplicaDescription.SeldaNexReplicaId)
				{
					AnnulSeldaNexSale(sale, replicaId);
					return false;
				}
			}

			var stockTaking = operation as StockTaking;
			if (stockTaking != null)
			{
				try
				{
					if (adapter.LocationsManagement.TryGetValue(stockTaking.LocationId, out managingReplicaStr))
						Guid.TryParse(managingReplicaStr, out managingReplicaId);
				}
				catch (Exception e)
				{
					ErrorHandling.LogException(e);
					return true;
				}
				if (managingReplicaId == ReplicaDescription.SeldaNexReplicaId)
				{
					AnnulSeldaNexStockTaking(stockTaking, replicaId);
					return false;
				}
			}

			var op = operation as Operation;
			if (op == null)
				return true;
			OperationType operationType = op.OperationType;
			if (DatabaseRegistry.IsUnrestrictedEditAvailable(operationType))
				return true;
			bool canAnnul;
			try
			{
				// LocationId -1 is accepted without a lookup.
				canAnnul = op.LocationId == -1 || adapter.AllLocalLocations.Contains(op.LocationId);
			}
			catch (Exception e)
			{
				ErrorHandling.LogException(e);
				return true;
			}
			if (!canAnnul)
			{
				if (DatabaseRegistry.IsPendingCreationAvailable(op.OperationType, op.LocationId))
					warning = Translator.GetString("Annulling operations with locations not managed by the current database is not allowed! Do you want to send a request to the managing system for this location to annul the operation?");
				else
					error = Translator.GetString("Annulling operations with locations not managed by the current database is not allowed! You can create, edit and annul operations only from the database managing the location in the operation.");
			}

			return canAnnul;
		}

		/// <summary>
		/// Annul hooks for the SeldaNexReplicaId replica; thisReplicaId is the current database's
		/// id.
		/// </summary>
		protected abstract void AnnulSeldaNexTransfer(Transfer transfer, Guid? thisReplicaId); 
		protected abstract void AnnulSeldaNexSale(Sale sale, Guid? thisReplicaId);
		protected abstract void AnnulSeldaNexStockTaking(StockTaking stockTaking, Guid? thisReplicaId);

		public void RequestOperationAnnul(Operation operation)
		{
			Helper.RequestOperationAnnul(operation);
		}

		public HashSet<long> GetAllOperationAnnulmentRequests(OperationType operationType)
		{
			return Helper.GetAllOperationAnnulmentRequests(operationType);
		}

		public HashSet<long> GetAllOperationEditRequests(OperationType operationType)
		{
			return Helper.GetAllOperationEditRequests(operationType);
		}

		/// <summary>
		/// Always returns true. A remote location only adds a one-time message per location, and
		/// POS deposits, support mode and databases that are not synced skip the check.
		/// </summary>
		public bool CanEditPayment(Payment payment, out string message)
		{
			message = null;

			if (payment.OperationType == OperationType.PosDeposit)
				return true;

			if (SyncClient.IsSupport)
				return true;

			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return true;

			if (warnedLocationsForPaymentEdit.Contains(payment.LocationId))
				return true;

			try
			{
				if (!adapter.AllLocalLocations.Contains(payment.LocationId))
				{
					message = Translator.GetString("This location is managed by another database! You can save your changes and let the managing system for this location to complete it.");
					warnedLocationsForPaymentEdit.Add(payment.LocationId);
				}
			}
			catch (Exception e)
			{
				ErrorHandling.LogException(e);
				return true;
			}

			return true;
		}

		/// <summary>
		/// Sends an edit request through Helper only for a non-POS payment at a remote location in
		/// a synced database; every other case, including a failed lookup, returns false without
		/// sending a request.
		/// </summary>
		public bool RequestPaymentEdit(Payment payment)
		{
			if (payment.OperationType == OperationType.PosDeposit)
				return false;

			if (SyncClient.IsSupport)
				return false;

			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return false;

			try
			{
				if (adapter.AllLocalLocations.Contains(payment.LocationId))
					return false;
			}
			catch (Exception e)
			{
				ErrorHandling.LogException(e);
				return false;
			}

			return Helper.RequestPaymentEdit(payment);
		}

		public HashSet<string> GetAllPaymentEditRequests()
		{
			return Helper.GetAllPaymentEditRequests();
		}

		public void OnDocumentAdded(InvoiceBase document, Operation operation)
		{
			Helper.RequestDocumentNumberRefresh(document, operation);
		}

		/// <summary>
		/// Only a transfer to a remote target returns false; non-transfers, databases that are not
		/// synced and lookup errors return true.
		/// </summary>
		public bool CanIncreaseStoreAvailabilityOnTransfer(object transfer)
		{
			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return true;

			bool isLocal;
			var opTransfer = transfer as Transfer;
			if (opTransfer != null)
			{
				try
				{
					isLocal = adapter.AllLocalLocations.Contains(opTransfer.TargetLocationId);
				}
				catch (Exception e)
				{
					ErrorHandling.LogException(e);
					isLocal = true;
				}
			}
			else
				return true;

			return isLocal;
		}

		/// <summary>
		/// Same rule as above, applied to the source location instead of the target.
		/// </summary>
		public bool CanIncreaseStoreAvailabilityOnTransferAnnul(object transfer)
		{
			Guid? replicaId = adapter?.GetReplicaId();
			if (!replicaId.HasValue)
				return true;

			bool isLocal;
			var opTransfer = transfer as Transfer;
			if (opTransfer != null)
			{
				try
				{
					isLocal = adapter.AllLocalLocations.Contains(opTransfer.SourceLocationId);
				}
				catch (Exception e)
				{
					ErrorHandling.LogException(e);
					isLocal = true;
				}
			}
			else
				return true;

			return isLocal;
		}

		/// <summary>
		/// Returns the local locations only in local-data-only mode outside support; otherwise,
		/// with no adapter, or when the lookup throws, it returns an empty set.
		/// </summary>
		public HashSet<long> GetAllLocationsWithOperationsAccess()
		{
			if (SyncClient.IsSupport || !SyncClient.IsLocalDataOnly)
				return new HashSet<long>();

			try
			{
				return adapter?.AllLocalLocations ?? new HashSet<long>();
			}
			catch (Exception e)
			{
				ErrorHandling.LogException(e);
				return new HashSet<long>();
			}
		}

		/// <summary>
		/// Without an adapter, the current time is returned; with an adapter but no recorded sync,
		/// the time one day before now.
		/// </summary>
		public DateTime GetDatabaseLastSyncTime()
		{
			if (adapter == null)
				return DateTime.Now;

			DateTime? syncTime = SyncClient.GetLastSyncTime();
			if (!syncTime.HasValue)
				return DateTime.Now.AddDays(-1);

			return syncTime.Value;
		}
	}
}
