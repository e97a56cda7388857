/*
 * Runs a touch-screen sale screen over a restaurant order: it loads or creates the order, lets the
 * user add and edit lines, and then either saves the order or finishes it as a paid sale. OnCreate
 * takes the order from intent extras, or else the first saved order for the location and customer.
 * It can also copy lines from a linked sales order, which then caps quantities and blocks
 * discounts and new items. Saving and finishing both run inside StartSavingProcess, build
 * FinalizeOperationOptions and pass them through TryPrintOperation to PrintOperation, which hands
 * them to the device manager and retries on hardware errors. The external display is updated in
 * the background, and license-limit errors are offered as a dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using LanviTia.Activities;
using LanviTia.Adapters;
using LanviTia.Controls;
using LanviTia.Fragments;
using Warehouse.AdvancedOperations.Business.Entities;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;
using Warehouse.Presentation;
using Warehouse.TouchScreen;
using Warehouse.Sync;
using Warehouse.Business.Devices;
using Android.Content;
using Android.Provider;
using Android.Views;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/sale")]
	class OperationSale : OperationBase
	{
		/// <summary>
		/// The restaurant order being edited; other code reaches it through the Operation property,
		/// which creates an empty one on first read.
		/// </summary>
		RestaurantOrder operation;
		/// <summary>
		/// Sales order linked through the "salesOrderId" extra; while non-null it limits line
		/// quantities, disables discounts and blocks new items.
		/// </summary>
		SalesOrder order;
		/// <summary>
		/// Cached result for UsesModifierTagsWithMinSelected; null means it has not been computed
		/// yet for this activity.
		/// </summary>
		bool? usesModifierTagsWithMinSelected;

		protected override string PageName
		{
			get { return "Sale"; }
		}

		protected override Operation Operation
		{
			get { return operation ?? (operation = new RestaurantOrder()); }
			// The cast throws InvalidCastException if the base assigns any Operation that is not a
			// RestaurantOrder.
			set { operation = (RestaurantOrder)value; }
		}

		bool UsesModifierTagsWithMinSelected
		{
			get
			{
				if (usesModifierTagsWithMinSelected == null)
				{
					// The full cache is loaded before scanning so that a partly loaded cache
					// cannot give a false result; the answer is then kept for the life of the
					// activity.
					ItemsTag.Cache.EnsureCompleteLoad();
					// True when any modifier tag requires at least one selection, e.g. MinSelected
					// 1.0; a tag with MinSelected null or 0.0 does not count.
					usesModifierTagsWithMinSelected = ((IEnumerable<ItemsTag>)ItemsTag.Cache.Collection.Select(p => p.Value.Entity)).Any(p => p != null && p.Type == GroupType.Modifier
						&& p.MinSelected != null && p.MinSelected > 0.0);
				}
				return usesModifierTagsWithMinSelected.Value;
			}
		}

		protected override bool CanUseAdvancePayments => true;

		protected override void OnCreate(Bundle bundle)
		{
			// -1 is the default when the extra is absent, so only positive ids load a sales order.
			long salesOrderId = Intent.GetLongExtra("salesOrderId", -1);
			if (salesOrderId > 0)
				order = SalesOrder.GetById(salesOrderId);

			// Falls back to location 1 when the intent carries no location.
			locationId = Intent.GetLongExtra("locationId", 1);
			RestaurantOrder restaurantOrder = null;
			long restaurantOrderId = Intent.GetLongExtra("restaurantOrderId", -1);
			if (restaurantOrderId > 0)
				restaurantOrder = RestaurantOrder.GetById(restaurantOrderId, locationId);
			// With no explicit order, the first saved order for this location and customer is used
			// (customer defaults to 1); when operators may not manage others' orders, only the
			// logged-in user's orders are searched.
			if (restaurantOrder == null)
			{
				long? locationId = this.locationId;
				long? partnerId = Intent.GetLongExtra("customerId", 1);
				long? forCreatedByUserId = LayoutConfigurationBase.AllowOperatorsManage ? null : (long?)BusinessDomain.LoggedInUser.Id;
				LazyListModel<RestaurantOrder> lazyListModel = RestaurantOrder.Get(locationId, partnerId, forCreatedByUserId, null, null);
				if (((LazyListModelBase<RestaurantOrder>)(object)lazyListModel).Count > 0)
					restaurantOrder = ((LazyListModelBase<RestaurantOrder>)(object)lazyListModel)[0];
			}
			// Details are loaded before base.OnCreate so the base screen binds to a populated
			// order; otherwise the lazy getter gives it an empty one.
			if (restaurantOrder != null)
			{
				operation = restaurantOrder;
				((Operation)(object)operation).LoadDetails(false);
			}
			

			// The base may restore the operation from auto-save, which is why the sales-order copy
			// below runs only when bundle is null.
			base.OnCreate(bundle);

			// DON'T load the details if the operation is restored from auto-save
			if (bundle == null && order != null)
			{
				// Note and user come from the sales order; its lines become expected details that
				// later cap quantities in GetDetailQuantityLeft.
				this.operation.Note = order.Note;
				this.operation.UserId = order.UserId;
				EnsureExpectedDetailsFromOrder(order.Details);
			}

			UpdateOperationType(Translator.GetString("Sale"));
			// The people prompt is skipped on restore, when the add-in does not ask, or when the
			// order already has a NumberOfPeople property, so it is added at most once.
			if (bundle != null || !LayoutConfiguration.Addin.AskForNumberOfPeople || Operation.Properties.Any(p => p.Key == "NumberOfPeople"))
				return;

			// The default count is replaced by the location's max-capacity property when one with
			// a value exists.
			var maxCapacity = LayoutConfiguration.Addin.DefaultNumberOfPeople;
			if (this.location != null)
			{
				var prop = LocationsProperty.Cache.Get(this.location.Id).OfType<LocationMaxCapacityProperty>().FirstOrDefault();
				if (prop != null && prop.IntValue.HasValue)
					maxCapacity = (int)prop.IntValue.Value;
			}

			new AlertDialog.Builder(this)
				.SetMessage(Translator.GetString("Enter the number of people?"))
				.SetPositiveButton(Translator.GetString("OK"), (obj, args) => NumpadDialog.Show(this, maxCapacity, value =>
				{
					// The cast truncates, e.g. 3.7 gives 3; a value of 0 or less keeps the default
					// count instead.
					var num = (int)value;
					if (value > 0.0)
						maxCapacity = num;
					Operation.Properties.Add(new OperationProperty { Key = "NumberOfPeople", IntValue = maxCapacity });
				}))
				.SetNegativeButton(string.Format(Translator.GetString("Select {0}", "NumberOfPeople"), maxCapacity),
					(obj, args) => Operation.Properties.Add(new OperationProperty { Key = "NumberOfPeople", IntValue = maxCapacity })).Show();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			bool result = base.OnCreateOptionsMenu(menu);

			UpdateMenuVisibility();

			// Save needs the touch-screen orders permission; Finish depends on the layout setting.
			menuSave?.SetVisible(BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenOrders"));
			menuFinish?.SetVisible(LayoutConfiguration.AllowFinishSale);

			return result;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				// Save 
				case Resource.Id.btnSave:
					// With a linked sales order, quantities are checked against it first, and
					// saving continues in the callback.
					if (order != null)
						CheckOrderQuantityMatch(order.Details.Cast<OperationDetail>().ToList(), OnSaveSale);
					else
						OnSaveSale();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		void OnSaveSale()
		{
			StartSavingProcess(() =>
			{
				// Saving stops at the first line with insufficient availability and names that
				// item in a toast.
				if (LayoutConfiguration.Addin.CheckAvailabilityOnOrder)
				{
					var item = operation.Details.FirstOrDefault(d => d.InsufficientAvailability);
					if (item != null)
					{
						LongToast(string.Format(Translator.GetString("The order cannot be saved due to insufficient availability of item \"{0}\"."), item.ItemName));
						return;
					}
				}

				// Like the check above, but only lines whose item cannot be auto-produced block
				// the save.
				if (LayoutConfiguration.Addin.DisableItemButtonsWithNoAvailabilityAndDisabledAutoProduction)
				{
					var item = operation.Details.FirstOrDefault(d => d.InsufficientAvailability && !d.ItemCanBeAutoProduced());
					if (item != null)
					{
						LongToast(string.Format(Translator.GetString("The order cannot be saved due to insufficient availability of item \"{0}\"."), item.ItemName));
						return;
					}
				}

				if (PriceRule.ApplyBeforeOperationSaved(operation) == PriceRule.Result.StopOperation)
					return;

				// Guards against saving over an order that was changed elsewhere since it was
				// loaded.
				if (operation.CheckForSavedModification(showAppropriateMessage: false, silently: true))
				{
					LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
					return;
				}

				ShowSavingDialog();

				FinalizeOperationOptions saleBase;
				// Partial customer receipts need all three settings; otherwise only the sale is
				// passed on.
				if (LayoutConfiguration.Addin.PrintPartialCustomerReceipts && LayoutConfigurationBase.AllowNonFinalReceipts && BusinessDomain.WorkflowManager.AllowNonFiscalPartialReceipts)
				{
					saleBase = new FinalizeOperationOptions
					{
						Action = FinalizeAction.PrintNonFinalReceipt,
						Sale = operation.CreateSale(true, true),
						CustomerOrderTitle = ReceiptTitleType.CustomerOrder,
						CustomerOrderDeltaSale = operation.CreateDeltaSale(true)
					};
					// The service charge is added to a clone with the same Id, so the printed
					// customer order carries the charge while saleBase.Sale does not.
					var customerOrderSale = (Sale)((Operation)saleBase.Sale).Clone();
					customerOrderSale.Id = saleBase.Sale.Id;

					if (!PriceRule.TryAddServiceCharge<Sale, SaleDetail, SaleDetail>(customerOrderSale, null))
					{
						DismissSavingDialog();
						return;
					}

					saleBase.CustomerOrderSale = customerOrderSale;
				}
				else
					saleBase = new FinalizeOperationOptions { Sale = operation.CreateSale(true, true) };

				// On failure TryPrintOperation has already rolled back price-rule changes; only
				// the dialog is left to close.
				if (!TryPrintOperation(saleBase))
				{
					DismissSavingDialog();
					return;
				}

				BusinessDomain.FeedbackProvider.TrackEvent("Operation saved", "Restaurant Order");
				// Calls the base implementation directly, because this class's override reads
				// members of its argument and would fail on null.
				base.FinishOperation(null);
			});
		}

		public override void OnMenuFinishSelected(long? defaultPaymentTypeId)
		{
			if (order != null)
				CheckOrderQuantityMatch(order.Details.Cast<OperationDetail>().ToList(), () => OnFinishSale(defaultPaymentTypeId));
			else
				OnFinishSale(defaultPaymentTypeId);
		}

		void OnFinishSale(long? defaultPaymentTypeId)
		{
			// The total goes to the external display in the background so device delays do not
			// hold up the payment dialog.
			DataHelper.FireAndForget(() =>
			{
				try
				{
					BusinessDomain.DeviceManager.DisplayTotal(Operation.TotalPlusVAT);
				}
				catch (HardwareErrorException ex)
				{
					if (ex.Error.CheckError(ErrorState.AllLicenseLimitations))
					{
						RunOnUiThread(() => new AlertDialog.Builder(this).SetMessage(Translator.GetString("To use the external display you need a license! Open the SeldaNex licensing?"))
							.SetNegativeButton(Translator.GetString("No"), (sender, args) => { })
							.SetPositiveButton(Translator.GetString("Yes"), (sender, args) => DataHelper.FireAndForget(() => SyncHelper.OpenManagement(true, true)))
							.Show());
					}
					else
						ErrorHandling.LogException(ex);
				}
			});
			AskForPaymentAndFinishOperation(usePOSPayment: true, defaultPaymentTypeId: defaultPaymentTypeId);
		}

		protected override void LoadSavedOperation()
		{
			// Restores from operationId and locationId, which the base class holds.
			operation = RestaurantOrder.GetById(operationId, locationId);
		}

		protected override IListAdapter GetOperationAdapter()
		{
			// The adapter gets the selection test and the sales order lines (null when none) so it
			// can show lines against the order.
			return new OperationAdapter(this.operation.Details, this, (i => i == this.selectedOperationDetail), true, order?.Details);
		}

		protected internal override void RefreshOperationAdapter()
		{
			((OperationAdapter)(object)this.listViewOrder.Adapter).Refresh();
			// Scrolls to the last row so a newly added line is visible.
			this.listViewOrder.SetSelection(this.listViewOrder.Adapter.Count - 1);
		}

		public override int GetOperationSign()
		{
			return -1;
		}

		public override int GetOperationDetailsCount()
		{
			// Zero when there is no operation yet.
			return operation?.Details.Count ?? 0;
		}

		public override IList<OperationDetail> GetOperationDetails()
		{
			// Returns a new list, so changes to it do not reach operation.Details.
			return operation?.Details.Cast<OperationDetail>().ToList() ?? new List<OperationDetail>();
		}

		public override OperationDetail GetOperationDetail(int index)
		{
			// Null when there is no operation; an index out of range throws.
			return operation?.Details[index];
		}

		protected override OperationDetail AddOperationDetail()
		{
			return this.operation.AddNewDetail();
		}

		protected internal override void RemoveOperationDetail(int row)
		{
			this.operation.RemoveDetail(row, false);
			// Refreshes the external display with no highlighted line after the removal.
			DisplayDetail(null);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// -1 marks that no sales order is linked.
			outState.PutLong("salesOrderId", order?.Id ?? -1);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Only a confirmed pick from the open-saved-order flow is handled here; other results
			// are left to the base.
			if (resultCode != Result.Ok || requestCode != RequestCodes.OpenSaleOrder)
				return;

			// set the time elapsed to 500 to make sure save gets a chance to be performed before the reload of the sales order
			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				// The partner is read in the background after the 500 ms delay, and the UI changes
				// are made on the UI thread.
				partner = Partner.Cache.GetById(data.GetLongExtra("customerId", 1));
				RunOnUiThread(() =>
				{
					btnOrderCustomer.Text = partner.Name;
					SetNewPartner(partner);
					// Replaces the current lines with the chosen partner's saved order, if one
					// exists.
					ReloadFromSavedOrder();
				});
			}, null, 500, false);
		}

		protected override void OnLocationChanged(Location oldLocation)
		{
			// An empty order takes the saved order for the new location before price rules are
			// reapplied.
			if (operation.Details.Count == 0)
				ReloadFromSavedOrder();

			// Price rules ask through a Yes/No dialog; No leaves the current prices.
			PriceRule.ReapplyOnLocationChanged(operation, oldLocation, (title, action) =>
				new AlertDialog.Builder(this).SetMessage(title)
				.SetPositiveButton(Translator.GetString("Yes"), (obj, args) => action())
				.SetNegativeButton(Translator.GetString("No"), (obj, args) => { })
				.Show(), true);
		}

		protected override void OnPartnerClicked(object sender, EventArgs e)
		{
			// When no saved order applies, the base partner picker is used; otherwise the user
			// picks between three flows, each with its own request code and filter extra.
			if (!CheckOperationSaved())
			{
				base.OnPartnerClicked(sender, e);
				return;
			}
			new AlertDialog.Builder(this).SetItems(new[]
			{
				Translator.GetString("Change partner"),
				Translator.GetString("Start new order"),
				Translator.GetString("Open saved order")
			}, (o, args) =>
			{
				// Requires location to be set, since its Id filters the customer list.
				var intent = ChooseEditPartners.GetChooseCustomerIntent(this, this.Operation.OperationType, this.location.Id);
				switch (args.Which)
				{
					case 0:
						intent.PutExtra("showWithoutOrders", true);
						this.StartActivityForResult(intent, RequestCodes.ChoosePartner);
						break;

					case 1:
						intent.PutExtra("showWithoutOrders", true);
						this.StartActivityForResult(intent, RequestCodes.NewSale);
						break;

					case 2:
						intent.PutExtra("showWithOrders", true);
						this.StartActivityForResult(intent, RequestCodes.OpenSaleOrder);
						break;
				}
			}).Show();
		}

		protected override void OnPartnerChanged(Partner oldPartner, Action onFinished)
		{
			// Same reload as for a location change, done before price rules compare the old and
			// new partner.
			if (operation.Details.Count == 0)
				ReloadFromSavedOrder();

			// When this returns true a dialog is showing, and onFinished runs from its buttons
			// after the user answers instead of right away.
			if (PriceRule.ReapplyOnPartnerChanged(operation, oldPartner, (title, action) =>
				new AlertDialog.Builder(this).SetMessage(title)
					.SetPositiveButton(Translator.GetString("Yes"), (obj, args) =>
					{
						action();
						onFinished();
					})
					.SetNegativeButton(Translator.GetString("No"), (obj, args) => onFinished())
					.Show(), true))
				return;

			onFinished();
		}

		void ReloadFromSavedOrder()
		{
			// Takes the first saved order matching location, partner and, unless operators may
			// manage all orders, the logged-in user; with none the current order is kept.
			var savedOperation = RestaurantOrder.Get(operation.LocationId, operation.PartnerId,
				LayoutConfigurationBase.AllowOperatorsManage ? null : (long?)BusinessDomain.LoggedInUser.Id, null, null).FirstOrDefault();
			if (savedOperation == null)
				return;

			savedOperation.LoadDetails(false);
			// The current object adopts the saved id and lines instead of being replaced, so
			// existing bindings stay valid; clearing IsDirty disables Save until something
			// changes.
			operation.Id = savedOperation.Id;
			operation.Details.Clear();
			operation.Details.AddRange(savedOperation.Details);
			operation.IsDirty = false;

			RefreshOperationAdapter();
		}

		protected override void ApplyDetailPriceRules(OperationDetail detail)
		{
			// we can only apply price rules when not in edit mode
			if (!this.editMode)
				((RestaurantOrderDetail)detail).ApplyPriceRules(operation, partner.PriceGroup, location.PriceGroup);
		}

		protected override void SetDetailQuantity(OperationDetail detail, double quantity, bool isNew)
		{
			base.SetDetailQuantity(detail, quantity, isNew);
			// Only existing lines are pushed to the display here; new lines are not.
			if (!isNew)
				DisplayDetail(detail);
		}

		public override void SetOperationDetailPrice(int index, double value)
		{
			base.SetOperationDetailPrice(index, value);
			DisplayDetail(operation.Details[index]);
		}

		protected override void DisplayDetail(OperationDetail detail)
		{
			DataHelper.FireAndForget(() =>
			{
				try
				{
					// Sends the whole line list plus the highlighted line to the customer display.
					BusinessDomain.DeviceManager.DisplaySaleDetail(operation, operation.Details.Cast<OperationDetail>().ToList(), detail);
				}
				catch (HardwareErrorException ex)
				{
					if (ex.Error.CheckError(ErrorState.AllLicenseLimitations))
					{
						RunOnUiThread(() => new AlertDialog.Builder(this).SetMessage(Translator.GetString("To use the external display you need a license! Open the SeldaNex licensing?"))
							.SetNegativeButton(Translator.GetString("No"), (sender, args) => { })
							.SetPositiveButton(Translator.GetString("Yes"), (sender, args) => DataHelper.FireAndForget(() => SyncHelper.OpenManagement(true, true)))
							.Show());
					}
					else
						ErrorHandling.LogException(ex);
				}
			});
		}

		protected override void UpdateMenuVisibility()
		{
			// Menus are enabled only when there are lines and no save is running; Save also needs
			// unsaved changes.
			var operationVisible = GetOperationDetailsCount() > 0 && !saving;
			if (menuSave != null && BusinessDomain.RestrictionTree.HasAccess("mnuOperTouchScreenOrders"))
			{
				menuSave.SetEnabled(operationVisible && operation.IsDirty);
				menuSave.SetIcon(operationVisible && operation.IsDirty ? Resource.Drawable.save : Resource.Drawable.saveDisabled);
			}
			if (menuFinish != null && LayoutConfiguration.AllowFinishSale)
				SetMenuFinishEnabled(operationVisible);
		}

		protected override void FinishOperation(PaymentDialogResult info)
		{
			StartSavingProcess(() =>
			{
				ShowSavingDialog();

				var sale = operation.CreateSale(false, true);

				List<Payment> finalPayments;
				// An order that is already a saved sale reuses its id; otherwise the user comes
				// from the sales order or the logged-in user.
				if (operation.Id > 0 && operation.OperationType == OperationType.Sale)
					sale.Id = operation.Id;
				else
				{
					sale.UserId = order?.UserId ?? BusinessDomain.LoggedInUser.Id;

					// delete the record if the detail was created but the quantity is 0 (may happen in a restaurant)
					for (int i = sale.Details.Count - 1; i >= 0; i--)
						if (sale.Details[i].Quantity.IsZero())
							sale.RemoveDetail(i, true);
				}

				// link to root (sell) location to allow processing outside of the sell location context and for optimized checking for updated cache
				sale.LocationId = Entity.GetRootLocation(location.Id);
				// link to child location only when there is a child location to set
				sale.ChildLocationId = location.Id;

				// process payments through the external terminal
				info.EnsurePayment(sale, out finalPayments);
				// The finish stops if any payment is rejected or its quantity drops while being
				// processed, e.g. 50 requested and 30 approved.
				if (sale.Payments.Any(payment =>
				{
					var payProcQuantity = payment.Quantity;
					return !BusinessDomain.OnPaymentProcessed(payment) || (payment.Quantity < payProcQuantity);
				}))
				{
					DismissSavingDialog();
					return;
				}

				if (!PriceRule.ApplyOnPaymentSet(sale))
				{
					DismissSavingDialog();
					return;
				}

				// The kitchen copy omits lines that price rules added automatically, removing them
				// backwards by index.
				var kitchenOrder = (RestaurantOrder)((Operation)operation).Clone();

				// remove dynamic lines from the restaurant order, if needed
				for (int i = kitchenOrder.Details.Count - 1; i >= 0; i--)
					if ((kitchenOrder.Details[i].AppliedPriceRules & PriceRule.AppliedActions.AutomaticallyAdded) != 0)
						kitchenOrder.RemoveDetail(i, true);

				// Saves to sales and sends the kitchen delta; warehouse transfers are committed
				// before the sale, and price rules run after it.
				var options = new FinalizeOperationOptions
				{
					Action = FinalizeAction.SaveToSales | FinalizeAction.SendDeltaToKitchenPrinter,
					Sale = sale,
					BeforeSaleCommitted = () => Entity.CommitWarehouseTransfers(sale, sale.Details, true),
					AfterSaleCommitted = () => PriceRule.ApplyOnOperationSaved(sale),
					CustomerOrderTitle = ReceiptTitleType.FinalCustomerReceipt,
					KitchenOrderSale = kitchenOrder.CreateSale(true, true),
					FinalPayments = new BindList<Payment>(finalPayments),
					PrimaryPaymentTypeId = info.PaymentTypeId
				};
				if (info.PrintCashReceipt)
				{
					// A cash receipt is printed only when money was entered, advances were used,
					// or the payment type prints the full payment for partly paid sales.
					if (info.PaymentEntered > 0 || info.UseAdvances || (PaymentType.Cache.GetById(info.PaymentTypeId)?.PrintFullPaymentIfSaleNotFullyPaid ?? false))
						options.Action = options.Action | FinalizeAction.PrintCashReceipt;
				}
				if (info.PrintCustomerOrder)
					options.Action = options.Action | FinalizeAction.PrintNonFinalReceipt;

				if (!TryPrintOperation(options))
				{
					DismissSavingDialog();
					return;
				}

				try
				{
					BusinessDomain.DeviceManager.DisplayPayment(info.TotalToPay, info.PaymentEntered);
				}
				catch (HardwareErrorException ex)
				{
					if (ex.Error.CheckError(ErrorState.AllLicenseLimitations))
					{
						RunOnUiThread(() =>
							new AlertDialog.Builder(this)
								.SetMessage(
									Translator.GetString("To use the external display you need a license! Open the SeldaNex licensing?"))
								.SetNegativeButton(Translator.GetString("No"), (sender, args) => { })
								.SetPositiveButton(Translator.GetString("Yes"),
									(sender, args) => DataHelper.FireAndForget(() => SyncHelper.OpenManagement(true, true)))
								.Show());
					}
					else
						ErrorHandling.LogException(ex);
				}

				// Post-save price rules run after printing succeeded, even if the display update
				// above failed.
				PriceRule.ApplyAfterOperationSaved(sale);

				if (this.order != null)
				{
					PriceRule.ApplyOnTransformationCompleted(this.order, OperationType.Sale);

					// The transformation linking the sales order to the new sale is written when
					// the location is usable, when no wait message was given, or when the pending
					// operation completes within 60000 ms.
					if (BusinessDomain.CanUseLocationInOperation(sale, this.locationId, out _, out var waitMessageIfUnable)
						|| waitMessageIfUnable == null
						|| BusinessDomain.WaitForPendingOperationToComplete(sale, 60000))
					new Transformation
					{
						RootOperationId = this.order.Id,
						RootOperationType = this.order.OperationType,
						FromOperationId = this.order.Id,
						FromOperationType = this.order.OperationType,
						ToOperationId = sale.Id,
						ToOperationType = sale.OperationType,
						UserId = BusinessDomain.LoggedInUser.Id
					}.CommitChanges();
				}

				ShowChange(info);
				// Clears auto-save so a restart does not restore a finished sale.
				ApplicationDomain.ClearAutoSave();
				BusinessDomain.FeedbackProvider.TrackEvent("Operation saved", "Sale");
				// Prefers the navigation target from the payment result and falls back to the
				// default finished screen.
				StartVerifiedActivity(info.GetAfterSaleIntent(this, sale) ?? GetOperationFinishedIntent(this, OperationType.Sale));
			});
		}

		protected override bool CanShowDiscount()
		{
			// Discounts are hidden while a sales order is linked.
			return this.order == null && base.CanShowDiscount();
		}

		protected override bool CanAddNewItemsToOperation()
		{
			return this.order == null;
		}

		public override OperationDetail AddItemToOperation(long itemId, double quantity = 0, double? discount = 0, Lot cLot = null, bool foundByBarcode = false)
		{
			// The workflow manager can veto adding any item.
			if (!BusinessDomain.WorkflowManager.OnSaleItemEvaluating(operation))
				return null;

			var detail = base.AddItemToOperation(itemId, quantity, discount, cLot, foundByBarcode);
			RestaurantOrderDetail restaurantOrderDetail = detail as RestaurantOrderDetail;

			// The price prompt appears only if modifier minimums are already met; otherwise the
			// modifier editor opens instead.
			if (CheckItemModifiersMinRequirements(restaurantOrderDetail))
				CheckAutoRequestPrice(restaurantOrderDetail, itemId);

			return detail;
		}

		protected override double GetDetailQuantityLeft(List<OperationDetail> details, int detailIndex, ref double quantity)
		{
			// Uses the base rule when no sales order is linked, when there is only one line, or
			// when the index is the last line.
			if (order == null || details.Count == 1 || details.Count - 1 <= detailIndex)
				return base.GetDetailQuantityLeft(details, detailIndex, ref quantity);

			var detailQuantity = details[detailIndex].Quantity;
			var detailExpectedQuantity = this.GetExpectedDetailQuantity(order.Details, details[detailIndex]);
			if (detailExpectedQuantity >= detailQuantity + quantity)
				return base.GetDetailQuantityLeft(details, detailIndex, ref quantity);

			// Example: expected 5, current 3, requested 4; 5 >= 7 fails, so quantity becomes 2 and
			// 2 is returned as left over.
			var result = quantity - detailExpectedQuantity + detailQuantity;
			quantity = detailExpectedQuantity - detailQuantity; // update the required quantity
			return result;
		}

		bool CheckItemModifiersMinRequirements(RestaurantOrderDetail detail)
		{
			// Skips null or negative items, lines already saved (DetailId > 0), and screens where
			// no modifier tag sets a minimum.
			if (detail == null || detail.ItemId < 0 || detail.DetailId > 0 || !UsesModifierTagsWithMinSelected)
				return true;

			var modifierClasses = detail.GetAllModifierClasses();
			// Note holds the chosen modifier names separated by commas, e.g. "Cheese, Bacon" gives
			// ["Cheese","Bacon"], matched by name per class.
			var selectedModifiers = detail.Note.Split(',').Select(m => m.Trim()).ToArray();

			foreach (var modifierClass in modifierClasses)
			{
				if (modifierClass.MinSelected != null)
				{
					var selectedModifiersInClass = detail.GetModifiers(modifierClass.Id).Count(i => selectedModifiers.Contains(i.Name));
					if (selectedModifiersInClass < modifierClass.MinSelected)
					{
						// Selects the line's page if it is not the current one and then opens its
						// modifier editor; the method returns false without waiting for this.
						RunOnUiThread(() =>
						{
							var viewPagerAdapter = (OperationPagerAdapter)fragment_container.Adapter;
							var info = viewPagerAdapter.Peek() as OperationDetailInfo;
							var index = this.operation.Details.IndexOf(detail);
							if (index >= 0)
							{
								if (info == null || info.Position != index)
									this.SetSelectedDetail(index);

							}
							info = (OperationDetailInfo)viewPagerAdapter.Peek();
							info.EditModifiers();
						});
						return false;
					}
				}
			}

			return true;
		}

		void CheckAutoRequestPrice(RestaurantOrderDetail detail, long itemId)
		{
			// Only new lines with no price, for items marked as variable price, ask for one.
			if (detail == null || detail.ItemId < 0 || detail.DetailId > 0 || detail.OriginalPriceOutPlusVAT > 0)
				return;

			var item = Item.Cache.GetById(itemId);
			if (item == null || !item.IsVariablePrice)
				return;

			// The index is taken before the UI dispatch, and the entered value is applied at that
			// index.
			int index = this.operation.Details.IndexOf(detail);
			RunOnUiThread(() =>
			{
				NumpadDialog.Show(this, 0, value =>
				{
					SetOperationDetailPrice(index, value);
				});
			});
		}

		bool TryPrintOperation(FinalizeOperationOptions options)
		{
			// A failed finalize removes lines added by price rules and rolls back their other
			// changes.
			if (PrintOperation(options))
				return true;

			PriceRule.RemoveAddedDetails(this.operation);
			PriceRule.RollbackOnOperationSaveFailed(this.operation);
			return false;
		}

		bool PrintOperation(FinalizeOperationOptions options)
		{
			HardwareErrorResponse hwServicesResponse = new() { RetryWithoutPrint = false };
			// The full action set is kept in a local and written into options at the start of each
			// attempt.
			var action = options.Action | FinalizeAction.SaveRestaurantOrder | FinalizeAction.SendDeltaToKitchenPrinter;
			options.RestaurantOrder = operation.GetRestaurantOrder();
			options.RestaurantOrderMainLocation = Entity.GetRootLocation(operation.LocationId);
			options.RestaurantOrderCheckAvailability = LayoutConfiguration.Addin.CheckAvailabilityOnOrder;
			options.KitchenOrderDeltaSale = operation.CreateDeltaSale(false);
			options.KitchenOrderTitle = ReceiptTitleType.KitchenOrder;
			if (this.operation.Details.Any(d => d.DetailId > 0))
				options.Action |= FinalizeAction.SaveRestaurantOrder;

			if (!ValidateOperation())
				return false;

			// The concurrency check runs only when options.Action already holds
			// SaveRestaurantOrder, from the caller or from the saved-lines step above.
			if ((options.Action & FinalizeAction.SaveRestaurantOrder) == FinalizeAction.SaveRestaurantOrder && options.RestaurantOrder.CheckForSavedModification(showAppropriateMessage: false, silently: true))
			{
				LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
				return false;
			}

			// Each pass resets the retry flag and carries the user's RetryWithoutPrint choice into
			// the next finalize call.
			do
			{
				hwServicesResponse.Retry = false;
				options.Action = action;
				options.RetryWithoutPrint = hwServicesResponse.RetryWithoutPrint;
				// The sale is prepared before every attempt, including retries.
				if ((options.Action & FinalizeAction.SaveToSales) == FinalizeAction.SaveToSales && options.Sale != null)
					OperationBase.PrepareOperationBeforeSave(options.Sale);
				try
				{
					BusinessDomain.DeviceManager.FinalizeOperation(options);
				}
				catch (InsufficientItemAvailabilityException ex)
				{
					LongToast(string.Format(Translator.GetString("The sale cannot be saved due to insufficient availability of item \"{0}\"."), ex.ItemName));
					return false;
				}
				catch (HardwareErrorException ex)
				{
					if (ex.Error.CheckError(ErrorState.AllLicenseLimitations))
					{
						// Marking the error as handled before the handler call lets the license
						// dialog below be the message shown for it.
						ex.Error.SetInformation("ErrorHandled");
						BusinessDomain.DeviceManager.HandleHardwareError(ex, MessageButtons.AbortRetryIgnore);
						RunOnUiThread(() =>
							new AlertDialog.Builder(this)
								.SetMessage(Translator.GetString("To print receipts you need a license! Open the SeldaNex licensing?"))
								.SetNegativeButton(Translator.GetString("No"), (sender, args) => { })
								.SetPositiveButton(Translator.GetString("Yes"), (sender, args) => DataHelper.FireAndForget(() => SyncHelper.OpenManagement(true, true)))
								.Show());
						return false;
					}
					hwServicesResponse = BusinessDomain.DeviceManager.HandleHardwareError(ex, MessageButtons.AbortRetryIgnore);
					if (!hwServicesResponse.Retry)
					{
						// After an abort on an open order, the snapshot sent to the device
						// replaces the current object; the property-change handler is moved so
						// events come only from the new one.
						if (operation.State == OperationState.Open)
						{
							operation.PropertyChanged -= OnOperationPropertyChanged;
							this.operation = options.RestaurantOrder;
							operation.PropertyChanged += OnOperationPropertyChanged;
							RunOnUiThread(() =>
							{
								SetOperationAdapter();
								RefreshOperationAdapter();
							});
						}
						return false;
					}
				}
				catch (Exception ex)
				{
					ErrorHandling.LogException(ex);
					LongToast(Translator.GetString("An error occurred while saving the operation!"));
					return false;
				}
			} while (hwServicesResponse.Retry);

			return true;
		}

		protected override bool ValidateOperation()
		{
			if (operation == null)
				return false;
			if (!base.ValidateOperation())
				return false;
			// Lots are evaluated before the modifier check.
			operation.LotsEvaluate(operation.Details);
			// All stops at the first line that fails, and that line's modifier editor is opened.
			return !UsesModifierTagsWithMinSelected || this.operation.Details.All(CheckItemModifiersMinRequirements);
		}

		protected override bool CheckOperationSaved()
		{
			// A saved sale uses the base rule; otherwise the answer is whether restaurant orders
			// exist for this location, partner and user.
			if (this.Operation.OperationType == OperationType.Sale)
				return base.CheckOperationSaved();

			return Location.HasRestaurantOrders(operation.LocationId, operation.PartnerId, operation.UserId);
		}

		protected override bool ApplyPriceRulesBeforeOperationSaved()
		{
			// Pre-save steps in order: price rules (which may stop), concurrency check, optional
			// quantity splitting, the workflow hook, and finally the service charge, whose result
			// decides.
			if (PriceRule.ApplyBeforeOperationSaved(operation, null, true) == PriceRule.Result.StopOperation)
				return false;

			if (operation.CheckForSavedModification(showAppropriateMessage: false, silently: true))
			{
				LongToast(Translator.GetString("The operation was already modified and cannot be saved!"));
				return false;
			}

			if (LayoutConfiguration.Addin.SplitQuantityIncrementsOnOrder)
				operation.SplitQuantityIncrements();

			BusinessDomain.WorkflowManager.OnPrepareOrderForSave(operation);

			return PriceRule.TryAddServiceCharge<RestaurantOrder, RestaurantOrderDetail, RestaurantOrderDetail>(operation, null);
		}

		protected override void DetailLotsEvaluate(OperationDetail detail, Lot lot)
		{
			this.operation.LotsEvaluate(this.operation.Details, (RestaurantOrderDetail)detail, lot);
		}

		protected override bool GetPaymentButtonsAvailable()
		{
			// False when the Finish menu has not been created.
			return menuFinish?.IsVisible == true && menuFinish?.IsEnabled == true;
		}

		public override AutoSavePageState GetCurrentState()
		{
			// The auto-save state records the page class name together with the order and its
			// dirty flag.
			return new()
			{
				ClassName = "Warehouse.Presentation.WbpSale",
				Operation = Operation,
				OperationIsDirty = Operation.IsDirty
			};
		}
	}
}
