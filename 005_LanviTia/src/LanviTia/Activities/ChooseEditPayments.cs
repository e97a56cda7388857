using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.Business;
using LanviTia.Adapters;
using Warehouse.Business.Entities;
using LanviTia.Controls;
using Warehouse.Business.Operations;
using LanviTia.Reporting;
using Warehouse.Business.Reporting;

namespace LanviTia.Activities
{
	/// <summary>
	/// Choose payments.
	/// </summary>
	[Activity(Icon = "@drawable/ic_credit_card_outline")]
	class ChooseEditPayments : BaseListActivity
	{
		/// <summary>
		/// The request for new payment activity.
		/// </summary>
		private const Int32 REQUEST_CODE_NEW_PAYMENT = 300;

		/// <summary>
		/// The request for edit payment activity.
		/// </summary>
		private const Int32 REQUEST_CODE_EDIT_PAYMENT = 301;

		/// <summary>
		/// The request for choose partner for new payment activity.
		/// </summary>
		private const Int32 REQUEST_CODE_CHOOSE_PARTNER_FOR_NEW_PAYMENT = 302;

		/// <summary>
		/// The model.
		/// </summary>
		IManageableListModel<Payment> model;

		/// <summary>
		/// The date filter.
		/// </summary>
		DataFilter dateFilter;

		/// <summary>
		/// The filter date range.
		/// </summary>
		FilterDateRange filterDateRange;

		/// <summary>
		/// The label with the current date range.
		/// </summary>
		private TextView lblDateRange;

		/// <summary>
		/// The partner type.
		/// </summary>
		private PartnerType partnerType;

		/// <summary>
		/// All possible partner types.
		/// </summary>
		private KeyValuePair<PartnerType, String>[] partnerTypes;

		/// <summary>
		/// The label with the current partner type.
		/// </summary>
		private TextView lblPartnerTypes;

		/// <summary>
		/// The payment balance state.
		/// </summary>
		private PaymentBalanceState paymentBalanceState;

		/// <summary>
		/// All possible balance states.
		/// </summary>
		private KeyValuePair<PaymentBalanceState, String>[] allBalanceStates;

		/// <summary>
		/// The label with the current balance state.
		/// </summary>
		private TextView lblBalanceStates;

		/// <summary>
		/// The label with the totals value.
		/// </summary>
		private TextView lblTotalsValue;

		/// <summary>
		/// Gets the name of the page.
		/// </summary>
		/// <value>
		/// The name of the page.
		/// </value>
		protected override String PageName
		{
			get
			{
				return "Choose Edit Payments";
			}
		}

		/// <summary>
		/// Gets the filter model.
		/// </summary>
		/// <value>
		/// The filter model.
		/// </value>
		protected override IFilterable FilterModel
		{
			get
			{
				return this.model;
			}
		}

		/// <summary>
		/// Called when the activity is first created.
		/// </summary>
		/// <param name="bundle">If the activity is being re-initialized after 
		/// previously being shut down then this Bundle contains the data it most 
		/// recently supplied in onSaveInstanceState(Bundle).Note: Otherwise it is null.</param>
		protected override void OnCreate(Bundle bundle)
		{
			this.OnCreateNavigated(bundle);
			// If auto-login takes over, the method returns before any filters or views are built.
			if (this.AutoLoginUser()) { return; }

			this.Title = Translator.GetString("Payments");

			// Resolve what to seek for - init with all.
			this.paymentBalanceState = PaymentBalanceState.All;
			this.partnerType = PartnerType.All;
			this.dateFilter = null;

			DataQuery paymentQuery;
			// The filters saved for Payment are read back by position: 0 is the date, 1 is the
			// balance state, 2 is the partner type. This order must match the DataQuery built in
			// RefreshModel.
			if (DocumentQueryState.TryGetByClass(typeof(Payment).FullName, out paymentQuery) && paymentQuery.Filters.Count > 0)
			{
				this.dateFilter = paymentQuery.Filters[0];
				if (paymentQuery.Filters.Count > 1)
				{
					// Values[0] holds the enum's stored value. Enum.ToObject turns it back into
					// the enum without checking that the value is defined.
					this.paymentBalanceState = (PaymentBalanceState) Enum.ToObject(typeof(PaymentBalanceState), (paymentQuery.Filters[1]).Values[0]);
				}
				if (paymentQuery.Filters.Count > 2)
				{
					this.partnerType = (PartnerType) Enum.ToObject(typeof(PartnerType), (paymentQuery.Filters[2]).Values[0]);
				}
			}
			// Without a saved query, the list opens on the current month with every balance state
			// and every partner type.
			if (this.dateFilter == null)
			{
				// Still no filter, init filter with the default date range.
				this.dateFilter = new DataFilter { Values = new Object[] { null, null, DateRanges.ThisMonth } };
			}

			this.CreateHeaderFilters();
			this.CreateFooter();
			this.RefreshModelAndAdapterInBackground();

			// Setup the item long click event
			this.livBaseList.ItemLongClick += this.livBaseList_ItemLongClick;
		}

