using System;
using System.IO.Ports;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Hardware;

namespace Warehouse.Payments.Processors.BGBank
{
    /// <summary>
    /// Card terminals of the Bulgarian banks that speak the BGBank serial protocol (see
    /// <see cref="BGBankMessage"/>). A request is sent and acknowledged, the terminal may then send
    /// Hold messages while the card is read and the bank answers, and finally the response.
    /// </summary>
    internal abstract class BGBankProcessorBase : PaymentProcessorBase
    {
        private const int DEFAULT_BAUD_RATE = 9600;
        private const int PORT_READ_TIMEOUT = 300;
        /// <summary>
        /// How long the acknowledgement of a request is awaited before it is sent again.
        /// </summary>
        private const int ACK_MAX_WAIT = 3000;
        /// <summary>
        /// How long a response is awaited after the last message from the terminal (Hold messages
        /// start the wait again).
        /// </summary>
        private const int RESPONSE_MAX_WAIT = 120000;
        private const int MAX_SEND_ATTEMPTS = 3;

        private readonly SerialDeviceConnector connector = new SerialDeviceConnector();
        private int transmissionNumber;

        /// <summary>
        /// The protocol version written in the header of each request.
        /// </summary>
        protected abstract int ProtocolVersion { get; }

        public override bool IsSelectable => true;
        public override bool UsesPaymentType => true;
        public override bool UsesSerialPort => true;
        public override bool UsesBaudRate => true;
        public override int? DefaultBaudRate => DEFAULT_BAUD_RATE;

        /// <summary>
        /// The system id the bank gave the register; sent with each request when set.
        /// </summary>
        public override bool UsesLocationId => true;
        public override string LocationIdLabel => Translator.GetString("System ID:");

        /// <summary>
        /// Sends a request and returns the terminal's response to it; null when the exit event is
        /// set, the terminal does not answer, or the cashier gives up on a port error.
        /// </summary>
        protected BGBankMessage ProcessTransactionMessage(ManualResetEvent exitEvent, BGBankMessage message)
        {
            var errorResponse = new HardwareErrorResponse();

            do
            {
                errorResponse.Retry = false;

                try
                {
                    Connect();

                    message.Header.Version = ProtocolVersion;
                    message.Header.MessageClass = MessageClass.Request;
                    message.Header.ErrorCode = ErrorCode.OK;
                    message.Header.TransmissionNumber = transmissionNumber = transmissionNumber % 999 + 1;

                    string systemId = connectParams.GetValue<string>(PaymentProcessorParameters.PaymentLocationId);
                    if (!string.IsNullOrWhiteSpace(systemId) && !message.HasField(DataFieldId.SystemId))
                        message.SetField(DataFieldId.SystemId, systemId.Trim());

                    return SendMessageWithResponse(exitEvent, message);
                }
                catch (HardwareErrorException ex)
                {
                    errorResponse = BusinessDomain.DeviceManager.HandleHardwareError(ex, MessageButtons.CancelCancelIgnoreRetry);
                }
            } while (errorResponse.Retry);

            return null;
        }

        private BGBankMessage SendMessageWithResponse(ManualResetEvent exitEvent, BGBankMessage message)
        {
            for (int attempt = 0; attempt < MAX_SEND_ATTEMPTS; attempt++)
            {
                if (exitEvent.WaitOne(0))
                    return null;

                try
                {
                    message.Send(connector);

                    int waited = 0;
                    int wait = ACK_MAX_WAIT;
                    bool acknowledged = false;
                    while (waited < wait)
                    {
                        BGBankMessage response;
                        try
                        {
                            response = BGBankMessage.Receive(connector, exitEvent);
                        }
                        catch (TimeoutException)
                        {
                            waited += PORT_READ_TIMEOUT;
                            continue;
                        }

                        if (exitEvent.WaitOne(0))
                            return null;

                        if (response == null)
                            continue;

                        waited = 0;
                        switch (response.Header.MessageType)
                        {
                            case MessageType.ACK:
                                acknowledged = true;
                                wait = RESPONSE_MAX_WAIT;
                                continue;
                            case MessageType.Hold:
                                acknowledged = true;
                                wait = RESPONSE_MAX_WAIT;
                                continue;
                        }

                        if (response.Header.MessageClass == MessageClass.Response &&
                            response.Header.MessageType == message.Header.MessageType)
                            return response;
                    }

                    // An acknowledged request is not sent again: the terminal has it and may
                    // already have charged the card.
                    if (acknowledged)
                        return null;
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
        /// True when the terminal approved the request. Otherwise the cashier is told why (unless
        /// the payment was cancelled) and the result is false.
        /// </summary>
        protected bool ProcessTransactionResult(ManualResetEvent exitEvent, BGBankMessage response)
        {
            if (exitEvent.WaitOne(0))
                return false;

            if (response == null)
            {
                PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("The payment terminal does not respond!"));
                return false;
            }

            switch (response.Header.ErrorCode)
            {
                case ErrorCode.OK:
                    return true;
                case ErrorCode.TransactionDeclined:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("The transaction was declined!"));
                    break;
                case ErrorCode.CurrencyNotSupported:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Currency not supported!"));
                    break;
                case ErrorCode.TimeoutToHost:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Timeout while connecting to the bank!"));
                    break;
                case ErrorCode.UserBreak:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("The user interrupted the payment!"));
                    break;
                case ErrorCode.Busy:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("The payment terminal is busy!"));
                    break;
                case ErrorCode.UnsupportedProtocolVersion:
                case ErrorCode.MessageFormatError:
                case ErrorCode.MessageNumberMismatch:
                case ErrorCode.InvalidMessageSequence:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Message format error!"));
                    break;
                default:
                    PaymentUIController.Controller.ShowWarningMessage(() => Translator.GetString("Technical error!"));
                    break;
            }

            return false;
        }

        private void Connect()
        {
            try
            {
                if (connector.IsConnected)
                    return;

                connector.PortName = connectParams.GetValue<string>(PaymentProcessorParameters.PaymentSerialPortId);
                int baudRate = connectParams.GetValue<int>(PaymentProcessorParameters.PaymentBaudRate);
                connector.BaudRate = baudRate > 0 ? baudRate : DEFAULT_BAUD_RATE;
                connector.DataBits = 8;
                connector.Parity = Parity.None;
                connector.StopBits = StopBits.One;
                connector.ReadTimeout = PORT_READ_TIMEOUT;
                connector.Connect();
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException)
            {
                Disconnect();
                throw new HardwareErrorException(new ErrorState("BadSerialPort", HardwareErrorSeverity.Critical), ex);
            }
        }

        public override void Disconnect()
        {
            if (connector.IsConnected)
                connector.Disconnect();

            base.Disconnect();
        }
    }
}
