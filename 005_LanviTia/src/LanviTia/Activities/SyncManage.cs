/*
 * Shows the signed-in user's sync profile as a list of database groups, with one extra row after
 * the last group that opens the licensing screen, and lets the user create, rename and delete
 * groups or log out. RefreshAdapter fetches the profile on a background thread and stores it in
 * the profile field. SetAdapter, the click handlers and the group operations all read that field,
 * and they index profile.Groups by list position. Each group change calls the Manage service
 * through AsyncHelper and reads the error result right after Run returns, then either shows a
 * toast or refetches the list. Creating a group also provisions this database with the id ranges
 * the service returns and starts the sync service. Deleting the group that holds this database
 * stops the service and deprovisions the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using Warehouse.Sync.ManageService;
using LanviTia.Adapters;
using LanviTia.Sync;
using Newtonsoft.Json;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/seldanex")]
    internal class SyncManage : BaseListActivity
    {
        /// <summary>
        /// Stays null until the profile is restored or fetched, and a failed request sets it back
        /// to null. List positions map straight onto profile.Groups, so row order must match the
        /// order of this array.
        /// </summary>
        private UserProfileDescription profile;
        /// <summary>
        /// Read from the launching intent only when no profile was restored. When true, the
        /// licensing screen opens as soon as the fetched profile arrives. OnResume clears it after
        /// back navigation so a later refresh doesn't open licensing again.
        /// </summary>
        private bool openLicensing;

        protected override string PageName { get { return "SeldaNex"; } }

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);
            if (AutoLoginUser()) return;

            Title = "SeldaNex";
            livBaseList.ItemLongClick += livBaseList_ItemLongClick;

            // A profile restored from the intent or from saved state is shown directly, with no
            // network call. Otherwise it is fetched, and only in that path is the openLicensing
            // extra read.
            profile = ComponentHelper.DeserializeUserProfile(Intent, bundle);
            if (profile != null) SetAdapter();
            else
            {
                openLicensing = Intent.GetBooleanExtra("openLicensing", false);
                RefreshAdapter(false);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saving the profile lets a recreated activity take the restore branch in OnCreate
            // instead of fetching again.
            ComponentHelper.Serialize(profile, outState);
        }

        /// <summary>
        /// Hides the list behind the loading view and requests the profile off the UI thread. The
        /// result is handed back to SetAdapter on the UI thread. The modelRefreshed argument isn't
        /// used here.
        /// </summary>
        protected override void RefreshAdapter(bool modelRefreshed)
        {
            livBaseList.Visibility = ViewStates.Gone;
            lilLoading.Visibility = ViewStates.Visible;
            DataHelper.FireAndForget(() => //Careful on access to RunOnUiThread
            {
                profile = SyncHelper.RequestUserProfile(null, true, true, true);
                if(profile != null)
                {
                    // A missing Groups array or LicensingStatus is replaced with an empty value.
                    // The click handlers read Groups.Length and OpenLicensing serializes
                    // LicensingStatus, so a profile with no groups still produces one usable
                    // licensing row.
                    if (profile.Groups == null) profile.Groups = new GroupDescription[0];
                    if (profile.LicensingStatus == null) profile.LicensingStatus = new LicensingStatus();
                }
                // This lambda runs on a background thread, so all view work is routed through
                // RunOnUiThread. Licensing opens only after the adapter is set and only when a
                // profile actually arrived.
                RunOnUiThread(() => { SetAdapter(); if (openLicensing && profile != null) OpenLicensing(); });
            });
        }

        /// <summary>
        /// Always hides the loading view. When the profile is null, the list stays hidden
        /// (RefreshAdapter set it to Gone) and an error toast is shown instead.
        /// </summary>
        private void SetAdapter()
        {
            lilLoading.Visibility = ViewStates.Gone;
            if (profile != null)
            {
                ListAdapter = new SyncGroupsAdapter(this, profile);
                livBaseList.Visibility = ViewStates.Visible;
            }
            else LongToast(Translator.GetString("Error while loading your SeldaNex profile"));
        }
        protected override void OnResume()
        {
            // On returning with back navigation, the create button is re-evaluated and the profile
            // is refetched, so the list reflects the current server state.
            if (BackPressed)
            {
                SetAddVisibility();
                openLicensing = false;
                RefreshAdapter(false);
            }
            base.OnResume();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.SyncMenu, menu);
            SetAddVisibility();
            ComponentHelper.SetTitle(menu.FindItem(Resource.Id.mnuLogout), Translator.GetString("Logout"));
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// The create button shows only when all three conditions hold: this database has no
        /// current replica id, a database is connected, and its name isn't blank. Create and delete
        /// call this again because they change the replica state.
        /// </summary>
        private void SetAddVisibility()
        {
            btnFab.Visibility = SyncClient.CurrentReplicaId == null &&
                BusinessDomain.IsDatabaseConnected &&
                !string.IsNullOrWhiteSpace(BusinessDomain.DataAccessProvider.Database) ? ViewStates.Visible : ViewStates.Gone;
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            View dlgView = LayoutInflater.Inflate(Resource.Layout.NewGroupDialog, null);
            dlgView.FindViewById<TextView>(Resource.Id.lblGroup).Text = Translator.GetString("Group:");
            dlgView.FindViewById<TextView>(Resource.Id.lblDatabase).Text = Translator.GetString("Database:");
            ((TextView)dlgView.FindViewById<EditText>(Resource.Id.txtDatabase)).Text = BusinessDomain.AppConfiguration.DbDatabase;

            new AlertDialog.Builder(this)
                .SetTitle(Translator.GetString("Create Group"))
                .SetView(dlgView)
                .SetNegativeButton(Translator.GetString("Cancel"), (o, args) => { })
                .SetPositiveButton(Translator.GetString("Create"), (obj, args) =>
                {
                    EditText txtGroup = dlgView.FindViewById<EditText>(Resource.Id.txtGroup), txtDatabase = dlgView.FindViewById<EditText>(Resource.Id.txtDatabase);
                    // Validation of both fields and the dismissal of the dialog are left to
                    // CreateSyncGroup.
                    CreateSyncGroup((AlertDialog)obj, txtGroup, txtDatabase);
                })
                .Show();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // An InvalidAccessToken reply doesn't count as a failure, so logout goes on and
                // clears the local token. A transport error or any other service error keeps the
                // user logged in and is logged.
                case Resource.Id.mnuLogout:
                    AsyncHelper<DeleteAccessTokenCompletedEventArgs> asyncDeleteToken = new AsyncHelper<DeleteAccessTokenCompletedEventArgs>();
                    Manage managing = asyncDeleteToken.GetManagingInstance();
                    managing.DeleteAccessTokenCompleted += asyncDeleteToken.CompletedHandler;
                    asyncDeleteToken.Run(managing.DeleteAccessTokenAsync);

                    string error = asyncDeleteToken.TryGetErrorMessage();
                    if (asyncDeleteToken.Error || (error != null && error != "InvalidAccessToken"))
                    {
                        LongToast(Translator.GetString("Logout failed! Please try again later."));
                        ErrorHandling.LogException(asyncDeleteToken.LastError);
                        return true;
                    }

                    // The access token and login info are cleared locally only after the server
                    // step succeeds. Result.FirstUser then tells the calling activity that the
                    // user logged out.
                    SyncConfiguration.Addin.ICAccessToken = string.Empty;
                    SyncConfiguration.SetLoginUserInfo(null);

                    SetResult(Result.FirstUser);
                    Finish();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            base.OnListItemClick(l, v, position, id);
            // A position equal to Groups.Length is the row after the last group. For example, with
            // 3 groups, positions 0–2 open that group's detail screen with the group passed as
            // JSON under "groupDescription", and position 3 opens licensing.
            if (profile.Groups.Length == position) OpenLicensing();
            else
            {
                Intent intent = new Intent(this, typeof(SyncManageGroup));
                intent.PutExtra("groupDescription", JsonConvert.SerializeObject(profile.Groups[position]));
                StartActivity(intent);
            }
        }


        void OpenLicensing()
        {
            Intent intent = new Intent(this, typeof(Licensing));
            intent.PutExtra("licensingStatus", JsonConvert.SerializeObject(profile.LicensingStatus));
            StartActivity(intent);
        }

        /// <summary>
        /// A long press does nothing on the licensing row or on groups where the user isn't an
        /// Administrator. Administrators get Edit and Delete. The resource string ids serve only as
        /// action keys, and items[a.Which] maps the tapped row back to its key.
        /// </summary>
        void livBaseList_ItemLongClick(object s, AdapterView.ItemLongClickEventArgs e)
        {
            if (profile.Groups.Length == e.Position) return;

            const int idEditName = Resource.String.Edit;
            const int idDelete = Resource.String.Delete;
            GroupDescription group = profile.Groups[e.Position];

            List<KeyValuePair<int, string>> items = new List<KeyValuePair<int, string>>();
            if (group.Access == GroupAccessLevel.Administrator)
            {
                items.Add(new KeyValuePair<int, string>(idEditName, Translator.GetString("Edit")));
                items.Add(new KeyValuePair<int, string>(idDelete, Translator.GetString("Delete")));
            }
            else return;

            new AlertDialog.Builder(this)
                .SetTitle(group.Name)
                .SetAdapter(new BasicActionsAdapter(this, items.ToArray()), (o, a) =>
                {
                    switch (items[a.Which].Key)
                    {
                        case idEditName:

                            EditText input = new EditText(this) { Text = group.Name };
                            LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                            // All four margins get the value ComponentHelper.ToPixels returns for
                            // 5, so the input isn't flush with the dialog edges.
                            lp.LeftMargin = lp.RightMargin = lp.TopMargin = lp.BottomMargin = ComponentHelper.ToPixels(this, 5);
                            input.LayoutParameters = lp;

                            LinearLayout ll = new LinearLayout(this) { Orientation = Orientation.Vertical };
                            ll.AddView(input);

                            new AlertDialog.Builder(this)
                                .SetTitle(Translator.GetString("Edit Group"))
                                .SetView(ll)
                                .SetPositiveButton(Translator.GetString("OK"), (sender, args) =>
                                    {
                                        // A blank name is rejected with a toast and no service
                                        // call is made, so the group keeps its old name.
                                        if (string.IsNullOrWhiteSpace(input.Text))
                                        {
                                            LongToast(Translator.GetString("Group name cannot be empty!"));
                                            return;
                                        }
                                        EditSyncGroup(group, input.Text);
                                    })
                                .SetNegativeButton(Translator.GetString("Cancel"), (sender, args) => { })
                                .Show();
                            break;

                        case idDelete:
                            new AlertDialog.Builder(this)
                                .SetTitle(Translator.GetString("Delete Group"))
                                .SetMessage(string.Format(Translator.GetString("Are you sure you want to delete group \"{0}\" and destroy the connection between the databases in it?"), group.Name))
                                .SetNegativeButton(Translator.GetString("No"), (sender, args) => { })
                                .SetPositiveButton(Translator.GetString("Yes"), (sender, args) =>
                                    {
                                        AlertDialog dialog = (AlertDialog)sender;
                                        dialog.Dismiss();

                                        // The confirmation dialog is dismissed before
                                        // DeleteSyncGroup shows its own progress dialog.
                                        DeleteSyncGroup(group);
                                    })
                                .Show();
                            break;
                    }
                })
                .Show();
        }

        /// <summary>
        /// Checks the database name first and then the group name, focusing the first empty field
        /// and returning without any service call. After that, everything runs on a background
        /// thread behind an uncancelable progress dialog: pick an empty group, rename it if needed,
        /// add this database as a replica, then provision and start syncing.
        /// </summary>
        private void CreateSyncGroup(AlertDialog dialog, EditText txtGroup, EditText txtDatabase)
        {
            if (string.IsNullOrWhiteSpace(txtDatabase.Text))
            {
                LongToast(Translator.GetString("Please enter a name for this database in SeldaNex!"));
                txtDatabase.RequestFocus();
                return;
            }
            if (string.IsNullOrWhiteSpace(txtGroup.Text))
            {
                LongToast(Translator.GetString("Please enter a name for the group of databases that this database will be part of in SeldaNex!"));
                txtGroup.RequestFocus();
                return;
            }
            dialog.Dismiss();

            ProgressDialog progressDialog = new ProgressDialog(this);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressDialog.SetMessage(Translator.GetString("Creating a new database group..."));
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            DataHelper.FireAndForget(() => //Careful on access to RunOnUiThread
            {
                // The service has no call that makes a group: the account's group without databases
                // takes the entered name and this database becomes its replica (as DatabaseCreatorBase
                // does), with the id ranges and replica id the service gives.
                GroupDescription group = profile.Groups.FirstOrDefault(g => g.Replicas == null || g.Replicas.Length == 0);
                // When the account has no empty group, the code sets the "InvalidGroupId" error
                // itself. That sends the case down the same path as service errors, including
                // HandleCommonError.
                string errorMessage = group == null ? "InvalidGroupId" : null;
                // The rename call is skipped when the trimmed input already equals the group name.
                // For example, the input " Stores " for a group named "Stores" makes no
                // EditGroupInfo call.
                if (errorMessage == null && group.Name != txtGroup.Text.Trim())
                {
                    AsyncHelper<EditGroupInfoCompletedEventArgs> asyncEditGroup = new AsyncHelper<EditGroupInfoCompletedEventArgs>();
                    Manage managing = asyncEditGroup.GetManagingInstance();
                    managing.EditGroupInfoCompleted += asyncEditGroup.CompletedHandler;
                    asyncEditGroup.Run(managing.EditGroupInfoAsync, new Dictionary<string, string> { { "GroupId", group.Id.ToString() }, { "Name", txtGroup.Text.Trim() } });
                    // A transport error is mapped to "Error"; otherwise the service's message is
                    // used. Null means success and is the only value that lets the AddReplica step
                    // run.
                    errorMessage = asyncEditGroup.Error ? "Error" : asyncEditGroup.TryGetErrorMessage();
                }
                Dictionary<string, string> replica = null;
                if (errorMessage == null)
                {
                    AsyncHelper<AddReplicaCompletedEventArgs> asyncAddReplica = new AsyncHelper<AddReplicaCompletedEventArgs>();
                    Manage managing = asyncAddReplica.GetManagingInstance();
                    managing.AddReplicaCompleted += asyncAddReplica.CompletedHandler;
                    // Registers this database as a mobile replica of the group. The decrypted
                    // result dictionary supplies the IdOffset, IdStep, ReplicaId and optional
                    // UseBigIds values read below.
                    asyncAddReplica.Run(managing.AddReplicaAsync, new Dictionary<string, string> { { "Replica", txtDatabase.Text.Trim() }, { "GroupId", group.Id.ToString() }, { "IsMobile", bool.TrueString } });
                    errorMessage = asyncAddReplica.Error ? "Error" : asyncAddReplica.TryGetErrorMessage();
                    replica = asyncAddReplica.GetDescryptedResult();
                }
                // A failure at either step dismisses the progress dialog on the UI thread.
                // HandleCommonError gets the first chance to deal with the message, and any other
                // error shows a generic toast. A rename that already succeeded is left in place.
                if (errorMessage != null)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                        if (!SyncHelper.HandleCommonError(errorMessage))
                            LongToast(Translator.GetString("An error occurred while saving the changes to SeldaNex"));
                    });
                    return;
                }

                IClientManagingAdapter client = SyncHelper.GetSyncAdapter();
                bool useBigIds;
                // When UseBigIds is missing, TryParse gets null and leaves useBigIds false.
                // Unparsable text also leaves it false.
                bool.TryParse(replica.TryGetValue("UseBigIds", out string bigIds) ? bigIds : null, out useBigIds);
                // The offset, step, big-id flag and replica id all come from the service's
                // AddReplica result. The progress callback only swaps the dialog text to the
                // preparation message.
                client.Provision(int.Parse(replica["IdOffset"]), int.Parse(replica["IdStep"]), useBigIds, prov => RunOnUiThread(() => progressDialog.SetMessage(Translator.GetString("Preparing database for synchronization..."))), Guid.Parse(replica["ReplicaId"]));
                // The sync service starts only after provisioning has returned.
                SyncAndroidService.Start(this);
                // SetAddVisibility runs again because this database now belongs to a group. The
                // refresh then shows the group with its new replica.
                RunOnUiThread(() => { progressDialog.Dismiss(); SetAddVisibility(); RefreshAdapter(false); });
            });
        }

        /// <summary>
        /// Runs on the thread that invoked the Edit dialog's OK handler, with no progress dialog.
        /// HandleCommonError is checked before the generic error toast. On success the whole
        /// profile is refetched rather than patched locally.
        /// </summary>
        private void EditSyncGroup(GroupDescription group, string newName)
        {
            AsyncHelper<EditGroupInfoCompletedEventArgs> asyncEditGroup = new AsyncHelper<EditGroupInfoCompletedEventArgs>();
            Manage managing = asyncEditGroup.GetManagingInstance();
            managing.EditGroupInfoCompleted += asyncEditGroup.CompletedHandler;

            asyncEditGroup.Run(managing.EditGroupInfoAsync, new Dictionary<string, string> { { "GroupId", group.Id.ToString() }, { "Name", newName } });
            string errorMessage = asyncEditGroup.TryGetErrorMessage();
            if (SyncHelper.HandleCommonError(errorMessage)) return;
            if (errorMessage != null || asyncEditGroup.Error)
            {
                LongToast(Translator.GetString("An error occurred while saving the changes to SeldaNex"));
                return;
            }
            RefreshAdapter(false);
        }

        /// <summary>
        /// Before any server call, decides whether this database is a replica in the group. Only in
        /// that case is the sync service stopped first and the database deprovisioned afterwards.
        /// </summary>
        private void DeleteSyncGroup(GroupDescription groupDescription)
        {
            IClientManagingAdapter syncAdapter = SyncHelper.GetSyncAdapter();
            // Matches this database's replica id against the group's replica ids. A null id means
            // this database belongs to no group, so the service is neither stopped nor
            // deprovisioned.
            Guid? thisReplicaId = syncAdapter.GetReplicaId(false);
            bool thisReplica = thisReplicaId != null && groupDescription.Replicas.Any(r => r.Id == thisReplicaId);

            ProgressDialog progressDialog = new ProgressDialog(this);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            progressDialog.SetMessage(Translator.GetString("Removing Group..."));
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            DataHelper.FireAndForget(() => //Careful on access to RunOnUiThread
            {
                if (thisReplica) SyncAndroidService.Stop(); //need to stop the service to let it turn off the sync

                AsyncHelper<DeleteGroupCompletedEventArgs> asyncDeleteGroup = new AsyncHelper<DeleteGroupCompletedEventArgs>();
                Manage managing = asyncDeleteGroup.GetManagingInstance();
                managing.DeleteGroupCompleted += asyncDeleteGroup.CompletedHandler;
                asyncDeleteGroup.Run(managing.DeleteGroupAsync, new Dictionary<string, string> { { "GroupId", groupDescription.Id.ToString() } });
                bool error = asyncDeleteGroup.Error;
                // Both the transport flag and the service message are read before branching.
                // Either one being set counts as a failure.
                string errorMessage = asyncDeleteGroup.TryGetErrorMessage();

                // Common errors are handled by SyncHelper and the method returns early, after
                // dismissing the progress dialog but without refreshing the list.
                if (SyncHelper.HandleCommonError(errorMessage)) { RunOnUiThread(() => progressDialog.Dismiss()); return; }
                if (errorMessage != null || error)
                {
                    RunOnUiThread(() =>
                    {
                        progressDialog.Dismiss();
                        LongToast(Translator.GetString("An error occurred while saving the changes to SeldaNex"));
                    });
                    return;
                }

                // Deprovisioning happens only after the server has confirmed the deletion. If the
                // deletion fails, the local sync setup stays as it was.
                if (thisReplica)
                {
                    RunOnUiThread(() => progressDialog.SetMessage(Translator.GetString("Turning off synchronization for the database...")));
                    syncAdapter.Deprovision();
                }

                // Re-evaluating SetAddVisibility lets the create button reappear once this
                // database no longer has a replica id.
                RunOnUiThread(() => { progressDialog.Dismiss(); SetAddVisibility(); RefreshAdapter(false); } );
            });
        }
    }
}
