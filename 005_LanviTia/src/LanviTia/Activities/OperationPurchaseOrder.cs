/*
 * Binds the generic operation screen to a single PurchaseOrder kept in one field. That field is
 * created lazily by the Operation property or replaced by LoadSavedOperation, and the adapter,
 * detail accessors, lot evaluation and price-rule hooks all read it. Before saving,
 * ApplyPriceRulesBeforeOperationSaved can refuse because of price rules, a missing license or a
 * concurrent modification, and ValidateOperation evaluates lots. FinishOperation then applies the
 * payment rules, commits, runs the after-save rules and hands over to the base class.
 * GetCurrentState packs the operation and its dirty flag for autosave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Licensing;
using Warehouse.Business.Operations;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.AdvancedOperations.Business.Entities;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using LanviTia.Adapters;
using LanviTia.Controls;
using Java.IO;
using Warehouse.Data;
using Warehouse.Data.SQLite;
using Application = Android.App.Application;
using Newtonsoft.Json;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/purchaseorder")]
    class OperationPurchaseOrder : OperationBase
    {
        private PurchaseOrder operation;

        protected override string PageName
        {
            get
            {
                return "PurchaseOrder";
            }
        }

        protected override Operation Operation
        {
            // The first read creates an empty PurchaseOrder. The setter casts, so assigning any
            // other Operation type throws InvalidCastException.
            get { return operation ?? (operation = new PurchaseOrder()); }
            set { operation = (PurchaseOrder)value; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            UpdateOperationType(Translator.GetString("Purchase Order"));
        }

        protected override void LoadSavedOperation()
        {
            // Replaces the current operation with the saved one whose id is operationId. The cast
            // requires that id to belong to a purchase order.
            operation = (PurchaseOrder)PurchaseOrder.GetById(operationId);
        }

        protected override IListAdapter GetOperationAdapter()
        {
            // The predicate marks the row holding selectedOperationDetail, which lets the adapter
            // highlight the selected line.
            return new OperationAdapter(operation.Details, this, i => i == selectedOperationDetail);
        }

        protected internal override void RefreshOperationAdapter()
        {
            ((OperationAdapter)listViewOrder.Adapter).Refresh();
            // After a refresh, the list scrolls to the last row; with 5 details, index 4 is
            // selected.
            listViewOrder.SetSelection(listViewOrder.Adapter.Count - 1);
        }

        public override int GetOperationSign()
        {
            return 0;
        }

        public override int GetOperationDetailsCount()
        {
            // These accessors treat a null operation as empty: the count is 0, the list is new and
            // empty, and a single detail is null.
            return operation?.Details.Count ?? 0;
        }

        public override IList<OperationDetail> GetOperationDetails()
        {
            return operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
        }

        public override OperationDetail GetOperationDetail(int index)
        {
            return operation?.Details[index];
        }

        protected override OperationDetail AddOperationDetail()
        {
            return operation.AddNewDetail();
        }

        protected internal override void RemoveOperationDetail(int row)
        {
            operation.RemoveDetail(row, false);
        }

        protected override void OnLocationChanged(Location oldLocation)
        {
            PriceRule.ReapplyOnLocationChanged(operation, oldLocation, (title, action) => new AlertDialog.Builder(this).SetMessage(title)
                .SetPositiveButton(Translator.GetString("Yes"), (obj, args) => action()).SetNegativeButton(Translator.GetString("No"), (obj, args) => { }).Show(), true);
        }

        protected override void OnPartnerChanged(Partner oldPartner, Action onFinished)
        {
            // onFinished runs on both Yes and No, so the caller continues whether or not the rules
            // are reapplied.
            PriceRule.ReapplyOnPartnerChanged(operation, oldPartner, (title, action) => new AlertDialog.Builder(this).SetMessage(title)
                .SetPositiveButton(Translator.GetString("Yes"), (obj, args) => { action(); onFinished(); }).SetNegativeButton(Translator.GetString("No"), (obj, args) => { onFinished(); }).Show(), true);
        }

        protected override void ApplyDetailPriceRules(OperationDetail detail)
        {
            // Price rules apply to a detail only while an existing operation is not being edited.
            if (!editMode)
            {
                detail.ApplyPriceRules(operation, partner.PriceGroup, location.PriceGroup);
            }
        }

        protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
        {
            operation.LotsEvaluate(operation.Details, (PurchaseOrderDetail)detail, lot);
        }

        protected override bool ValidateOperation()
        {
            if (operation == null)
            {
                return false;
            }

            if (!base.ValidateOperation())
            {
                return false;
            }

            // Lots are evaluated over all details only after the base validation has passed.
            operation.LotsEvaluate(operation.Details);

            return true;
        }

        protected override void FinishOperation(PaymentDialogResult info)
        {
            StartSavingProcess(() =>
            {
                // Saving stops silently when the payment rules refuse. Otherwise the operation is
                // committed, and only then do the after-save rules and the base finishing run.
                if (!PriceRule.ApplyOnPaymentSet(operation)) return;
                ShowSavingDialog();

                PrepareOperationBeforeSave(operation);

                operation.Commit();

                PriceRule.ApplyOnOperationSaved(operation);
                PriceRule.ApplyAfterOperationSaved(operation);

                base.FinishOperation(info);
            });
        }

        protected override bool ApplyPriceRulesBeforeOperationSaved()
        {
            if (PriceRule.ApplyBeforeOperationSaved(operation) == PriceRule.Result.StopOperation)
            {
                return false;
            }

            var license = LicenseConsumer.Current;

            // A missing license, or any status other than Licensed, blocks saving with a message.
            if (license == null || license.Status != LicenseConsumerStatus.Licensed)
            {
                new AlertDialog.Builder(this).SetMessage(Translator.GetString("This is a free version of the Purchase Order operation! To save your operation please purchase a license."))
                            .SetNeutralButton(Translator.GetString("OK"), (sender, args) => { }).Show();

                return false;
            }

            // A true result means the stored operation was changed elsewhere, so saving is
            // refused.
            if (operation.CheckForSavedModification(false))
            {
                LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
                return false;
            }

            // Whether saving proceeds now depends on adding the service charge.
            return PriceRule.TryAddServiceCharge<PurchaseOrder, PurchaseOrderDetail, PurchaseOrderDetail>(operation);
        }

        public override AutoSavePageState GetCurrentState()
        {
            // Records the operation together with whether it had unsaved changes at this moment.
            return new AutoSavePageState
            {
                ClassName = "Warehouse.AdvancedOperations.WbpPurchaseOrder",
                Operation = operation,
                OperationIsDirty = operation.IsDirty
            };
        }
    }
}
