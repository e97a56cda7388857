/*
 * Takes card sales through a Borica terminal on a serial port and can close the terminal's period.
 * ProcessPayment filters out payments that need no card step and passes sales to SaleRequest,
 * which runs the exchange inside the swipe-card prompt. ProcessTransactionMessage connects, sends
 * a request-approval message and then the actual message, and SendMessageWithResponse handles
 * acknowledgements, timeouts and resends. A successful authorization is stored in the payment's
 * TransactionNumber under a prefix, so later calls skip that payment. A single connector is shared
 * by every exchange and stays open until Disconnect.
 */
using System;
using System.Linq;
using System.Threading;
using Mono.Addins;
using Warehouse.Business;
using static Warehouse.Business.BusinessDomain;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Hardware;
using Warehouse.Hardware.Drivers;

namespace Warehouse.Payments.Processors.Borica
{
    /// <summary>
    /// Mono.Addins loads this processor through the PaymentProcessor extension path.
    /// </summary>
    [ExtensionAttribute("/Warehouse/Business/PaymentProcessor")]
    internal class ProcessorBorica : PaymentProcessorBase
    {
        public override string TypeName { get { return "Borica"; } }
        public override string DisplayTypeName { get { return "Borica"; } }
        public override bool IsSelectable { get { return true; } }
        public override bool UsesPaymentType { get { return true; } }

        public override bool UsesSerialPort { get { return true; } }

        public override bool UsesLocationId { get { return true; } }
        public override string LocationIdLabel { get { return "ECR ID:"; } }

        public override bool UsesTerminalId { get { return true; } }
        public override string TerminalIdLabel { get { return "Operator number:"; } }

        /// <summary>
        /// With the 300 read timeout, 600 allows two timed-out reads for an acknowledgement before
        /// a resend, and 210000 allows 700 reads for the real response once an acknowledgement has
        /// arrived.
        /// </summary>
        private const int ACK_MAX_WAIT = 600;
        private const int RESPONSE_MAX_WAIT = 210000;
        private const int PORT_READ_TIMEOUT = 300;

        /// <summary>
        /// Marks payments already charged on the card; ProcessPayment returns NotExecuted for them
        /// so they are not charged twice.
        /// </summary>
        private const string CARD_COMPLETED_PREFIX = "BORCC:";

        private readonly SerialDeviceConnector connector = new SerialDeviceConnector();

        public override PaymentProcessorResult ProcessPayment(Payment payment)
        {
            // Payments that are null, already saved, not in Cash mode, non-positive in sign, zero
            // in quantity, of a payment type not listed as active, or already completed are left
            // alone.
            if (payment == null || payment.Id > 0 || payment.Mode != PaymentMode.Cash || payment.Sign <= 0 || payment.Quantity.IsZero() ||
                !((long[])connectParams[PaymentProcessorParameters.ActivePaymentTypes]).Contains(payment.TypeId) ||
                (payment.TransactionNumber != null && payment.TransactionNumber.StartsWith(CARD_COMPLETED_PREFIX)))
            {
                return PaymentProcessorResult.NotExecuted;
            }

            if (PaymentUIController.Controller.DisplayLicenseLimitationWarning())
                return PaymentProcessorResult.NotExecuted;

            // Only sales go to the terminal; every other operation type returns Continue without
            // contacting it.
            if (payment.OperationType == OperationType.Sale)
                return SaleRequest(payment);

            return PaymentProcessorResult.Continue;
        }