		/// <summary>
		/// Creates the header filters.
		/// </summary>
		private void CreateHeaderFilters()
		{
			this.filterDateRange = new FilterDateRange(true, true, DataFilterLabel.DocumentDate, DataField.DocumentDate);
			// The date filter has to be applied before GetExplanation is called, so the label
			// shows the restored range.
			this.filterDateRange.SetDataFilter(this.dateFilter);
			this.lblDateRange = new TextView(this);
			this.lblDateRange.Text = filterDateRange.GetExplanation();
			this.SetFilterLabelStyle(lblDateRange);
			this.lblDateRange.Click += (sender, args) =>
			{
				ReportFilterDateRange rfdr = new ReportFilterDateRange(this, this.filterDateRange);
				// The dialog works on the same FilterDateRange as this screen. OK only updates the
				// label and reloads; the range the dialog applies is what RefreshModel reads.
				rfdr.SetDataFilter(this.filterDateRange.GetDataFilter());

				new AlertDialog.Builder(this).SetView(rfdr.EntryWidget).SetPositiveButton(Translator.GetString("OK"), (o, eventArgs) =>
				               {
									this.lblDateRange.Text = filterDateRange.GetExplanation();
									AlertDialog dialog = (AlertDialog)o;
									dialog.Dismiss();

									this.RefreshModelAndAdapterInBackground();
				}).SetNegativeButton(Translator.GetString("Cancel"), (o, eventArgs) =>
				               {
				}).Show();
			};

			this.partnerTypes = new KeyValuePair<PartnerType, String>[]
			{
				new KeyValuePair<PartnerType, String>(PartnerType.All, Translator.GetString("All", "DocumentTypes")),
				new KeyValuePair<PartnerType, String>(PartnerType.BasePartner, Translator.GetString("To suppliers", "DocumentTypes")),
				new KeyValuePair<PartnerType, String>(PartnerType.Partner, Translator.GetString("To clients", "DocumentTypes"))
			};
			this.lblPartnerTypes = new TextView(this);
			// First throws if the restored partner type is missing from this array, so a new
			// PartnerType value needs an entry here.
			this.lblPartnerTypes.Text = this.partnerTypes.First((p) => p.Key == this.partnerType).Value;
			this.SetFilterLabelStyle(lblPartnerTypes);
			this.lblPartnerTypes.Click += (sender, args) =>
			{
				// Display a list for the user to select the partnerType.
				Int32 index = this.partnerTypes.IndexOf((pair) => pair.Key == this.partnerType);
				new AlertDialog.Builder(this).SetSingleChoiceItems(this.partnerTypes.Select(l => l.Value).ToArray(), index, (o, eventArgs) =>
				{
					KeyValuePair<PartnerType, String> selected = this.partnerTypes[eventArgs.Which];
					this.lblPartnerTypes.Text = selected.Value;
					this.partnerType = selected.Key;

					AlertDialog dialog = (AlertDialog)o;
					dialog.Dismiss();

					this.RefreshModelAndAdapterInBackground();
				}).Show();
			};

			this.allBalanceStates = Payment.GetAllBalanceStates();
			this.lblBalanceStates = new TextView(this);
			// This throws when the restored balance state is not in GetAllBalanceStates.
			this.lblBalanceStates.Text = this.allBalanceStates.First((p) => p.Key == this.paymentBalanceState).Value;
			this.SetFilterLabelStyle(lblBalanceStates);
			this.lblBalanceStates.Click += (sender, args) =>
			{
				// Display a list for the user to select the balance state.
				Int32 index = this.allBalanceStates.IndexOf((pair) => pair.Key == this.paymentBalanceState);
				new AlertDialog.Builder(this).SetSingleChoiceItems(this.allBalanceStates.Select(l => l.Value).ToArray(), index, (o, eventArgs) =>
				{
					KeyValuePair<PaymentBalanceState, String> selected = this.allBalanceStates[eventArgs.Which];
					this.lblBalanceStates.Text = selected.Value;
					this.paymentBalanceState = selected.Key;

					AlertDialog dialog = (AlertDialog)o;
					dialog.Dismiss();

					this.RefreshModelAndAdapterInBackground();
				}).Show();
			};

			// Add the labels inside the horizontal scroll.
			var ll = new LinearLayout(this);
			ll.Orientation = Android.Widget.Orientation.Horizontal;
			ll.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
			ll.AddView(this.lblDateRange);
			ll.AddView(this.lblPartnerTypes);
			ll.AddView(this.lblBalanceStates);

			HorizontalScrollView hsv = new HorizontalScrollView(this);
			hsv.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			hsv.AddView(ll);
			this.lilHeader.AddView(hsv);

			this.lilHeader.SetBackgroundColor(ComponentHelper.GetColorFromAttribute(this, Resource.Attribute.filterTextViewBackground));
			this.lilHeader.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Sets the header filter style.
		/// </summary>
		/// <param name="label">The label.</param>
		private void SetFilterLabelStyle(TextView label)
		{
			label.SetTextAppearance(Resource.Style.LabelFilter);
			label.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
			{
				LeftMargin = 5.ToPixels(this),
				RightMargin = 10.ToPixels(this),
				TopMargin = 10.ToPixels(this),
				BottomMargin = 10.ToPixels(this)
			};
			label.Clickable = true;
		}

		/// <summary>
		/// Creates the footer.
		/// </summary>
		private void CreateFooter()
		{
			TextView textView1 = new TextView(this);
			textView1.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent) { Weight = 1 };

			TextView textView2 = new TextView(this);
			textView2.Text = Translator.GetString("Total balance", "Payments");
			textView2.SetTextAppearance(Resource.Style.LabelBold);
			textView2.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
			{
				LeftMargin = 10.ToPixels(this),
				RightMargin = 10.ToPixels(this),
				TopMargin = 10.ToPixels(this),
				BottomMargin = 10.ToPixels(this)
			};
			this.lblTotalsValue = new TextView(this);
			this.lblTotalsValue.SetTextAppearance(Resource.Style.LabelBold);
			this.lblTotalsValue.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
			{
				LeftMargin = 10.ToPixels(this),
				RightMargin = 10.ToPixels(this),
				TopMargin = 10.ToPixels(this),
				BottomMargin = 10.ToPixels(this)
			};

			var tlFooterTotal = new LinearLayout(this);
			tlFooterTotal.Orientation = Android.Widget.Orientation.Horizontal;
			tlFooterTotal.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
			tlFooterTotal.AddView(textView1);
			tlFooterTotal.AddView(textView2);
			tlFooterTotal.AddView(this.lblTotalsValue);

			this.lilFooter.AddView(tlFooterTotal);
			this.lilFooter.SetBackgroundColor(ComponentHelper.GetColorFromAttribute(this, Resource.Attribute.filterTextViewBackground));
		}

