/*
 * Collects what is needed to upload a sale as a waybill to the rs.ge service: sender and
 * recipient, transport, waybill type and status, an optional main waybill and a note. On first
 * creation it fills the status spinner locally and loads the waybill types, transport types and
 * the sale's partner details on background threads. It also prefills the transport fields from the
 * last successful upload. For sub-waybills it shows a main waybill field and fetches recent
 * distribution waybills matching the driver and vehicle as suggestions. Save waits for the sale
 * operation, builds the waybill from the form and the shared document, resolves the parent id,
 * sends it and, on success, remembers the transport fields and opens the finished screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Warehouse.Business;
using Warehouse.Business.Documents;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Sync.Common.Exchange;
using Warehouse.Sync.Common.RsGe;
using Warehouse.Sync.Exchange;
using LanviTia.Controls;
using System.Reflection;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/sale")]
	class NewRsGeWaybill : BaseActivity
	{
		#region Constants

		/// <summary>
		/// Compared with the selected type key and with service descriptions. The sub type shows
		/// the main waybill field and needs a parent id, and the distribution type filters the
		/// suggestions.
		/// </summary>
		const String DISTRIBUTION_WAYBILL_TYPE = "4";
		const String SUB_WAYBILL_TYPE = "6";

		#endregion

		#region Controls

		#region From

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblFrom;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblFromCompany;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtFromCompany;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblFromUIC;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtFromUIC;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblFromAddress;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtFromAddress;

		#endregion

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblTo;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblToCompany;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtToCompany;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblToUIC;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtToUIC;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblToAddress;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtToAddress;

		#region Transport

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblTransport;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblTransportType;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		Spinner spnTransportType;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblVehicleId;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtVehicleId;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblDriverName;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtDriverName;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblDriverId;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtDriverId;

		#endregion

		#region Details

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblDetails;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblWaybillType;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		Spinner spnWaybillType;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblWaybillStatus;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		Spinner spnWaybillStatus;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblMainWaybill;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		AutoCompleteTextView txtMainWaybill;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblNote;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		EditText txtNote;

		#endregion

		#endregion

		#region Local Fields

		/// <summary>
		/// Starts empty so the lookup in save and the serialization in OnSaveInstanceState work
		/// before any fetch. It is replaced only by a successful RefreshSuggestions or by a
		/// restore.
		/// </summary>
		KeyValuePair<Int32, String>[] mainWaybillSuggestions = new KeyValuePair<Int32, String>[0];

		/// <summary>
		/// Driver and vehicle ids of the last successful suggestion fetch, so RefreshSuggestions
		/// can skip a repeat call when neither has changed.
		/// </summary>
		String lastMainSuggestionDriverId, lastMainSuggestionVehicleId;

		#endregion

		#region BaseActivity Members

		protected override String PageName
		{
			get { return "Upload Waybill to Rs.Ge"; }
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetNavigatedContentView(Resource.Layout.RsGeWaybill);
			Title = Translator.GetString("Upload Waybill to Rs.Ge");

			lblFrom.Text = Translator.GetString("From");
			lblFromCompany.Text = Translator.GetString("Company:");
			lblFromUIC.Text = Translator.GetString("UIC:");
			lblFromAddress.Text = Translator.GetString("Address:");
			lblTo.Text = Translator.GetString("To");
			lblToCompany.Text = Translator.GetString("Company:");
			lblToUIC.Text = Translator.GetString("UIC:");
			lblToAddress.Text = Translator.GetString("Address:");
			lblTransport.Text = Translator.GetString("Transport");
			lblTransportType.Text = Translator.GetString("Type:");
			lblVehicleId.Text = Translator.GetString("Vehicle ID:");
			lblDriverName.Text = Translator.GetString("Driver name:", "Waybill");
			lblDriverId.Text = Translator.GetString("Driver ID:", "Waybill");
			lblDetails.Text = Translator.GetString("Waybill Details");
			lblWaybillType.Text = Translator.GetString("Type:");
			lblWaybillStatus.Text = Translator.GetString("Status:");
			lblMainWaybill.Text = Translator.GetString("Main Waybill:");
			lblNote.Text = Translator.GetString("Note:");

			// These triggers may fire for any type or input. RefreshSuggestions itself checks the
			// type and the field values before calling the service.
			txtDriverId.FocusChange += OnTransportFocusChange;
			txtVehicleId.FocusChange += OnTransportFocusChange;
			spnWaybillType.ItemSelected += spnWaybillType_ItemSelected;

			// On recreation, the spinner selections and suggestions come back through
			// OnRestoreInstanceState, so the loading and prefill below run only on first creation.
			if (savedInstanceState != null)
				return;
		    
            // Status keys are fixed here, not fetched. The selected key becomes the waybill Status
            // in GetWaybill.
            var waybillStatuses = new[]
			{
                new KeyValuePair<String, String>("0", Translator.GetString("Saved", "Waybill")),
                new KeyValuePair<String, String>("1", Translator.GetString("Activated", "Waybill")),
                new KeyValuePair<String, String>("2", Translator.GetString("Closed", "Waybill"))
			};

			ComponentHelper.Load(spnWaybillStatus, this, waybillStatuses, "Key", "Value");

			// Both loads run in the background and touch controls only through RunOnUiThread, and
			// neither depends on the other.
			DataHelper.FireAndForget(LoadTypes);
			DataHelper.FireAndForget(LoadPartnerInfo);

			// These values are written only after a successful send, at the end of the save
			// handler.
			var configuration = BusinessDomain.AppConfiguration;
			txtVehicleId.Text = configuration.RsGeLastVehicleId;
			txtDriverName.Text = configuration.RsGeLastDriverName;
			txtDriverId.Text = configuration.RsGeLastDriverId;
			txtMainWaybill.Text = configuration.RsGeLastMainWybill;
		}

		void spnWaybillType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var type = (String)ComponentHelper.GetSelectedValue(spnWaybillType);
			// Any type other than sub hides the main waybill field, which also makes save skip its
			// empty-field check.
			var visible = (type == SUB_WAYBILL_TYPE) ? ViewStates.Visible : ViewStates.Gone;
			lblMainWaybill.Visibility = visible;
			txtMainWaybill.Visibility = visible;

			if (visible == ViewStates.Visible) DataHelper.FireAndForget(RefreshSuggestions);
		}

		void OnTransportFocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus)
				DataHelper.FireAndForget(RefreshSuggestions);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// These keys must match those read in OnRestoreInstanceState.
			ComponentHelper.SaveState(spnWaybillType, outState, "spnWaybillType");
			ComponentHelper.SaveState(spnWaybillStatus, outState, "spnWaybillStatus");
			ComponentHelper.SaveState(spnTransportType, outState, "spnTransportType");
			// Stored as JSON. Before any fetch this is an empty array, so restore always has a
			// value to deserialize.
			outState.PutString("mainWaybillSuggestions", JsonConvert.SerializeObject(mainWaybillSuggestions));
		}

		protected override void OnRestoreInstanceState(Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);
			
			ComponentHelper.LoadState(spnWaybillType, savedInstanceState, "spnWaybillType", this);
			ComponentHelper.LoadState(spnWaybillStatus, savedInstanceState, "spnWaybillStatus", this);
			ComponentHelper.LoadState(spnTransportType, savedInstanceState, "spnTransportType", this);
			mainWaybillSuggestions = JsonConvert.DeserializeObject<KeyValuePair<Int32, String>[]>(savedInstanceState.GetString("mainWaybillSuggestions"));
		}

		#endregion

		#region Menu

		public override Boolean OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.NewRsGeWaybill, menu);

			IMenuItem itmSave = menu.FindItem(Resource.Id.mnuSave);

			ComponentHelper.SetTitle(itmSave, Translator.GetString("Save"));

			return base.OnCreateOptionsMenu(menu);
		}

		public override Boolean OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId != Resource.Id.mnuSave)
				return base.OnOptionsItemSelected(item);

			// The detail id comes from the launching intent. If it is missing or not positive,
			// nothing is sent but the menu item is still consumed.
			Int64 detailId = Intent.GetLongExtra("detailId", -1);

			if (detailId <= 0)
				return true;

			if (txtMainWaybill.Visibility == ViewStates.Visible && txtMainWaybill.Text.Trim().Length == 0)
			{
				LongToast(Translator.GetString("Please enter a main waybill!"));
				txtMainWaybill.RequestFocus();
				return true;
			}

			DataHelper.FireAndForget(() =>
			{
				// Waits so that the sale's operation id can be resolved. If the wait fails, the
				// save is abandoned without a message.
				if(!BusinessDomain.WaitForPendingOperationToComplete(detailId))
					return;

				var operationId = Operation.GetIdByDetailId(detailId);

				if (operationId == null)
					return;

				Dialog dialog = null;
				// The dialog is created on the UI thread while this background work carries on
				// without waiting for it.
				RunOnUiThread(() =>
				{
					dialog = CustomProgressDialog.Create(this, Translator.GetString("Sending..."));
					dialog.Show();
				});

				var sale = Sale.GetById(operationId.Value);
				var operation = new SaleReceipt(sale);
				// The shared document supplies the number, date, total and line details, while the
				// form supplies the parties and transport.
				var document = SeldaNexExchangeHelper.GetSharedDocument(operation);
				var waybill = GetWaybill(document);

				if (waybill.Type == SUB_WAYBILL_TYPE)
				{
					// An exact text match against the suggestion numbers gives the parent id
					// without a service call. Otherwise the number is looked up on the service,
					// and if it is not found the send is cancelled with a toast.
					Int32 i = Array.FindIndex(mainWaybillSuggestions, p => p.Value == txtMainWaybill.Text);

					if (i >= 0)
						waybill.ParentId = mainWaybillSuggestions[i].Key.ToString(CultureInfo.InvariantCulture);
					else
					{
						String id;
						if(!TryGetWaybillIdByNumber(txtMainWaybill.Text, out id))
						{
							RunOnUiThread(() =>
							{
								dialog.Dismiss();
							});

							LongToast(String.Format(Translator.GetString("Waybill #{0} was not found!"), txtMainWaybill.Text));
							return;
						}

						waybill.ParentId = id;
					}
				}

				String errorMessage = null;
				// The command result and the error message are checked separately, and a failure
				// of either one counts as an error.
				Boolean success = SeldaNexExchangeHelper.RunRsGeCommand(connector =>
				{
					connector.SendWaybill(waybill, out errorMessage);
				});

				RunOnUiThread(() =>
				{
					dialog.Dismiss();
				});
				
				if (!success || errorMessage != null)
				{
					// A message of "InvalidParameter", or a blank one, is replaced by generic
					// translated text. Any other service message is shown as it is.
					var message = errorMessage == "InvalidParameter" || String.IsNullOrWhiteSpace(errorMessage) ? Translator.GetString("An error occurred while sending the waybill!") : errorMessage;
					LongToast(message);
					return;
				}

				// Only after a successful send are the transport fields and main waybill saved for
				// the next prefill.
				BusinessDomain.FeedbackProvider.TrackEvent("Sent document via rs.ge", document.Title);
				var configuration = BusinessDomain.AppConfiguration;
				configuration.RsGeLastVehicleId = txtVehicleId.Text;
				configuration.RsGeLastDriverName = txtDriverName.Text;
				configuration.RsGeLastDriverId = txtDriverId.Text;
				configuration.RsGeLastMainWybill = txtMainWaybill.Text;
				StartVerifiedActivity(GetOperationFinishedIntent(this, OperationType.Sale));
			});

			return true;
		}

		#endregion

		#region Local Members

		/// <summary>
		/// Both lists are fetched in one command. On failure, both spinners stay unloaded and a
		/// toast is shown.
		/// </summary>
		void LoadTypes()
		{
			var waybillTypes = new List<KeyValuePair<String, String>>();
			var transportTypes = new List<KeyValuePair<String, String>>();
			var success = SeldaNexExchangeHelper.RunRsGeCommand(connector =>
			{
				waybillTypes = connector.GetWaybillTypes();
				transportTypes = connector.GetTransportTypes();
			});

			RunOnUiThread(() =>
			{
				if (success)
				{
					ComponentHelper.Load(spnWaybillType, this, waybillTypes, "Key", "Value");
					ComponentHelper.Load(spnTransportType, this, transportTypes, "Key", "Value");
				}
				else
					LongToast(Translator.GetString("An error occurred while loading waybill types!"));
			});
		}

		void LoadPartnerInfo()
		{
			// This uses the same intent extra as save, and a missing or non-positive id leaves the
			// fields empty.
			Int64 detailId = Intent.GetLongExtra("detailId", -1);

			if(detailId <= 0)
				return;

			var operationId = Operation.GetIdByDetailId(detailId);

			if (operationId == null)
				return;

			Sale sale;
			// For this id, the sale is found by the partner and location passed in the intent, and
			// a missing extra of either kind aborts the load.
			if (operationId == -3)
			{
				// Load sale created and still pending
				var locationId = Intent.GetLongExtra("locationId", -1);	
				if(locationId <= 0)
					return;

				var partnerId = Intent.GetLongExtra("partnerId", -1);
				if(partnerId <= 0)
					return;

				sale = Sale.GetPending(partnerId, locationId);
			}
			else
				sale = Sale.GetById(operationId.Value);

			if (sale == null)
				return;

			var operation = new SaleReceipt(sale);
			var document = SeldaNexExchangeHelper.GetSharedDocument(operation);

		    RunOnUiThread(() =>
		    {
		        // Supplier fields are trimmed directly, while recipient fields are first replaced
		        // by an empty string when null.
		        txtFromCompany.Text = document.SupplierName.Trim();
		        txtFromUIC.Text = document.SupplierNumber.Trim();
		        txtFromAddress.Text = document.SupplierAddress.Trim();
		        txtToCompany.Text = (document.RecipientName ?? String.Empty).Trim();
		        txtToUIC.Text = (document.RecipientNumber ?? String.Empty).Trim();
		        txtToAddress.Text = (document.RecipientAddress ?? String.Empty).Trim();
		    });
		}

        /// <summary>
        /// Runs on a background thread. It proceeds only for the sub type, a driver id of at least
        /// 9 characters, a non-empty vehicle id and a driver/vehicle pair different from the last
        /// successful fetch. It searches waybills created from ten days before today up to
        /// tomorrow.
        /// </summary>
        void RefreshSuggestions()
        {
			var type = (string)ComponentHelper.GetSelectedValue(spnWaybillType);

			if (type != SUB_WAYBILL_TYPE)
				return;

            if (txtDriverId.Text.Length < 9 || txtVehicleId.Text.Length == 0)
                return;

            if (txtDriverId.Text == lastMainSuggestionDriverId && txtVehicleId.Text == lastMainSuggestionVehicleId)
                return;

			var now = DateTime.Today;
			var createdFrom = now.AddDays(-10);
			var createdTo = now.AddDays(1);
            var descriptions = new List<RsGeWaybillDescription>();

            var success = SeldaNexExchangeHelper.RunRsGeCommand(connector =>
            {
                // The same request type list is passed to both the sent and the received query.
                var requestTypes = "1,2,3,4,5,6";
                descriptions = connector.GetAllSentWaybills(createdFrom, createdTo, null, null, txtVehicleId.Text, txtDriverId.Text, requestTypes).ToList();
                // Sent and received waybills are merged into one list before filtering.
                descriptions.AddRange(connector.GetAllReceivedWaybills(createdFrom, createdTo, null, null, txtVehicleId.Text, txtDriverId.Text, requestTypes));
            });

            RunOnUiThread(() =>
            {
                if (success)
                {
                    // The pair is recorded only on success, so after a failure the next trigger
                    // fetches again.
                    lastMainSuggestionDriverId = txtDriverId.Text;
                    lastMainSuggestionVehicleId = txtVehicleId.Text;
                    // Keeps distribution waybills only, newest first, and at most five. For
                    // example, eight matches leave the five most recent.
                    mainWaybillSuggestions = descriptions.Where(w => w.Type == DISTRIBUTION_WAYBILL_TYPE).OrderByDescending(w => w.CreatedAt).Take(5).Select(w => new KeyValuePair<Int32, String>(w.Id, w.Number)).ToArray();
                    txtMainWaybill.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleDropDownItem1Line, mainWaybillSuggestions.Select(w => w.Value).ToArray());

                    // The newest suggestion is filled in only when the field is empty, so a typed
                    // or prefilled number is not overwritten.
                    if (txtMainWaybill.Text.Length == 0 && mainWaybillSuggestions.Length != 0)
                        txtMainWaybill.Text = mainWaybillSuggestions[0].Value;
                }
                else
                {
                    LongToast(Translator.GetString("An error occurred while loading main waybills!"));
                }
            });
        }

		/// <summary>
		/// Maps form values and the shared document into the upload description. ParentId starts
		/// empty and the caller sets it for sub-waybills. Each line Total is PriceWithTax times
		/// Quantity before conversion, for example 2.5 × 4 gives 10.
		/// </summary>
		RsGeWaybillDescription GetWaybill(SharedDocumentDescription document)
		{
			var waybill = new RsGeWaybillDescription
			{
				SellerName = txtFromCompany.Text,
				SellerTin = txtFromUIC.Text,
				StartAddress = txtFromAddress.Text,
				BuyerName = txtToCompany.Text,
				BuyerTin = txtToUIC.Text,
				EndAddress = txtToAddress.Text,
				Type = (String)ComponentHelper.GetSelectedValue(spnWaybillType),
				Status = (String)ComponentHelper.GetSelectedValue(spnWaybillStatus),
				Number = document.Number,
				BeganAt = document.Date,
				Total = (Decimal)document.TotalPlusVAT,
				Note = txtNote.Text,
				DeliveryType = (String)ComponentHelper.GetSelectedValue(spnTransportType),
				DriverCarNumber = txtVehicleId.Text,
				DriverName = txtDriverName.Text,
				DriverTin = txtDriverId.Text,
				ParentId = "",
				Details = document.Details.Select(d => new RsGeWaybillDetailDescription
				{
					ItemName = d.ItemName,
					ItemBarcode = d.ItemBarcode,
					ItemUnit = d.MUnit,
					TaxCode = d.TaxCode,
					Price = (Decimal)d.PriceWithTax,
					Quantity = (Decimal)d.Quantity,
					Total = (Decimal)(d.PriceWithTax * d.Quantity)
				}).ToArray()
			};

			return waybill;
		}

		private static Boolean TryGetWaybillIdByNumber(String waybillNumner, out String waybillId)
		{
			RsGeWaybillDescription newWaybill = null;
			// The && evaluates left to right, so the Id is read only after the command reports
			// success. A zero Id counts as not found, and the out value is then an empty string.
			if (SeldaNexExchangeHelper.RunRsGeCommand(connector => newWaybill = connector.GetWaybillByNumber(waybillNumner))
				&& newWaybill.Id != 0)
			{
				waybillId = newWaybill.Id.ToString(CultureInfo.InvariantCulture);
				return true;
			}

			waybillId = "";
			return false;
		}

		#endregion
	}
}
