/*
 * Shows two kinds of Android payment dialogs, one for paying an operation and one for a partner's
 * advance payment, and gathers an amount, a payment type and print options into a
 * PaymentDialogResult for a callback. Payment types, advances and debt are read first; the view
 * setup runs inside ApplicationDomain.Invoke. Both dialogs inflate the same layout and hide the
 * controls they don't use. SetPrintCashReceiptOption runs again whenever the payment type or the
 * advance choice changes, and it forces or defaults the cash-receipt checkbox. The OK handler is
 * attached after Show, so the dialog closes only when that handler calls Dismiss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Runtime;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Business.Operations;

namespace LanviTia.Controls
{
	/// <summary>
	/// Stateless helper: every call builds its own view and captures its controls in closures, so
	/// no field holds dialog state.
	/// </summary>
	class PaymentDialog
	{
		/// <summary>
		/// finishOperation runs only after OK passes the sales payment check. The show flags work
		/// together with configuration and permissions to decide which checkboxes appear.
		/// </summary>
		public static void Create(Context context, Operation operation, bool showPrintReceipt, bool showPrintCustomerOrder, bool showPrintInvoice, long? defaultPaymentTypeId, Action<PaymentDialogResult> finishOperation)
		{
			// An explicit default from the caller takes precedence over the price-rule default.
			long selectedPaymentType = defaultPaymentTypeId ?? PriceRule.GetDefaultPaymentTypeId(operation);
			var allPaymentTypes = PaymentType.GetAll().ToList();
			var advances = new List<Payment>();
			// Advances load only when the operation allows them and no price rule disables them.
			// Otherwise the list stays empty, so later Count and Sum give 0. The same condition is
			// checked again when the advances checkbox is set up.
			if (operation.CanUseAdvancePayments && !PriceRule.CheckAreAdvancesDisabled(operation))
			{
				advances = Payment.GetAdvancesInfo(operation.PartnerId).ToList();
			}

			ApplicationDomain.Invoke(() =>
			{
				LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
				var dlgView = inflater.Inflate(Resource.Layout.PaymentDialog, null);

				var spnPaymentTypes = dlgView.FindViewById<Spinner>(Resource.Id.spnPaymentTypes);
				ComponentHelper.Load(spnPaymentTypes, context, allPaymentTypes, "Id", "Name", selectedPaymentType);
				// Each spinner selection recomputes the cash-receipt state. The direct call after
				// it applies that state at once, without waiting for the event.
				spnPaymentTypes.ItemSelected += (sender, args) =>
				{
					SetPrintCashReceiptOption(dlgView, advances);
				};
				SetPrintCashReceiptOption(dlgView, advances);

				// Only payments with a positive Id are subtracted from the total. For example, a
				// total of 100 with a saved payment of 30 and a payment with Id 0 of 20 gives a
				// balance of 70.
				var balance = operation.TotalPlusVAT - operation.Payments.Where(p => p.Id > 0).Sum(p => p.Quantity);

				var lblPayment = dlgView.FindViewById<TextView>(Resource.Id.lblPayment);
				lblPayment.Text = BusinessDomain.AppConfiguration.DefaultPaymentAmount == DefaultPaymentAmount.TotalOwed ? Currency.ToEditString(balance, PriceType.Default) : "0";
				// The numpad edits lblPayment directly, and the OK handler later parses that
				// label's text.
				var np = new NumpadPanel(context, lblPayment, false, true);
				var lytNumpad = dlgView.FindViewById<LinearLayout>(Resource.Id.lytNumpad);
				lytNumpad.AddView(np);

				var config = BusinessDomain.AppConfiguration;
				var manager = BusinessDomain.WorkflowManager;

				var chkPrintCashReceipt = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintCashReceipt);
				chkPrintCashReceipt.Text = Translator.GetString("Print cash receipt");
				// The cash-receipt box appears only when the caller asked for it, a receipt
				// printer is enabled and the workflow lets the user choose.
				chkPrintCashReceipt.Visibility = showPrintReceipt && config.CashReceiptPrinterEnabled && manager.AllowCashReceiptSelectionOnPayment
					? ViewStates.Visible
					: ViewStates.Gone;

				var chkPrintCustomerOrder = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintCustomerOrder);
				chkPrintCustomerOrder.Text = Translator.GetString("Print customer order");
				// The customer-order box has the same requirements plus a customer-orders printer
				// and permission for non-fiscal receipts.
				chkPrintCustomerOrder.Visibility = showPrintReceipt && showPrintCustomerOrder && config.CustomerOrdersPrinterEnabled && manager.AllowCashReceiptSelectionOnPayment && manager.AllowNonFiscalCashReceipts
					? ViewStates.Visible
					: ViewStates.Gone;
				// SetPrintCashReceiptOption may already have checked the cash receipt. Starting
				// the customer order unchecked, together with the two handlers below, keeps at
				// most one of them checked. Unchecking either box leaves the other unchanged.
				if (chkPrintCashReceipt.Visibility == ViewStates.Visible && chkPrintCustomerOrder.Visibility == ViewStates.Visible)
				{
					chkPrintCustomerOrder.Checked = false;
				}

				chkPrintCashReceipt.CheckedChange += (sender, args) =>
				{
					if (args.IsChecked)
					{
						chkPrintCustomerOrder.Checked = false;
					}
				};
				chkPrintCustomerOrder.CheckedChange += (sender, args) =>
				{
					if (args.IsChecked)
					{
						chkPrintCashReceipt.Checked = false;
					}
				};

				var chkUseAdvances = dlgView.FindViewById<CheckBox>(Resource.Id.chkUseAdvances);
				if (operation.CanUseAdvancePayments && !PriceRule.CheckAreAdvancesDisabled(operation))
				{
					if (advances.Count == 0)
					{
						chkUseAdvances.Visibility = ViewStates.Gone;
					}
					else
					{
						chkUseAdvances.Visibility = ViewStates.Visible;
						var builderU = new SpannableStringBuilder(Translator.GetString("Use advance payments"));
						builderU.Append(" ");
						// startU marks where the "(total: ...)" text begins, so the bold span
						// covers only that part and not the label.
						var startU = builderU.Length();
						builderU.Append(string.Format(Translator.GetString("(total: {0})"), Currency.DefaultForPartnersBalance.ToStringFromBaseCurrency(advances.Sum(p => p.Quantity), operation.TotalsPriceType)));
						builderU.SetSpan(new StyleSpan(TypefaceStyle.Bold), startU, builderU.Length(), SpanTypes.ExclusiveExclusive);
						chkUseAdvances.TextFormatted = builderU;
						chkUseAdvances.CheckedChange += (sender, args) =>
						{
							// When checked, the amount is the balance minus all advances, floored
							// at 0. A balance of 70 with 50 in advances gives 20; with 90 in
							// advances it gives 0. The cash-receipt option is re-evaluated because
							// the advances' payment types now count.
							var value = chkUseAdvances.Checked ? Math.Max(0, balance - advances.Sum(p => p.Quantity)) : operation.TotalPlusVAT;
							lblPayment.Text = Currency.ToEditString(value, PriceType.Default);
							SetPrintCashReceiptOption(dlgView, advances);
						};
					}
				}
				else
				{
					chkUseAdvances.Visibility = ViewStates.Gone;
				}

				var chkPrintInvoice = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintInvoice);
				chkPrintInvoice.Text = Translator.GetString("Print invoice");
				// The invoice box also needs the invoice-publish permission and at least one
				// enabled printer.
				chkPrintInvoice.Visibility = showPrintReceipt && showPrintInvoice
					&& BusinessDomain.RestrictionTree.HasAccess("mnuOperInvoicePublish")
					&& (config.CashReceiptPrinterEnabled || config.CustomerOrdersPrinterEnabled)
					? ViewStates.Visible
					: ViewStates.Gone;

				var chkSendToRsGe = dlgView.FindViewById<CheckBox>(Resource.Id.chkSendToRsGe);
				chkSendToRsGe.Text = Translator.GetString("Send to Rs.Ge");
				// Both connector config flags must be true, besides the caller's receipt and
				// invoice flags.
				chkSendToRsGe.Visibility = showPrintReceipt && showPrintInvoice && ConfigEntry.GetBoolValue("ICSRsGeConnectorEnabled") && ConfigEntry.GetBoolValue("ICSRsGeConnectorConfigured")
					? ViewStates.Visible
					: ViewStates.Gone;

				var builder = new AlertDialog.Builder(context).SetView(dlgView);
				// A null positive listener is passed here and the real handler is attached after
				// Show, so a failed check leaves the dialog open.
				var dialog = builder.SetTitle(string.Format(Translator.GetString("Total: {0}"), Currency.ToString(balance, PriceType.Default)))
					.SetPositiveButton(Translator.GetString("OK"), (IDialogInterfaceOnClickListener)null)
					.SetNegativeButton(Translator.GetString("Cancel"), delegate
					{
					})
					.Show();
				np.SetDialog(dialog);
				Button positiveButton = dialog.GetButton((int)DialogButtonType.Positive);
				positiveButton.Click += (sender, args) =>
				{
					// The amount is read back from the label through ParseExpression, not kept in
					// a variable.
					var enteredPayment = Currency.ParseExpression(dlgView.FindViewById<TextView>(Resource.Id.lblPayment).Text);
					// A hidden advances checkbox counts as unused, even if it is checked.
					var useAdvances = chkUseAdvances.Visibility == ViewStates.Visible && chkUseAdvances.Checked;
					// With advances this mirrors the checkbox handler; without them the required
					// amount is the balance left after saved payments.
					var totalToPay = useAdvances ? Math.Max(0, balance - advances.Sum(p => p.Quantity)) : balance;
					var printInvoice = chkPrintInvoice.Visibility == ViewStates.Visible && chkPrintInvoice.Checked;

					// Only sales are checked, and only when configuration requires fully paid
					// sales or an invoice is to be printed. For example, if 20 is required and 15
					// is entered, a toast is shown and the dialog stays open.
					if (operation.OperationType == OperationType.Sales && (BusinessDomain.AppConfiguration.OnlyFullyPaidSalesCanBeSaved || printInvoice) && totalToPay > enteredPayment)
					{
						ComponentHelper.LongToast(context, Translator.GetString("Not enough received money"));
					}
					else
					{
						// The chosen type is stored as the user's last payment type before the
						// callback runs.
						long paymentTypeId = (long)ComponentHelper.GetSelectedValue(spnPaymentTypes);
						BusinessDomain.LoggedInUser.LastPaymentTypeId = paymentTypeId;
						// The cash receipt can be requested even while its box is hidden, when the
						// workflow disallows choosing and no invoice is printed. In that case the
						// checked state comes from SetPrintCashReceiptOption. The other print
						// flags count only when their box is visible.
						finishOperation.Invoke(new PaymentDialogResult
						{
							TotalToPay = totalToPay,
							PaymentEntered = enteredPayment,
							PaymentTypeId = paymentTypeId,
							UseAdvances = useAdvances,
							PrintCashReceipt = (chkPrintCashReceipt.Visibility == ViewStates.Visible || (!manager.AllowCashReceiptSelectionOnPayment && !printInvoice)) && chkPrintCashReceipt.Checked,
							PrintCustomerOrder = chkPrintCustomerOrder.Visibility == ViewStates.Visible && chkPrintCustomerOrder.Checked,
							PrintInvoice = printInvoice,
							SendToRsGe = chkSendToRsGe.Visibility == ViewStates.Visible && chkSendToRsGe.Checked,
							Advances = advances
						});
						// Dismissal happens after the callback returns.
						dialog.Dismiss();
					}
				};
			});
		}

		/// <summary>
		/// Records money received from or paid out to a partner. A non-null payment presets the
		/// payment type and direction.
		/// </summary>
		public static void CreateAdvance(Context context, Partner partner, Action<PaymentDialogResult> finishOperation, Payment payment = null)
		{
			var selectedPaymentType = payment?.TypeId ?? PriceRule.GetDefaultPaymentTypeId(null);
			var allPaymentTypes = PaymentType.GetAll().ToList();
			// Without the pay-out permission, the direction selector is hidden and Receive is
			// always checked.
			var alwaysReceive = !BusinessDomain.RestrictionTree.HasAccess("mnuEditPaysPaymentsPayOut");

			ApplicationDomain.Invoke(() =>
			{
				LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
				var dlgView = inflater.Inflate(Resource.Layout.PaymentDialog, null);

				var radgrpType = dlgView.FindViewById<RadioGroup>(Resource.Id.radgrpType);
				radgrpType.Visibility = alwaysReceive ? ViewStates.Gone : ViewStates.Visible;
				var rbnReceive = dlgView.FindViewById<RadioButton>(Resource.Id.radgrpTypeButton0);
				var rbnPay = dlgView.FindViewById<RadioButton>(Resource.Id.radgrpTypeButton1);
				rbnReceive.Text = Translator.GetString("Receive payment");
				rbnPay.Text = Translator.GetString("Pay out");

				var spnPaymentTypes = dlgView.FindViewById<Spinner>(Resource.Id.spnPaymentTypes);
				ComponentHelper.Load(spnPaymentTypes, context, allPaymentTypes, "Id", "Name", selectedPaymentType);
				// No advances are passed, so only the selected type decides the cash-receipt
				// state.
				spnPaymentTypes.ItemSelected += (sender, args) => SetPrintCashReceiptOption(dlgView, null);
				SetPrintCashReceiptOption(dlgView, null);

				var debt = Partner.GetDebt(partner.Id);
				// A negative debt means the partner is owed money. For example, a debt of -40
				// shows "We owe: 40" and, for a new payment, preselects Pay out when that is
				// permitted.
				var debtLabel = debt < 0 ? Translator.GetString("We owe:") : Translator.GetString("Debt:");

				if (payment == null)
				{
					if (debt < 0 && !alwaysReceive)
					{
						rbnPay.Checked = true;
					}
					else
					{
						rbnReceive.Checked = true;
					}
				}
				else
				{
					// An existing payment with a negative Sign reopens as Pay out, unless the
					// permission is missing.
					if (!alwaysReceive)
					{
						if (payment.Sign < 0)
						{
							rbnPay.Checked = true;
						}
						else
						{
							rbnReceive.Checked = true;
						}
					}
					else
					{
						rbnReceive.Checked = true;
					}
				}

				var lblPayment = dlgView.FindViewById<TextView>(Resource.Id.lblPayment);
				// The absolute debt is prefilled, so the direction comes from the radio buttons
				// and the amount is always non-negative.
				lblPayment.Text = BusinessDomain.AppConfiguration.DefaultPaymentAmount == DefaultPaymentAmount.TotalOwed ? Currency.ToEditString(Math.Abs(debt), PriceType.Default) : "0";
				var np = new NumpadPanel(context, lblPayment, false, true);
				var lytNumpad = dlgView.FindViewById<LinearLayout>(Resource.Id.lytNumpad);
				lytNumpad.AddView(np);

				var config = BusinessDomain.AppConfiguration;
				var manager = BusinessDomain.WorkflowManager;

				var chkPrintCashReceipt = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintCashReceipt);
				chkPrintCashReceipt.Text = Translator.GetString("Print cash receipt");
				chkPrintCashReceipt.Visibility = config.CashReceiptPrinterEnabled && manager.AllowCashReceiptSelectionOnPayment
					? ViewStates.Visible
					: ViewStates.Gone;

				var chkPrintCustomerOrder = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintCustomerOrder);
				// Operation-only controls are hidden, so their result flags keep their default
				// values.
				chkPrintCustomerOrder.Visibility = ViewStates.Gone;

				var chkUseAdvances = dlgView.FindViewById<CheckBox>(Resource.Id.chkUseAdvances);
				chkUseAdvances.Visibility = ViewStates.Gone;

				var chkPrintInvoice = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintInvoice);
				chkPrintInvoice.Visibility = ViewStates.Gone;

				var chkSendToRsGe = dlgView.FindViewById<CheckBox>(Resource.Id.chkSendToRsGe);
				chkSendToRsGe.Visibility = ViewStates.Gone;

				var dialog = new AlertDialog.Builder(context).SetView(dlgView)
					.SetTitle(debtLabel + " " + Currency.ToString(Math.Abs(debt), PriceType.Debt))
					.SetPositiveButton(Translator.GetString("OK"), (IDialogInterfaceOnClickListener)null)
					.SetNegativeButton(Translator.GetString("Cancel"), delegate
					{
					})
					.Show();
				np.SetDialog(dialog);
				Button positiveButton = dialog.GetButton((int)DialogButtonType.Positive);
				positiveButton.Click += (sender, args) =>
				{
					var enteredPayment = Currency.ParseExpression(dlgView.FindViewById<TextView>(Resource.Id.lblPayment).Text);
					var paymentTypeId = (long)ComponentHelper.GetSelectedValue(spnPaymentTypes);
					BusinessDomain.LoggedInUser.LastPaymentTypeId = paymentTypeId;
					// No minimum-amount check applies here. IsPayOut reads the radio button, which
					// is valid even when the group is hidden, because Receive was checked.
					finishOperation.Invoke(new PaymentDialogResult
					{
						PaymentEntered = enteredPayment,
						PaymentTypeId = paymentTypeId,
						PrintCashReceipt = (chkPrintCashReceipt.Visibility == ViewStates.Visible || !manager.AllowCashReceiptSelectionOnPayment)
							&& chkPrintCashReceipt.Checked,
						IsPayOut = rbnPay.Checked
					});
					dialog.Dismiss();
				};
			});
		}

		public static void EditAdvance(Context context, Payment payment, Action<PaymentDialogResult> finishOperation)
		{
			CreateAdvance(context, new Partner
			{
				Id = payment.PartnerId,
				Name = payment.PartnerName,
			}, finishOperation, payment);
		}

		/// <summary>
		/// Collects the selected payment type, plus the advances' types when advances are used,
		/// then sets the cash-receipt box. The box is forced on and locked, defaulted on, or
		/// cleared. This overwrites any manual choice each time it runs.
		/// </summary>
		static void SetPrintCashReceiptOption(View dlgView, List<Payment> advances)
		{
			var spnPaymentTypes = dlgView.FindViewById<Spinner>(Resource.Id.spnPaymentTypes);
			var paymentTypes = new List<PaymentType>
			{
				PaymentType.Cache.GetById((long) ComponentHelper.GetSelectedValue(spnPaymentTypes))
			};

			if (advances != null)
			{
				var chkUseAdvances = dlgView.FindViewById<CheckBox>(Resource.Id.chkUseAdvances);
				if (chkUseAdvances.Visibility == ViewStates.Visible && chkUseAdvances.Checked)
				{
					paymentTypes.AddRange(advances.Select(p => p.Type));
				}
			}

			var manager = BusinessDomain.WorkflowManager;
			var chkPrintCashReceipt = dlgView.FindViewById<CheckBox>(Resource.Id.chkPrintCashReceipt);
			// && binds tighter than ||, so each always-print flag pairs with its own base-type
			// test. Gift and receivables both fall under the coupon flag.
			if (manager.AlwaysPrintCashReceiptForCashPayments && paymentTypes.Any(p => p.BaseType == BasePaymentType.Cash)
				|| manager.AlwaysPrintCashReceiptForBankPayments && paymentTypes.Any(p => p.BaseType == BasePaymentType.Bank)
				|| manager.AlwaysPrintCashReceiptForCardPayments && paymentTypes.Any(p => p.BaseType == BasePaymentType.Card)
				|| manager.AlwaysPrintCashReceiptForCouponPayments && paymentTypes.Any(p => p.BaseType == BasePaymentType.Gift || p.BaseType == BasePaymentType.Receivables))
			{
				chkPrintCashReceipt.Checked = true;
				chkPrintCashReceipt.Enabled = false;
			}
			else if (paymentTypes.Any(p => p.PrintCashReceiptByDefault))
			{
				chkPrintCashReceipt.Checked = true;
				chkPrintCashReceipt.Enabled = true;
			}
			else
			{
				chkPrintCashReceipt.Checked = false;
				chkPrintCashReceipt.Enabled = true;
			}
		}
	}
}
