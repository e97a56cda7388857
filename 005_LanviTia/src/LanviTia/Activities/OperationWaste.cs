/*
 * Waste screen built on OperationBase, following the same pattern as the sales-order screen but
 * holding a Waste operation. It hides the customer-order button and returns -1 as its sign. In
 * ValidateOperation it evaluates lots across all details. Saving is gated by price rules, licence,
 * concurrent-change and service-charge checks, then committed in StartSavingProcess, after which
 * the post-save price rules run. GetCurrentState stores the operation for auto-save under a waste
 * page class name.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using LanviTia.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/waste")]
    internal class OperationWaste : OperationBase
    {
        /// <summary>
        /// Null until the Operation getter, LoadSavedOperation or the setter fills it; the setter
        /// throws InvalidCastException for anything that is not a Waste.
        /// </summary>
        private Waste operation;

        protected override string PageName => "Waste";

        protected override Operation Operation
        {
            get => operation ?? (operation = new Waste());
            set => operation = (Waste)value;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            UpdateOperationType(Translator.GetString("Waste"));

            // The customer-order button is hidden on this screen only; the sales-order screen
            // leaves it visible.
            btnOrderCustomer.Visibility = ViewStates.Gone;
        }

        protected override void LoadSavedOperation()
        {
            operation = Waste.GetById(operationId);
        }

        protected override IListAdapter GetOperationAdapter()
        {
            // The last adapter argument is false here and true on the sales-order screen; the
            // highlighted row is the one whose index equals selectedOperationDetail.
            return new OperationAdapter(operation.Details, this, index => index == selectedOperationDetail, false);
        }

        protected internal override void RefreshOperationAdapter()
        {
            ((OperationAdapter)listViewOrder.Adapter).Refresh();
            // Scrolls to the last row after refreshing; with an empty list the position passed is
            // -1.
            listViewOrder.SetSelection(listViewOrder.Adapter.Count - 1);
        }

        public override int GetOperationSign()
        {
            // Returns -1 for waste, where the sales-order screen returns 0.
            return -1;
        }

        public override int GetOperationDetailsCount()
        {
            // Both this and the list accessor return 0 or an empty list when there is no operation
            // yet.
            return operation?.Details.Count ?? 0;
        }

        public override IList<OperationDetail> GetOperationDetails()
        {
            return operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
        }

        public override OperationDetail GetOperationDetail(int index)
        {
            // Returns null only without an operation; an index outside Details throws.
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

        protected override void OnLocationChanged(Location oldLocation)
        {
            // The action from PriceRule runs only on Yes; No just closes the dialog.
            PriceRule.ReapplyOnLocationChanged<WasteDetail, WasteDetail>(operation, oldLocation, (title, action) =>
            {
                new AlertDialog.Builder(this)
                    .SetMessage(title)
                    .SetPositiveButton(Translator.GetString("Yes"), (obj, args) => action.Invoke())
                    .SetNegativeButton(Translator.GetString("No"), (obj, args) => { })
                    .Show();
            });
        }

        protected override void OnPartnerChanged(Partner oldPartner, Action onFinished)
        {
            // onFinished is called for both Yes (after the action) and No.
            PriceRule.ReapplyOnPartnerChanged<WasteDetail, WasteDetail>(operation, oldPartner, (title, action) =>
            {
                new AlertDialog.Builder(this)
                    .SetMessage(title)
                    .SetPositiveButton(Translator.GetString("Yes"), (obj, args) =>
                    {
                        action.Invoke();
                        onFinished.Invoke();
                    })
                    .SetNegativeButton(Translator.GetString("No"), (obj, args) => onFinished.Invoke())
                    .Show();
            });
        }

        protected override void ApplyDetailPriceRules(Warehouse.Business.Operations.OperationDetail detail)
        {
            // Edit mode keeps the prices that are already on the details.
            if (editMode) return;

            detail.ApplyPriceRules(operation, partner.PriceGroup, location.PriceGroup);
        }

        protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
        {
            // The detail must be a WasteDetail, or the cast throws.
            operation.LotsEvaluate(operation.Details, (WasteDetail)detail, lot);
        }

        protected override bool ValidateOperation()
        {
            if (operation == null) return false;
            if (!base.ValidateOperation()) return false;

            // After the base checks pass, lots are evaluated over every detail before the
            // operation counts as valid.
            operation.LotsEvaluate(operation.Details);

            return true;
        }

        protected override void FinishOperation(PaymentDialogResult info)
        {
            StartSavingProcess(() =>
            {
                // A false result ends the closure before the saving dialog and before Commit.
                if (!PriceRule.ApplyOnPaymentSet(operation))
                    return;

                ShowSavingDialog();

                OperationBase.PrepareOperationBeforeSave(operation);

                // Commit comes after preparation, and the two saved-hooks run only after it.
                operation.Commit();

                Warehouse.Business.Entities.PriceRule.ApplyOnOperationSaved(operation);
                Warehouse.Business.Entities.PriceRule.ApplyAfterOperationSaved(operation);

                base.FinishOperation(info);
            });
        }

        protected override bool ApplyPriceRulesBeforeOperationSaved()
        {
            // A StopOperation result from the price rules stops the save before the licence is
            // even checked.
            if (Warehouse.Business.Entities.PriceRule.ApplyBeforeOperationSaved(operation)
             == Warehouse.Business.Entities.PriceRule.Result.StopOperation)
                return false;

            var currentConsumer = LicenseConsumer.Current;
            // Without a consumer whose status is Licensed, the free-version dialog appears and
            // false is returned.
            if (currentConsumer == null || currentConsumer.Status != Warehouse.Business.Licensing.LicenseConsumerStatus.Licensed)
            {
                new AlertDialog.Builder(this)
                    .SetMessage(Translator.GetString("This is a free version of the Waste operation! To save your operation please purchase a license."))
                    .SetNeutralButton(Translator.GetString("OK"), (sender, args) => { }).Show();
                return false;
            }

            // If this check reports that the saved operation was already modified, a toast is
            // shown and the save stops.
            if (operation.CheckForSavedModification(false, true))
            {
                LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
                return false;
            }

            // A failed service-charge addition also blocks saving.
            if (!PriceRule.TryAddServiceCharge<Waste, WasteDetail, WasteDetail>(operation, null))
            {
                return false;
            }

            return true;
        }

        public override AutoSavePageState GetCurrentState()
        {
            var state = new AutoSavePageState();
            // Records the page type for auto-save; the next line reads IsDirty without a null
            // check, so the operation must exist.
            state.ClassName = "Warehouse.AdvancedOperations.WbpWaste";
            state.Operation = operation;
            state.OperationIsDirty = operation.IsDirty;
            return state;
        }
    }
}
