using Warehouse.Business.Entities;

namespace Warehouse.Business
{
    /// <summary>
    /// What a payment processor type is and which settings it needs: the processor settings screen
    /// shows a field only when the selected type uses it, with the type's label and default value.
    /// </summary>
    public abstract class PaymentProcessorInfo
    {
        /// <summary>
        /// The name saved with a processor setting to pick this type.
        /// </summary>
        public abstract string TypeName { get; }

        public abstract string DisplayTypeName { get; }

        /// <summary>
        /// True when the type can be chosen on the processor settings screen.
        /// </summary>
        public virtual bool IsSelectable => false;

        public virtual bool UsesPaymentType => false;

        public virtual bool UsesSerialPort => false;

        public virtual bool UsesBaudRate => false;

        /// <summary>
        /// The baud rate set when the type is chosen; null keeps the current one.
        /// </summary>
        public virtual int? DefaultBaudRate => null;

        public virtual bool UsesEndpointUrl => false;

        public virtual string EndpointUrlLabel => Translator.GetString("Server address:");

        /// <summary>
        /// The address set when the type is chosen; null keeps the current one.
        /// </summary>
        public virtual string DefaultEndpointUrl => null;

        public virtual bool UsesEndpointPort => false;

        public virtual int DefaultEndpointPort => 0;

        public virtual bool UsesMerchantId => false;

        public virtual string MerchantIdLabel => Translator.GetString("Merchant ID:");

        public virtual bool UsesMerchantKey => false;

        public virtual string MerchantKeyLabel => Translator.GetString("Merchant key:");

        public virtual bool UsesLocationId => false;

        public virtual string LocationIdLabel => Translator.GetString("Location ID:");

        /// <summary>
        /// The location id set when the type is chosen; null keeps the current one.
        /// </summary>
        public virtual string DefaultLocationId => null;

        public virtual bool UsesCommunicationKey => false;

        public virtual string CommunicationKeyLabel => Translator.GetString("Communication key:");

        public virtual bool UsesCommunicationSecret => false;

        public virtual string CommunicationSecretLabel => Translator.GetString("Communication secret:");

        public virtual bool UsesTerminalId => false;

        public virtual string TerminalIdLabel => Translator.GetString("Terminal ID:");

        public virtual bool UsesPrintReceiptTypes => false;

        public virtual PaymentProcessorPrintReceipts DefaultPrintReceiptType => PaymentProcessorPrintReceipts.None;

        public virtual bool UsesShowPhoneNumber => false;

        public virtual bool UsesShowConfirmation => false;

        public virtual bool UsesShowClientName => false;
    }
}
