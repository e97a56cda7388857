/*
 * Collects invoice details for a sale that is already recorded and issues the invoice through the
 * device manager. OnCreate works out which default printers can print an invoice, shows or hides
 * the print options to match, and fills the number, dates and name suggestions from the launching
 * intent. Saving checks the fields on the UI thread. StartSavingProcess then runs the rest in the
 * background: it waits for the sale's pending operation, builds an Invoice and its finalize
 * options, and retries finalization while hardware error handling asks for it. ShowSavingDialog
 * and DismissSavingDialog disable and re-enable the save menu item around that work.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Documents;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Sync;
using Document = Warehouse.Business.Documents.Document;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/sale")]
	class NewInvoice : BaseActivity
	{
		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblNumber;

		[AndroidView, Obfuscation(Feature = "renaming")]
		EditText txtNumber;

		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblDate;

		[AndroidView, Obfuscation(Feature = "renaming")]
		EditText txtDate;

		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblRecipient;

		[AndroidView, Obfuscation(Feature = "renaming")]
		AutoCompleteTextView txtRecipient;

		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblIssuedBy;

		[AndroidView, Obfuscation(Feature = "renaming")]
		AutoCompleteTextView txtIssuedBy;

		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblTaxDate;

		[AndroidView, Obfuscation(Feature = "renaming")]
		EditText txtTaxDate;

		[AndroidView, Obfuscation(Feature = "renaming")]
		CheckBox chkPrintOriginal;

		[AndroidView, Obfuscation(Feature = "renaming")]
		CheckBox chkPrintCopy;

		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblNumberOfCopies;

		[AndroidView, Obfuscation(Feature = "renaming")]
		LinearLayout lilNumberOfCopies;

		[AndroidView, Obfuscation(Feature = "renaming")]
		TextView lblNumberOfCopiesValue;

		[AndroidView, Obfuscation(Feature = "renaming")]
		SeekBar sebNumberOfCopies;

		IMenuItem menuSave;

		const int minCopies = 1;
		const int maxCopies = 3;
		/// <summary>
		/// Copy count chosen on the seek bar; it stays 1 until the bar is moved, and it is only
		/// used when "Print copy" is checked.
		/// </summary>
		int curCopies = minCopies;

		/// <summary>
		/// Set once in OnCreate from the default printers' supported commands; they decide both
		/// which print options are visible and which print actions are added on save.
		/// </summary>
		bool canPrintOnCashReceipt;
		bool canPrintOnCustomerOrder;

		protected override string PageName
		{
			get
			{
				return "New Invoice";
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetNavigatedContentView(Resource.Layout.NewInvoice);
			Title = Translator.GetString("Issue Invoice");
			lblNumber.Text = Translator.GetString("Number:");
			lblDate.Text = Translator.GetString("Date:");
			lblRecipient.Text = Translator.GetString("Recipient:");
			lblIssuedBy.Text = Translator.GetString("Issued by:");
			lblTaxDate.Text = Translator.GetString("Financial event:");
			this.chkPrintOriginal.Text = Translator.GetString("Print original");
			this.chkPrintCopy.Text = Translator.GetString("Print copy");
			this.lblNumberOfCopies.Text = Translator.GetString("Copies");
			this.chkPrintCopy.CheckedChange += (sender, args) =>
			{
				ViewStates visibility = args.IsChecked ? ViewStates.Visible : ViewStates.Gone;
				this.lblNumberOfCopies.Visibility = visibility;
				this.lilNumberOfCopies.Visibility = visibility;
			};
			this.sebNumberOfCopies.ProgressChanged += (sender1, eventArgs) =>
			{
				// Maps the bar position onto 1..3 with integer division: progress 0–49 gives 1,
				// 50–99 gives 2 (50*2/100=1, plus 1) and 100 gives 3.
				curCopies = ((eventArgs.Progress) * (maxCopies - minCopies)) / 100 + minCopies;
				this.lblNumberOfCopiesValue.Text = curCopies.ToString(CultureInfo.InvariantCulture);
			};

			bool hasFiscalMemory = false;
			var device = Device.GetDefaultCashReceiptPrinter();

			if (device != null)
			{
				object hasFiscalMemoryObj;
				// A driver that does not report the attribute counts as having fiscal memory;
				// otherwise the reported value decides.
				hasFiscalMemory = !device.DriverInfo.Attributes.TryGetValue("HAS_FISCAL_MEMORY", out hasFiscalMemoryObj) || (bool)hasFiscalMemoryObj;

				// When the caller asked for a cash receipt and the printer has fiscal memory,
				// canPrintOnCashReceipt stays false and the invoice is not printed on that device.
				if (!Intent.GetBooleanExtra("printCashReceipt", false) || !hasFiscalMemory)
				{
					var supportedCommands = device.DriverInfo.SupportedCommands;
					// The cash receipt printer needs a way to open a document (invoice or fiscal
					// receipt) plus item and subtotal commands.
					canPrintOnCashReceipt = (supportedCommands.Contains(DeviceCommands.InvoiceOpen) || supportedCommands.Contains(DeviceCommands.FiscalReceiptOpen))
						&& supportedCommands.Contains(DeviceCommands.MerchandiseSold)
						&& supportedCommands.Contains(DeviceCommands.Subtotal);
				}
			}

			device = Device.GetDefaultCustomerOrderPrinter();

			if (device != null)
			{
				var supportedCommands = device.DriverInfo.SupportedCommands;
				// The customer order printer qualifies with either plain text printing (line feed,
				// regular and bold text) or table printing with header and footer.
				canPrintOnCustomerOrder = (supportedCommands.Contains(DeviceCommands.LineFeed)
					&& supportedCommands.Contains(DeviceCommands.PrintRegularText) && supportedCommands.Contains(DeviceCommands.PrintBoldText))
					|| (supportedCommands.Contains(DeviceCommands.PrintSimpleTable)
					&& supportedCommands.Contains(DeviceCommands.SetHeader) && supportedCommands.Contains(DeviceCommands.SetFooter));
			}

			// With no usable printer both print options are hidden; with only a fiscal cash
			// receipt printer, just the copy option is hidden.
			if (!canPrintOnCashReceipt && !canPrintOnCustomerOrder)
			{
				this.chkPrintOriginal.Visibility = ViewStates.Gone;
				this.chkPrintCopy.Visibility = ViewStates.Gone;
			}
			else if (canPrintOnCashReceipt && hasFiscalMemory && !canPrintOnCustomerOrder)
			{
				this.chkPrintCopy.Visibility = ViewStates.Gone;
			}

			txtNumber.Enabled = BusinessDomain.RestrictionTree.HasAccess("mnuOperInvoiceEditNumber");
			txtDate.Enabled = BusinessDomain.RestrictionTree.HasAccess("mnuOperInvoiceEditDate");

			// On a fresh start the fields get their defaults. After recreation only the suggestion
			// adapters are rebuilt, and the field texts are not overwritten.
			if (savedInstanceState == null)
			{
				// Numbering is either per location (location id from the intent, default 1) or
				// shared, which is requested with id 0.
				long number = BusinessDomain.AppConfiguration.DocumentNumbersPerLocation
					? BusinessDomain.DataAccessProvider.GetNextDocumentId(Intent.GetLongExtra("locationId", 1))
					: BusinessDomain.DataAccessProvider.GetNextDocumentId(0);
				txtNumber.Text = Warehouse.Business.Operations.Operation.GetFormattedOperationNumber(number);
				txtDate.Text = BusinessDomain.GetFormattedDate(BusinessDomain.Today);
				long partnerId = Intent.GetLongExtra("partnerId", 1);
				var suggestions = Warehouse.Business.Documents.InvoiceBase.GetRecipientSuggestions(partnerId).ToArray();
				txtRecipient.Adapter = new ArrayAdapter(this, global::Android.Resource.Layout.SimpleDropDownItem1Line, suggestions);
				if (suggestions.Length > 0) txtRecipient.Text = suggestions[0];
				suggestions = Warehouse.Business.Documents.InvoiceBase.GetProviderSuggestions().ToArray();
				txtIssuedBy.Adapter = new ArrayAdapter(this, global::Android.Resource.Layout.SimpleDropDownItem1Line, suggestions);
				if (suggestions.Length > 0) txtIssuedBy.Text = suggestions[0];
				// The "taxDate" extra must be in the sortable "s" format (for example
				// 2020-01-31T00:00:00); a missing or differently formatted value makes ParseExact
				// throw.
				txtTaxDate.Text = BusinessDomain.GetFormattedDate(DateTime.ParseExact(Intent.GetStringExtra("taxDate"), "s", null));
			}
			else
			{
				long partnerId = Intent.GetLongExtra("partnerId", 1);
				var suggestions = Warehouse.Business.Documents.InvoiceBase.GetRecipientSuggestions(partnerId).ToArray();
				txtRecipient.Adapter = new ArrayAdapter(this, global::Android.Resource.Layout.SimpleDropDownItem1Line, suggestions);
				suggestions = Warehouse.Business.Documents.InvoiceBase.GetProviderSuggestions().ToArray();
				txtIssuedBy.Adapter = new ArrayAdapter(this, global::Android.Resource.Layout.SimpleDropDownItem1Line, suggestions);
			}
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.options, menu);
			this.menuSave = menu.FindItem(Resource.Id.menuSave);
			menuSave.SetTitle(Translator.GetString("Save"));
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId != Resource.Id.menuSave)
			{
				return base.OnOptionsItemSelected(item);
			}

			var number = txtNumber.Text.Trim();
			long numberValue;

			// Each check below stops at the first bad field, shows a message and moves focus
			// there. It still returns true, so the menu event counts as handled.
			if (number.Length == 0 || !long.TryParse(number, out numberValue))
			{
				LongToast(Translator.GetString("Invalid invoice number!"));
				txtNumber.RequestFocus();
				return true;
			}

			var dateValue = BusinessDomain.GetDateValue(txtDate.Text);

			if (dateValue == DateTime.MinValue)
			{
				LongToast(Translator.GetString("The selected invoice date is not valid!"));
				txtDate.RequestFocus();
				return true;
			}

			var taxDateValue = BusinessDomain.GetDateValue(txtTaxDate.Text);

			if (taxDateValue == DateTime.MinValue)
			{
				LongToast(Translator.GetString("The selected date of the financial event is not valid!"));
				txtTaxDate.RequestFocus();
				return true;
			}

			var detailId = Intent.GetLongExtra("detailId", -1);

			// Without a sale detail id from the intent there is nothing to invoice, so saving
			// silently does nothing.
			if (detailId <= 0)
			{
				return true;
			}

			StartSavingProcess(() =>
			{
				// Runs on a background thread, so the UI work is sent through
				// ApplicationDomain.Invoke.
				if (InvoiceBase.IsNumberUsed(numberValue))
				{
					ApplicationDomain.Invoke(() =>
					{
						LongToast(Translator.GetString("Entered invoice number already exists!"));
						txtNumber.RequestFocus();
					});
					return;
				}

				this.ShowSavingDialog();

				// Waits for the sale's pending operation to complete, with a 60000 limit; if the
				// wait fails, saving stops with no message.
				if (!BusinessDomain.WaitForPendingOperationToComplete(detailId, 60000))
				{
					DismissSavingDialog();
					return;
				}

				var saleId = Operation.GetIdByDetailId(detailId);

				if (saleId == null)
				{
					DismissSavingDialog();
					return;
				}

				var sale = Sale<SaleDetail>.GetById(saleId.Value);

				var document = new Invoice(new[] { sale })
				{
					Number = long.Parse(txtNumber.Text),
					Date = dateValue,
					TaxDate = taxDateValue,
					Recipient = Str.FilterEmojis(txtRecipient.Text),
					Provider = Str.FilterEmojis(txtIssuedBy.Text),
					PrintOriginal = (canPrintOnCashReceipt || canPrintOnCustomerOrder) && chkPrintOriginal.Checked,
					PrintCopies = (canPrintOnCashReceipt || canPrintOnCustomerOrder) && chkPrintCopy.Checked ? curCopies : 0,
				};

				var payments = Payment.GetForOperation(sale, PaymentMode.Credit);
				// Uses the type of the first credit-mode payment of the sale, or the "paymentType"
				// extra (default 1) when there is none.
				document.PaymentMethod = payments.Count > 0 ? payments[0].Type.Id : this.Intent.GetLongExtra("paymentType", 1);

				var finalizeOptions = new FinalizeOperationOptions
				{
					Sale = sale,
					Document = document,
					Action = FinalizeAction.CreateInvoice,
				};

				if (canPrintOnCashReceipt)
				{
					// Print actions are added to the CreateInvoice action as flags, so one
					// finalization can create the invoice and print it on both kinds of device.
					finalizeOptions.Action |= FinalizeAction.PrintInvoice;
					finalizeOptions.CashReceiptInvoice = document;
				}

				if (canPrintOnCustomerOrder)
				{
					finalizeOptions.Action |= FinalizeAction.PrintInvoiceOnNonFiscal;
					finalizeOptions.CustomerOrderInvoice = document;
				}

				var hardwareResponse = new HardwareErrorResponse() { RetryWithoutPrint = false };

				// Retry is reset at the start of each pass and RetryWithoutPrint is taken from the
				// last hardware error response. The loop therefore repeats only while
				// HandleHardwareError asks for a retry, possibly without printing.
				do
				{
					hardwareResponse.Retry = false;
					finalizeOptions.RetryWithoutPrint = hardwareResponse.RetryWithoutPrint;

					try
					{
						BusinessDomain.DeviceManager.FinalizeOperation(finalizeOptions);
					}
					catch (InvoiceNumberInUseException)
					{
						RunOnUiThread(() => txtNumber.RequestFocus());
						LongToast(Translator.GetString("The entered document number already exists!"));
						DismissSavingDialog();
						return;
					}
					catch (HardwareErrorException ex)
					{
						if (ex.Error.CheckError(ErrorState.AllLicenseLimitations))
						{
							// The license error is marked as handled before it is passed to
							// HandleHardwareError; the user is then offered to open the licensing
							// management instead of retrying.
							ex.Error.SetInformation("ErrorHandled");
							BusinessDomain.DeviceManager.HandleHardwareError(ex);
							RunOnUiThread(() =>
							{
								new AlertDialog.Builder(this)
									.SetMessage(Translator.GetString("To print receipts you need a license! Open the SeldaNex licensing?"))
									.SetNegativeButton(Translator.GetString("No"), (sender, args) => { /*do nothing*/ })
									.SetPositiveButton(Translator.GetString("Yes"), (sender, args) => DataHelper.FireAndForget(() => SyncHelper.OpenManagement(true, true)))
									.Show();
							});
							DismissSavingDialog();
							return;
						}
						else
						{
							hardwareResponse = BusinessDomain.DeviceManager.HandleHardwareError(ex);
							if (!hardwareResponse.Retry) { DismissSavingDialog(); return; }
						}
					}
					catch (Exception ex)
					{
						ErrorHandling.LogException(ex);
						LongToast(Translator.GetString("An error occurred while saving the document!"));
						DismissSavingDialog();
						return;
					}
				} while (hardwareResponse.Retry);

				BusinessDomain.FeedbackProvider.TrackEvent("Invoice", "New");

				Intent resultIntent;

				// For a waybill flow the app returns to Root with the same extras minus
				// "doInvoice", so the invoice step is not repeated.
				if (this.Intent.GetBooleanExtra("doRsGeWaybill", false))
				{
					resultIntent = new Intent(this, typeof(Root));
					resultIntent.AddFlags(ActivityFlags.ClearTop);
					resultIntent.PutExtras(this.Intent.Extras);
					resultIntent.RemoveExtra("doInvoice");
				}
				else
				{
					resultIntent = GetOperationFinishedIntent(this, Warehouse.Data.OperationType.Sale);
				}

				StartVerifiedActivity(resultIntent);
			});

			return true;
		}

		/// <summary>
		/// Set while a save runs in the background; taps on Save in the meantime are ignored.
		/// </summary>
		bool savingSync;

		void StartSavingProcess(Action target)
		{
			if (savingSync)
			{
				return;
			}

			savingSync = true;

			// The flag is cleared in finally, so a failed save allows another attempt. Exceptions
			// still propagate after the saving state is undone.
			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				try
				{
					target();
				}
				catch
				{
					DismissSavingDialog();
					throw;
				}
				finally
				{
					savingSync = false;
				}
			}, waitBeforeMessage: 500);
		}

		/// <summary>
		/// Only disables the save item and shows a short toast, and it also takes a wake lock with
		/// a 30000 limit so the device stays awake while finalizing.
		/// </summary>
		private void ShowSavingDialog()
		{
			RunOnUiThread(() =>
			{
				if (menuSave != null)
				{
					menuSave.SetEnabled(false);
					menuSave.SetIcon(Resource.Drawable.ic_action_save_disabled);
				}
			});

			ApplicationDomain.AcquireWakeLock(30000);
			ShortToast(Translator.GetString("Saving..."));
		}

		/// <summary>
		/// Undoes ShowSavingDialog: it hides the background action dialog and re-enables the save
		/// item on the UI thread.
		/// </summary>
		private void DismissSavingDialog()
		{
			ApplicationDomain.HideBackgroundActionDialog();

			RunOnUiThread(() =>
			{
				menuSave.SetEnabled(true);
				menuSave.SetIcon(Resource.Drawable.ic_action_save);
			});
		}
	}
}
