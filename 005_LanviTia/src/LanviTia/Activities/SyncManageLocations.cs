/*
 * Shows which database replica manages each location in a sync group and lets the user reassign
 * it. The group description arrives as JSON in the intent extra, or in the saved state after a
 * restart, and is written back to that state on save. RefreshAdapter lists locations only when the
 * current replica belongs to the group; otherwise it lists the group's replicas with an
 * explanation. While listing, it rebuilds the location list from the local database and repairs
 * any location whose managing replica is missing from the group. Tapping a location opens a
 * dialog, and saving is refused while other sync changes are still pending.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using LanviTia.Adapters;
using System;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Warehouse.Sync;
using Warehouse.Sync.Common;
using Environment = Android.OS.Environment;
using Uri = System.Uri;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/ic_action_collection")]
    class SyncManageLocations : BaseListActivity
    {
        GroupDescription groupDescription;

        protected override String PageName
        {
            get { return "SeldaNex Locations"; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);

            // Stops here when AutoLoginUser returns true, before any state is read.
            if (AutoLoginUser())
                return;

            if (bundle != null)
            {
                // After a restart the description comes from the saved state; an empty or missing
                // value leaves groupDescription unset.
                var n = bundle.GetString("groupDescription");
                if (!String.IsNullOrEmpty(n))
                    groupDescription = Newtonsoft.Json.JsonConvert.DeserializeObject<GroupDescription>(n);
            }
            else
                groupDescription = Newtonsoft.Json.JsonConvert.DeserializeObject<GroupDescription>(Intent.GetStringExtra("groupDescription"));
            // groupDescription must be set by this point; Name and every later step dereference
            // it.
            Title = groupDescription.Name;
            SupportActionBar.Subtitle = Translator.GetString("Locations");

            RefreshAdapter(true);
            livBaseList.ItemClick += livBaseList_ItemClick;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutString("groupDescription", Newtonsoft.Json.JsonConvert.SerializeObject(groupDescription));
        }

        protected override void RefreshAdapter(Boolean modelRefreshed)
        {
            // Locations can be managed only when this device's replica is one of the group's
            // replicas.
            var currentReplica = groupDescription.Replicas.Any(r => r.Id == SyncClient.CurrentReplicaId);
            if (currentReplica)
            {
                // The location list is rebuilt from the local database, sorted by name, on every
                // refresh.
                groupDescription.Locations = Location.GetAll().OrderBy(l => l.Name).Select(l => new LocationDescription { Id = l.Id, Name = l.Name }).ToArray();
                var syncAdapter = SyncHelper.GetSyncAdapter();
                var currentSyncReplicaId = syncAdapter.GetReplicaId(false);
                var allLocationsManagement = syncAdapter.GetAllLocationsManagement().ToDictionary(m => m.Key, m => m.Value);
                foreach (var location in groupDescription.Locations)
                {
                    String managingReplicaId;
                    Guid x;
                    // Null when no management entry exists for the location or its stored id is
                    // not a valid Guid.
                    location.ManagedByReplicaId = !allLocationsManagement.TryGetValue(location.Id, out managingReplicaId) || !Guid.TryParse(managingReplicaId, out x) ? (Guid?)null : x;
                    // Check that the referenced replica exists:
                    if (location.ManagedByReplicaId != ReplicaDescription.SeldaNexReplicaId)
                    {
                        var replica = groupDescription.Replicas.FirstOrDefault(r => r.Id == location.ManagedByReplicaId);
                        // A location whose managing replica is null or not in the group is
                        // assigned to this device's sync replica, both in the sync adapter and in
                        // the description. This happens only when that replica id is known.
                        if (replica == null && currentSyncReplicaId.HasValue)
                        {
                            syncAdapter.SetManagingReplicaForLocation(location.Id, currentSyncReplicaId.Value);
                            location.ManagedByReplicaId = currentSyncReplicaId.Value;
                        }
                    }
                }
                lblNoData.Visibility = ViewStates.Gone;
                ListAdapter = new SyncLocationsAdapter(this, groupDescription);
                livBaseList.Visibility = ViewStates.Visible;
            }
            else
            {
                lblNoData.Visibility = ViewStates.Visible;
                lblNoData.Text = Translator.GetString("Locations management is only possible for the database group that you are currently connected to.");
                // Otherwise the replicas are listed instead of locations, and the list view is
                // hidden.
                ListAdapter = new SyncReplicasAdapter(this, groupDescription.Replicas);
                livBaseList.Visibility = ViewStates.Gone;
            }
        }

        void livBaseList_ItemClick(Object sender, AdapterView.ItemClickEventArgs e)
        {
            // Reassigning needs at least two replicas to choose from, and is blocked when Access
            // is weaker than ReadWrite (adding operations).
            if (groupDescription.Replicas.Length < 2 || groupDescription.Access > GroupAccessLevel.ReadWrite)
                return;
            // Unless running in support mode, reassignment requires the
            // document-numbers-per-location setting to be on.
            if (!BusinessDomain.AppConfiguration.DocumentNumbersPerLocation && !SyncClient.IsSupport)
            {
                LongToast(String.Format(Translator.GetString("\"{0}\" are not enabled!", "Document numbers per location"), Translator.GetString("Document numbers per location")));
                return;
            }
            // The index is kept so the save handler can re-read the location at save time.
            var descriptionIndex = e.Position;
            var location = groupDescription.Locations[e.Position];
            var dlgView = LayoutInflater.Inflate(Resource.Layout.SyncManageLocationsDialog, null);
            dlgView.FindViewById<TextView>(Resource.Id.une5).Text = Translator.GetString("Managed by:");
            var selManagedBy = dlgView.FindViewById<Spinner>(Resource.Id.spn2);
            // The spinner starts on the location's current managing replica.
            ComponentHelper.Load(selManagedBy, this, groupDescription.Replicas, "Id", "Name", location.ManagedByReplicaId);
            var dlg = new AlertDialog.Builder(this)
                .SetTitle(location.Name)
                .SetView(dlgView)
                .SetNegativeButton(Translator.GetString("Cancel"), (obj, args) => { });
            // Saving is offered only when this device's replica manages the location, or in
            // support mode; otherwise the dialog only shows the current value.
            if (location.ManagedByReplicaId == SyncClient.CurrentReplicaId || SyncClient.IsSupport)
            {
                dlgView.FindViewById<TextView>(Resource.Id.lbl465).Visibility = ViewStates.Gone;
                dlg.SetPositiveButton(Translator.GetString("Save"), (obj, args) =>
                {
                    // Re-read by index because RefreshAdapter replaces the Locations array, so the
                    // captured location object may no longer be the one displayed.
                    var location2 = groupDescription.Locations[descriptionIndex];
                    var replicaId = (Guid)ComponentHelper.GetSelectedValue(selManagedBy);
                    var syncAdapter = SyncHelper.GetSyncAdapter();
                    // If the first batch of pending changes touches any table other than
                    // "objects", unsynchronized data exists, so the change is refused.
                    var change = syncAdapter.GetChangeSet(1, 1000);
                    if (change.Any(c => c.Table != "objects"))
                    {
                        LongToast(Translator.GetString("Please wait for your database to be synchronized before changing the locations management!"));
                        return;
                    }
                    syncAdapter.SetManagingReplicaForLocation(location2.Id, replicaId);
                    location2.ManagedByReplicaId = replicaId;
                    // Passing false re-lists the locations, which also applies the missing-replica
                    // repair again.
                    RefreshAdapter(false);
                });
            }
            else
            {
                dlgView.FindViewById<TextView>(Resource.Id.lbl465).Text = Translator.GetString("Modifying the managing database for a location is available only when connected to the database that currently manages the location.");
                selManagedBy.Enabled = false;
            }
            dlg.Show();
        }
    }
}
