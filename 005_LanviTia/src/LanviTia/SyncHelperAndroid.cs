/*
 * Supplies the Android dialogs, activities and progress indicators that the sync layer asks for,
 * once Configure installs an instance as SyncHelper.SyncHelperBase. Most methods capture
 * ApplicationDomain.CurrentActivity and post UI work with RunOnUiThread. They then block the
 * calling thread on an AutoResetEvent, or on the activity's ProxyCallActivityResultEvent, until
 * the UI side signals, and restore CurrentActivity afterwards. Progress methods hand back the
 * dialog as a plain object, which CloseProgress and SetDownloadingMessage later cast back. After
 * encryption information downloads with partner-display logging enabled, two static handlers write
 * GDPR log entries when sensitive report columns or partner details are shown.
 */
using Android.OS;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.App;
using Android.Text.Method;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using LanviTia.Activities;
using Android.Database;
using Android.Provider;
using Android.Net;
using Warehouse.Sync.Common.GDPR;
using System.Linq;
using Java.IO;
using System.Text;
using System.Collections.Generic;

namespace LanviTia
{
  class SyncHelperAndroid : SyncHelperBase
  {
    #region Methods

    /// <summary>
    /// Must run before the sync layer needs any UI hook, because the helper is only reachable
    /// through the static SyncHelper.SyncHelperBase slot.
    /// </summary>
    public static void Configure()
    {
      SyncHelper.SyncHelperBase = new SyncHelperAndroid();
      SyncClient.WaitBeforeResync = 500;
    }

    /// <summary>
    /// Each pass logs in if asked, opens SyncManage and waits for its result. Result.FirstUser
    /// loops back to login while tryLogin is true, and any other result returns true. With tryLogin
    /// false only one pass runs, and FirstUser then yields false.
    /// </summary>
    public override bool OpenManagement(bool tryLogin = true, bool openLicensingAtStartup = false)
    {
      do
      {
        if (tryLogin && !TryLogin())
          return false;

        BusinessDomain.FeedbackProvider.TrackEvent("SeldaNex", "Management Opened");

        BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
        Intent intent = new Intent(currentActivity, typeof(LanviTia.Activities.SyncManage));
        if (currentActivity is Activities.Root)
        {
          // Marks that the Root activity launched the management screen.
          intent.PutExtra("startedByRoot", true);
        }

        if (openLicensingAtStartup)
        {
          intent.PutExtra("openLicensing", true);
        }

        currentActivity.ProxyCallStartActivityForResult(intent);
        // Blocks until the launched activity reports its result. CurrentActivity is then put back,
        // since it may have changed while the child activity was in front.
        currentActivity.ProxyCallActivityResultEvent.WaitOne();
        ApplicationDomain.CurrentActivity = currentActivity;

        if (currentActivity.ProxyCallResultCode != Result.FirstUser)
          return true;
      }
      while (tryLogin);
      return false;
    }

    public override void Welcome()
    {
      // Once the user has unticked the checkbox, the stored flag is false and no welcome is shown.
      if (!SyncConfiguration.Addin.ICDisplayWelcome)
        return;

      var sync = new AutoResetEvent(false);
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;

      currentActivity.RunOnUiThread(() =>
        {
          View dlgView = currentActivity.LayoutInflater.Inflate(Resource.Layout.wizardwelcome_sync, null);
          dlgView.FindViewById<TextView>(Resource.Id.Message).Text = string.Format(Translator.GetString(@"SeldaNex is a service that lets you backup your {0} database securely to the cloud in real time, without interruption of your work. It automatically synchronizes the information from your multiple work locations even without fast and reliable internet connection. With it you can have all the information available from every store or office to your accountants or management staff all the time."), DataHelper.ProductName);
          ((CheckBox)dlgView.FindViewById<CheckBox>(Resource.Id.next)).Text = Translator.GetString("Show this screen next time");
          AlertDialog dialog = new AlertDialog.Builder(currentActivity).SetTitle("SeldaNex").SetView(dlgView).Create();
          dialog.SetButton(Translator.GetString("OK"), (obj, args) =>
            {
              // Saves the checkbox state, so unticking "Show this screen next time" turns off
              // future welcome dialogs.
              SyncConfiguration.Addin.ICDisplayWelcome = ((CheckBox)dlgView.FindViewById<CheckBox>(Resource.Id.next)).Checked;
              dialog.Dismiss();
              sync.Set();
            });
          // The dialog cannot be cancelled, so OK is the only way out and the only path that sets
          // sync; without this the waiting thread would never resume.
          dialog.SetCancelable(false);
          dialog.Show();
        });
      sync.WaitOne();
      ApplicationDomain.CurrentActivity = currentActivity;
    }

