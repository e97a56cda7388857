using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using LanviTia.Controls;
using LanviTia.Activities;
using Android.Content.PM;
using Warehouse.Sync.ManageService;
using Newtonsoft.Json;
using System.Threading;

namespace LanviTia
{
    /// <summary>
    /// Android UI for the base database-creation flow. Every touch of the progress dialog is posted
    /// to the UI thread.
    /// </summary>
    class DatabaseCreator : DatabaseCreatorBase
    {
        /// <summary>
        /// Created by StartProgress. CloseProgress, Prepare, CreateDB, the ShowError overloads and
        /// the progress callbacks all dereference it, so they must run after it.
        /// </summary>
        CustomProgressDialog progress;

        protected override bool IsMobile { get { return true; } }

        protected override UserProfileDescription GetUserProfile()
        {
            AutoResetEvent sync = new AutoResetEvent(false);
            var currentActivity = ApplicationDomain.CurrentActivity;

            ProgressDialog progressDialog = null;
            currentActivity.RunOnUiThread(() =>
            {
                progressDialog = new ProgressDialog(currentActivity);
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.SetMessage(Translator.GetString("Contacting SeldaNex..."));
                progressDialog.SetCancelable(false);
                progressDialog.Show();

                sync.Set();
            });

            UserProfileDescription profile = base.GetUserProfile();

            // Wait until the spinner has been created and shown before posting the dismiss.
            // Otherwise progressDialog could still be null when the dismiss runs.
            sync.WaitOne();
            currentActivity.RunOnUiThread(() =>
            {
                progressDialog.Dismiss();

                sync.Set();
            });

            // The same event is reused. Each Set releases exactly one WaitOne, so this second wait
            // only ends once the spinner is dismissed.
            sync.WaitOne();
            // Put back the activity captured on entry, since the current one may have changed
            // while this thread was blocked.
            ApplicationDomain.CurrentActivity = currentActivity;

            return profile;
        }

        protected override void CloseProgress()
        {
            ApplicationDomain.CurrentActivity.RunOnUiThread(
                delegate()
                {
                    progress.Dismiss();
                });
        }

        protected override void Prepare()
        {
            ApplicationDomain.CurrentActivity.RunOnUiThread(
                delegate()
                {
                    progress.SetTitle(Translator.GetString("Preparing database..."));
                });
        }

        protected override void CreateDB(string databaseName)
        {
            BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
            currentActivity.RunOnUiThread(
                delegate()
                {
                    // Switch to determinate mode before the percentage callbacks start arriving.
                    progress.Indeterminate = false;
                    progress.SetTitle(string.Format(Translator.GetString("Creating database \"{0}\"..."), databaseName));
                });
            // The progress callback can fire off the UI thread, so each update is marshalled to
            // it.
            BusinessDomain.CreateDatabase(databaseName, CreateDatabaseType.Mobile,
                (double percent) => 
                {
                    currentActivity.RunOnUiThread(
                        delegate()
                        {
                            progress.SetProgressWithText(percent);
                        });
                });
        }

        protected override void ShowError()
        {
            BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
            currentActivity.RunOnUiThread(
                delegate()
                {
                    progress.Dismiss();
                    new AlertDialog.Builder(currentActivity).
                        SetMessage(Translator.GetString("The SeldaNex database creation failed!")).
                        SetNeutralButton(Translator.GetString("Close"), delegate(object sender, DialogClickEventArgs args) { }).
                        Show();
                });
        }

        protected override void ShowError(string message)
        {
            BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
            currentActivity.RunOnUiThread(
                delegate()
                {
                    progress.Dismiss();
                    new AlertDialog.Builder(currentActivity).
                        SetMessage(message).
                        SetNeutralButton(Translator.GetString("Close"), delegate(object sender, DialogClickEventArgs args) { }).
                        Show();
                });
        }

        protected override void StartProgress()
        {
            BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
            currentActivity.RunOnUiThread(
                delegate()
                {
                    progress = CustomProgressDialog.Create(currentActivity, Translator.GetString("Creating a new database..."));
                    progress.Show();
                });
        }

