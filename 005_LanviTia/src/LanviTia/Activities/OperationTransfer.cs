/*
 * Screen for moving stock from a source location to a destination location, built on the shared
 * operation activity base. The base class drives the screen and calls back here. These overrides
 * route detail listing, adding, removing and lot evaluation to a lazily created Transfer, and
 * apply price rules at the points where details, location or saving change. The source comes from
 * the base's current location and the destination from the "destination" intent extra. Saving runs
 * the payment-time price rule, commits the transfer, applies the post-save rules and then hands
 * control back to the base.
 */
using LanviTia.Adapters;
using LanviTia.Controls;

using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.Business.Resources;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using System.Collections.Generic;
using System.Linq;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/transfer")]
	class OperationTransfer : OperationBase
	{
		Transfer operation;

		protected override string PageName
		{
			get { return "Transfer"; }
		}

		protected override Operation Operation
		{
			// The first access creates an empty Transfer, and LoadSavedOperation replaces it with
			// a stored one.
			get { return operation ?? (operation = new Transfer()); }
			// Assigning any other Operation subtype throws InvalidCastException.
			set { operation = (Transfer) value; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			UpdateOperationType(Warehouse.Business.Translator.GetString("Transfer"));

			lblOperationDestination.Visibility = ViewStates.Visible;

			// Without a "destination" extra the location with id 1 is used.
			Location l = Location.Cache.GetById(Intent.GetLongExtra("destination", 1));
			lblOperationDestination.Text = l.Name;

			// This reads the field directly, so the transfer must already exist once base.OnCreate
			// returns. Any ids a loaded transfer carried are overwritten here.
			operation.SourceLocationId = location.Id;
			operation.TargetLocationId = l.Id;

			btnOrderCustomer.Visibility = ViewStates.Gone;
		}

		protected override void LoadSavedOperation()
		{
			operation = Transfer.GetById(operationId);
		}

		protected override IListAdapter GetOperationAdapter()
		{
			return new OperationAdapter(operation.Details, this, i => i == selectedOperationDetail,
				BusinessDomain.LoggedInUser.HideItemsPurchasePrice);
		}

		protected internal override void RefreshOperationAdapter()
		{
			((OperationAdapter) listViewOrder.Adapter).Refresh();
			// Scrolls to the last row so a newly added detail is visible.
			listViewOrder.SetSelection(listViewOrder.Adapter.Count - 1);
		}

		public override int GetOperationSign()
		{
			return -1;
		}

		public override int GetOperationDetailsCount()
		{
			// With no transfer yet, the count is 0 and the list below is empty, not null.
			return operation?.Details.Count ?? 0;
		}

		public override IList<OperationDetail> GetOperationDetails()
		{
			return operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
		}

		public override OperationDetail GetOperationDetail(int index)
		{
			// Returns null when no transfer exists; an index outside Details still throws.
			return operation?.Details[index];
		}

		protected override OperationDetail AddOperationDetail()
		{
			return operation.AddNewDetail();
		}

		protected internal override void RemoveOperationDetail(int row)
		{
			operation.RemoveDetail(row);
		}

		protected override void SetNewLocation(Location newLocation)
		{
			operation.SourceLocationId = newLocation.Id;
			// Both display names are copied together with the id so they stay consistent with it.
			operation.SourceLocation = newLocation.Name;
			operation.SourceLocation2 = newLocation.Name2;
		}

		protected override void OnLocationChanged(Location oldLocation)
		{
			// Re-pricing is offered through a Yes/No dialog, and the rule's action runs only when
			// the user taps Yes.
			PriceRule.ReapplyOnSourceLocationChanged(operation, oldLocation,
				(title, action) =>
				{
					new AlertDialog.Builder(this)
						.SetMessage(title)
						.SetPositiveButton(Translator.GetString("Yes"), (obj, args) => action())
						.SetNegativeButton(Translator.GetString("No"), (obj, args) => { })
						.Show();
				});
		}

		protected override void ApplyDetailPriceRules(OperationDetail detail)
		{
			// Price rules run only for new transfers, never while editing a saved one.
			if (!editMode) ((TransferDetail) detail).ApplyPriceRules(operation, partner.PriceGroup, location.PriceGroup);
		}

		protected override void FinishOperation(PaymentDialogResult info)
		{
			StartSavingProcess(delegate
			{
				// A false result cancels saving before the saving dialog is shown.
				if (!PriceRule.ApplyOnPaymentSet(operation)) return;

				ShowSavingDialog();

				PrepareOperationBeforeSave(operation, operation.SourceLocationId);
				// Both availability flags are computed from this transfer before the commit.
				operation.CommitChanges(BusinessDomain.CanIncreaseStoreAvailabilityOnTransfer(operation), BusinessDomain.CanIncreaseStoreAvailabilityOnTransferAnnull(operation));
				PriceRule.ApplyOnOperationSaved(operation);
				PriceRule.ApplyAfterOperationSaved(operation);

				base.FinishOperation(info);
			});
		}

		protected override bool ApplyPriceRulesBeforeOperationSaved()
		{
			// Saving is blocked by a stop result from the rules or by a concurrent modification.
			// Otherwise the service-charge rule has the last word.
			if (PriceRule.ApplyBeforeOperationSaved(operation, null, true, null) == PriceRule.Result.StopOperation)
				return false;

			if (((Operation) operation).CheckForSavedModification(false, true))
			{
				LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
				return false;
			}

			return PriceRule.TryAddServiceCharge<Transfer, TransferDetail, TransferDetail>(operation, null);
		}

		protected override bool ValidateOperation()
		{
			if (operation == null)
				return false;

			if (!base.ValidateOperation())
				return false;

			// Lots are evaluated only after the base validation has passed.
			operation.LotsEvaluate(operation.Details);
			return true;
		}

		protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
		{
			operation.LotsEvaluate(operation.Details, (TransferDetail) detail, lot);
		}

		public override AutoSavePageState GetCurrentState()
		{
			return new AutoSavePageState
			{
				ClassName = "Warehouse.Presentation.WbpTransfer",
				Operation = operation,
				OperationIsDirty = operation.IsDirty
			};
		}
	}
}