    /// <summary>
    /// OK returns true with the typed text, and Cancel returns false with a null code. retry always
    /// equals the return value.
    /// </summary>
    public override bool ShowConfirmationCodeMessage(out string confirmationCode, out bool retry)
    {
      var sync = new AutoResetEvent(false);
      // These locals are written by the button handlers on the UI thread and read only after
      // WaitOne, so the caller sees the final values.
      bool ret = false;
      string dialogConfirmationCode = null;
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
      currentActivity.RunOnUiThread(() =>
      {
        EditText input = new EditText(currentActivity);
        input.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
        {
          LeftMargin = ComponentHelper.ToPixels(currentActivity, 5),
          RightMargin = ComponentHelper.ToPixels(currentActivity, 5),
          TopMargin = ComponentHelper.ToPixels(currentActivity, 5),
          BottomMargin = ComponentHelper.ToPixels(currentActivity, 5),
        };

        LinearLayout cont = new LinearLayout(currentActivity);
        cont.Orientation = Orientation.Vertical;
        cont.AddView(input);

        new AlertDialog.Builder(currentActivity).SetTitle(Translator.GetString("Confirmation Code Required")).SetCancelable(false).SetView(cont).SetPositiveButton(Translator.GetString("OK"), (object s, DialogClickEventArgs a) =>
        {
          dialogConfirmationCode = input.Text;
          ret = true;
          sync.Set();
        }).SetNegativeButton(Translator.GetString("Cancel"), (object s, DialogClickEventArgs a) =>
        {
          sync.Set();
        }).Show();
      });

      sync.WaitOne();
      ApplicationDomain.CurrentActivity = currentActivity;
      confirmationCode = dialogConfirmationCode;
      retry = ret;
      return ret;
    }

    public override bool ShowConfirmationCodeRetryMessage(out string confirmationCode, out bool retry)
    {
      // A retry shows the same dialog as the first request.
      return ShowConfirmationCodeMessage(out confirmationCode, out retry);
    }

    public override void SyncUserLogin()
    {
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;

      Intent intent = new Intent(currentActivity, typeof(LanviTia.Activities.SyncUserLogin));
      if (currentActivity is Activities.Root)
      {
        intent.PutExtra("startedByRoot", true);
      }

      // Blocks until the login activity returns a result; that result is not inspected here.
      currentActivity.ProxyCallStartActivityForResult(intent);
      currentActivity.ProxyCallActivityResultEvent.WaitOne();
      ApplicationDomain.CurrentActivity = currentActivity;
    }

    public override object StartLoginProgress()
    {
      AutoResetEvent sync = new AutoResetEvent(false);
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;

      ProgressDialog dialog = null;

      currentActivity.RunOnUiThread(() =>
      {
        dialog = new ProgressDialog(currentActivity);
        dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
        dialog.SetMessage(Translator.GetString("Logging in..."));
        dialog.SetCancelable(false);
        dialog.Show();

        sync.Set();
      });

      // Waiting guarantees the dialog has been created and shown, so the returned object is never
      // null.
      sync.WaitOne();
      return dialog;
    }

    protected override System.EventHandler GetPulseCallback(object dialog)
    {
      // The spinner-style dialog animates by itself, so pulsing has nothing to do.
      return new System.EventHandler((sender, args) => { });
    }

    public override object StartGenericProgress()
    {
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;

      Controls.CustomProgressDialog dialog = null;

      // With no current activity nothing is shown and null is returned; CloseProgress and
      // SetDownloadingMessage both return early on null.
      if (currentActivity != null)
      {
        AutoResetEvent sync = new AutoResetEvent(false);


        currentActivity.RunOnUiThread(() =>
        {
          // Uses whatever activity is current when the UI callback runs, and falls back to the
          // captured one if that has become null.
          dialog = Controls.CustomProgressDialog.Create(ApplicationDomain.CurrentActivity ?? currentActivity, Translator.GetString("Working..."));
          dialog.Indeterminate = true;
          dialog.Show();

          sync.Set();
        });


        sync.WaitOne();
      }
      return dialog;
    }

    public override void CloseProgress(object dialog)
    {
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
      // Nothing to close without an activity to post to, or when StartGenericProgress returned
      // null.
      if (currentActivity == null || dialog == null)
        return;
      AutoResetEvent sync = new AutoResetEvent(false);
      currentActivity.RunOnUiThread(() =>
      {
        ((Dialog)dialog).Dismiss();
        sync.Set();
      });
      sync.WaitOne();
    }