        private PaymentProcessorResult SaleRequest(Payment payment)
        {
            // The callback receives the prompt's exit event and must report through exitAction.
            // The finally block calls it on every path, passing true only after a successful
            // authorization.
            var result = PaymentUIController.Controller.ShowSwipeCardPromptAndWait(payment, (exitEvent, exitAction) =>
                {
                    var exit = false;

                    try
                    {
                        connector.StartDataLogging();

                        var currency = Currency.Default;

                        var message = new BoricaMessageSendAmount
                            {
                                EcrNumber = GetEcrNumber(),
                                Function = MessageFunction.SaleWithCardholderId,
                                Amount = payment.Quantity,
                                CurrencyCode = currency.Code.PadOrTrimLeft(3, ' '),
                                OperatorNumber = GetOperatorNumber()
                            };

                        // result1 is null when the approval step was cancelled, the sends ran out
                        // or a hardware error was not retried. ProcessTransactionResult treats
                        // null as success, so the type check below is what rejects it.
                        var result1 = ProcessTransactionMessage(exitEvent, message);

                        if (!ProcessTransactionResult(result1))
                        {
                            FeedbackProvider.TrackEvent("Payment", "Sale failed by Borica");
                            return;
                        }

                        var resp = result1 as BoricaMessageAuthorization;

                        if (resp == null)
                        {
                            FeedbackProvider.TrackEvent("Payment", "Sale failed by Borica");
                            return;
                        }

                        // Stores the authorization code, reference number and the cardholder id
                        // filtered by char.IsDigit, separated by ';' after the prefix.
                        payment.TransactionNumber = CARD_COMPLETED_PREFIX + resp.AuthorizationCode + ";" + resp.ReferenceNumber + ";" + resp.CardholderId.Filter(char.IsDigit);
                        FeedbackProvider.TrackEvent("Payment", "Sale succeeded by Borica");

                        exit = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandling.LogException(ex);
                    }
                    finally
                    {
                        // The data collected by the connector's logging is passed to the error log
                        // only when the sale did not complete.
                        if (exit)
                        {
                            connector.FinishDataLogging();
                        }
                        else
                        {
                            ErrorHandling.LogError(connector.FinishDataLogging());
                        }
                        exitAction(exit);
                    }
                }, promptForCard: false, allowRetry: true);

            // Clearing the number on cancel keeps the completed prefix from making later
            // ProcessPayment calls skip this payment.
            if (result == PaymentProcessorResult.Cancelled)
            {
                payment.TransactionNumber = null;
            }

            return result;
        }

        public override PaymentProcessorResult PaymentDeleting(Payment payment)
        {
            return PaymentProcessorResult.NotExecuted;
        }

        /// <summary>
        /// Sends a close-period request with a fresh, unsignalled event, so the exchange cannot be
        /// cancelled. It counts as successful only if the reply is a
        /// BoricaMessageClosePeriodResponse.
        /// </summary>
        public void Reconciliation()
        {
            var exit = false;

            try
            {
                connector.StartDataLogging();

                var message = new BoricaMessageClosePeriod
                    {
                        EcrNumber = GetEcrNumber(),
                        Function = MessageFunction.ClosePeriod,
                        OperatorNumber = GetOperatorNumber()
                    };

                var result = ProcessTransactionMessage(new ManualResetEvent(false), message);

                if (!ProcessTransactionResult(result) || !(result is BoricaMessageClosePeriodResponse))
                {
                    FeedbackProvider.TrackEvent("Payment", "Reconciliation failed by Borica");
                    return;
                }

                exit = true;
            }
            catch (Exception ex)
            {
                ErrorHandling.LogException(ex);
            }
            finally
            {
                if (exit)
                {
                    connector.FinishDataLogging();
                }
                else
                {
                    ErrorHandling.LogError(connector.FinishDataLogging());
                }
                FeedbackProvider.TrackEvent("Payment", exit ? "Reconciliation succeeded by Borica" : "Reconciliation failed by Borica");
            }
        }

