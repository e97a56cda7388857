/*
 * Purchase return operation, registered as a Mono.Addins extension for business operations, whose
 * details carry sign -1. Commit first builds the paid and pending payment arrays, then
 * CommitWithPayments saves the operation, lots, properties and payments in one database
 * transaction. Cash payments with a negative Id are booked as incoming cash book entries. Static
 * lookups load a return with its partner and details, list returns by query, or list operation ids
 * with documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;

namespace Warehouse.AdvancedOperations.Business.Operations {
	[Mono.Addins.Extension("/Warehouse/Business/Operations")]
	public class PurchaseReturn : OperationWithPropertiesBase<PurchaseReturnDetail>, IAdditionalOperation {
		#region Constructors

		public PurchaseReturn() {
			operationType = OperationType.PurchaseReturn;
		}

		#endregion

		#region Properties

		public override bool CanUseAdvancePayments { get { return true; } }

		public override bool CanUsePaymentsOwedByUs { get { return true; } }

		#endregion

		#region Overrides

		protected override void UpdateCashBook(IEnumerable<Payment> paidPayments) {
			// Only payments with a negative Id and a cash base type produce entries; each becomes
			// an incoming purchase-return entry at this operation's location, with a translated
			// description.
			var entries = paidPayments.Where(payment => payment.Id < 0 && payment.Type.BaseType == BasePaymentType.Cash)
				.Select(payment => new CashBookEntry(payment) {
					PaymentDirection = TurnoverDirection.In,
					LocationId = LocationId,
					TurnoverType = BaseTurnoverType.PurchaseReturn,
					DescriptionTemplate = Translator.GetString("000485")
				}).ToArray();
			UpdateCashBook(entries);
		}

		public override void Commit() {
			Payment[] payments, paidPayments;
			// CreatePayments fills both arrays before any saving starts.
			CreatePayments(out paidPayments, out payments);
			CommitWithPayments(paidPayments, payments);
		}

		private void CommitWithPayments(Payment[] paidPayments, Payment[] payments) {
			// Returns before a transaction is opened when a pending edit is passed to
			// RequestOperationEdit and it returns true.
			if (isPendingEdit && BusinessDomain.RequestOperationEdit(this))
				return;
			bool editMode = true;
			using (var transaction = new DbTransaction(BusinessDomain.DataAccessProvider)) {
				transaction.SnapshotObject(this);
				// New, cancelled and invalid returns get a fresh id, and every payment in both
				// arrays is snapshotted and then pointed at that id; any other state stays in edit
				// mode.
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
				}

				// Lots are evaluated for the details in every state, and only an edited return
				// reloads its properties after that.
				this.LotsEvaluate(Details);
				if (editMode)
					LoadAllProperties();

				BusinessDomain.DataAccessProvider.AddUpdateOperation(this, details,
					BusinessDomain.AppConfiguration.SubtractRestaurantOrdersFromAvailability,
					BusinessDomain.AppConfiguration.ItemsManagementType,
					BusinessDomain.AppConfiguration.AllowNegativeAvailability);
				// isEmpty is true only in edit mode when detail quantities sum to zero; the same
				// value goes to both the properties commit and the payments commit.
				bool isEmpty = editMode ? details.Sum(detail => detail.Quantity).IsZero() : false;
				CommitProperties(true, isEmpty);
				CommitPayments(paidPayments, payments, editMode, isEmpty);

				AfterOperationSaved(editMode);
				// Complete is reached only if every step above ran without throwing.
				transaction.Complete();
			}
		}

		/// <summary>
		/// new hides an inherited GetById; a null result is returned as is, otherwise details are
		/// loaded and IsDirty is cleared.
		/// </summary>
		public static new PurchaseReturn GetById(long id) {
			PurchaseReturn poReturn = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<PurchaseReturn>(OperationType.PurchaseReturn, id);
			if (poReturn != null) {
				poReturn.LoadDetails(false);
				poReturn.IsDirty = false;
			}
			return poReturn;
		}

		public static PurchaseReturn GetPending(long pId, long lId) {
			PurchaseReturn opr = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<PurchaseReturn>(OperationType.PurchaseReturn, pId, lId);
			if (opr != null) {
				opr.LoadDetails(false);
				opr.IsDirty = false;
			}
			return opr;
		}

		#endregion

		#region IAdditionalOperation Members

		public OperationType Type { get { return operationType; } }

		public Operation GetByOperationId(long operationId) { return PurchaseReturn.GetById(operationId); }

		public Operation GetPendingOperation(long pId, long lId) { return PurchaseReturn.GetPending(pId, lId); }

		#endregion

		#region Public methods

		public static IManageableListModel<PurchaseReturn> GetAll(DataQuery dataQuery) {
			return DataProviderExtender.GetAllPurchaseReturns<PurchaseReturn>(dataQuery);
		}

		/// <summary>
		/// Asks the data provider for operation ids with documents, restricted to the
		/// PurchaseReturn type.
		/// </summary>
		public static Dictionary<long, long> GetAllIdsWithDocuments() {
			return BusinessDomain.DataAccessProvider.GetAllOperationIdsWithDocuments(new[] { OperationType.PurchaseReturn });
		}

		#endregion
	}
}
