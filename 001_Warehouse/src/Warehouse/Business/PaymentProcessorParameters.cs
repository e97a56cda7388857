namespace Warehouse.Business
{
    /// <summary>
    /// Keys of the values in <see cref="PaymentProcessorBase"/>'s connect parameters, filled from the
    /// saved <see cref="Entities.PaymentProcessor"/> setting.
    /// </summary>
    public static class PaymentProcessorParameters
    {
        /// <summary>
        /// long[]: the payment types the processor handles.
        /// </summary>
        public const string ActivePaymentTypes = "ActivePaymentTypes";

        /// <summary>
        /// long[]: the card payment types the processor handles (the same list as
        /// <see cref="ActivePaymentTypes"/>).
        /// </summary>
        public const string CardTypeIds = "CardTypeIds";

        /// <summary>
        /// string: the serial port of the terminal.
        /// </summary>
        public const string PaymentSerialPortId = "PaymentSerialPortId";

        /// <summary>
        /// int: the baud rate of the serial port.
        /// </summary>
        public const string PaymentBaudRate = "PaymentBaudRate";

        public const string PaymentEndpointUrl = "PaymentEndpointUrl";
        public const string PaymentMerchantId = "PaymentMerchantId";
        public const string PaymentMerchantKey = "PaymentMerchantKey";

        /// <summary>
        /// string: the location (ECR) id the terminal knows the register by.
        /// </summary>
        public const string PaymentLocationId = "PaymentLocationId";

        public const string PaymentCommunicationKey = "PaymentCommunicationKey";
        public const string PaymentCommunicationSecret = "PaymentCommunicationSecret";

        /// <summary>
        /// string: the terminal (operator) id.
        /// </summary>
        public const string PaymentTerminalId = "PaymentTerminalId";

        /// <summary>
        /// <see cref="Entities.PaymentProcessorPrintReceipts"/>: which card receipts are printed.
        /// </summary>
        public const string PrintReceipts = "PrintReceipts";
    }
}