        protected override void AddPulseHandler(AsyncHelper<AddReplicaCompletedEventArgs> helper)
        {
            ApplicationDomain.CurrentActivity.RunOnUiThread(() => 
            {
                // The check avoids resetting the mode when the bar is already indeterminate.
                if (!progress.Indeterminate)
                    progress.Indeterminate = true;
            });
        }

        protected override void Finish(bool ready)
        {
            AutoResetEvent sync = new AutoResetEvent(false);
            var currentActivity = ApplicationDomain.CurrentActivity;

            currentActivity.RunOnUiThread(
                delegate()
                {
                    // Fall back to the activity captured on entry when no current activity is set.
                    new AlertDialog.Builder(ApplicationDomain.CurrentActivity ?? currentActivity).
                        SetCancelable(false).
                        SetPositiveButton(Translator.GetString("OK"), delegate(object sender, DialogClickEventArgs args) 
                        {
                            sync.Set();
                        }).
                        SetMessage(ready ? Translator.GetString("The database was created successfully. Don't make any changes for a few minutes until all the information is synchronized from SeldaNex.") : 
                            Translator.GetString("The database was created successfully. Not all mandatory information was synchronized from SeldaNex! The download will be restarted the next time you try to login to that database.")).
                        Show();
                });
            
            // The dialog is not cancelable, so only OK releases this wait. The restore and the
            // tracking event below happen only after the user acknowledges.
            sync.WaitOne();
            ApplicationDomain.CurrentActivity = currentActivity;

            BusinessDomain.FeedbackProvider.TrackEvent("SeldaNex", "Restore Started");
        }
        
        protected override void GetGroupAndReplicaDescription(UserProfileDescription profile, out GroupDescription groupDescription, out ReplicaDescription replicaDescription)
        {
            var currentActivity = ApplicationDomain.CurrentActivity;
            Intent intent = new Intent(currentActivity, typeof(SyncChooseGroup));
            ComponentHelper.Serialize(profile, intent);
            // This blocks until SyncChooseGroup reports its result through the proxy event.
            currentActivity.ProxyCallStartActivityForResult(intent);

            currentActivity.ProxyCallActivityResultEvent.WaitOne();
            ApplicationDomain.CurrentActivity = currentActivity;

            // Any result other than Ok leaves both outputs null.
            if (currentActivity.ProxyCallResultCode != Result.Ok)
            {
                groupDescription = null;
                replicaDescription = null;
                return;
            }

            Guid.TryParse(currentActivity.ProxyCallResultData.GetStringExtra("groupId"), out Guid groupId);
            groupDescription = profile.Groups.FirstOrDefault(g => g.Id == groupId);

            string replicaDescriptionJSON = currentActivity.ProxyCallResultData.GetStringExtra("replicaDescription");
            replicaDescription = JsonConvert.DeserializeObject<ReplicaDescription>(replicaDescriptionJSON);
        }

        protected override bool ShowLicenseMessage(string message)
        {
            bool result = false;

            AutoResetEvent sync = new AutoResetEvent(false);
            var currentActivity = ApplicationDomain.CurrentActivity;

            currentActivity.RunOnUiThread(() =>
            {
                new AlertDialog.Builder(currentActivity).
                    SetMessage(message).
                    SetPositiveButton(Translator.GetString("Yes"), 
                        delegate(object sender, DialogClickEventArgs args)
                        {
                            result = true;
                            sync.Set();
                        }).
                    SetNegativeButton(Translator.GetString("No"),
                        delegate(object sender, DialogClickEventArgs args)
                        {
                            result = false;
                            sync.Set();
                        }).
                    Show();
            });

            // This blocks until Yes or No. The return value is the user's choice.
            sync.WaitOne();
            ApplicationDomain.CurrentActivity = currentActivity;

            return result;
        }

        protected override void Provision(IClientManagingAdapter adapter, int idOffset, int idStep, bool useBigIds, Guid replicaId)
        {
            adapter.Provision(idOffset, idStep, useBigIds, 
                (double percent) => 
                {
                    ApplicationDomain.CurrentActivity.RunOnUiThread(() =>
                    {
                        progress.SetProgressWithText(percent);
                    });
                }, replicaId);
        }

        protected override bool Download()
        {
            // The same progress dialog is reused to show the mandatory download.
            return SyncHelper.TryDownloadMandatoryData(progress, false);
        }
    }
}
