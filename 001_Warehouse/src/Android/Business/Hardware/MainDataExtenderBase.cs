using System;
using System.Collections.Generic;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Android.Business.Hardware
{
    /// <summary>
    /// The data extender of a database that is not shared with others: every location, operation
    /// and payment belongs to this database, so nothing has to wait for or be requested from
    /// another one.
    /// </summary>
    public class MainDataExtenderBase : IDataExtender
    {
        public void Initialize(DataProvider provider)
        {
        }

        public void Deinitialize()
        {
        }

        public bool CanUseLocationInOperation(Operation operation, long locationId, out string error, out string warning)
        {
            error = null;
            warning = null;
            return true;
        }

        public bool WaitForPendingOperationToComplete(Operation operation, int msecs)
        {
            return true;
        }

        public bool WaitForPendingOperationToComplete(long detailId, int msecs)
        {
            return true;
        }

        public bool CanEditOperation(object operation, out string message, out bool readOnlyView)
        {
            message = null;
            readOnlyView = false;
            return true;
        }

        /// <summary>No request is sent: the edit is saved here (false).</summary>
        public bool RequestOperationEdit(Operation operation)
        {
            return false;
        }

        public bool CanAnnulOperation(object operation, out string error, out string warning)
        {
            error = null;
            warning = null;
            return true;
        }

        public void RequestOperationAnnul(Operation operation)
        {
        }

        public HashSet<long> GetAllOperationAnnulmentRequests(OperationType operationType)
        {
            return new HashSet<long>();
        }

        public HashSet<long> GetAllOperationEditRequests(OperationType operationType)
        {
            return new HashSet<long>();
        }

        public bool CanEditPayment(Payment payment, out string message)
        {
            message = null;
            return true;
        }

        /// <summary>No request is sent: the edit is saved here (false).</summary>
        public bool RequestPaymentEdit(Payment payment)
        {
            return false;
        }

        public HashSet<string> GetAllPaymentEditRequests()
        {
            return new HashSet<string>();
        }

        public void OnDocumentAdded(InvoiceBase document, Operation operation)
        {
        }

        public bool CanIncreaseStoreAvailabilityOnTransfer(object transfer)
        {
            return true;
        }

        public bool CanIncreaseStoreAvailabilityOnTransferAnnul(object transfer)
        {
            return true;
        }

        /// <summary>
        /// Like an extender without sync: no location list is kept, so the set is empty.
        /// </summary>
        public HashSet<long> GetAllLocationsWithOperationsAccess()
        {
            return new HashSet<long>();
        }

        /// <summary>
        /// This database receives no data from elsewhere, so it reports no update time.
        /// </summary>
        public DateTime GetDatabaseLastSyncTime()
        {
            return DateTime.MinValue;
        }
    }
}
