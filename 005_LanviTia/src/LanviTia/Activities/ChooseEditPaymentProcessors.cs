using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace LanviTia.Activities
{
    /// <summary>
    /// Lists the payment processors (card terminals, hotel systems; from Settings); a tap edits
    /// one, the add button makes a new one, a long tap offers to delete one.
    /// </summary>
    [Activity(Icon = "@drawable/ic_credit_card_outline")]
    internal class ChooseEditPaymentProcessors : BaseListActivity
    {
        /// <summary>
        /// Request codes tell the two editor results apart in OnActivityResult and must not clash
        /// with other codes this activity receives.
        /// </summary>
        private const int REQUEST_CODE_NEW_PAYMENT_PROCESSOR = 510;
        private const int REQUEST_CODE_EDIT_PAYMENT_PROCESSOR = 511;

        private List<PaymentProcessor> model = new List<PaymentProcessor>();

        protected override string PageName => "Choose Edit Payment Processors";

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);
            if (AutoLoginUser())
                return;

            Title = Translator.GetString("Payment processors");
            // The add button, tap-to-edit and long-tap delete all need the same
            // "mnuEditPaymentProcessors" right.
            btnFab.Visibility = BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentProcessors") ? ViewStates.Visible : ViewStates.Gone;
            livBaseList.ItemLongClick += livBaseList_ItemLongClick;

            RefreshModelAndAdapterInBackground();
        }

        protected override void RefreshModel()
        {
            // Sorted by name; adapter positions follow this order.
            model = PaymentProcessor.GetAll().OrderBy(p => p.Name).ToList();
        }

        protected override int GetModelCount()
        {
            return model.Count;
        }

        protected override void SetEmptyAdapter()
        {
            // Until the model loads, an empty adapter stands in so the list has something to bind
            // to.
            ApplicationDomain.Invoke(() => ListAdapter = new PaymentProcessorsAdapter(this, Resource.Layout.general_listitem, new List<PaymentProcessor>()));
        }

        protected override void RefreshAdapter(bool modelRefreshed)
        {
            // The adapter gets its own copy, so a later RefreshModel or model.Remove does not
            // change the list it is showing.
            var list = model.ToList();
            ApplicationDomain.Invoke(() =>
            {
                ListAdapter = new PaymentProcessorsAdapter(this, Resource.Layout.general_listitem, list);
                lilLoading.Visibility = ViewStates.Gone;
                lblNoData.Visibility = list.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(EditNewPaymentProcessor), REQUEST_CODE_NEW_PAYMENT_PROCESSOR);
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            var processor = ((PaymentProcessorsAdapter)ListAdapter).GetItem(position);
            if (processor == null)
                return;

            // Opened for a result, a tap picks the processor and returns its id as
            // "paymentProcessorId"; picking needs no edit right.
            if (CallingActivity != null)
            {
                var result = new Intent();
                result.PutExtra("paymentProcessorId", processor.Id);
                SetResult(Result.Ok, result);
                Finish();
                return;
            }

            if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentProcessors"))
                return;

            var intent = new Intent(this, typeof(EditNewPaymentProcessor));
            intent.PutExtra("paymentProcessorId", processor.Id);
            StartActivityForResult(intent, REQUEST_CODE_EDIT_PAYMENT_PROCESSOR);
        }

        private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentProcessors"))
                return;

            var adapter = (PaymentProcessorsAdapter)ListAdapter;
            var processor = adapter.GetItem(e.Position);
            if (processor == null)
                return;

            new AlertDialog.Builder(this)
                .SetMessage(string.Format(Translator.GetString("Do you want to delete payment processor \"{0}\"?"), processor.Name))
                .SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                {
                    try
                    {
                        // The adapter row goes first; if RemoveEntity throws, the model keeps the
                        // processor and the toast says it is in use.
                        adapter.RemoveEntity(e.Position);
                        model.Remove(processor);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex);
                        LongToast(Translator.GetString("The payment processor cannot be deleted because it is in use!"));
                    }
                })
                .SetNegativeButton(Translator.GetString("No"), (o, args) => { })
                .Show();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an OK from the editor reloads the list; a cancelled edit leaves it as it is.
            if (resultCode == Result.Ok && (requestCode == REQUEST_CODE_NEW_PAYMENT_PROCESSOR || requestCode == REQUEST_CODE_EDIT_PAYMENT_PROCESSOR))
                RefreshModelAndAdapterInBackground();
        }
    }
}