        /// <summary>
        /// Opens the port only when it is not already open, using 1200 baud, 7 data bits, even
        /// parity and two stop bits. Port I/O and access errors become a critical BadSerialPort
        /// hardware error. Any failure closes the connector before rethrowing, so the next call
        /// opens it again.
        /// </summary>
        private void Connect()
        {
            try
            {
                try
                {
                    if (!connector.IsConnected)
                    {
                        connector.PortName = (string)connectParams[PaymentProcessorParameters.PaymentSerialPortId];
                        connector.BaudRate = 1200;
                        connector.DataBits = 7;
                        connector.Parity = System.IO.Ports.Parity.Even;
                        connector.StopBits = System.IO.Ports.StopBits.Two;

                        connector.ReadTimeout = PORT_READ_TIMEOUT;

                        connector.Connect();
                    }
                }
                catch (System.IO.IOException ex)
                {
                    throw new HardwareErrorException(new ErrorState("BadSerialPort", HardwareErrorSeverity.Critical), ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new HardwareErrorException(new ErrorState("BadSerialPort", HardwareErrorSeverity.Critical), ex);
                }
            }
            catch (Exception)
            {
                Disconnect();

                throw;
            }
        }

        public override void Disconnect()
        {
            if (connector.IsConnected)
            {
                connector.Disconnect();
            }

            base.Disconnect();
        }

        /// <summary>
        /// Each attempt connects and sends a request-approval message under the caller's exit
        /// event; a null reply ends the exchange with null. The real message is then sent under a
        /// fresh, unsignalled event, so the prompt's exit no longer stops it. On a hardware error
        /// the user's choice from DeviceManager decides whether the whole sequence repeats or null
        /// is returned.
        /// </summary>
        private BoricaMessage ProcessTransactionMessage(ManualResetEvent exitEvent, BoricaMessage message)
        {
            var errorResponse = new HardwareErrorResponse();

            do
            {
                errorResponse.Retry = false;

                try
                {
                    Connect();

                    var msgRa = new BoricaMessageRequestApproval(GetEcrNumber());
                    var raResponse = SendMessageWithResponse(exitEvent, msgRa);

                    if (raResponse == null)
                        return null;

                    return SendMessageWithResponse(new ManualResetEvent(false), message);
                }
                catch (HardwareErrorException ex)
                {
                    errorResponse = DeviceManager.HandleHardwareError(ex, MessageButtons.CancelCancelIgnoreRetry);
                }
            } while (errorResponse.Retry);

            return null;
        }

        /// <summary>
        /// An ECR ID that does not parse as an integer yields 0.
        /// </summary>
        private int GetEcrNumber()
        {
            int ecrNumber;
            int.TryParse((string)connectParams[PaymentProcessorParameters.PaymentLocationId], out ecrNumber);
            return ecrNumber;
        }

        private int GetOperatorNumber()
        {
            int operatorNumber;
            int.TryParse((string)connectParams[PaymentProcessorParameters.PaymentTerminalId], out operatorNumber);
            return operatorNumber;
        }

        /// <summary>
        /// Sends the message up to three times. After each send it reads for an acknowledgement;
        /// two timed-out reads, or an I/O, access or not-acknowledged error followed by a
        /// three-second pause, lead to a resend. Null is returned when the exit event is set or all
        /// sends fail; otherwise the first message that is not an acknowledgement is returned.
        /// </summary>
        private BoricaMessage SendMessageWithResponse(ManualResetEvent exitEvent, BoricaMessage message)
        {
            for (var i = 0; i < 3; i++)
            {
                if (exitEvent.WaitOne(0)) return null;

                try
                {
                    message.Send(connector);

                    var wait = ACK_MAX_WAIT / PORT_READ_TIMEOUT;

                    for (var j = 0; j < wait; )
                    {
                        try
                        {
                            var response = BoricaMessage.Create(connector, exitEvent);

                            // Any message received restores the full count of resends and restarts
                            // the read count.
                            i = 0;
                            j = 0;

                            if (exitEvent.WaitOne(0)) return null;

                            if (response is BoricaMessageAck)
                            {
                                // After an acknowledgement the inner loop keeps reading for up to
                                // 700 timeouts while it waits for the actual response.
                                wait = RESPONSE_MAX_WAIT / PORT_READ_TIMEOUT;
                                continue;
                            }

                            return response;
                        }
                        catch (TimeoutException)
                        {
                            j++;
                        }
                    }
                }
                catch (System.IO.IOException)
                {
                    Thread.Sleep(3000);
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(3000);
                }
                catch (CommandNotAcknowledgedException)
                {
                    Thread.Sleep(3000);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true for any message that is not an abort, including null. For a known abort
        /// reason it shows a warning and returns false. An unknown reason throws, and SaleRequest
        /// catches and logs the exception.
        /// </summary>
        private static bool ProcessTransactionResult(BoricaMessage result)
        {
            var resp = result as BoricaMessageAbort;

            if (resp == null)
                return true;

            switch (resp.Reason)
            {
                case AbortReason.StopCustomer:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("The user interrupted the payment!"));
                    break;
                case AbortReason.TimeOutCustomer:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Timeout while waiting for customer!"));
                    break;
                case AbortReason.RejectedByBorica:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Rejected by Borica!"));
                    break;
                case AbortReason.UnrecoverableProblem:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Unrecoverable error!"));
                    break;
                case AbortReason.TechnicalProblem:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Technical error!"));
                    break;
                case AbortReason.BadCurrency:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Currency not supported!"));
                    break;
                case AbortReason.TechnicalProblemInHost:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Technical error in host!"));
                    break;
                case AbortReason.ProtocolProblem:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Message format error!"));
                    break;
                case AbortReason.NotCreditCard:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Invalid card!"));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result", result, null);
            }

            return false;
        }
    }
}
