/*
 * Card-sale processor on BGBankProcessorBase, registered as a payment-processor extension. It
 * declares protocol version 100 and its own default location id. ProcessPayment screens the
 * payment and hands sales to SaleRequest, which runs the terminal exchange while the swipe-card
 * prompt waits. The base class's ProcessTransactionMessage and ProcessTransactionResult send the
 * message and check the reply. A successful sale stamps the payment with CARD_COMPLETED_PREFIX and
 * reply data, and this mark keeps it from being charged again.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Payments.Processors.BGBank;

namespace Warehouse.Payments.Processors.FIBank
{
	[Mono.Addins.Extension("/Warehouse/Business/PaymentProcessor")]
	class ProcessorFIBank : BGBankProcessorBase
	{
		/// <summary>
		/// ProcessPayment returns NotApplicable for a payment whose TransactionNumber already
		/// starts with this prefix.
		/// </summary>
		private const string CARD_COMPLETED_PREFIX = "FIBCC:";

		public override string TypeName => "FIBank";

		public override string DisplayTypeName => "FIBank";

		public override string DefaultLocationId => "TEST0100";

		protected override int ProtocolVersion => 100;

		public override PaymentProcessorResult ProcessPayment(Payment payment)
		{
			// A payment that is saved (positive Id), not a buy, non-positive in sign, zero in
			// quantity, or of a type outside the configured card type ids is left alone.
			if (payment == null || payment.Id > 0 || payment.Mode != PaymentMode.Buy || payment.Sign <= 0 || payment.Quantity.IsZero()
					|| !((long[]) connectParams[PaymentProcessorParameters.CardTypeIds]).Contains(payment.TypeId)
					|| (payment.TransactionNumber != null && payment.TransactionNumber.StartsWith(CARD_COMPLETED_PREFIX)))
				return PaymentProcessorResult.NotApplicable;

			if (PaymentUIController.Controller.DisplayLicenseLimitationWarning())
				return PaymentProcessorResult.NotApplicable;

			if (payment.OperationType == OperationType.Sale)
				return SaleRequest(payment);

			// Only Sale is supported; every other operation type yields Failed.
			return PaymentProcessorResult.Failed;
		}

		private PaymentProcessorResult SaleRequest(Payment payment)
		{
			var result = PaymentUIController.Controller.ShowSwipeCardPromptAndWait(payment, (exitEvent, exitAction) =>
			{
				var operationComplete = false;

				try
				{
					var currency = Currency.Default;
					// For example 5.5 with two minor digits gives 550 after rounding.
					var amount = Math.Round(payment.Quantity * Math.Pow(10, currency.MinorUnitDigits));

					var message = new BGBankMessage();
					message.Header.MessageClass = MessageClass.Request;
					message.Header.MessageType = MessageType.SaleTransaction;
					message.SetField(DataFieldId.Amount, amount.ToString(CultureInfo.InvariantCulture));
					message.SetField(DataFieldId.CurrencyCode, currency.Code.PadOrTrimLeft(3, ' '));

					var responseMessage = ProcessTransactionMessage(exitEvent, message);
					if (!ProcessTransactionResult(exitEvent, responseMessage))
					{
						BusinessDomain.FeedbackProvider.TrackEvent("Payment", "Sale failed by FIBank");
						return;
					}

					// The prefix marks completion; approval code, terminal id and PAN start
					// follow, separated by semicolons.
					payment.TransactionNumber = CARD_COMPLETED_PREFIX
							+ responseMessage.GetStringData(DataFieldId.ApprovalCode) + ";"
							+ responseMessage.GetStringData(DataFieldId.TerminalId) + ";"
							+ responseMessage.GetStringData(DataFieldId.PanStart);

					BusinessDomain.FeedbackProvider.TrackEvent("Payment", "Sale succeeded by FIBank");
					operationComplete = true;
				}
				catch (Exception ex)
				{
					ErrorHandling.LogException(ex);
				}
				finally
				{
					// Reached after success, failure return or caught exception, so the waiting
					// prompt is always released with the result flag.
					exitAction(operationComplete);
				}
			});

			// A cancelled prompt must not leave a completed-looking number on the payment.
			if (result == PaymentProcessorResult.Cancelled)
				payment.TransactionNumber = null;

			return result;
		}

		public override PaymentProcessorResult PaymentDeleting(Payment payment)
		{
			return PaymentProcessorResult.NotApplicable;
		}
	}
}
