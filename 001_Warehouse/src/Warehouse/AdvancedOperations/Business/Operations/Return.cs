/*
 * Return operation whose lines carry sign 1; it can keep the Sale it comes from, which is used to
 * pick a default payment type. Commit builds the paid and pending payment arrays, then saves the
 * operation, details, properties and payments in one database transaction and invalidates the
 * items cache. Cash payments with a negative Id become outgoing cash book entries. Static lookups
 * load returns with their partner and details, and the IAdditionalOperation members wrap them;
 * Receipt is left out of JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Newtonsoft.Json;

namespace Warehouse.AdvancedOperations.Business.Operations {
	/// <summary>
	/// Represents a Merchandize Return Note in the Business Logic of the application
	/// </summary>
	[Mono.Addins.Extension("/Warehouse/Business/Operations")]
	public class Return : OperationWithPropertiesBase<ReturnDetail>, IReceiptOperation, IAdditionalOperation {

		#region Fields

		/// <summary>
		/// Set through SourceSale; within this class only GetDefaultPaymentTypeId reads it.
		/// </summary>
		Sale sourceSale;

		#endregion

		#region Constructor

		public Return()
			: base() {
			operationType = OperationType.Return;
		}

		#endregion

		#region Properties

		public override bool CanUseAdvancePayments { get { return true; } }

		public override bool CanUsePaymentsOwedToUs { get { return true; } }

		public override bool AllowCashReceiptReturn { get { return true; } }

		public override bool AllowRegisterCashExpense { get { return true; } }

		public Sale SourceSale {
			get { return sourceSale; }
			set { sourceSale = value; }
		}

		#endregion

		#region Overrides
		
		public override void Commit() {
			Payment[] payments, paidPayments;
			CreatePayments(out paidPayments, out payments);
			CommitWithPayments(paidPayments, payments);
		}

		private void CommitWithPayments(Payment[] paidPayments, Payment[] payments) {
			// Nothing is saved when a pending edit is passed to RequestOperationEdit and it
			// returns true.
			if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
				return;
			bool editMode = true;
			using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider)) {
				transaction.SnapshotObject(this);
				// New, cancelled and invalid returns receive a fresh id, and all payments are
				// snapshotted and linked to it; other states are edits and reload all properties
				// first.
				switch (State) {
					case OperationState.New:
					case OperationState.Cancelled:
					case OperationState.Invalid:
						id = CreateNewId();
						foreach (Payment payment in paidPayments) {
							transaction.SnapshotObject(payment);
							payment.OperationId = id;
						}
						foreach (Payment payment in payments) {
							transaction.SnapshotObject(payment);
							payment.OperationId = id;
						}
						editMode = false;
						break;
					default:
						LoadAllProperties();
						break;
				}

				BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details,
					BusinessDomain.AppConfiguration.SubtractRestaurantOrdersFromAvailability,
					BusinessDomain.AppConfiguration.ItemsManagementType,
					BusinessDomain.AppConfiguration.AllowNegativeAvailability);
				// Runs right after AddUpdateOperation and before properties and payments are
				// committed.
				InvalidateItemsCache();
				// An edited return whose lines sum to 0 passes isEmpty true to both commits; a new
				// return always passes false.
				bool isEmpty = editMode ? details.Sum(detail => detail.Quantity).IsZero() : false;
				CommitProperties(true, isEmpty);
				CommitPayments(paidPayments, payments, editMode, isEmpty);

				AfterOperationSaved(editMode);
				transaction.Complete();
			}
		}

		#endregion

		#region Protected methods

		protected override void UpdateCashBook(IEnumerable<Payment> paidPayments) {
			// Keeps cash payments with a negative Id; each becomes an outgoing Return entry at
			// this location, the opposite direction to the purchase return's entries.
			var entries = paidPayments.Where(payment => payment.Id < 0 && payment.Type.BaseType == BasePaymentType.Cash)
				.Select(payment => new CashBookEntry(payment) {
					PaymentDirection = TurnoverDirection.Out,
					LocationId = LocationId,
					TurnoverType = BaseTurnoverType.Return,
					DescriptionTemplate = Translator.GetString("000487")
				}).ToArray();
			UpdateCashBook(entries);
		}

		#endregion

		#region Public methods

		public static IManageableListModel<Return> GetAll() {
			// Delegates with a new default DataQuery.
			return GetAll(new DataQuery());
		}

		public static IManageableListModel<Return> GetAll(DataQuery dataQuery) {
			// Partner and location filters are added to the caller's query by ref before it is
			// passed on.
			AddPartnerLocationFilters(ref dataQuery, true, true);
			return DataProviderExtender.GetAllReturns<Return>(dataQuery);
		}

		public static Return GetById(long returnId) {
			Return r = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Return>(OperationType.Return, returnId);
			if (r != null) {
				r.LoadDetails(false);
				r.IsDirty = false;
			}

			return r;
		}

		public static Return GetPending(long pId, long lId) {
			Return r = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<Return>(OperationType.Return, pId, lId);
			if (r != null) {
				r.LoadDetails(false);
				r.IsDirty = false;
			}

			return r;
		}

		public override long GetDefaultPaymentTypeId() {
			// The null-conditional operator sends a missing source sale to the base default, and
			// so does a sale that is not closed or has no paid payment.
			if (SourceSale?.State == OperationState.Closed) {
				// The first paid payment of the sale decides the type, e.g. a sale paid by card
				// makes the return default to that card payment type.
				Payment payment = Payment.GetForOperation(SourceSale, PaymentMode.Paid).FirstOrDefault();
				if (payment != null)
					return payment.TypeId;
			}
			return base.GetDefaultPaymentTypeId();
		}

		#endregion

		#region IAdditionalOperation Members

		public OperationType Type { get { return OperationType; } }

		public Operation GetByOperationId(long operationId) { return GetById(operationId); }

		public Operation GetPendingOperation(long pId, long lId) { return GetPending(pId, lId); }

		#endregion

		#region IReceiptOperation Members

		/// <summary>
		/// The receipt associated to the return
		/// </summary>
		[JsonIgnore]
		public ECRReceipt Receipt { get; set; }

		#endregion
	}
}
