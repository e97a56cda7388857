using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/device")]
    class EditNewPaymentType : BaseActivity
    {
        protected override string PageName => "Edit New Payment Type";

        /// <summary>
        /// This one object is loaded in OnCreate, updated from the form by GetPaymentType, and
        /// committed in FinishSave.
        /// </summary>
        private PaymentType paymentType;

        [AndroidView]
        private EditText txtName;
        [AndroidView]
        private TextView lblCode;
        [AndroidView]
        private EditText txtCode;
        [AndroidView]
        private TextView lblType;
        [AndroidView]
        private Spinner spnType;
        [AndroidView]
        private CheckBox chkPrintCashReceiptByDefault;
        [AndroidView]
        private CheckBox chkPrintFullPaymentIfSaleNotFullyPaid;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (AutoLoginUser())
            {
                return;
            }

            SetContentView(Resource.Layout.EditNewPaymentType);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            txtName.Hint = Translator.GetString("Name");
            lblCode.Text = Translator.GetString("Code:");
            lblType.Text = Translator.GetString("Type:");
            chkPrintCashReceiptByDefault.Text = Translator.GetString("Print cash receipt by default when using this payment type");
            chkPrintFullPaymentIfSaleNotFullyPaid.Text = Translator.GetString("Print full payment if sale is not fully paid when using this payment");

            if (Intent.HasExtra("paymentTypeId"))
            {
                // If the extra is missing or finds nothing, paymentType stays null and a new one
                // is created below.
                paymentType = PaymentType.GetById(Intent.GetLongExtra("paymentTypeId", -1));
            }

            if (paymentType == null)
            {
                paymentType = new Warehouse.Business.Entities.PaymentType();
                if (BusinessDomain.AppConfiguration.AutoGeneratePaymentTypeCodes)
                {
                    paymentType.AutoGenerateCode();
                }
            }

            // An id above zero is treated as a stored payment type and gets the edit title.
            Title = paymentType.Id > 0
                ? Translator.GetString("Edit Payment Type")
                : Translator.GetString("New Payment Type");

            // On recreation the fields are not refilled from the entity.
            if (bundle != null)
            {
                return;
            }

            txtName.Text = paymentType.Name;
            txtCode.Text = paymentType.Code;
            // Spinner keys are the int value of BaseType; GetPaymentType casts the selected value
            // back to BasePaymentType.
            spnType.Load(this, PaymentType.GetAllBaseTypePairs(), "Key", "Value", (int)paymentType.BaseType);
            chkPrintCashReceiptByDefault.Checked = paymentType.PrintCashReceiptByDefault;
            chkPrintFullPaymentIfSaleNotFullyPaid.Checked = paymentType.PrintFullPaymentIfSaleNotFullyPaid;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            spnType.SaveState(outState, "spnType");
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            spnType.LoadState(savedInstanceState, "spnType", this);
        }

        private PaymentType GetPaymentType()
        {
            // Emojis are stripped from both fields, but only the code is trimmed.
            paymentType.Code = txtCode.Text.FilterEmojis().Trim();
            paymentType.Name = txtName.Text.FilterEmojis();
            paymentType.BaseType = (BasePaymentType)spnType.GetSelectedValue();
            paymentType.PrintCashReceiptByDefault = chkPrintCashReceiptByDefault.Checked;
            paymentType.PrintFullPaymentIfSaleNotFullyPaid = chkPrintFullPaymentIfSaleNotFullyPaid.Checked;

            return paymentType;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MenuDone, menu);

            menu.FindItem(Resource.Id.mnuDone).SetTitle(Translator.GetString("Save"));

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // This local holds the same object as the field, since GetPaymentType returns the
            // field.
            PaymentType paymentType;

            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    SetResult(Result.Canceled);
                    Finish();
                    break;

                case Resource.Id.mnuDone:
                    paymentType = GetPaymentType();

                    // UI work inside the validation callback is posted with RunOnUiThread.
                    DataHelper.FireAndForget(() =>
                    {
                        // The callback runs for each reported problem. A warning offers Yes/No,
                        // and Yes saves anyway; any other severity shows a toast. Every problem
                        // focuses its field and returns false. Only when Validate returns true is
                        // the save done directly.
                        if (paymentType.Validate((a) =>
                        {
                            if (a.Severity == ErrorSeverity.Warning)
                            {
                                RunOnUiThread(() =>
                                {
                                    new Android.App.AlertDialog.Builder(this)
                                        .SetMessage(a.Message)
                                        .SetPositiveButton(Translator.GetString("Yes"), (o, args) =>
                                        {
                                            FinishSave();
                                        })
                                        .SetNegativeButton(Translator.GetString("No"), (o, args) =>
                                        {
                                        })
                                        .Show();
                                });
                            }
                            else
                            {
                                LongToast(a.Message);
                            }

                            FocusIncorrectField((PaymentType.ErrorCodes)a.Code);
                            return false;
                        }))
                        {
                            FinishSave();
                        }
                    });
                    break;
            }
            // The base handler runs for every item, including after Home and Done.
            return base.OnOptionsItemSelected(item);
        }

        private void FinishSave()
        {
            var intent = new Intent();
            // GetPaymentType re-reads the form at commit time. After a warning, any edits made
            // before Yes are included. The committed entity's id goes back to the caller.
            intent.PutExtra("paymentTypeId", GetPaymentType().CommitChanges().Id);
            RunOnUiThread(() =>
            {
                SetResult(Result.Ok, intent);
                Finish();
            });
        }

        private void FocusIncorrectField(PaymentType.ErrorCodes code)
        {
            // Error codes not listed here leave the focus unchanged.
            switch (code)
            {
                case PaymentType.ErrorCodes.InvalidCode:
                case PaymentType.ErrorCodes.DuplicatedCode:
                    FocusOnUiThread(txtCode);
                    break;
                case PaymentType.ErrorCodes.EmptyName:
                case PaymentType.ErrorCodes.DuplicatedName:
                    FocusOnUiThread(txtName);
                    break;
            }
        }

        private void FocusOnUiThread(View v)
        {
            RunOnUiThread(() =>
            {
                v.RequestFocus();
            });
        }
    }
}
