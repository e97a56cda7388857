/*
 * Sales-order screen built on OperationBase: it holds one SalesOrder and answers the base class's
 * hooks for listing, adding and removing details, re-running price rules when the location or
 * partner changes, and saving. ApplyPriceRulesBeforeOperationSaved decides whether saving may go
 * ahead, checking price rules, the licence, concurrent changes and the service charge.
 * FinishOperation commits inside StartSavingProcess and runs the post-save price rules before
 * calling the base. GetCurrentState packs the order for auto-save.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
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
    [Activity(Icon = "@drawable/salesorder")]
    internal class OperationSalesOrder : OperationBase
    {
        /// <summary>
        /// Null until the Operation getter creates an empty order, LoadSavedOperation loads one, or
        /// the setter assigns one.
        /// </summary>
        private SalesOrder operation;

        protected override string PageName => "SalesOrder";

        protected override Operation Operation
        {
            get => operation ?? (operation = new SalesOrder());
            // The cast means assigning any operation that is not a SalesOrder throws
            // InvalidCastException.
            set => operation = (SalesOrder)value;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            UpdateOperationType(Translator.GetString("Sales Order"));
        }

        protected override void LoadSavedOperation()
        {
            operation = SalesOrder.GetById(operationId);
        }

        protected override IListAdapter GetOperationAdapter()
        {
            // The adapter reads operation.Details directly and highlights the row whose index
            // equals selectedOperationDetail; the last argument is true here and false on the
            // waste screen.
            return new OperationAdapter(operation.Details, this, index => index == selectedOperationDetail, true);
        }

        protected internal override void RefreshOperationAdapter()
        {
            ((OperationAdapter)listViewOrder.Adapter).Refresh();
            // Scrolls to the last row after refreshing; with no rows the position passed is -1.
            listViewOrder.SetSelection(listViewOrder.Adapter.Count - 1);
        }

        public override int GetOperationSign()
        {
            // Returns 0 for a sales order, where the waste screen returns -1.
            return 0;
        }

        public override int GetOperationDetailsCount()
        {
            // With no operation, the count is 0 and the next method returns an empty list instead
            // of throwing.
            return operation?.Details.Count ?? 0;
        }

        public override IList<OperationDetail> GetOperationDetails()
        {
            return operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
        }

        public override OperationDetail GetOperationDetail(int index)
        {
            // Returns null only when there is no operation; otherwise an index outside Details
            // throws.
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
            // PriceRule passes a question and an action; the action runs only if the user taps
            // Yes, and No does nothing.
            PriceRule.ReapplyOnLocationChanged<SalesOrderDetail, SalesOrderDetail>(operation, oldLocation, (title, action) =>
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
            // onFinished runs after the action on Yes and alone on No, so the caller continues
            // with either answer.
            PriceRule.ReapplyOnPartnerChanged<SalesOrderDetail, SalesOrderDetail>(operation, oldPartner, (title, action) =>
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
            // Skipped in edit mode, so the prices already on the details are left unchanged.
            if (editMode) return;

            // Uses the price groups of the base class's current partner and location.
            detail.ApplyPriceRules(operation, partner.PriceGroup, location.PriceGroup);
        }

        protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
        {
            // The detail must be a SalesOrderDetail, or the cast throws.
            operation.LotsEvaluate(operation.Details, (SalesOrderDetail)detail, lot);
        }

        protected override bool ValidateOperation()
        {
            if (operation == null) return false;
            // Unlike the waste screen, no lot evaluation of all details is done here.
            if (!base.ValidateOperation()) return false;

            return true;
        }

        protected override void FinishOperation(PaymentDialogResult info)
        {
            StartSavingProcess(() =>
            {
                // If ApplyOnPaymentSet returns false, the closure returns before the saving dialog
                // opens and nothing is committed.
                if (!PriceRule.ApplyOnPaymentSet(operation))
                    return;

                ShowSavingDialog();

                // Preparation comes before Commit; the two saved-hooks then run in this order, and
                // the base FinishOperation runs last.
                OperationBase.PrepareOperationBeforeSave(operation);

                operation.Commit();

                Warehouse.Business.Entities.PriceRule.ApplyOnOperationSaved(operation);
                Warehouse.Business.Entities.PriceRule.ApplyAfterOperationSaved(operation);

                base.FinishOperation(info);
            });
        }

        protected override bool ApplyPriceRulesBeforeOperationSaved()
        {
            // Returning false stops the save. The checks run in order (price rules, licence, saved
            // modification, service charge), and the first one that fails ends the method.
            if (PriceRule.ApplyBeforeOperationSaved(operation) 
                == PriceRule.Result.StopOperation)
                return false;

            var currentConsumer = LicenseConsumer.Current;
            // A missing consumer or any status other than Licensed shows the free-version message
            // and blocks saving.
            if (currentConsumer == null || currentConsumer.Status != Warehouse.Business.Licensing.LicenseConsumerStatus.Licensed)
            {
                new AlertDialog.Builder(this)
                    .SetMessage(Translator.GetString("This is a free version of the Sales Order operation! To save your operation please purchase a license."))
                    .SetNeutralButton(Translator.GetString("OK"), (sender, args) => { }).Show();
                return false;
            }

            if (operation.CheckForSavedModification(false, true))
            {
                LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
                return false;
            }

            // Null is passed as the second argument; a false result blocks the save.
            if (!PriceRule.TryAddServiceCharge<SalesOrder, SalesOrderDetail, SalesOrderDetail>(operation, null))
            {
                return false;
            }

            return true;
        }

        public override AutoSavePageState GetCurrentState()
        {
            var state = new AutoSavePageState();
            // This class-name string is what the auto-save state records as the page type.
            state.ClassName = "Warehouse.AdvancedOperations.WbpSalesOrder";
            state.Operation = operation;
            // The operation must already exist here, because IsDirty is read without a null check.
            state.OperationIsDirty = operation.IsDirty;
            return state;
        }
    }
}
