/*
 * Picks the location for a warehouse operation, either by showing a list or layout fragment or by
 * skipping this screen when a location can be chosen automatically. AutoEnterGroups decides where
 * navigation goes: the user's locked location, then their default location, then a lone child
 * entity, and otherwise a new instance of this activity opened at a parent location. The public
 * SelectLocation and EnterLocationGroup methods take a picked location or group. When the activity
 * was started for a result, the picked id goes back to the caller and no operation screen opens.
 * The static SelectLocation maps the operation type to the next screen, and the navigation radios
 * store the chosen view mode in the app configuration.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V4.View;
using Android.Business;
using Warehouse.Business;
using Warehouse.TouchScreen;
using LanviTia.Fragments;
using LanviTia.Adapters;
using Warehouse.Business.Operations;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/location")]
	class ChooseEditLocations : BaseActivity
	{
		/// <summary>
		/// Ids of the navigation radios; OnCreate and OnNavigationItemSelected map them to and from
		/// EntityView values.
		/// </summary>
		private const int RADIO_FULL_LIST_ID = 1;
		private const int RADIO_CUSTOM_LIST_ID = 2;
		private const int RADIO_CUSTOM_LAYOUT_ID = 3;
		/// <summary>
		/// Used when a nested instance is opened for a group; OnActivityResult forwards a result
		/// only for this code.
		/// </summary>
		private const int REQUEST_CODE_CHOOSE_LOCATION = 200;

		protected override string PageName
		{
			get { return "Choose Edit Locations"; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
            if (AutoLoginUser())
                return;

			SetNavigatedContentView(Resource.Layout.choose_locations);
			// A missing extra gives -1. For Transfer, a "source" extra means the source is already
			// chosen, so this screen picks the destination.
			OperationType operationType = (OperationType)Intent.GetIntExtra("operationType", -1);
			if(operationType == OperationType.Transfer)
				Title = Intent.HasExtra("source") ? Translator.GetString("To Location") : Translator.GetString("From Location");
			else
				Title = Translator.GetString("Location");

			// On re-creation the fragment manager restores the existing fragment, so adding
			// another here would stack a second one.
			if (bundle != null)
				return;

			// This mode shows the full list with no view radios; GetAdditionalNavigationActions
			// returns null for the same extra.
			if(Intent.GetBooleanExtra("showAllLocations", false))
			{
				SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragment_holder, new LocationsList { ShowAllLocations = true }).Commit();
				return;
			}

            ApplicationDomain.InvokeBackgroundAction(() =>
            {
				EntityView entityView = BusinessDomain.AppConfiguration.LocationsEntityView;
				long parentLocationId = Intent.GetLongExtra("parentLocationId", -1L);
				// Only at the top level (no parent given): if no Location entity lacks a parent,
				// this screen falls back to the default list, and the saved configuration is left
				// unchanged.
				if(parentLocationId < 0)
				{
					if(!Entity.Get(true).Any(e => e.Type == "Location" && !e.ParentEntityId.HasValue))
						entityView = EntityView.DefaultList;
				}

                ApplicationDomain.Invoke(() =>
				{
					switch(entityView)
					{
						case EntityView.CustomList:
							SelectNavigationRadioId(RADIO_CUSTOM_LIST_ID);
							break;
						case EntityView.CustomLayout:
							SelectNavigationRadioId(RADIO_CUSTOM_LAYOUT_ID);
							break;
						default:
							SelectNavigationRadioId(RADIO_FULL_LIST_ID);
							break;
					}
					// The fragment follows the local override when it applies, so the radio and
					// the fragment match.
					Android.Support.V4.App.Fragment fragment = entityView == BusinessDomain.AppConfiguration.LocationsEntityView ? GetFragmentForView() : new LocationsList { ShowAllLocations = true };
					SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragment_holder, fragment).Commit();
				});
			}, null, 500, true);
        }

        /// <summary>
        /// Reads the saved configuration, not OnCreate's local fallback; the layout gets the
        /// autoChooseLocations extra, which defaults to true.
        /// </summary>
        private Android.Support.V4.App.Fragment GetFragmentForView()
        {
			bool autoChooseLocations = Intent.GetBooleanExtra("autoChooseLocations", true);
			switch (BusinessDomain.AppConfiguration.LocationsEntityView)
			{
				case EntityView.CustomList:
					return new LocationsList();
				case EntityView.CustomLayout:
					return new LocationsLayout { AutoChooseLocation = autoChooseLocations};
				default:
					return new LocationsList { ShowAllLocations = true};
			}
		}

		protected override NavigationAdapter.Action[] GetAdditionalNavigationActions()
		{
			if(Intent.GetBooleanExtra("showAllLocations", false))
				return null;
			return new NavigationAdapter.Action[] { new NavigationAdapter.Group(Translator.GetString("VIEW")),
				new NavigationAdapter.Radio(Translator.GetString("Full list"), RADIO_FULL_LIST_ID), new NavigationAdapter.Radio(Translator.GetString("Custom list"), RADIO_CUSTOM_LIST_ID), new NavigationAdapter.Radio(Translator.GetString("Custom layout"), RADIO_CUSTOM_LAYOUT_ID)};
		}

		/// <summary>
		/// Other actions, unknown ids and re-picking the current view do nothing; otherwise the
		/// view is saved and the fragment is replaced.
		/// </summary>
		protected override void OnNavigationItemSelected(NavigationAdapter.Action action)
		{
			NavigationAdapter.Radio radio = action as NavigationAdapter.Radio;
			if(radio == null)
				return;
			EntityView entityView;
			switch(radio.Id)
			{
				case RADIO_FULL_LIST_ID:
					entityView = EntityView.DefaultList;
					break;
				case RADIO_CUSTOM_LIST_ID:
					entityView = EntityView.CustomList;
					break;
				case RADIO_CUSTOM_LAYOUT_ID:
					entityView = EntityView.CustomLayout;
					break;
				default:
					return;
			}
			AndroidConfigurationHolder configuration = BusinessDomain.AppConfiguration;
			if(entityView == configuration.LocationsEntityView)
				return;
			configuration.LocationsEntityView = entityView;
			configuration.Save(false, null);
			SupportFragmentManager.BeginTransaction().Replace(Resource.Id.fragment_holder, GetFragmentForView()).Commit();
		}
		
		/// <summary>
		/// If this activity was started for a result, the id is returned and the activity finishes.
		/// Otherwise the static overload builds the next screen, and a null intent means the pick
		/// was refused, so the user stays here.
		/// </summary>
		public void SelectLocation(long locationId)
		{
			if(CallingActivity == null)
			{
				Intent intent = SelectLocation(this, locationId);
				if(intent != null)
					StartVerifiedActivity(intent);
			}
			else
			{
				Intent data = new Intent();
				data.PutExtra("locationId", locationId);
				SetResult(Result.Ok, data);
				Finish();
			}
		}

		protected internal override void OnBarcodeScanned(object sender, Warehouse.Business.Devices.BarcodeScannedArgs e)
		{
			Location location = Location.GetByCode(e.Barcode);
			if(location == null)
				LongToast(Translator.GetString("The selected location cannot be found!"));
			else
				SelectLocation(location.Id);
		}

		/// <summary>
		/// Opens the group as the new parent, reusing this intent's operation type and source. The
		/// intent may lead straight to an operation or to another instance of this activity. In
		/// result mode the child is started for a result so the final pick travels back up.
		/// </summary>
		public void EnterLocationGroup(long locationId, bool autoChooseLocations)
		{
			Intent intent = AutoEnterGroups(this, (OperationType)Intent.GetIntExtra("operationType", -1), locationId, Intent.GetLongExtra("source", -1L), autoChooseLocations);
			if(CallingActivity == null)
				StartVerifiedActivity(intent);
			else
				StartActivityForResult(intent, REQUEST_CODE_CHOOSE_LOCATION);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if(resultCode != Result.Ok)
				return;
			// Each nested level finishes in turn, passing the id up until it reaches the original
			// caller.
			if(requestCode == REQUEST_CODE_CHOOSE_LOCATION)
			{
				Intent returnData = new Intent();
				returnData.PutExtra("locationId", data.GetLongExtra("locationId", 1L));
				SetResult(Result.Ok, returnData);
				Finish();
			}
		}

		/// <summary>
		/// Checks run in order. First the locked location (selected with autoSelected, so it skips
		/// IsLocationAllowed). Next the default location, but only with autoChooseLocations. Then,
		/// with the add-in option on, a lone allowed Location or LocationGroup child. If none of
		/// these returns an intent, this activity opens at locationId.
		/// </summary>
		public static Intent AutoEnterGroups(BaseActivity context, OperationType operType, long locationId = -1, long source = -1, bool autoChooseLocations = true)
		{
			Intent lockedIntent, defaultIntent;
			if(BusinessDomain.LoggedInUser.LockedLocationId > 0)
			{
				lockedIntent = SelectLocation(context, BusinessDomain.LoggedInUser.LockedLocationId, source, true);
				if(lockedIntent != null)
					return lockedIntent;
			}
			if(BusinessDomain.LoggedInUser.DefaultLocationId > 0 && autoChooseLocations)
			{
				defaultIntent = SelectLocation(context, BusinessDomain.LoggedInUser.DefaultLocationId, source, true);
				if(defaultIntent != null)
					return defaultIntent;
			}
			if(LayoutConfiguration.Addin.AutoChooseSingleLocations)
			{
				// A non-positive locationId means the top level, e.g. -1 matches entities with no
				// parent.
				long? parentEntityId = locationId > 0 ? (long?)locationId : null;
				Entity[] entities = Entity.Get(true).Where(e => e.ParentEntityId == parentEntityId && (e.Type == "Location" || e.Type == "LocationGroup")).ToArray();
				if(entities.Length == 1 && IsLocationAllowed(context, operType, entities[0].EntityId, source))
				{
					long savedLocationId = locationId;
					locationId = entities[0].EntityId;
					// Descends chains of single groups: a root holding only group G, which holds
					// only location L, recurses into G and then selects L.
					if(entities[0].Type == "LocationGroup")
						return AutoEnterGroups(context, operType, locationId: locationId, source: source, autoChooseLocations: autoChooseLocations);
					// Without auto-choosing, the lone location is not picked, and the original
					// parent is restored so the list opens where it was.
					if(autoChooseLocations)
					{
						defaultIntent = SelectLocation(context, locationId, source, true);
						if(defaultIntent != null)
							return defaultIntent;
					}
					else
						locationId = savedLocationId;
				}
			}
			Intent intent = new Intent(context, typeof(ChooseEditLocations));
			intent.PutExtra("parentLocationId", locationId);
			intent.PutExtra("operationType", (int)operType);
			intent.PutExtra("autoChooseLocations", autoChooseLocations);
			// Added only when set, since OnCreate's title depends on HasExtra("source").
			if(source >= 0)
				intent.PutExtra("source", source);
			return intent;
		}

		/// <summary>
		/// The operation type comes from the context's intent. For Transfer, a missing source
		/// argument is filled in from the intent's extra.
		/// </summary>
		private static Intent SelectLocation(BaseActivity context, long locationId, long source = -1, bool autoSelected = false)
		{
			OperationType operType = (OperationType)context.Intent.GetIntExtra("operationType", -1);
			if(operType == OperationType.Transfer && source < 0 && context.Intent.HasExtra("source"))
				source = context.Intent.GetLongExtra("source", -1L);
			if(!autoSelected && !IsLocationAllowed(context, operType, locationId, source))
				return null;
			switch(operType)
			{
				case OperationType.Sale:
				case OperationType.Purchase:
				case OperationType.SalesOrder:
				case OperationType.PurchaseOrder:
				case OperationType.Receipt:
				case OperationType.Issue:
				case OperationType.Return:
				case OperationType.TransferReceipt:
				case OperationType.ConsignmentSale:
					// Sales, purchases, orders and similar types go on to partner selection.
					return ChooseEditPartners.AutoSelect(context, operType, locationId);
				case OperationType.StockTaking:
					// Stock taking is refused with a toast when a child location has orders.
					if(Location.HasChildLocationWithOrders(locationId))
					{
						ComponentHelper.LongToast(context, Translator.GetString("There are incomplete orders in the selected location"));
						return null;
					}
					Intent intent = new Intent(context, typeof(OperationStockTaking));
					intent.PutExtra("operationType", (int)operType);
					intent.PutExtra("locationId", locationId);
					return intent;
				case OperationType.Transfer:
					// The first transfer pick becomes the source, and the search restarts at the
					// top level for the destination. For example, picking 5 gives an intent with
					// source 5; picking 7 next opens OperationTransfer with locationId 5 and
					// destination 7.
					if(source < 0)
						return AutoEnterGroups(context, operType, -1, locationId);
					// The same location cannot be both ends; the toast is shown only for a manual
					// pick.
					if(source == locationId)
					{
						if(!autoSelected)
							ComponentHelper.LongToast(context, Translator.GetString("The source and destination locations must be different"));
						return null;
					}
					intent = new Intent(context, typeof(OperationTransfer));
					intent.PutExtra("operationType", (int)operType);
					intent.PutExtra("locationId", source);
					intent.PutExtra("destination", locationId);
					return intent;
				case OperationType.Waste:
					intent = new Intent(context, typeof(OperationWaste));
					intent.PutExtra("operationType", (int)operType);
					intent.PutExtra("locationId", locationId);
					return intent;
			}
			// Any other operation type yields null, so nothing opens.
			return null;
		}

		/// <summary>
		/// Any positive source skips the check. On failure, an error message shows a toast and
		/// returns false. A message about another area shows a generic toast and returns true. If
		/// both are null, it returns false silently.
		/// </summary>
		public static bool IsLocationAllowed(BaseActivity context, OperationType operationType, long locationId, long sourceLocationId = -1)
		{
			if(sourceLocationId > 0)
				return true;
			string errorMessage, otherAreaSuccessMessage;
			if(Entity.IsLocationAllowed(new Operation { OperationType = operationType }, locationId, out errorMessage, out otherAreaSuccessMessage))
				return true;
			if(errorMessage != null)
			{
				ComponentHelper.LongToast(context, errorMessage);
				return false;
			}
			if(otherAreaSuccessMessage != null)
			{
				ComponentHelper.LongToast(context, Translator.GetString("This operation will be completed on the system managing this location"));
				return true;
			}
			return false;
		}
	}
}
