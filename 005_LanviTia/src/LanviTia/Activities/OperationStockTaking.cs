/*
 * Runs the stock-taking screen, storing counted quantities in a StockTaking operation through the
 * shared hooks of OperationBase. Each detail has an entered (counted) quantity and an expected
 * quantity, which is read from item availability at the operation's location. The expected
 * quantity is refreshed when a detail is first added and again when the location changes, and lots
 * are re-evaluated whenever the counts change. Finishing validates the operation, runs lot
 * evaluation over all details, and commits inside the saving process.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using LanviTia.Adapters;
using LanviTia.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Android.Graphics.Drawables;
using Warehouse.Data;
using Uri = System.Uri;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/stocktaking")]
    class OperationStockTaking : OperationBase
    {
        StockTaking operation;

        protected override String PageName
        {
            get { return "Stock-taking"; }
        }

        protected override Operation Operation
        {
            // Created lazily, so the base class can read the operation before one has been loaded
            // or assigned.
            get { return operation ?? (operation = new StockTaking()); }
            set { operation = (StockTaking)value; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            UpdateOperationType(Translator.GetString("Stock-taking"));
            btnOrderCustomer.Visibility = ViewStates.Gone;
        }

        protected override void LoadSavedOperation()
        {
            // Replaces the lazily created empty operation with the stored one matching
            // operationId.
            operation = StockTaking.GetById(operationId);
        }

        protected override IListAdapter GetOperationAdapter()
        {
            // The predicate lets the adapter highlight the row whose detail equals
            // selectedOperationDetail.
            return new OperationAdapter(operation.Details, this, i => i == selectedOperationDetail);
        }

        protected internal override void RefreshOperationAdapter()
        {
            ((OperationAdapter)listViewOrder.Adapter).Refresh();
            // Scrolls to the last row so a newly added detail is in view; with no rows this passes
            // -1.
            listViewOrder.SetSelection(listViewOrder.Adapter.Count - 1);
        }

        public override Int32 GetOperationSign()
        {
            // Always 1; stock-taking quantities are used unnegated by the base logic that reads
            // this sign.
            return 1;
        }

        public override Int32 GetOperationDetailsCount()
        {
            // Returns 0 before any operation exists instead of throwing.
            return operation?.Details.Count ?? 0;
        }

        public override IList<OperationDetail> GetOperationDetails()
        {
            // Returns a new list each call, so changing it does not add or remove the operation's
            // details.
            return operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
        }

        public override OperationDetail GetOperationDetail(Int32 index)
        {
            return operation?.Details[index];
        }

        protected override OperationDetail AddOperationDetail()
        {
            return operation.AddNewDetail();
        }

        protected internal override void RemoveOperationDetail(Int32 row)
        {
            operation.RemoveDetail(row);
        }

        protected override void FinishOperation(PaymentDialogResult info)
        {
            StartSavingProcess( () =>
            {
                ShowSavingDialog();
                PrepareOperationBeforeSave(operation);

                operation.Commit();

                // The base finish runs only after Commit returns, inside the same saving action.
                base.FinishOperation(info);
            });
        }

        public override void OnMenuFinishSelected(Int64? defaultPaymentTypeId)
        {
            // A positive VAT-inclusive total sends the user through the payment prompt; a zero or
            // negative total finishes without asking for payment.
            if (operation.TotalPlusVAT > 0)
                AskForPaymentAndFinishOperation(false, defaultPaymentTypeId);
            else
                base.OnMenuFinishSelected(defaultPaymentTypeId);
        }

        protected override void OnLocationChanged(Location oldLocation)
        {
            // oldLocation is not used; each expected quantity is re-read for the operation's
            // current LocationId and rounded.
            foreach (var detail in operation.Details)
                detail.ExpectedQuantity = Quantity.Round(Item.GetAvailability(detail.ItemId, operation.LocationId, null));
        }

        protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
        {
            operation.LotsEvaluate(operation.Details, (StockTakingDetail)detail, lot);
        }

        protected override void SetDetailQuantity(OperationDetail detail, Double quantity, Boolean isNew)
        {
            var stDetail = (StockTakingDetail) detail;
            // The entered count is overwritten, not added to, unlike IncrementDetailQuantity.
            stDetail.EnteredQuantity = Quantity.Round(quantity);
            if (isNew)
            {
                // Only new details look up availability, in a background action with
                // waitBeforeMessage set to 500.
                ApplicationDomain.InvokeBackgroundAction(() =>
                {
                    stDetail.ExpectedQuantity = Quantity.Round(Item.GetAvailability(
                                                                    stDetail.ItemId,
                                                                    operation.LocationId,
                                                                    null));
                    // With nothing expected in stock there are no lots to match, so lot evaluation
                    // is skipped.
                    if (stDetail.ExpectedQuantity > 0)
                        LotsEvaluate(detail, codeLot);
                }, waitBeforeMessage: 500);
            }
        }

        protected override Boolean ValidateOperation()
        {
            if (operation == null)
                return false;
            if (!base.ValidateOperation())
                return false;
            // Runs lot evaluation over every detail before saving; once the base checks pass, the
            // result is always true.
            operation.LotsEvaluate(operation.Details);
            return true;
        }

        protected override void IncrementDetailQuantity(OperationDetail detail, Double quantity)
        {
            var stDetail = (StockTakingDetail) detail;
            // The rounded delta is added to the existing count, so a scan of 1 on a count of 4
            // gives 5, and lots are then re-evaluated.
            stDetail.EnteredQuantity += Quantity.Round(quantity);
            LotsEvaluate(detail, codeLot);
        }

        public override AutoSavePageState GetCurrentState()
        {
            // Snapshot for auto-save: the class name string, the live operation object and its
            // dirty flag.
            return new AutoSavePageState
            {
                ClassName = "Warehouse.Presentation.WbpStockTaking",
                Operation = operation,
                OperationIsDirty = operation.IsDirty,
            };
        }
    }
}
