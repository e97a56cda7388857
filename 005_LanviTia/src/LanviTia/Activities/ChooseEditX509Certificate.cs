using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Android.App;
using Android.Business.Entities;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using Warehouse.Business;
using Warehouse.Data.Model;

namespace LanviTia.Activities
{
    /// <summary>
    /// Lists the client certificates kept on the phone for devices that need one; a tap returns
    /// the certificate (certificateThumbprint, certificateFriendlyName), the add button imports a
    /// certificate file (PKCS#12, asking for its password when it has one), a long tap deletes one.
    /// </summary>
    [Activity(Icon = "@drawable/license")]
    internal class ChooseEditX509Certificate : BaseListActivity
    {
        private const int REQUEST_CODE_OPEN_CERTIFICATE = 600;

        private BindingListModel<X509PersistableCert> model = new BindingListModel<X509PersistableCert>();

        protected override string PageName => "Choose Edit X509 Certificate";

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);
            if (AutoLoginUser())
                return;

            Title = Translator.GetString("Certificates");
            livBaseList.ItemLongClick += livBaseList_ItemLongClick;

            RefreshModelAndAdapterInBackground();
        }

        protected override void RefreshModel()
        {
            model = new BindingListModel<X509PersistableCert>(X509PersistableCert.GetAll());
        }

        protected override int GetModelCount()
        {
            return model.Count;
        }

        protected override void SetEmptyAdapter()
        {
            ApplicationDomain.Invoke(() => ListAdapter = new CertificatesAdapter(this, new BindingListModel<X509PersistableCert>()));
        }

        protected override void RefreshAdapter(bool modelRefreshed)
        {
            // The reference is taken now because RefreshModel may assign a new model before the
            // posted code runs.
            var current = model;
            ApplicationDomain.Invoke(() =>
            {
                ListAdapter = new CertificatesAdapter(this, current);
                lilLoading.Visibility = ViewStates.Gone;
                lblNoData.Visibility = current.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            // Every tap returns a certificate and closes; the list is only ever a picker.
            var certificate = ((CertificatesAdapter)ListAdapter)[position];
            var intent = new Intent();
            intent.PutExtra("certificateThumbprint", certificate.Thumbprint);
            // Certificates without a friendly name are labelled by their subject.
            intent.PutExtra("certificateFriendlyName", string.IsNullOrEmpty(certificate.FriendlyName) ? certificate.Subject : certificate.FriendlyName);
            SetResult(Result.Ok, intent);
            Finish();
        }

        private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var adapter = (CertificatesAdapter)ListAdapter;
            var certificate = adapter[e.Position];

            new AlertDialog.Builder(this)
                .SetMessage(string.Format(Translator.GetString("Do you want to delete certificate \"{0}\"?"), certificate.Subject))
                .SetPositiveButton(Translator.GetString("Yes"), (o, args) => adapter.RemoveEntity(e.Position))
                .SetNegativeButton(Translator.GetString("No"), (o, args) => { })
                .Show();
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            // Any file type is offered; a file that is not a certificate shows up only when
            // TryImport fails.
            var intent = new Intent(Intent.ActionOpenDocument);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");
            StartActivityForResult(intent, REQUEST_CODE_OPEN_CERTIFICATE);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode != REQUEST_CODE_OPEN_CERTIFICATE || resultCode != Result.Ok || data?.Data == null)
                return;

            // The picked document is copied to a local temporary file; null means that copy
            // failed.
            string file = data.Data.GetLocalTempFile(this);
            if (file == null)
            {
                LongToast(Translator.GetString("The file could not be opened!"));
                return;
            }

            byte[] content;
            try
            {
                content = File.ReadAllBytes(file);
            }
            finally
            {
                // The copy is deleted even when the read throws, so no temporary copy of the
                // certificate stays on the phone.
                File.Delete(file);
            }

            // An empty password is tried first; only if that fails is the user asked. An
            // unreadable file also gets the prompt.
            if (!TryImport(content, string.Empty))
                AskPasswordAndImport(content);
        }

        private void AskPasswordAndImport(byte[] content)
        {
            var txtPassword = new EditText(this) { Hint = Translator.GetString("Password") };
            txtPassword.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;

            new AlertDialog.Builder(this)
                .SetTitle(Translator.GetString("Certificate password"))
                .SetView(txtPassword)
                .SetPositiveButton(Translator.GetString("OK"), (o, args) =>
                {
                    // One attempt per dialog; after a wrong password the file has to be picked
                    // again.
                    if (!TryImport(content, txtPassword.Text))
                        LongToast(Translator.GetString("The certificate could not be read. Check the file and the password."));
                })
                .SetNegativeButton(Translator.GetString("Cancel"), (o, args) => { })
                .Show();
        }

        /// <summary>
        /// Saves the certificate among the phone's certificates; false when the content or the
        /// password is wrong.
        /// </summary>
        private bool TryImport(byte[] content, string password)
        {
            X509Certificate2 certificate;
            try
            {
                // Exportable keeps the private key exportable from this object, which saving it
                // for later use may need.
                certificate = new X509Certificate2(content, password, X509KeyStorageFlags.Exportable);
            }
            catch (Exception)
            {
                // Any failure, a wrong password or a file that is not a certificate, gives false.
                return false;
            }

            new X509PersistableCert(certificate).Save();
            // Reloads so the saved certificate shows in the list.
            RefreshModelAndAdapterInBackground();
            return true;
        }
    }
}
