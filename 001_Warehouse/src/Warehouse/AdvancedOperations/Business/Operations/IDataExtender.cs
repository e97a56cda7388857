using System;
using System.Collections.Generic;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    /// <summary>
    /// Hooks a synchronization add-in into the business layer: it decides whether operations,
    /// payments and locations may be used or changed on this device, and waits for operations
    /// another device is still writing.
    /// </summary>
    public interface IDataExtender
    {
        void Initialize(DataProvider provider);

        void Deinitialize();

        bool CanUseLocationInOperation(Operation operation, long locationId, out string error, out string warning);

        bool WaitForPendingOperationToComplete(Operation operation, int msecs);

        bool WaitForPendingOperationToComplete(long detailId, int msecs);

        bool CanEditOperation(object operation, out string message, out bool readOnlyView);

        bool RequestOperationEdit(Operation operation);

        bool CanAnnulOperation(object operation, out string error, out string warning);

        void RequestOperationAnnul(Operation operation);

        HashSet<long> GetAllOperationAnnulmentRequests(OperationType operationType);

        HashSet<long> GetAllOperationEditRequests(OperationType operationType);

        bool CanEditPayment(Payment payment, out string message);

        bool RequestPaymentEdit(Payment payment);

        HashSet<string> GetAllPaymentEditRequests();

        void OnDocumentAdded(InvoiceBase document, Operation operation);

        bool CanIncreaseStoreAvailabilityOnTransfer(object transfer);

        bool CanIncreaseStoreAvailabilityOnTransferAnnul(object transfer);

        HashSet<long> GetAllLocationsWithOperationsAccess();

        DateTime GetDatabaseLastSyncTime();
    }
}
