namespace Warehouse.Business
{
    /// <summary>
    /// What a payment processor did with a payment. Some outcomes have more than one name; the names
    /// of one outcome share a value, so any of them compares equal to the others.
    /// </summary>
    public enum PaymentProcessorResult
    {
        /// <summary>
        /// The processor did not handle the payment (not its payment type or mode, or no licence);
        /// the payment goes on unchanged.
        /// </summary>
        NotExecuted = 0,
        NotApplicable = NotExecuted,

        /// <summary>
        /// The processor let the payment go on without sending it anywhere.
        /// </summary>
        Continue = 1,

        /// <summary>
        /// The processor handled the payment; the next processors still see it.
        /// </summary>
        Success = 2,

        /// <summary>
        /// The terminal approved the payment.
        /// </summary>
        Approved = 3,

        /// <summary>
        /// The processor completed its work on the payment.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// Handled; the processors after this one are not asked.
        /// </summary>
        SuccessAndBreak = 5,

        /// <summary>
        /// Handled; the processors after this one are not asked and the payment is to be saved now.
        /// </summary>
        SuccessBreakAndCommit = 6,

        /// <summary>
        /// The cashier or the customer cancelled; the payment must not be saved.
        /// </summary>
        Cancelled = 7,
        Canceled = Cancelled,
        Cancel = Cancelled,

        /// <summary>
        /// The processor could not complete the payment; the payment must not be saved.
        /// </summary>
        Failed = 8,
        Failure = Failed
    }
}