		/// <summary>
		/// Refreshes the totals.
		/// </summary>
		private void RefreshTotals()
		{
			// An empty list hides the footer rather than showing a total of zero.
			if (ListAdapter.IsEmpty)
			{
				this.lilFooter.Visibility = ViewStates.Gone;

				return;
			}

			// Refresh the footer. Do this in a background thread, because
			// aggregation of lots of records is taking considerable time.
			this.lblTotalsValue.Text = "???";
			DataHelper.FireAndForget(() =>
				{
					PaymentAdapter adapter = (PaymentAdapter) this.ListAdapter;

					// summarize quantities from the model - a bit less ugly code
					// and what is more important the adapter could contain not all the items that
					// are in the model.
					Double total = 0;
					Boolean doRetry;
					Int32 trials = 0;
					// Sum reads the model while it may still be changing, so an
					// ArgumentOutOfRangeException leads to a recount. After five failed recounts
					// the loop stops and the total stays 0, which is then shown as if it were the
					// real balance.
					do
					{
						doRetry = false;
						try
						{
							// The sum runs over the model rather than the adapter, because the
							// adapter may hold only some of the model's items.
							total = adapter.Model.Sum(p => p.QuantityWithSign);
						}
						catch (ArgumentOutOfRangeException)
						{
							if (trials++ < 5)
							{
								// The model might change and Sum will throw an exception.
								// Retry the calculation in this case.
								doRetry = true;
							}
						}
					} while (doRetry);

					RunOnUiThread(() =>
					{
						this.lilFooter.Visibility = ViewStates.Visible;
						this.lblTotalsValue.Text = Currency.DefaultForPartnersBalance.ToStringFromBaseCurrency(total, PriceType.Sale);
					});
				});
		}

