/*
 * Shows partners in one of several list modes, chosen by three flags that are set before the
 * fragment is created: all partners, partners on the touch-screen quick list, quick-list partners
 * with restaurant orders at a location, or quick-list partners without them. RefreshModel loads
 * and sorts the partner model. RefreshAdapter then builds a filtered, ordered list from it and the
 * "Customer" touch-screen entities, and sets the adapter on the UI thread through
 * ApplicationDomain.Invoke. Depending on mode and access rights, the floating button and
 * long-press menu offer creating, adding, editing, removing or deleting partners, and
 * OnActivityResult refreshes the list when those activities return Ok. Tapping a row passes the
 * partner to a hosting ChooseEditPartners activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;

using SupportSearchView = Android.Support.V7.Widget.SearchView;

namespace LanviTia.Fragments
{
	class PartnersList : BaseListFragment
	{
		/// <summary>
		/// OnActivityResult switches on these request codes to decide whether to add a quick-list
		/// entity or only refresh.
		/// </summary>
		const int REQUEST_CODE_ADD_PARTNER = 1;
		const int REQUEST_CODE_NEW_PARTNER = 2;
		const int REQUEST_CODE_EDIT_PARTNER = 3;

		/// <summary>
		/// Together with the two flags below this selects the list mode; all three must be set
		/// before OnCreate, which copies them into Arguments on first creation.
		/// </summary>
		private bool showAllPartners;
		public bool ShowAllPartners { get { return showAllPartners; } set { showAllPartners = value; } }

		private bool showWithOrders;
		public bool ShowWithOrders { get { return showWithOrders; } set { showWithOrders = value; } }

		private bool showWithoutOrders;
		public bool ShowWithoutOrders { get { return showWithoutOrders; } set { showWithoutOrders = value; } }

		protected override IFilterable FilterModel { get { return model; } }

		private IManageableListModel<Partner> model;

		bool actionNew;
		bool actionAdd;

		public PartnersList()
		{
			// An empty bundle is created here so OnCreate can always write the flags into it; the
			// framework restores Arguments when the fragment is recreated.
			this.Arguments = new Bundle();
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			HasOptionsMenu = true;

			// On recreation the fields start false and are read back from Arguments, defaulting to
			// false when a key is missing.
			if (savedInstanceState == null)
			{
				Arguments.PutBoolean("showAllPartners", showAllPartners);
				Arguments.PutBoolean("showWithOrders", showWithOrders);
				Arguments.PutBoolean("showWithoutOrders", showWithoutOrders);
			}
			else
			{
				showAllPartners = Arguments.GetBoolean("showAllPartners", false);
				showWithOrders = Arguments.GetBoolean("showWithOrders", false);
				showWithoutOrders = Arguments.GetBoolean("showWithoutOrders", false);
			}
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// Loading runs in the background; the adapter is set later on the UI thread.
			RefreshModelAndAdapterInBackground();

			// Unsubscribing first keeps a single handler if OnActivityCreated runs again for the
			// same ListView, so one long press opens one dialog.
			ListView.ItemLongClick -= ListView_ItemLongClick;
			ListView.ItemLongClick += ListView_ItemLongClick;

		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.PartnersList, menu);

			var searchView = menu.FindItem(Resource.Id.mnuPartnersSearch);
			ComponentHelper.SetTitle(searchView, Translator.GetString("Search"));

			var scanItem = menu.FindItem(Resource.Id.mnuPartnersBarcodeScan);
			ComponentHelper.SetTitle(scanItem, Translator.GetString("Scan"));
			scanItem.SetVisible(BusinessDomain.AppConfiguration.ShowScanBarcodeInPartners);

			// The cast requires the search item's action view to be a support SearchView.
			var searchItemView = (SupportSearchView)searchView.ActionView;
			searchItemView.SetOnQueryTextListener(this);

			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// At most one of the two actions is set: all-partners mode may create a new partner,
			// and quick-list mode may add an existing one. In orders mode neither is set and the
			// button is hidden.
			if (!showWithOrders && showAllPartners && BusinessDomain.RestrictionTree.HasAccess("mnuEditPartnersbtnNew"))
			{
				actionNew = true;
			}
			else if (!showWithOrders && !showAllPartners && BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
			{
				actionAdd = true;
			}

			btnFab.Visibility = actionNew || actionAdd ? ViewStates.Visible : ViewStates.Gone;
		}

		protected override void OnBtnFabClicked(object sender, System.EventArgs e)
		{
			if (actionNew)
			{
				var intent = new Intent(Activity, typeof(Activities.EditNewPartner));
				StartActivityForResult(intent, REQUEST_CODE_NEW_PARTNER);
			}
			else if (actionAdd)
			{
				// The chooser opens in all-partners mode so that any partner can be picked for the
				// quick list.
				var intent = new Intent(Activity, typeof(Activities.ChooseEditPartners));
				intent.PutExtra("showAllPartners", true);
				StartActivityForResult(intent, REQUEST_CODE_ADD_PARTNER);
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// Items the base class handles are consumed there; only the barcode scan is handled
			// here.
			if (base.OnOptionsItemSelected(item))
				return true;

			switch (item.ItemId)
			{
				case Resource.Id.mnuPartnersBarcodeScan:
					BarcodeScanner.InitiateScan(Activity);
					return true;
			}

			return false;
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode == (int)Result.Ok)
			{
				switch (requestCode)
				{
					case REQUEST_CODE_ADD_PARTNER:
						// The chosen partner id comes from the "customerId" extra and defaults to
						// 1 when absent.
						var partnerId = data.GetLongExtra("customerId", 1);

						var entities = Warehouse.TouchScreen.Entity.Get(true).Where(e => e.Type == "Customer").ToArray();
						// A partner already on the quick list is not added twice, and the list is
						// not refreshed.
						if (entities.Any(t => t.EntityId == partnerId))
							return;

						var entity = new Warehouse.TouchScreen.Entity();
						entity.Type = "Customer";
						entity.EntityId = partnerId;
						// The new entity goes after the highest existing Order; for example,
						// Orders 0, 1 and 4 give 5, and an empty list gives 0.
						entity.Order = entities.Length == 0 ? 0 : entities.Max(e => e.Order) + 1;
						entity.CommitChanges();

						RefreshModelAndAdapterInBackground();

						break;
					case REQUEST_CODE_NEW_PARTNER:
					case REQUEST_CODE_EDIT_PARTNER:
						RefreshModelAndAdapterInBackground();
						break;
				}

			}
		}

		protected override void RefreshModel()
		{
			if (showWithOrders)
			{
				// In orders mode no partner model is kept, because RefreshAdapter builds rows from
				// orders instead; GetModelCount then reports 0.
				model = null;
				return;
			}

			model = Partner.GetAll();

			// Only the all-partners and without-orders modes reach this sort. Because OrderBy is
			// stable, name order stays as a tie-breaker among equal quick-list Order values later.
			if(showAllPartners || showWithOrders || showWithoutOrders)
				model.Sort("Name", SortDirection.Ascending);

			// These are the partner properties matched by the search filter exposed through
			// FilterModel.
			model.FilterProperties.Add(
				nameof(Partner.Code),
				nameof(Partner.Name),
				nameof(Partner.CardNumber),
				nameof(Partner.LiablePerson),
				nameof(Partner.City),
				nameof(Partner.Address),
				nameof(Partner.Telephone),
				nameof(Partner.Bulstat),
				nameof(Partner.Email)
			);

		}

		protected override int GetModelCount()
		{
			// Returns 0 while no model exists, which happens in orders mode or before the first
			// load.
			return model?.Count ?? 0;
		}

		protected override void SetEmptyAdapter()
		{
			ApplicationDomain.Invoke(() =>
			{
				// An empty list model gives the view a valid adapter before data arrives.
				ListAdapter = new Adapters.PartnerAdapter(Activity, new BindingListModel<Partner>());
			});
		}

		protected override void RefreshAdapter()
		{

			// All-partners mode binds the model directly, so its filtering and name sort apply
			// without the quick-list lookup.
			if (showAllPartners)
			{
				ApplicationDomain.Invoke(() =>
				{
					ListAdapter = new Adapters.PartnerAdapter(Activity, model);
				});
				return;
			}

			// Maps each partner id to its "Customer" quick-list entity; if ids repeat, the last
			// entity wins.
			var lookup = new Dictionary<long, Warehouse.TouchScreen.Entity>();
			foreach (var ent in Warehouse.TouchScreen.Entity.Get(true).Where(ent => ent.Type == "Customer"))
			{
				lookup[ent.EntityId] = ent;
			}

			if (showWithOrders)
			{
				// When operators may manage, orders of all users are loaded, otherwise only those
				// of the logged-in user; the location comes from the host intent and defaults to
				// 1.
				var employeeId = LayoutConfigurationBase.AllowOperatorsManage ? (long?)null : BusinessDomain.LoggedInUser.Id;
				var locationId = Activity.Intent.GetLongExtra("locationId", 1);
				var orders = RestaurantOrder.Get(locationId, customerId: null, userId: employeeId);

				// Partners for every order are ensured in the cache at once, so the GetById calls
				// below can resolve them.
				Partner.Cache.EnsureByIds(orders.Select(e => e.PartnerId).ToArray());

				// One Customer is built per order, so a partner with several orders can appear
				// once per order.
				var customers = orders.Select(o => new Customer(Partner.Cache.GetById(o.PartnerId), o)).ToList();

				// Orders whose partner is not in the cache or not on the quick list are dropped.
				// The search also matches the operation number and operator text, and the rows are
				// then ordered by their quick-list Order.
				var cm = new BindingListModel<Partner>(customers.Where(c => c.Partner != null && lookup.ContainsKey(c.Partner.Id)).TokenSearch(
						c =>
							new[]
							{
								c.Partner.Code,
								c.Partner.Name,
								c.Partner.CardNumber,
								c.Partner.LiablePerson,
								c.Partner.City,
								c.Partner.Address,
								c.Partner.Telephone,
								c.Partner.Bulstat,
								c.Partner.Email,
								c.OperationNumberText,
								c.OperatorText
							}, LastSearchQuery)
					.OrderBy(c => lookup[c.Partner.Id].Order ?? int.MaxValue)
					.Select(c => c.Partner));

				ApplicationDomain.Invoke(() =>
				{
					ListAdapter = new Adapters.PartnerAdapter(Activity, cm);
				});
			}
			else
			{
				// Starts from the whole model, which already carries the search filter and name
				// sort.
				IEnumerable<Partner> items = model;

				if (showWithoutOrders)
				{
					var employeeId = LayoutConfigurationBase.AllowOperatorsManage ? (long?)null : BusinessDomain.LoggedInUser.Id;
					var locationId = Activity.Intent.GetLongExtra("locationId", 1);
					var orders = RestaurantOrder.Get(locationId, customerId: null, userId: employeeId);

					// Any partner with at least one order at this location is excluded.
					var usedPartnerIds = new HashSet<long>(orders.Select(o => o.PartnerId));

					items = model.Where(p => !usedPartnerIds.Contains(p.Id));
				}

				// Only quick-list partners remain, ordered by their entity Order. Null Orders sort
				// first here, whereas the orders mode puts them last through int.MaxValue.
				var cm = new BindingListModel<Partner>(items.Where(p => lookup.ContainsKey(p.Id)).OrderBy(p => lookup[p.Id].Order));
				ApplicationDomain.Invoke(() =>
				{
					ListAdapter = new Adapters.PartnerAdapter(Activity, cm);
				});
			}
		}

		public override void OnListItemClick(ListView l, View v, int position, long id)
		{
			// Selection works only inside ChooseEditPartners; in any other host a tap does
			// nothing.
			var activity = Activity as Activities.ChooseEditPartners;
			if (activity == null)
				return;

			var partnerAdapter = ListAdapter as Adapters.PartnerAdapter;
			if (partnerAdapter != null)
			{
				activity.SelectPartner(partnerAdapter[position].Id);
			}

			// For a CustomerAdapter row, the operation id is passed along with the partner id.
			var customerAdapter = ListAdapter as Adapters.CustomerAdapter;
			if (customerAdapter != null)
			{
				var customer = customerAdapter[position];
				activity.SelectPartner(customer.Partner.Id, customer.Operation.Id);
			}
		}

		private void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			// The order in which actions are added is the order shown in the dialog, and
			// args.Which indexes back into this same list.
			var actions = new List<KeyValuePair<int, string>>();

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditPartnersbtnEdit"))
				actions.Add(new KeyValuePair<int, string>(Resource.Id.cmiEdit, Translator.GetString("Edit")));
			// Remove appears only in quick-list mode and Delete only in all-partners mode, and
			// neither appears in orders mode.
			if (!showWithOrders && !showAllPartners && BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI"))
				actions.Add(new KeyValuePair<int, string>(Resource.Id.cmiRemoveFromList, Translator.GetString("Remove")));
			if (!showWithOrders && showAllPartners &&
				BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenEditUI") &&
				BusinessDomain.RestrictionTree.HasAccess("mnuEditPartnersbtnDelete"))
				actions.Add(new KeyValuePair<int, string>(Resource.Id.cmiDelete, Translator.GetString("Delete")));

			// If the user has no permitted action, the long press opens no dialog.
			if (actions.Count == 0)
				return;

			// The cast relies on every adapter set by this fragment being a PartnerAdapter.
			var adapter = (Adapters.PartnerAdapter)ListAdapter;

			new AlertDialog.Builder(Activity)
				.SetTitle(adapter[e.Position].Name)
				.SetAdapter(
					new Adapters.BasicActionsAdapter(Activity, actions.ToArray()),
					(o, args) =>
					{
						switch (actions[args.Which].Key)
						{
							case Resource.Id.cmiEdit:
								var intent = new Intent(Activity, typeof(Activities.EditNewPartner));
								// When the editor returns Ok, the list refreshes through
								// REQUEST_CODE_EDIT_PARTNER.
								intent.PutExtra("partnerId", adapter[e.Position].Id);
								StartActivityForResult(intent, REQUEST_CODE_EDIT_PARTNER);
								break;
							case Resource.Id.cmiRemoveFromList:
								adapter.RemovePartnerEntity(e.Position);
								break;
							case Resource.Id.cmiDelete:
								new AlertDialog.Builder(Activity)
									.SetMessage(Translator.GetString("Are you sure you want to delete this customer?"))
									.SetPositiveButton(
										Translator.GetString("Yes"), (o1, args1) =>
										{
											// The partner is read from the long-pressed position
											// only when Yes is pressed.
											var partnerToDelete = adapter[e.Position];
											// A partner referenced by operations, or any other
											// denial, only shows a toast; any other verdict
											// deletes the partner and drops its row from the
											// adapter.
											var canDelete = Partner.RequestDelete(partnerToDelete.Id);
											switch (canDelete)
											{
												case DeletePermission.Denied_HasReferences:
													ComponentHelper.LongToast(Activity, string.Format(Translator.GetString("The partner \"{0}\" cannot be deleted, because it is used in operations."), partnerToDelete.Name));
													break;
												case DeletePermission.Denied_DeleteIgnoreSet:
												case DeletePermission.Denied_Unknown:
													ComponentHelper.LongToast(Activity, string.Format(Translator.GetString("Cannot delete partner \"{0}\"!"), partnerToDelete.Name));
													break;
												default:
													partnerToDelete.Delete();
													adapter.RemovePartnerEntity(e.Position);
													break;
											}
										})
									.SetNegativeButton(Translator.GetString("No"), (o1, args1) => { })
									.Show();

								break;
						}
					})
				.Show();
		}
	}
}
