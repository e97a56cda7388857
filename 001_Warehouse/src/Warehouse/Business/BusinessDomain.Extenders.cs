using System;
using System.Collections.Generic;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    /// Hand-offs to the data extenders (sync and the main extender). Every extender must allow an
    /// action for it to go ahead.
    /// </summary>
    public static partial class BusinessDomain
    {
        private static readonly List<IDataExtender> dataAccessExtenders = new List<IDataExtender>();

        public static List<IDataExtender> DataAccessExtenders
        {
            get { return dataAccessExtenders; }
        }

        static partial void OnDatabaseConnecting(DataProvider provider)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                extender.Initialize(provider);
        }

        static partial void OnDatabaseDisconnecting()
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                extender.Deinitialize();
        }

        public static bool CanUseLocationInOperation(Operation operation, long locationId, out string error, out string warning)
        {
            error = null;
            warning = null;
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.CanUseLocationInOperation(operation, locationId, out error, out warning))
                    return false;

            return true;
        }

        /// <summary>
        /// False when an extender does not let the operation be annulled here (e.g. it is managed by
        /// SeldaNex, which the extender asks to annul it instead).
        /// </summary>
        public static bool CanAnnulOperation(Operation operation, out string error, out string warning)
        {
            error = null;
            warning = null;
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.CanAnnulOperation(operation, out error, out warning))
                    return false;

            return true;
        }

        /// <summary>
        /// Waits until no other database is processing the operation; false when the wait timed out.
        /// </summary>
        public static bool WaitForPendingOperationToComplete(Operation operation, int msecs = 30000)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.WaitForPendingOperationToComplete(operation, msecs))
                    return false;

            return true;
        }

        public static bool WaitForPendingOperationToComplete(long detailId, int msecs = 30000)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.WaitForPendingOperationToComplete(detailId, msecs))
                    return false;

            return true;
        }

        /// <summary>
        /// True when an extender has sent the edit as a request to the database that owns it, so
        /// the caller does not save it here.
        /// </summary>
        public static bool RequestOperationEdit(Operation operation)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                if (extender.RequestOperationEdit(operation))
                    return true;

            return false;
        }

        public static bool CanEditPayment(Payment payment, out string message)
        {
            message = null;
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.CanEditPayment(payment, out message))
                    return false;

            return true;
        }

        /// <summary>
        /// True when an extender has sent the edit as a request to the database that owns it, so
        /// the caller does not save it here.
        /// </summary>
        public static bool RequestPaymentEdit(Payment payment)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                if (extender.RequestPaymentEdit(payment))
                    return true;

            return false;
        }

        public static bool CanIncreaseStoreAvailabilityOnTransfer(object transfer)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.CanIncreaseStoreAvailabilityOnTransfer(transfer))
                    return false;

            return true;
        }

        public static bool CanIncreaseStoreAvailabilityOnTransferAnnull(object transfer)
        {
            foreach (IDataExtender extender in dataAccessExtenders)
                if (!extender.CanIncreaseStoreAvailabilityOnTransferAnnul(transfer))
                    return false;

            return true;
        }

        /// <summary>
        /// The latest time the database received data from the extenders (sync); now when none reports one.
        /// </summary>
        public static DateTime GetDatabaseLastUpdate()
        {
            DateTime? last = null;
            foreach (IDataExtender extender in dataAccessExtenders)
            {
                DateTime time = extender.GetDatabaseLastSyncTime();
                if (!last.HasValue || time > last.Value)
                    last = time;
            }

            return last ?? DateTime.Now;
        }
    }
}
