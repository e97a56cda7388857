/*
 * Builds and saves a purchase operation on an Android screen, optionally started from a purchase
 * order whose id arrives in the intent. It supplies a Purchase object to the shared operation base
 * class, whose overrides read, add and remove details, apply price rules and validate. When an
 * order is present, its note and user seed a new purchase, its details go to the list adapter, and
 * quantities are checked against it before finishing. After commit, a Transformation record links
 * the order to the saved purchase.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.AdvancedOperations.Business.Entities;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using LanviTia.Adapters;
using LanviTia.Controls;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/purchase")]
	class OperationPurchase : OperationBase
	{
		protected override string PageName { get { return "Purchase"; } }

		Purchase operation;
		/// <summary>
		/// Creates an empty Purchase on first read. The setter casts, so assigning any other
		/// Operation type throws.
		/// </summary>
		protected override Operation Operation { get { return operation ?? (operation = new Purchase()); } set { operation = (Purchase)value; } }

		PurchaseOrder order;

		protected override void OnCreate(Bundle bundle)
		{
			// A missing extra yields -1, and only positive ids load an order. The order is loaded
			// before base.OnCreate, so it is already set during base creation.
			var orderId = this.Intent.GetLongExtra("purchaseOrderId", -1);
			if (orderId > 0)
			{
				this.order = PurchaseOrder.GetById(orderId);
			}

			base.OnCreate(bundle);

			// Only a fresh start copies the order's note and user. A restored instance keeps the
			// values of its saved operation.
			if (bundle == null && this.order != null)
			{
				this.operation.Note = this.order.Note;
				this.operation.UserId = this.order.UserId;
			}
			this.UpdateOperationType(Translator.GetString("Purchase"));
		}

		protected override void LoadSavedOperation()
		{
			this.operation = Purchase.GetById(this.operationId);
		}

		protected override IListAdapter GetOperationAdapter()
		{
			// The lambda marks the currently selected detail. Order details are passed along, or
			// null when there is no order.
			return new OperationAdapter(this.operation.Details, this, i => i == this.selectedOperationDetail, false, this.order?.Details);
		}

		protected internal override void RefreshOperationAdapter()
		{
			((OperationAdapter)this.listViewOrder.Adapter).Refresh();
			// Scrolls to the last row so a newly added detail is visible.
			this.listViewOrder.SetSelection(this.listViewOrder.Adapter.Count - 1);
		}

		public override int GetOperationSign() { return 1; }

		public override int GetOperationDetailsCount()
		{
			return this.operation?.Details.Count ?? 0;
		}

		public override IList<OperationDetail> GetOperationDetails()
		{
			return this.operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
		}

		public override OperationDetail GetOperationDetail(int index)
		{
			return this.operation?.Details[index];
		}

		protected override OperationDetail AddOperationDetail()
		{
			return this.operation.AddNewDetail();
		}

		protected internal override void RemoveOperationDetail(int row)
		{
			this.operation.RemoveDetail(row);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Saves -1 when there is no order, so the orderId > 0 check in OnCreate skips loading
			// after a restore.
			outState.PutLong("purchaseOrderId", this.order?.Id ?? -1);
		}

		protected override void OnLocationChanged(Location oldLocation)
		{
			// The rule's action runs only if the user taps Yes.
			PriceRule.ReapplyOnLocationChanged(this.operation, oldLocation, (title, action) =>
			{
				new AlertDialog.Builder(this)
					.SetMessage(title)
					.SetPositiveButton(Translator.GetString("Yes"), (obj, args) => action())
					.SetNegativeButton(Translator.GetString("No"), (obj, args) => { })
					.Show();
			});
		}

		protected override void OnPartnerChanged(Partner oldPartner, Action onFinished)
		{
			// onFinished runs after either answer, so the base continues whether or not the rule
			// was reapplied.
			PriceRule.ReapplyOnPartnerChanged(this.operation, oldPartner, (title, action) =>
			{
				new AlertDialog.Builder(this)
					.SetMessage(title)
					.SetPositiveButton(Translator.GetString("Yes"), (obj, args) => { action(); onFinished(); })
					.SetNegativeButton(Translator.GetString("No"), (obj, args) => { onFinished(); })
					.Show();
			});
		}

		protected override void ApplyDetailPriceRules(OperationDetail detail)
		{
			// In edit mode, existing detail prices are left as they are.
			if(!this.editMode)
			{
				detail.ApplyPriceRules(this.operation, this.partner.PriceGroup, this.location.PriceGroup);
			}
		}

		protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
		{
			this.operation.LotsEvaluate(this.operation.Details, (PurchaseDetail)detail, lot, false, false);
		}

		public override void OnMenuFinishSelected(long? defaultPaymentTypeId)
		{
			if(this.order != null)
			{
				// The base finish runs only through this callback, after the quantity check
				// against the order's details.
				this.CheckOrderQuantityMatch(this.order.Details.Cast<OperationDetail>().ToList(), () => base.OnMenuFinishSelected(defaultPaymentTypeId));
			}
			else
			{
				base.OnMenuFinishSelected(defaultPaymentTypeId);
			}
		}

		protected override bool ValidateOperation()
		{
			if (this.operation == null) return false;
			if(!base.ValidateOperation()) return false;

			// Lots are evaluated only after base validation passes.
			this.operation.LotsEvaluate(this.operation.Details);
			return true;
		}

		protected override void FinishOperation(PaymentDialogResult info)
		{
			base.StartSavingProcess(() =>
			{
				// If payment-set rules fail, nothing is committed and no saving dialog appears.
				if(!PriceRule.ApplyOnPaymentSet(operation)) return;
				this.ShowSavingDialog();

				PrepareOperationBeforeSave(this.operation);
				this.operation.Commit();

				PriceRule.ApplyOnOperationSaved(this.operation);
				PriceRule.ApplyAfterOperationSaved(this.operation);

				if (this.order != null)
				{
					PriceRule.ApplyOnTransformationCompleted(this.order, OperationType.Purchase);

					// If another user holds the location, the code waits for the pending
					// operation. If waiting fails, it returns before the transformation and base
					// finish. An unusable location with no locking user proceeds.
					if(!BusinessDomain.CanUseLocationInOperation(this.operation, this.locationId, out _, out var lockedByUser))
					{
						if (lockedByUser != null)
						{
							if (!BusinessDomain.WaitForPendingOperationToComplete(this.operation))
							{
								return;
							}
						}
					}

					new Transformation
					{
						// The order is both root and source, because the purchase is made directly
						// from it.
						RootOperationId = this.order.Id,
						RootOperationType = this.order.OperationType,
						FromOperationId = this.order.Id,
						FromOperationType = this.order.OperationType,
						ToOperationId = this.operation.Id,
						ToOperationType = this.operation.OperationType,
						UserId = BusinessDomain.LoggedInUser.Id
					}.CommitChanges();
				}

				base.FinishOperation(info);
			});
		}

		protected override bool ApplyPriceRulesBeforeOperationSaved()
		{
			if(PriceRule.ApplyBeforeOperationSaved(this.operation) == PriceRule.Result.StopOperation)
			{
				return false;
			}

			// Refuses to save if the stored operation changed since it was loaded.
			if(this.operation.CheckForSavedModification())
			{
				this.LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
				return false;
			}

			// The result of adding any service charge decides whether saving continues.
			return PriceRule.TryAddServiceCharge<Purchase, PurchaseDetail, PurchaseDetail>(this.operation);
		}

		public override AutoSavePageState GetCurrentState()
		{
			return new AutoSavePageState
			{
				ClassName = "Warehouse.Presentation.WbpPurchase",
				Operation = this.operation,
				OperationIsDirty = this.operation.IsDirty
			};
		}
	}
}
