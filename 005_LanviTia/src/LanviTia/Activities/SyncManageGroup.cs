using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Adapters;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Sync.Common;

namespace LanviTia.Activities
{
    /// <summary>
    /// One SeldaNex database group (the "groupDescription" JSON from SyncManage): the databases in
    /// it, and a button to the management of its locations (SyncManageLocations).
    /// </summary>
    [Activity(Icon = "@drawable/ic_action_collection")]
    internal class SyncManageGroup : BaseListActivity
    {
        private GroupDescription groupDescription;

        protected override string PageName => "SeldaNex Group";

        protected override void OnCreate(Bundle bundle)
        {
            OnCreateNavigated(bundle);
            if (AutoLoginUser())
                return;

            // The saved state comes before the intent, so a recreated screen uses the copy written
            // in OnSaveInstanceState.
            string json = bundle?.GetString("groupDescription") ?? Intent.GetStringExtra("groupDescription");
            // A missing or empty JSON gives null, and the screen closes.
            groupDescription = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<GroupDescription>(json);
            if (groupDescription == null)
            {
                Finish();
                return;
            }

            // A null list becomes an empty array so RefreshAdapter can read Replicas.Length.
            if (groupDescription.Replicas == null)
                groupDescription.Replicas = new ReplicaDescription[0];

            Title = groupDescription.Name;
            SupportActionBar.Subtitle = Translator.GetString("Databases");

            var btnLocations = new Button(this) { Text = Translator.GetString("Locations") };
            btnLocations.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(SyncManageLocations));
                // The group goes over as serialized JSON, so the next screen works on a copy; its
                // changes do not come back to this object.
                intent.PutExtra("groupDescription", JsonConvert.SerializeObject(groupDescription));
                StartActivity(intent);
            };
            lilFooter.AddView(btnLocations, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            lilFooter.Visibility = ViewStates.Visible;

            RefreshAdapter(true);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString("groupDescription", JsonConvert.SerializeObject(groupDescription));
        }

        protected override void RefreshAdapter(bool modelRefreshed)
        {
            lilLoading.Visibility = ViewStates.Gone;
            ListAdapter = new SyncReplicasAdapter(this, groupDescription.Replicas);
            // The "no data" label shows only when the group has no databases.
            lblNoData.Visibility = groupDescription.Replicas.Length == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