    public override void SetDownloadingMessage(object dialog)
    {
      BaseActivity currentActivity = ApplicationDomain.CurrentActivity;

      if (currentActivity == null || dialog == null)
        return;

      // Unlike CloseProgress, this does not wait for the UI thread, so the title may change after
      // the method returns.
      currentActivity.RunOnUiThread(() =>
      {
        var customDialog = (Controls.CustomProgressDialog)dialog;
        customDialog.SetTitle(Translator.GetString("Downloading..."));
        customDialog.Indeterminate = true;
      });
    }

    /// <summary>
    /// Pulse and the response-handler hooks are no-ops on Android.
    /// </summary>
    public override void Pulse(object dialog)
    {
    }

    public override void AddResponseHandler(object dialog)
    {
    }

    public override void RemoveResponseHandler(object dialog)
    {
    }

    #endregion

    public override void ShowErrorMessage(string message)
    {
      ComponentHelper.LongToast(ApplicationDomain.CurrentActivity, message);
    }

    public override IClientManagingAdapter PrepareDatabaseAdapter(IClientManagingAdapter adapter)
    {
      // Replaces any handlers already on the adapter with the two period delete and restore
      // handlers.
      adapter.CustomSyncCommandHandlers = new ISyncCommandHandler[]
        {
          new Warehouse.AdvancedOperations.Sync.SyncDeletePeriod(),
          new Warehouse.AdvancedOperations.Sync.SyncRestoreDeletedPeriod()
        };

      return adapter;
    }

    public override bool TryDownloadEncryptionInformation()
    {
      if (!base.TryDownloadEncryptionInformation())
        return false;

      // The GDPR display logging is hooked only after the base download succeeds and the settings
      // ask for partner-display logging.
      if (gdprSettings != null && gdprSettings.LogPartnerInformationDisplayed)
      {
        ReportResult.ReportResultDisplayed += ReportResultDisplayed;
        EditNewPartner.Displayed += EditNewPartnerOnDisplayed;
      }

      return true;
    }

    public override void DiscardEncryptionInformation()
    {
      base.DiscardEncryptionInformation();

      // Unsubscribes regardless of whether TryDownloadEncryptionInformation subscribed; removing a
      // delegate that is not attached does nothing in C#.
      ReportResult.ReportResultDisplayed -= ReportResultDisplayed;
      EditNewPartner.Displayed -= EditNewPartnerOnDisplayed;
    }

    public override void DisplayDatabaseUpgrading(bool show)
    {
      DBConnect.DisplayUpgradingDatabaseProgress(show);
    }

    private static void ReportResultDisplayed(object o, EntityActionEventArgs<DataQueryResult> args)
    {
      DataQueryResult result = args.Entity;
      HashSet<DataField> allSensitiveInformationColumns = ClientEncryptionProvider.AllSensitiveInformationColumns;

      // Hidden columns are ignored. If no visible column is in the sensitive set, nothing is
      // logged.
      if (result.Columns.Where(c => !c.IsHidden).All(c => !allSensitiveInformationColumns.Contains(c.Field.StrongField)))
        return;

      // For example, with visible Name and Phone columns and only Phone sensitive, the entry lists
      // just Phone's translated column name.
      List<ColumnInfo> displayedColumns = result.Columns.Where(c => !c.IsHidden && allSensitiveInformationColumns.Contains(c.Field.StrongField)).ToList();

      // Attributed to the logged-in user, with the source tagged as the product full name plus
      // "-GDPR".
      ApplicationLogEntry.AddNew(
        string.Format(Translator.GetString("Displayed report with columns: {0}"),
          string.Join(",", displayedColumns.Select(c => Translator.GetReportFieldColumnName(c.Field))))
        , BusinessDomain.LoggedInUser.Id
        , DateTime.Now
        , DataHelper.ProductFullName + "-GDPR");
    }

    private static void EditNewPartnerOnDisplayed(object o, EntityActionEventArgs<Partner> args)
    {
      Partner p = args.Entity;
      // A null partner produces no log entry.
      if (p == null)
        return;

      ApplicationLogEntry.AddNew(
        string.Format(Translator.GetString("Displayed full information for partner {0}"), p.Name)
        , BusinessDomain.LoggedInUser.Id
        , DateTime.Now
        , DataHelper.ProductFullName + "-GDPR");
    }
  }
}
