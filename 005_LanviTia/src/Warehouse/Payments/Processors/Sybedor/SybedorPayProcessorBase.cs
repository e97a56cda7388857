using System;
using System.Linq;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Payments.Processors.Sybedor
{
    /// <summary>
    /// Card payments through a Sybedor pinpad running the SybedorPay (Borica) payment application.
    /// A derived type opens <see cref="connector"/> to its pinpad in <see cref="Connect"/>; this
    /// class talks to the pinpad through <see cref="Pinpad"/>: a transaction is one command whose
    /// answer is the TLV record of the finished transaction (read with <see cref="Transaction"/>),
    /// while the pinpad reports what it shows to the customer as EMV events.
    /// </summary>
    internal abstract class SybedorPayProcessorBase : PaymentProcessorBase
    {
        /// <summary>
        /// The payment application's command and its "run transaction" subcommand. The data is the
        /// TLV list of the request (transaction type DF10, amount 81 in minor units); the answer
        /// is the TLV list of the transaction record.
        /// </summary>
        private const int CMD_PAYMENT_APPLICATION = 0x3B;
        private const int SUB_RUN_TRANSACTION = 0x01;

        /// <summary>
        /// The longest a transaction may take: card reading, PIN entry and the bank's answer.
        /// </summary>
        private const int TRANSACTION_TIMEOUT = 180000;

        protected DeviceConnector connector;

        private Pinpad pinpad;
        private Payment promptPayment;
        private ManualResetEvent promptCancel;

        /// <summary>
        /// Starts the transaction number of a paid payment; a payment that has it is not charged
        /// again.
        /// </summary>
        protected abstract string CardCompletedPrefix { get; }

        public override bool IsSelectable => true;
        public override bool UsesPaymentType => true;

        /// <summary>
        /// Opens <see cref="connector"/> to the pinpad.
        /// </summary>
        protected abstract void Connect();

        public override PaymentProcessorResult ProcessPayment(Payment payment)
        {
            if (payment == null || payment.Id > 0 || payment.Mode != PaymentMode.Paid || payment.Sign <= 0 || payment.Quantity.IsZero() ||
                !connectParams.GetValue(PaymentProcessorParameters.ActivePaymentTypes, new long[0]).Contains(payment.TypeId) ||
                (payment.TransactionNumber != null && payment.TransactionNumber.StartsWith(CardCompletedPrefix)))
                return PaymentProcessorResult.NotExecuted;

            if (PaymentUIController.Controller.DisplayLicenseLimitationWarning())
                return PaymentProcessorResult.NotExecuted;

            // Only sales are paid on the terminal; other operations go on without it.
            if (payment.OperationType != Data.OperationType.Sale)
                return PaymentProcessorResult.Continue;

            return Purchase(payment);
        }

        private PaymentProcessorResult Purchase(Payment payment)
        {
            var cancel = new ManualResetEvent(false);
            promptPayment = payment;
            promptCancel = cancel;
            OnShowSwipeCardPrompt();

            try
            {
                long amount = (long)Math.Round(payment.Quantity * Math.Pow(10, Currency.Default.MinorUnitDigits));
                Transaction transaction = RunTransaction(BoricaTransactionType.PURCHASE, amount, cancel);

                if (cancel.WaitOne(0))
                {
                    BusinessDomain.FeedbackProvider.TrackEvent("Payment", "Sale cancelled by SybedorPay");
                    return PaymentProcessorResult.Cancelled;
                }

                if (transaction == null)
                {
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("The payment terminal does not respond!"));
                    return PaymentProcessorResult.Failed;
                }

                if (!transaction.IsSuccessful() || transaction.GetResult() != TRANSACTION_RESULT.APPROVED)
                {
                    string error = transaction.GetErrorMessage();
                    PaymentUIController.Controller.ShowWarningMessage(() => string.IsNullOrEmpty(error) ? Translator.GetString("The transaction was declined!") : error);
                    BusinessDomain.FeedbackProvider.TrackEvent("Payment", "Sale failed by SybedorPay");
                    return PaymentProcessorResult.Failed;
                }

                // Authorization code, reference number and masked card number, after the prefix
                // that ProcessPayment checks.
                payment.TransactionNumber = CardCompletedPrefix + transaction.GetAuthorizationCode() + ";" +
                    transaction.GetReferenceNumber() + ";" + transaction.GetMaskedPAN();
                BusinessDomain.FeedbackProvider.TrackEvent("Payment", "Sale succeeded by SybedorPay");
                return PaymentProcessorResult.Approved;
            }
            catch (HardwareErrorException ex)
            {
                BusinessDomain.DeviceManager.HandleHardwareError(ex, MessageButtons.OK);
                return PaymentProcessorResult.Failed;
            }
            catch (Exception ex)
            {
                // Cancelling closes the connection, so the wait may end with an error of its own.
                if (cancel.WaitOne(0))
                    return PaymentProcessorResult.Cancelled;

                ErrorHandling.LogException(ex);
                PaymentUIController.Controller.ShowWarningMessage(() => ex is PinpadException ? ex.Message : Translator.GetString("Technical error!"));
                return PaymentProcessorResult.Failed;
            }
            finally
            {
                OnHideSwipeCardPrompt();
                promptPayment = null;
                promptCancel = null;
            }
        }

        /// <summary>
        /// Closes the period on the pinpad (end of day), so the day's payments are settled.
        /// </summary>
        public void Reconciliation()
        {
            var succeeded = false;
            try
            {
                Transaction transaction = RunTransaction(BoricaTransactionType.END_OF_DAY, 0, new ManualResetEvent(false));
                succeeded = transaction != null && transaction.IsSuccessful();
                if (transaction != null && !succeeded)
                    ErrorHandling.LogError("SybedorPay reconciliation failed: " + transaction.GetErrorMessage());
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
            finally
            {
                BusinessDomain.FeedbackProvider.TrackEvent("Payment", succeeded ? "Reconciliation succeeded by SybedorPay" : "Reconciliation failed by SybedorPay");
            }
        }

        /// <summary>
        /// Runs one transaction on the pinpad and returns its record; null when the pinpad gives no
        /// record. Setting <paramref name="cancel"/> closes the connection, which ends the wait.
        /// </summary>
        private Transaction RunTransaction(BoricaTransactionType type, long amount, ManualResetEvent cancel)
        {
            Connect();
            pinpad = new Pinpad(connector);
            pinpad.onEMVData += OnEmvData;

            RegisteredWaitHandle cancelWait = null;
            try
            {
                pinpad.Connect();
                cancelWait = ThreadPool.RegisterWaitForSingleObject(cancel, (state, timedOut) => DisconnectPinpad(), null, Timeout.Infinite, true);

                byte[] request = Tlv.EncodeTags(new[]
                    {
                        Tlv.TlvWithInt ( (uint) BoricaTags.TAG_DF10_TRANSACTION_TYPE, (int) type, 1 ),
                        Tlv.TlvWithInt ( (uint) BoricaTags.TAG_81_AMOUNT_AUTHORIZED, (ulong) amount, 4 )
                    });

                byte[] answer = pinpad.SendCommand(CMD_PAYMENT_APPLICATION, SUB_RUN_TRANSACTION, request, request.Length, TRANSACTION_TIMEOUT);
                if (answer == null || answer.Length == 0)
                    return null;

                return new Transaction(Tlv.DecodeTags(answer));
            }
            catch (TimeoutException) when (cancel.WaitOne(0))
            {
                return null;
            }
            finally
            {
                cancelWait?.Unregister(null);
                DisconnectPinpad();
            }
        }

        /// <summary>
        /// Shows the customer's next step (present or insert the card, enter the PIN, ...) on the
        /// swipe card prompt.
        /// </summary>
        private void OnEmvData(byte[] data)
        {
            if (data == null || data.Length == 0 || promptPayment == null)
                return;

            var controller = PaymentUIController.Controller;
            switch ((EMVUIStatusMessage)data[0])
            {
                case EMVUIStatusMessage.PAY_CL_UI_IDLE:
                case EMVUIStatusMessage.PresentCard:
                case EMVUIStatusMessage.PresentCardAgain:
                case EMVUIStatusMessage.PAY_CL_UI_TRY_AGAIN:
                    controller.SetSwipeCardImage(CardImage.Contactless);
                    controller.SetSwipeCardPromptMessage(Translator.GetString("Please present the card"));
                    break;
                case EMVUIStatusMessage.InsertCard:
                case EMVUIStatusMessage.UseChipReader:
                case EMVUIStatusMessage.TryOtherInterface:
                    controller.SetSwipeCardImage(CardImage.InsertCard);
                    controller.SetSwipeCardPromptMessage(Translator.GetString("Please insert the card"));
                    break;
                case EMVUIStatusMessage.PAY_CL_UI_ENTER_PIN:
                    controller.SetSwipeCardImage(CardImage.None);
                    controller.SetSwipeCardPromptMessage(Translator.GetString("Please enter the PIN"));
                    break;
                case EMVUIStatusMessage.Processing:
                case EMVUIStatusMessage.OnlineAuthorization:
                    controller.SetSwipeCardImage(CardImage.None);
                    controller.SetSwipeCardPromptMessage(Translator.GetString("Processing..."));
                    break;
                case EMVUIStatusMessage.RemoveCard:
                case EMVUIStatusMessage.CardOkRemoveCard:
                case EMVUIStatusMessage.PAY_CL_UI_CARD_REMOVED:
                    controller.SetSwipeCardPromptMessage(Translator.GetString("Please remove the card"));
                    break;
                case EMVUIStatusMessage.SeePhone:
                    controller.SetSwipeCardPromptMessage(Translator.GetString("See phone for instructions"));
                    break;
                case EMVUIStatusMessage.TryOtherCard:
                case EMVUIStatusMessage.TryAnotherCard:
                case EMVUIStatusMessage.PAY_CL_UI_CARD_COLLISION:
                    controller.SetSwipeCardPromptMessage(Translator.GetString("Please use another card"));
                    break;
            }
        }

        /// <summary>
        /// Opens the swipe card prompt for the payment being processed.
        /// </summary>
        protected virtual void OnShowSwipeCardPrompt()
        {
            PaymentUIController.Controller.ShowSwipeCardPrompt(promptPayment, onCancel: promptCancel);
            PaymentUIController.Controller.SetSwipeCardImage(CardImage.Contactless);
        }

        protected virtual void OnHideSwipeCardPrompt()
        {
            PaymentUIController.Controller.HideSwipeCardPrompt();
        }

        private void DisconnectPinpad()
        {
            Pinpad current = Interlocked.Exchange(ref pinpad, null);
            if (current == null)
                return;

            current.onEMVData -= OnEmvData;
            current.Disconnect();
        }

        public override void Disconnect()
        {
            DisconnectPinpad();
            if (connector != null && connector.IsConnected)
                connector.Disconnect();

            base.Disconnect();
        }
    }
}
