using System;
using Mono.Addins;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    [Extension("/Warehouse/Business/Operations")]
    public class SalesOrder : OperationWithPropertiesBase<SalesOrderDetail>, IAdditionalOperation
    {
        public SalesOrder()
        {
            operationType = OperationType.SalesOrder;
        }

        public override void Commit()
        {
            // A pending operation is handed to RequestOperationEdit; when that returns true,
            // nothing is saved here.
            if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;

            using(var transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
            {
                transaction.SnapshotObject(this);
                LogChanges(false, true);

                bool isOperationSaved = true;

                // New, temporary and deleted orders get a fresh id and count as not yet saved.
                // Existing ones load all their properties before being written.
                if(State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted)
                {
                    isOperationSaved = false;
                    id = CreateNewId();
                }
                else
                    LoadAllProperties();

                // Written with ItemsManagementType.None and both flags false, whereas WriteOff
                // passes the configuration's values.
                BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details, false, ItemsManagementType.None, false, DataField.Operations_Journal);
                // The second flag is true only for an order saved before whose detail quantities
                // sum to zero, e.g. 3 and -3.
                CommitProperties(true, isOperationSaved && Number.IsZero(details.Sum(d => d.Quantity)));
                AfterOperationSaved(isOperationSaved);
                transaction.Complete();
            }
        }

        public override void AppendDetail(OperationDetail detail, bool fullCopy)
        {
            details.Add(new SalesOrderDetail(detail, fullCopy));
        }

        public static LazyListModel<SalesOrder> GetAll(DataQuery dataQuery)
        {
            AddPartnerLocationFilters(ref dataQuery);
            return dataQuery.GetAllSalesOrders<SalesOrder>();
        }

        public static SalesOrder GetById(long orderId)
        {
            SalesOrder order = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<SalesOrder>(OperationType.SalesOrder, orderId);

            // Null when no such order exists. IsDirty is cleared after the details load, so a
            // fresh load does not count as edited.
            if(order != null)
            {
                order.LoadDetails(false);
                order.IsDirty = false;
            }

            return order;
        }

        public static SalesOrder GetPending(long pId, long lId)
        {
            var pendingSalesOrder = BusinessDomain.DataAccessProvider
                .GetPendingOperationWithPartner<SalesOrder>(OperationType.SalesOrder, pId, lId);

            if(pendingSalesOrder != null)
            {
                pendingSalesOrder.LoadDetails(false);
                pendingSalesOrder.IsDirty = false;
            }

            return pendingSalesOrder;
        }

        public OperationType Type
        {
            get { return OperationType; }
        }

        public Operation GetByOperationId(long operationId)
        {
            return GetById(operationId);
        }

        public Operation GetPendingOperation(long pId, long lId)
        {
            return GetPending(pId, lId);
        }

        public static Dictionary<long, long> GetAllIdsWithDocuments()
        {
            return BusinessDomain.DataAccessProvider.GetAllOperationIdsWithDocuments(OperationType.SalesOrder);
        }
    }

    public class SalesOrderDetail : PriceOutOperationDetail
    {
        public SalesOrderDetail()
        {
            // The sign is 0 here, while SignForAvailabilityWarning reports -1 for availability
            // warnings.
            sign = 0;
            lotId = 1;
        }

        public SalesOrderDetail(OperationDetail detail, bool fullCopy)
            : this()
        {
            Populate(detail, fullCopy);
        }

        #region Properties

        public override int SignForAvailabilityWarning
        {
            get { return -1; }
        }

        #endregion
    }
}
