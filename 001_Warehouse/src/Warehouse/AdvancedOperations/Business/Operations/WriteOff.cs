using System;
using System.Linq;
using System.Xml.Serialization;
using Android.Business;
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.Business.Operations
{
	[Extension("/Warehouse/Business/Operations")]
	public class WriteOff : OperationWithPropertiesBase<WriteOffDetail>, IAdditionalOperation
	{
		public WriteOff()
		{
            OperationType = OperationType.WriteOff;
		}

		public override PriceType TotalsPriceType
		{
            // Purchase totals unless purchase prices are not used, in which case sale totals.
            get { return !GetUsePriceIn() ? PriceType.SaleTotal : PriceType.PurchaseTotal; }
		}

		[JsonIgnore]
		[XmlIgnore]
		public override DateTime CreatedAt
		{
			// This is the earliest detail creation time. Date is used when there are no details,
			// since Min throws on an empty sequence.
			get { return details.Count <= 0 ? Date : details.Min(d => d.CreatedAt); }
		}

		public OperationType Type
		{
			get { return OperationType; }
		}
		
		public override bool GetUsePriceIn()
		{
			return !usePriceIn.HasValue ? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice : usePriceIn.Value;
		}

		public static IManageableListModel<WriteOff> GetAll(DataQuery dataQuery)
		{
			return dataQuery.GetAllWriteOffs<WriteOff>();
		}

		public static WriteOff GetById(long operationId)
		{
			var operation = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<WriteOff>(OperationType.WriteOff, operationId);
			
			if(operation != null)
			{
				operation.LoadDetails(false);
				operation.IsDirty = false;
			}
			
			return operation;
		}

		public static WriteOff GetPending(long pId, long lId)
		{
			var pendingWriteOff = BusinessDomain.DataAccessProvider
				.GetPendingOperationWithPartner<WriteOff>(OperationType.WriteOff, pId, lId);

			if(pendingWriteOff != null)
			{
				pendingWriteOff.LoadDetails(false);
				pendingWriteOff.IsDirty = false;
			}

			return pendingWriteOff;
		}

		public Operation GetByOperationId(long operationId)
		{
			return GetById(operationId);
		}

        public Operation GetPendingOperation(long pId, long lId)
		{
			return GetPending(pId, lId);
		}

		public override void Commit()
		{
			if(isPendingEdit && BusinessDomain.RequestOperationEdit(this))
				return;

			using(DbTransaction transaction = new DbTransaction(BusinessDomain.DataAccessProvider))
			{
				transaction.SnapshotObject(this);
				AndroidConfigurationHolder config = BusinessDomain.AppConfiguration;

				// Automatic production runs inside the transaction, before the id is assigned and
				// lots are evaluated.
				if(config.AutoProduction)
					AutomaticProduction();

				bool isOperationSaved = true;
				
				if(State == OperationState.New || State == OperationState.Temporary || State == OperationState.Deleted)
				{
					id = CreateNewId();
					isOperationSaved = false;
				}
				
				// Lots are evaluated for both new and existing write-offs, after any new id is
				// set.
				this.LotsEvaluate(Details);
				
				// Only a write-off saved before loads all its properties ahead of the write.
				if(isOperationSaved)
					LoadAllProperties();
					
				// Availability, items-management and negative-availability settings come from
				// configuration, unlike SalesOrder.
				BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details, config.SubtractRestaurantOrdersFromAvailability, config.ItemsManagementType, config.AllowNegativeAvailability, DataField.Operations_Journal);
				// True only for a saved write-off whose detail quantities sum to zero, e.g. 5 and
				// -5.
				CommitProperties(true, isOperationSaved && Number.IsZero(details.Sum(d => d.Quantity)));
				AfterOperationSaved(isOperationSaved);
				transaction.Complete();
			}
		}
	}
    
    public class WriteOffDetail : PriceInOperationDetail
	{
		public WriteOffDetail()
			: base()
		{
			sign = -1;
			
            // Lot -1 when lots are managed, otherwise the fixed lot 1.
            lotId = BusinessDomain.AppConfiguration.ItemsManagementUseLots ? -1 : 1;
		}
		
		#region Properties
		
		public override bool UsesSavedLots
		{
			get { return true; }
		}

		#endregion
		
		public override bool GetUsePriceIn()
		{
            return !usePriceIn.HasValue ? !BusinessDomain.LoggedInUser.HideItemsPurchasePrice : usePriceIn.Value;
		}
	}
}
