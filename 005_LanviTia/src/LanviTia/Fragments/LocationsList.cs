using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LanviTia.Activities;
using LanviTia.Adapters;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;

namespace LanviTia.Fragments
{
    /// <summary>
    /// The locations of the location chooser as a list: all locations (ShowAllLocations), or the
    /// custom list of the touch-screen layout (locations and location groups under the group the
    /// chooser shows). A tap picks a location or opens a group.
    /// </summary>
    internal class LocationsList : BaseListFragment
    {
        private bool showAllLocations;
        private IListModel<Location> model;
        private Entity[] entities;
        /// <summary>
        /// Starts empty, so the adapter has a list before the first load.
        /// </summary>
        private List<long> locationsWithOrders = new List<long>();

        public LocationsList()
        {
            // Arguments must exist before the fragment is attached so OnCreate can store the mode
            // in them.
            Arguments = new Bundle();
        }

        /// <summary>
        /// True for every location, false for the custom list.
        /// </summary>
        public bool ShowAllLocations
        {
            get { return showAllLocations; }
            set { showAllLocations = value; }
        }

        protected override IFilterable FilterModel => model as IFilterable;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;

            // The mode set before attaching is kept in the arguments for a recreated fragment.
            if (savedInstanceState == null)
                Arguments.PutBoolean("showAllLocations", showAllLocations);
            else
                showAllLocations = Arguments.GetBoolean("showAllLocations", false);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            RefreshModelAndAdapterInBackground();

            // Removing first keeps a repeated OnActivityCreated from subscribing the handler
            // twice.
            ListView.ItemLongClick -= ListView_ItemLongClick;
            ListView.ItemLongClick += ListView_ItemLongClick;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The full list offers a new location (the custom layout places existing ones).
            if (showAllLocations && BusinessDomain.RestrictionTree.HasAccess("mnuEditObjectsbtnNew"))
                btnFab.Visibility = ViewStates.Visible;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.LocationsList, menu);

            var scanItem = menu.FindItem(Resource.Id.mnuLocationsBarcodeScan);
            ComponentHelper.SetTitle(scanItem, Translator.GetString("Scan"));
            scanItem.SetVisible(BusinessDomain.AppConfiguration.ShowScanBarcodeInLocations);

            // The base is called after this menu is inflated.
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId != Resource.Id.mnuLocationsBarcodeScan)
                return base.OnOptionsItemSelected(item);

            BarcodeScanner.InitiateScan(Activity);
            return true;
        }

        protected override void OnBtnFabClicked(object sender, EventArgs e)
        {
            StartActivity(new Intent(Activity, typeof(EditNewLocation)));
        }

        protected override void RefreshModel()
        {
            // Without an operation type, no locations are marked as having orders.
            var operationType = (OperationType)Activity.Intent.GetIntExtra("operationType", (int)OperationType.Undefined);
            if (operationType == OperationType.RestaurantCashOperation || operationType == OperationType.RestaurantCashOperationByWaiters)
            {
                // Operators who may manage operators see every operator's orders (null); others
                // see only their own.
                long? operatorId = LayoutConfiguration.AllowOperatorsManage ? (long?)null : BusinessDomain.LoggedInUser.Id;
                locationsWithOrders = Location.GetAllLocationsWithRestaurantOrders(operatorId);
            }
            else
                locationsWithOrders = new List<long>();

            if (showAllLocations)
            {
                var all = Location.GetAll();
                // The search matches names only, and the last query is applied again on each
                // reload.
                all.FilterProperties.Add("Name");
                all.SetFilter(LastSearchQuery);
                // A null entities array marks the full list: no entry is then treated as a group.
                entities = null;
                model = all;
                return;
            }

            // -1 means the top level: entries without a parent entity.
            long parentId = Activity.Intent.GetLongExtra("parentLocationId", -1L);
            entities = Entity.Get(true)
                .Where(e => (e.Type == "Location" || e.Type == "LocationGroup") && (parentId < 0 ? !e.ParentEntityId.HasValue : e.ParentEntityId == parentId))
                .OrderBy(e => e.Order)
                .ToArray();

            // All referenced locations are loaded into the cache at once before each one is read
            // by id.
            Location.Cache.EnsureByIds(entities.Select(e => e.EntityId).ToArray());
            // Entities whose location is not in the cache are left out of the model.
            model = new BindingListModel<Location>(entities.Select(e => Location.Cache.GetById(e.EntityId)).Where(l => l != null));
        }

        protected override int GetModelCount()
        {
            // 0 before the first load.
            return model?.Count ?? 0;
        }

        protected override void SetEmptyAdapter()
        {
            // Adapters are always set on the UI thread.
            ApplicationDomain.Invoke(() => ListAdapter = new LocationAdapter(Activity, new BindingListModel<Location>()));
        }

        protected override void RefreshAdapter()
        {
            // Locals keep the UI-thread callback on this refresh's data even if a later refresh
            // replaces the fields first.
            var current = model;
            var currentEntities = entities;
            var withOrders = locationsWithOrders;
            ApplicationDomain.Invoke(() => ListAdapter = new LocationAdapter(Activity, current, currentEntities, withOrders));
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            var activity = Activity as ChooseEditLocations;
            var adapter = ListAdapter as LocationAdapter;
            if (activity == null || adapter == null)
                return;

            Location location = adapter[position];
            // A tap is a group only when the layout entry with that id is a LocationGroup; in the
            // full list every tap selects.
            bool isGroup = entities != null && entities.Any(e => e.EntityId == location.Id && e.Type == "LocationGroup");
            if (isGroup)
                activity.EnterLocationGroup(location.Id, false);
            else
                activity.SelectLocation(location.Id);
        }

        private void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var actions = new List<KeyValuePair<int, string>>();
            if (BusinessDomain.RestrictionTree.HasAccess("mnuEditObjectsbtnEdit"))
                actions.Add(new KeyValuePair<int, string>(Resource.Id.menuEdit, Translator.GetString("Edit")));
            // Only the custom list can lose an entry; the full list shows every location.
            if (!showAllLocations && BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
                actions.Add(new KeyValuePair<int, string>(Resource.Id.menuRemove, Translator.GetString("Remove")));

            // Without either right the long tap shows nothing.
            if (actions.Count == 0)
                return;

            var adapter = (LocationAdapter)ListAdapter;
            Location location = adapter[e.Position];

            new AlertDialog.Builder(Activity)
                .SetTitle(location.Name)
                .SetAdapter(new BasicActionsAdapter(Activity, actions.ToArray()), (o, args) =>
                {
                    // args.Which indexes actions in the order given to the adapter.
                    switch (actions[args.Which].Key)
                    {
                        case Resource.Id.menuEdit:
                            var intent = new Intent(Activity, typeof(EditNewLocation));
                            intent.PutExtra("locationId", location.Id);
                            StartActivity(intent);
                            break;

                        case Resource.Id.menuRemove:
                            adapter.RemoveLocationEntity(e.Position);
                            break;
                    }
                })
                .Show();
        }

        public override void OnResume()
        {
            base.OnResume();

            // An edited location shows its new name.
            if (model != null)
                RefreshModelAndAdapterInBackground();
        }
    }
}
