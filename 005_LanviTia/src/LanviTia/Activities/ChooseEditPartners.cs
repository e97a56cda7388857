/*
 * Lets the user pick a customer partner for an operation, either from a list fragment or by
 * scanning a card or barcode, and then either returns the partner id to a calling activity or
 * opens the operation screen for that partner. OnCreate reads three intent flags (showAllPartners,
 * showWithOrders, showWithoutOrders) to set the title, select a navigation radio and build the
 * PartnersList fragment, and the same flags hide the view-switching radios. The static AutoSelect
 * runs before this screen is shown and decides whether a partner can be chosen without asking,
 * falling back to the plain chooser intent. The full/custom view choice lives in
 * BusinessDomain.AppConfiguration.PartnersEntityView, which OnCreate, the navigation handler and
 * AutoSelect all read or write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;
using Android.Business;
using Android.Runtime;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/partner")]
	internal class ChooseEditPartners : BaseActivity
	{
		/// <summary>
		/// Ids of the two navigation radios built in GetAdditionalNavigationActions;
		/// OnNavigationItemSelected maps them back to EntityView.All and EntityView.Custom.
		/// </summary>
		private const int RADIO_FULL_LIST_ID = 1;
		private const int RADIO_CUSTOM_LIST_ID = 2;

		protected override string PageName
		{
			get
			{
				return "Choose Edit Partners";
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// When AutoLoginUser returns true, setup stops here and no layout or fragment is
			// created.
			if (AutoLoginUser())
				return;

			this.SetNavigatedContentView(Resource.Layout.ChooseEditPartners);

			bool showAllPartners = this.Intent.GetBooleanExtra("showAllPartners", false);
			bool showWithOrders = this.Intent.GetBooleanExtra("showWithOrders", false);
			bool showWithoutOrders = this.Intent.GetBooleanExtra("showWithoutOrders", false);

			// The flags take precedence in this order: with-orders, then without-orders, then the
			// full list. For example, showWithOrders and showAllPartners both true gives "Partners
			// with Orders" with no radio selected. GetFragmentForView uses the same order, so the
			// title and the fragment agree.
			if (showWithOrders)
				this.Title = Translator.GetString("Partners with Orders");
			else if (showWithoutOrders)
				this.Title = Translator.GetString("Partners without Orders");
			else if (BusinessDomain.AppConfiguration.PartnersEntityView == EntityView.All || showAllPartners)
			{
				this.Title = Translator.GetString("All Partners");
				this.SelectNavigationRadioId(RADIO_FULL_LIST_ID);
			}
			else
			{
				this.Title = Translator.GetString("Partners");
				this.SelectNavigationRadioId(RADIO_CUSTOM_LIST_ID);
			}
			
			// On a restore from saved state the fragment manager re-creates the earlier fragment,
			// so adding another here would put a second list into cmpPartnersList.
			if (bundle != null)
				return;

			this.SupportFragmentManager
				.BeginTransaction()
				.Add(Resource.Id.cmpPartnersList, GetFragmentForView(showAllPartners, showWithOrders, showWithoutOrders))
				.Commit();
		}

		protected override void OnStart()
		{
			base.OnStart();

			// The card reader and scanner are active only between OnStart and OnStop, so scans
			// reach TryFindPartner only while this screen is visible.
			this.EnableCardReader();
			this.EnableBarcodeScanner();
		}

		protected override void OnStop()
		{
			base.OnStop();

			this.DisableBarcodeScanner();
			this.DisableCardReader();
		}

		protected override void OnCardRecognized(object sender, CardReadArgs args)
		{
			this.TryFindPartner(args.CardId);
		}

		protected internal override void OnBarcodeScanned(object sender, BarcodeScannedArgs e)
		{
			this.TryFindPartner(e.Barcode);
		}

		/// <summary>
		/// Card ids and barcodes are both resolved through Partner.GetByCard in a background
		/// action. An unknown value shows a long toast, and a match goes through SelectPartner
		/// exactly as a list choice would.
		/// </summary>
		private void TryFindPartner(string value)
		{
			ApplicationDomain.InvokeBackgroundAction(
				delegate
				{
					Partner partner = Partner.GetByCard(value);

					if (partner == null)
					{
						LongToast(Translator.GetString("The partner was not found!"));
						return;
					}

					this.SelectPartner(partner.Id);
				},
				null,
				500);
		}

		/// <summary>
		/// When all three flags are false, the result depends only on the saved PartnersEntityView.
		/// OnNavigationItemSelected relies on this after it changes that setting.
		/// </summary>
		private Android.Support.V4.App.Fragment GetFragmentForView(bool showAllPartners, bool showWithOrders, bool showWithoutOrders)
		{
			if (showWithOrders)
				return new LanviTia.Fragments.PartnersList
				{
					ShowWithOrders = true
				};
			else if (showWithoutOrders)
				return new LanviTia.Fragments.PartnersList
				{
					ShowWithoutOrders = true
				};
			else if (BusinessDomain.AppConfiguration.PartnersEntityView == EntityView.All || showAllPartners)
				return new LanviTia.Fragments.PartnersList
				{
					ShowAllPartners = true
				};
			else
				return new LanviTia.Fragments.PartnersList();
		}

		protected override LanviTia.Adapters.NavigationAdapter.Action[] GetAdditionalNavigationActions()
		{
			// When the screen was launched for a filtered list, it returns no view radios, so the
			// saved view can only be switched from the plain partner list.
			if (this.Intent.GetBooleanExtra("showAllPartners", false) || this.Intent.GetBooleanExtra("showWithOrders", false) || this.Intent.GetBooleanExtra("showWithoutOrders", false))
				return null;

			List<LanviTia.Adapters.NavigationAdapter.Action> actions = new List<LanviTia.Adapters.NavigationAdapter.Action>
			{
				new LanviTia.Adapters.NavigationAdapter.Group(Translator.GetString("VIEW")),
				new LanviTia.Adapters.NavigationAdapter.Radio(Translator.GetString("Full list"), RADIO_FULL_LIST_ID),
				new LanviTia.Adapters.NavigationAdapter.Radio(Translator.GetString("Custom list"), RADIO_CUSTOM_LIST_ID),
			};

			return actions.ToArray();
		}

		protected override void OnNavigationItemSelected(LanviTia.Adapters.NavigationAdapter.Action action)
		{
			LanviTia.Adapters.NavigationAdapter.Radio item = action as LanviTia.Adapters.NavigationAdapter.Radio;

			if (item == null)
				return;

			EntityView view;

			switch (item.Id)
			{
				case RADIO_FULL_LIST_ID:
					this.Title = Translator.GetString("All Partners");
					view = EntityView.All;
					break;

				case RADIO_CUSTOM_LIST_ID:
					this.Title = Translator.GetString("Partners");
					view = EntityView.Custom;
					break;

				default:
					return;
			}

			// Re-selecting the view that is already saved does nothing, so no configuration save
			// or fragment rebuild happens.
			if (view == BusinessDomain.AppConfiguration.PartnersEntityView)
				return;

			BusinessDomain.AppConfiguration.PartnersEntityView = view;
			BusinessDomain.AppConfiguration.Save();

			// Replace swaps out the old list. Passing all-false flags makes the new fragment
			// follow the view just saved.
			this.SupportFragmentManager
				.BeginTransaction()
				.Replace(Resource.Id.cmpPartnersList, GetFragmentForView(false, false, false))
				.Commit();
		}

		/// <summary>
		/// Tries, in order, the user's locked partner, the user's default partner, and then one of
		/// two add-in rules; the first match returns at once. An id that EntityCache.GetCustomer
		/// does not resolve is skipped, and the last resort is the plain chooser.
		/// </summary>
		public static Intent AutoSelect(Context context, OperationType operationType, long locationId)
		{
			// LoggedInUser.LockedPartnerId
			if (BusinessDomain.LoggedInUser.LockedPartnerId > 0)
			{
				Partner locked = EntityCache.GetCustomer(BusinessDomain.LoggedInUser.LockedPartnerId);

				if (locked != null)
					return GetSelectedCustomerIntent(context, operationType, locationId, locked.Id);
			}

			// LoggedInUser.DefaultPartnerId
			if (BusinessDomain.LoggedInUser.DefaultPartnerId > 0)
			{
				Partner locked = EntityCache.GetCustomer(BusinessDomain.LoggedInUser.DefaultPartnerId);

				if (locked != null)
					return GetSelectedCustomerIntent(context, operationType, locationId, locked.Id);
			}

			// Example for a Sale: with exactly one restaurant order at the location, its partner
			// is chosen; with several, the chooser opens filtered to partners with orders. With
			// none, or for other operation types, the lowest-Order customer on the entry page is
			// used, and failing that the full list is saved and the chooser opens.
			if (LayoutConfiguration.Addin.AutoChooseSingleDefaultCustomer)
			{
				if (operationType == OperationType.Sale || operationType == OperationType.Output || operationType == OperationType.InvoiceOrder)
				{
					// When operators may not be managed, only the logged-in user's orders are
					// counted; otherwise userId is null and orders of all users count.
					long? operatorId = !LayoutConfigurationBase.AllowOperatorsManage ? BusinessDomain.LoggedInUser.Id : (long?)null;

					LazyListModel<RestaurantOrder> orders =
						RestaurantOrder.Get(
							locationId,
							customerId: null,
							userId: operatorId);

					if (orders.Count == 1)
						return GetSelectedCustomerIntent(context, operationType, locationId, orders[0].PartnerId);
					else if (orders.Count > 1)
					{
						Intent intent = GetChooseCustomerIntent(context, operationType, locationId);
						intent.PutExtra("showWithOrders", true);

						return intent;
					}
				}

				Entity top =
					Entity.Get(forEntryPage: true)
					.Where(e => e.Type == "Customer")
					.OrderBy(e => e.Order)
					.FirstOrDefault();

				if (top != null)
				{
					Partner customer = EntityCache.GetCustomer(top.EntityId);

					if (customer != null)
						return GetSelectedCustomerIntent(context, operationType, locationId, customer.Id);
				}

				// Saving All here makes the chooser open on the full list, because OnCreate and
				// GetFragmentForView read this setting.
				AndroidConfigurationHolder configuration = BusinessDomain.AppConfiguration;

				if (configuration.PartnersEntityView != EntityView.All)
				{
					configuration.PartnersEntityView = EntityView.All;
					configuration.Save();
				}

				return GetChooseCustomerIntent(context, operationType, locationId);
			}
			else if (LayoutConfiguration.Addin.AutoChooseFirstUnusedCustomer)
			{
				if (operationType == OperationType.Sale || operationType == OperationType.Output || operationType == OperationType.InvoiceOrder)
				{
					long? operatorId = !LayoutConfigurationBase.AllowOperatorsManage ? BusinessDomain.LoggedInUser.Id : (long?)null;

					LazyListModel<RestaurantOrder> orders =
						RestaurantOrder.Get(
							locationId,
							customerId: null,
							userId: operatorId);

					// Takes the lowest-Order customer entity that has no order at this location.
					// For example, with customers at Order 1 and 2 where customer 1 already has an
					// order, customer 2 is chosen. If every one is taken, control falls through to
					// the chooser.
					Entity top =
						Entity.Get(forEntryPage: true)
						.Where(e => e.Type == "Customer")
						.OrderBy(e => e.Order)
						.Where(e => orders.All(c => c.PartnerId != e.EntityId))
						.FirstOrDefault();

					if (top != null)
					{
						Partner customer = EntityCache.GetCustomer(top.EntityId);

						if (customer != null)
							return GetSelectedCustomerIntent(context, operationType, locationId, customer.Id);
					}
				}
			}

			return GetChooseCustomerIntent(context, operationType, locationId);
		}

		public static Intent GetChooseCustomerIntent(Context context, OperationType operationType, long locationId)
		{
			var intent = new Intent(context, typeof(ChooseEditPartners));
			intent.PutExtra("locationId", locationId);
			intent.PutExtra("operationType", (int)operationType);

			return intent;
		}

		/// <summary>
		/// Sale, Output and InvoiceOrder share OperationSale, and SalesOrder and OutputOrder share
		/// OperationSalesOrder. Operation type, location and customer id are passed as extras.
		/// </summary>
		private static Intent GetSelectedCustomerIntent(Context context, OperationType operationType, long locationId, long partnerId)
		{
			Type activityType = null;

			switch (operationType)
			{
				case OperationType.Purchase:
					activityType = typeof(OperationPurchase);
					break;

				case OperationType.SalesOrder:
				case OperationType.OutputOrder:
					activityType = typeof(OperationSalesOrder);
					break;

				case OperationType.Sale:
				case OperationType.Output:
				case OperationType.InvoiceOrder:
					activityType = typeof(OperationSale);
					break;

				case OperationType.PurchaseOrder:
					activityType = typeof(OperationPurchaseOrder);
					break;
			}

			var intent = new Intent(context, activityType);
			intent.PutExtra("operationType", (int)operationType);
			intent.PutExtra("locationId", locationId);
			intent.PutExtra("customerId", partnerId);

			return intent;
		}

		/// <summary>
		/// When started for a result, it hands customerId back and finishes. Otherwise it builds
		/// the operation intent from this screen's own extras, where a missing operationType reads
		/// as -1 and a missing locationId as 1. restaurantOrderId is added only when a value is
		/// given.
		/// </summary>
		public void SelectPartner(long partnerId, long? restaurantOrderId = null)
		{
			if (this.CallingActivity != null)
			{
				var intent = new Intent();
				intent.PutExtra("customerId", partnerId);

				this.SetResult(Result.Ok, intent);
				this.Finish();
			}
			else
			{
				OperationType operationType = (OperationType)this.Intent.GetIntExtra("operationType", -1);

				var intent = GetSelectedCustomerIntent(this, operationType,
					this.Intent.GetLongExtra("locationId", 1), partnerId);

				if (restaurantOrderId.HasValue)
					intent.PutExtra("restaurantOrderId", restaurantOrderId.Value);

				this.StartVerifiedActivity(intent);
			}
		}
	}
}