		/// <summary>
		/// Initialize the options menu from resources.
		/// </summary>
		public override Boolean OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.menu_add_edit_search, menu);
			// The add button shows only for users who have the new-payment right.
			this.btnFab.Visibility = BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPaymentsbtnNew") ? ViewStates.Visible : ViewStates.Gone;
			var searchItem = menu.FindItem(Resource.Id.action_search);
			ComponentHelper.SetTitle(searchItem, Translator.GetString("Search"));
			var searchView = (Android.Support.V7.Widget.SearchView)searchItem.ActionView;
			searchView.SetOnQueryTextListener(this);

			return base.OnCreateOptionsMenu(menu);
		}

		/// <summary>
		/// Called when the fab is clicked.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The instance containing the event data.</param>
		protected override void OnBtnFabClicked(Object sender, EventArgs e)
		{
			// If no customer is locked by the vendor, allow him to select one.
			Partner customer = null;
			// A LockedPartnerId of 0 or less means no partner is locked. A locked id that is
			// missing from the cache also makes the user pick a partner.
			if (BusinessDomain.LoggedInUser.LockedPartnerId > 0)
			{
				customer = Partner.Cache.GetById(BusinessDomain.LoggedInUser.LockedPartnerId);
			}

			if (customer == null)
			{
				// Payment for a user, that was not selected yet. Display a list for the user to select.
				Intent partnersIntent = new Intent(this, typeof(ChooseEditPartners));
				partnersIntent.PutExtra("showAllPartners", true);
				this.StartActivityForResult(partnersIntent, REQUEST_CODE_CHOOSE_PARTNER_FOR_NEW_PAYMENT);
				return;
			}

			// show payment dialog.
			this.AddNewPaymentForPartner(customer);
		}

		/// <summary>
		/// Called when an activity you launched exits, giving you the requestCode you started it with, the resultCode it returned, and any additional data from it.
		/// </summary>
		/// <param name="requestCode">The integer request code originally supplied to startActivityForResult(), allowing you to identify who this result came from.</param>
		/// <param name="resultCode">The integer result code returned by the child activity through its setResult().</param>
		/// <param name="data">An Intent, which can return result data to the caller (various data can be attached to Intent "extras").</param>
		protected override void OnActivityResult(Int32 requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode != Result.Ok) { return; }

			if (requestCode == REQUEST_CODE_NEW_PAYMENT || requestCode == REQUEST_CODE_EDIT_PAYMENT)
			{
				// Refresh model to reflect new/edited payment.
				this.RefreshModelAndAdapterInBackground();
			}
			else if (requestCode == REQUEST_CODE_CHOOSE_PARTNER_FOR_NEW_PAYMENT)
			{
				// Customer chosen for a new payment - show payment dialog.
				Int64 partnerId = data.GetLongExtra("customerId", 1);
				Partner partner = Partner.Cache.GetById(partnerId);
				if (partner != null)
				{
					this.AddNewPaymentForPartner(partner);
				}
			}
		}

		/// <summary>
		/// Loads the model.
		/// </summary>
		protected override void RefreshModel()
		{
			DateTime? from = null;
			DateTime? to = null;
			DataFilter dataFilter = this.filterDateRange.GetDataFilter();
			if (dataFilter.IsValid)
			{
				// MinValue for the start date means "no lower bound", so it becomes null.
				from = this.filterDateRange.FromDate == DateTime.MinValue ? null : (DateTime?) this.filterDateRange.FromDate;
				to = (DateTime?) dataFilter.Values[1];
			}

			Boolean showDocumentInfoInPayments = BusinessDomain.AppConfiguration.ShowDocumentInfoInPayments;
			this.model = Payment.GetAll(from, to, false, this.partnerType, this.paymentBalanceState, showDocumentInfoInPayments);
			this.model.FilterProperties.Add(new string[] { "OperationId", "PartnerName", "LocationName" });
			if (showDocumentInfoInPayments)
			{
				this.model.FilterProperties.Add(new string[] { "DocumentNumber" });
			}

			// These filters are stored in the order that OnCreate reads them back: date, balance
			// state, partner type.
			DataQuery box = new DataQuery(dataFilter, new DataFilter(DataField.PaymentBalanceState) { Values = new Object[] { this.paymentBalanceState } }, new DataFilter(DataField.PartnerType) { Values = new Object[] { this.partnerType } });
			DocumentQueryState.SetByClass(typeof(Payment).FullName, box);
		}

		/// <summary>
		/// Gets the model count.
		/// </summary>
		protected override Int32 GetModelCount()
		{
			return this.model.Count;
		}

		/// <summary>
		/// Sets the empty adapter.
		/// </summary>
		protected override void SetEmptyAdapter()
		{
			ApplicationDomain.Invoke(() =>
			{
				// The empty adapter uses its own empty model, not the field, which may not be
				// loaded yet.
				this.ListAdapter = new PaymentAdapter(this, new BindingListModel<Payment>());
			});
		}

		/// <summary>
		/// Refreshes the adapter.
		/// </summary>
		/// <param name="modelRefreshed">if set to <c>true</c> [model refreshed].</param>
		protected override void RefreshAdapter(Boolean modelRefreshed)
		{
			ApplicationDomain.Invoke(() =>
			{
				this.ListAdapter = new PaymentAdapter(this, this.model);
				// The totals are refreshed only after the new adapter is set, because
				// RefreshTotals reads the adapter's model.
				this.RefreshTotals();
			});
		}

		/// <summary>
		/// Selects an item and displays it in a new activity.
		/// </summary>
		/// <param name="l">The l.</param>
		/// <param name="v">The v.</param>
		/// <param name="position">The position.</param>
		/// <param name="id">The id.</param>
		protected override void OnListItemClick(ListView l, View v, Int32 position, Int64 id)
		{
			PaymentAdapter adapter = (PaymentAdapter) this.ListAdapter;
			Payment payment = adapter[position];

			// Select the payment and return to the activity that invoked this one.
			if (this.CallingActivity != null)
			{
				Intent intent = new Intent();
				intent.PutExtra("paymentId", payment.Id);
				this.SetResult(Result.Ok, intent);
				this.Finish();

				return;
			}

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPaymentsbtnEdit"))
			{
				this.EditPayment(payment);
			}
		}

		/// <summary>
		/// Handles the item long click event of the BaseListActivity. Long click on an item displays a context
		/// menu with some operations for it.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Android.Widget.AdapterView.ItemLongClickEventArgs"/> instance containing the event data.</param>
		private void livBaseList_ItemLongClick(Object sender, AdapterView.ItemLongClickEventArgs e)
		{
			List<KeyValuePair<Int32, String>> items = new List<KeyValuePair<Int32, String>>();
			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPaymentsbtnEdit"))
			{
				items.Add(new KeyValuePair<Int32, String>(Resource.Drawable.ic_credit_card_outline, Translator.GetString("Edit")));
			}
			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPaymentsbtnDelete"))
			{
				items.Add(new KeyValuePair<Int32, String>(Resource.Drawable.ic_delete, Translator.GetString("Delete")));
			}
			// With neither the edit nor the delete right, a long click shows nothing.
			if (items.Count == 0) { return; }

			PaymentAdapter adapter = (PaymentAdapter) this.ListAdapter;
			Payment payment = adapter[e.Position];
			// The title and the later actions use the item found when the long click happened.
			String title = Translator.GetOperationTypeGlobalName(payment.OperationType) + " - " + Operation.GetFormattedOperationNumber(payment.OperationId);
			new AlertDialog.Builder(this).SetTitle(title).SetAdapter(new BasicActionsAdapter(this, items.ToArray()), (o, args) =>
			{
				switch (items[args.Which].Key)
				{
					case Resource.Drawable.ic_delete:
						{
							String message = Translator.GetString(
								payment.OperationType == OperationType.AdvancePayment ?
								Translator.GetString("Are you sure you want to delete this advance payment?") : Translator.GetString("Are you sure you want to delete all payments of this operation?")
								);
							new AlertDialog.Builder(this).SetMessage(message).SetPositiveButton(Translator.GetString("Yes"), (o1, args1) =>
							{
								// Delete all payments for the selected operation.
								adapter[e.Position].DeleteAllForOperation(this.LongToast);
								this.RefreshModelAndAdapterInBackground();
							}).SetNegativeButton(Translator.GetString("No"), (o1, args1) => { }).Show();
							break;
						}
					case Resource.Drawable.ic_credit_card_outline:
						{
							this.EditPayment(payment);
							break;
						}
				}
			}).Show();
		}

		private void AddNewPaymentForPartner(Partner partner)
		{
			PaymentDialog.CreateAdvance(this, partner, info =>
					{
						DataHelper.FireAndForget(() =>
						{
							// Prepare advance in memory, print and then distribute.
							Payment payment = info.GetPayment(partner);

							Double originalPaymentQuantity = payment.Quantity;
							// Processing may lower the payment quantity. If it does, or if
							// processing fails, the advance is neither committed nor printed, so
							// the partner is never credited for less than was entered.
							if (!BusinessDomain.OnPaymentProcessed(payment) || payment.Quantity < originalPaymentQuantity) { return; }

							List<Payment> allPayments = new List<Payment> { payment };
							// DistributeAdvances can split the advance into several records and
							// can change the payments in allPayments. That is why every entry in
							// allPayments is committed, not just the one built above.
							List<Payment> distributed = Payment.DistributeAdvances(allPayments, partner.Id);
							foreach (Payment p in allPayments)
							{
								p.CommitAdvance(OperationType.AdvancePayment);
							}
							Boolean paid = true;
							// When printing fails, paid is false and the cash drawer stays closed.
							// The advance has already been committed at this point, so a failed
							// print does not undo it.
							if (distributed.Count > 0 && !info.PrintPayments(distributed))
							{
								paid = false;
							}

							if (paid)
							{
								// Open cash drawer after printing the fiscal receipt, in cases of cash payment.
								if (distributed.Any(p => p.Type.BaseType == BasePaymentType.Cash))
								{
									BusinessDomain.DeviceManager.OpenCashDrawer(null);
								}
							}

							this.RefreshModelAndAdapterInBackground();
						});
					});
		}

		private void EditPayment(Payment selectedPayment)
		{
			String message;
			Boolean canDelete = BusinessDomain.CanEditPayment(selectedPayment, out message);
			// A message is shown even when editing is allowed, for example as a warning.
			if (!String.IsNullOrWhiteSpace(message)) { LongToast(message); }
			if (!canDelete) { return; }

			if (selectedPayment.OperationType == OperationType.AdvancePayment)
			{
				// Fetch the payment by id from the repository.
				Payment editedPayment = Payment.GetById(selectedPayment.Id);
				PaymentDialog.EditAdvance(this, editedPayment, info =>
											{
												DataHelper.FireAndForget(() =>
												{
													// The dialog values are copied onto the entity
													// fetched from the repository, not onto the list
													// item. The quantity after processing is then
													// checked against this entered value.
													editedPayment.Quantity = info.PaymentEntered;
													editedPayment.TypeId = info.PaymentTypeId;
													editedPayment.Sign = info.IsPayOut ? -1 : 1;

													// This captures the quantity after the user's edit,
													// so processing that lowers the amount cancels the
													// commit.
													Double originalPaymentQuantity = editedPayment.Quantity;
													if (!BusinessDomain.OnPaymentProcessed(editedPayment) || editedPayment.Quantity < originalPaymentQuantity) { return; }

													editedPayment.CommitAdvance(OperationType.AdvancePayment);
													info.PrintPayments(new List<Payment> { editedPayment });
													this.RefreshModelAndAdapterInBackground();
												});
											});
				return;
			}

			// Check if the payment is mutable.
			if (selectedPayment.QuantityWithSign.IsZero())
			{
				LongToast(Translator.GetString("The operation is fully paid"));
				return;
			}

			// Else get the operation from entry payment.
			Operation operation = Operation.GetById(selectedPayment.OperationType, selectedPayment.OperationId);
			// When the operation is gone, the method returns with no message.
			if (operation == null) { return; }
			List<Payment> oldDebt = Payment.GetForOperation(operation, PaymentMode.Debt);
			if (oldDebt.Count > 0)
			{
				// The first debt payment is attached so the dialog can show the remaining debt.
				operation.Debt = oldDebt[0];
			}
			operation.Payments.AddRange(Payment.GetForOperation(operation, PaymentMode.Paid));

			// Edit an existing payment.
			PaymentDialog.Create(this, operation, true, false, false, null, info =>
										{
											DataHelper.FireAndForget(() =>
											{
												List<Payment> entryPayment;
												// EnsurePayment adds the entered payments to
												// operation.Payments. The filter below depends on
												// that.
												info.EnsurePayment(operation, out entryPayment);

												// Prepare new payments for sale in memory, print, then save.
												List<Payment> paymentsToBeCommitted = operation.Payments.Where(p => p.Quantity > 0 && p.Id < 0).ToList();
												foreach (Payment p in paymentsToBeCommitted)
												{
													Double originalPaymentQuantity = p.Quantity;
													if (!BusinessDomain.OnPaymentProcessed(p) || p.Quantity < originalPaymentQuantity) { return; }
												}

												// Payments are committed before printing, so a
												// failed print does not roll them back.
												operation.CommitPayments();
												if (paymentsToBeCommitted.Count > 0)
												{
													info.PrintPayments(paymentsToBeCommitted, operation);
												}
												else
												{
													if (operation is Sale)
													{
														PaymentType paymentType = PaymentType.Cache.GetById(info.PaymentTypeId);
														// A missing payment type counts as "do not print".
														// Take a sale that is left unpaid and has no full
														// receipt yet: in that case the complete payment
														// list is printed again as a full receipt.
														if (paymentType != null ? paymentType.PrintFullPaymentIfSaleNotFullyPaid : false)
														{
															IEnumerable<ECRReceipt> receipts = ECRReceipt.GetForOperation(operation);
															// If a full receipt already exists for this sale, no
															// second one is printed.
															if (receipts.All(r => r.ReceiptType != Warehouse.Business.Devices.ECRReceiptType.Full))
															{
																// Print full receipt for the rest of the sale.
																info.PrintPayments(operation.Payments, operation);
															}
														}
													}
												}

												this.RefreshModelAndAdapterInBackground();
											});
										});
		}
	}
}
