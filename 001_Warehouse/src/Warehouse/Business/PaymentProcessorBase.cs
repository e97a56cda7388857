using System.Linq;
using Warehouse.Business.Devices;
using Warehouse.Business.Entities;

namespace Warehouse.Business
{
    /// <summary>
    /// Base of the payment processors: add-in types under "/Warehouse/Business/PaymentProcessor"
    /// that send new payments to a card terminal or another system. BusinessDomain creates one for
    /// each enabled processor setting and passes every new, committed or deleted payment to it.
    /// </summary>
    public abstract class PaymentProcessorBase : PaymentProcessorInfo
    {
        /// <summary>
        /// The values of the processor setting, keyed by <see cref="PaymentProcessorParameters"/>.
        /// </summary>
        protected readonly ConnectParametersCollection connectParams = new ConnectParametersCollection();

        /// <summary>
        /// The setting this processor was created for; null for the instances that only describe
        /// a type.
        /// </summary>
        public PaymentProcessor Settings { get; private set; }

        /// <summary>
        /// Takes the values of a processor setting.
        /// </summary>
        public virtual void Initialize(PaymentProcessor settings)
        {
            Settings = settings;
            connectParams.Clear();

            long[] paymentTypeIds = settings.PaymentTypeIds?.ToArray() ?? new long[0];
            connectParams[PaymentProcessorParameters.ActivePaymentTypes] = paymentTypeIds;
            connectParams[PaymentProcessorParameters.CardTypeIds] = paymentTypeIds;
            connectParams[PaymentProcessorParameters.PaymentSerialPortId] = settings.SerialPort;
            connectParams[PaymentProcessorParameters.PaymentBaudRate] = settings.BaudRate;
            connectParams[PaymentProcessorParameters.PaymentEndpointUrl] = settings.EndpointUrl;
            connectParams[PaymentProcessorParameters.PaymentMerchantId] = settings.MerchantId;
            connectParams[PaymentProcessorParameters.PaymentMerchantKey] = settings.MerchantKey;
            connectParams[PaymentProcessorParameters.PaymentLocationId] = settings.LocationId;
            connectParams[PaymentProcessorParameters.PaymentCommunicationKey] = settings.CommunicationKey;
            connectParams[PaymentProcessorParameters.PaymentCommunicationSecret] = settings.CommunicationSecret;
            connectParams[PaymentProcessorParameters.PaymentTerminalId] = settings.TerminalId;
            connectParams[PaymentProcessorParameters.PrintReceipts] = settings.PrintReceipts;
        }

        /// <summary>
        /// Called for a new payment before it is saved.
        /// </summary>
        public virtual PaymentProcessorResult ProcessPayment(Payment payment)
        {
            return PaymentProcessorResult.NotExecuted;
        }

        /// <summary>
        /// Called after a payment has been saved.
        /// </summary>
        public virtual PaymentProcessorResult PaymentCommitted(Payment payment)
        {
            return PaymentProcessorResult.NotExecuted;
        }

        /// <summary>
        /// Called before a payment is deleted.
        /// </summary>
        public virtual PaymentProcessorResult PaymentDeleting(Payment payment)
        {
            return PaymentProcessorResult.NotExecuted;
        }

        /// <summary>
        /// Closes the connection to the terminal, if any.
        /// </summary>
        public virtual void Disconnect()
        {
        }
    }
}
