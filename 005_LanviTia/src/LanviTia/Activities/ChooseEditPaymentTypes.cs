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
    /// Lists the payment types (from Settings); a tap edits one, the add button makes a new one,
    /// a long tap offers to delete one.
    /// </summary>
    [Activity(Icon = "@drawable/ic_credit_card_outline")]
    internal class ChooseEditPaymentTypes : BaseListActivity
    {
        /// <summary>
        /// These codes identify the new and edit results in OnActivityResult; they must stay
        /// distinct from any other request code this activity handles.
        /// </summary>
        private const int REQUEST_CODE_NEW_PAYMENT_TYPE = 500;
        private const int REQUEST_CODE_EDIT_PAYMENT_TYPE = 501;

        private List<PaymentType> model = new List<PaymentType>();

        protected override string PageName => "Choose Edit Payment Types";

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);
            if (AutoLoginUser())
                return;

            Title = Translator.GetString("Payment types");
            // Users without "mnuEditPaymentTypes" get no add button, and taps and long taps on
            // items also skip editing and deletion for them.
            btnFab.Visibility = BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentTypes") ? ViewStates.Visible : ViewStates.Gone;
            livBaseList.ItemLongClick += livBaseList_ItemLongClick;

            RefreshModelAndAdapterInBackground();
        }

        protected override void RefreshModel()
        {
            // Ordered by name; item positions in the adapter refer to this order.
            model = PaymentType.GetAll().OrderBy(p => p.Name).ToList();
        }

        protected override int GetModelCount()
        {
            return model.Count;
        }

        protected override void SetEmptyAdapter()
        {
            ApplicationDomain.Invoke(() => ListAdapter = new PaymentTypesAdapter(this, Resource.Layout.general_listitem, new List<PaymentType>()));
        }

        protected override void RefreshAdapter(bool modelRefreshed)
        {
            // A snapshot is handed to the adapter, keeping it apart from later changes to model on
            // either thread.
            var list = model.ToList();
            ApplicationDomain.Invoke(() =>
            {
                ListAdapter = new PaymentTypesAdapter(this, Resource.Layout.general_listitem, list);
                lilLoading.Visibility = ViewStates.Gone;
                lblNoData.Visibility = list.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(EditNewPaymentType), REQUEST_CODE_NEW_PAYMENT_TYPE);
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            var paymentType = ((PaymentTypesAdapter)ListAdapter).GetItem(position);
            if (paymentType == null)
                return;

            // When started for a result, the tap returns "paymentTypeId" and closes; this path is
            // open to users without the edit right.
            if (CallingActivity != null)
            {
                var result = new Intent();
                result.PutExtra("paymentTypeId", paymentType.Id);
                SetResult(Result.Ok, result);
                Finish();
                return;
            }

            if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentTypes"))
                return;

            var intent = new Intent(this, typeof(EditNewPaymentType));
            intent.PutExtra("paymentTypeId", paymentType.Id);
            StartActivityForResult(intent, REQUEST_CODE_EDIT_PAYMENT_TYPE);
        }

        private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (!BusinessDomain.RestrictionTree.HasAccess("mnuEditPaymentTypes"))
                return;

            var adapter = (PaymentTypesAdapter)ListAdapter;
            var paymentType = adapter.GetItem(e.Position);
            if (paymentType == null)
                return;

            new AlertDialog.Builder(this)
                .SetMessage(string.Format(Translator.GetString("Do you want to delete payment type \"{0}\"?"), paymentType.Name))
                .SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                {
                    try
                    {
                        // When RemoveEntity throws, model.Remove is skipped so model and list stay
                        // in step, and the type is reported as in use.
                        adapter.RemoveEntity(e.Position);
                        model.Remove(paymentType);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex);
                        LongToast(Translator.GetString("The payment type cannot be deleted because it is in use!"));
                    }
                })
                .SetNegativeButton(Translator.GetString("No"), (o, args) => { })
                .Show();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The list reloads only after an OK result from the new or edit screen.
            if (resultCode == Result.Ok && (requestCode == REQUEST_CODE_NEW_PAYMENT_TYPE || requestCode == REQUEST_CODE_EDIT_PAYMENT_TYPE))
                RefreshModelAndAdapterInBackground();
        }
    }
}
