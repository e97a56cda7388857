namespace Warehouse.Business
{
    /// <summary>
    /// Message ids of status and filter texts passed to Translator.GetString; ORDERS and the like
    /// serve as the translation context. Each id is the token's own name.
    /// </summary>
    public static class LanguageTokens
    {
        /// <summary>
        /// The values are looked up as message ids. A changed value no longer matches the ids
        /// already in the translation catalogues, so keep each value equal to its constant's name.
        /// </summary>
        public const string ANY_COUNTRY = "ANY_COUNTRY";
        public const string ANY_STATUS = "ANY_STATUS";
        public const string BOTH_VOUCHERS = "BOTH_VOUCHERS";
        public const string FIRST_VOUCHER = "FIRST_VOUCHER";
        public const string NO = "NO";
        /// <summary>
        /// ORDERS and the like are passed as the translation context, not shown as messages
        /// themselves.
        /// </summary>
        public const string ORDERS = "ORDERS";
        public const string PAYMENTPROCESSOR = "PAYMENTPROCESSOR";
        public const string PRODUCT_NOT_SERVED = "PRODUCT_NOT_SERVED";
        public const string PRODUCT_SERVED = "PRODUCT_SERVED";
        public const string PRODUCT_WITHOUT_STOCK = "PRODUCT_WITHOUT_STOCK";
        public const string PROMOTION = "PROMOTION";
        public const string SECOND_VOUCHER = "SECOND_VOUCHER";
        public const string STATUS_ACTIVE = "STATUS_ACTIVE";
        public const string STATUS_AUTO_CONFIRM = "STATUS_AUTO_CONFIRM";
        public const string STATUS_AWAITING_ACTIVATION = "STATUS_AWAITING_ACTIVATION";
        public const string STATUS_AWAITING_EXPIRATION = "STATUS_AWAITING_EXPIRATION";
        public const string STATUS_DELETED = "STATUS_DELETED";
        public const string STATUS_FINISHED = "STATUS_FINISHED";
        public const string STATUS_INACTIVE = "STATUS_INACTIVE";
        public const string STATUS_ORDER_COMPLETED = "STATUS_ORDER_COMPLETED";
        public const string STATUS_ORDER_PENDING = "STATUS_ORDER_PENDING";
        public const string STATUS_ORDER_PREPARING = "STATUS_ORDER_PREPARING";
        public const string STATUS_ORDER_SHIPPED = "STATUS_ORDER_SHIPPED";
        public const string STATUS_ORDER_TRANSFERRED = "STATUS_ORDER_TRANSFERRED";
        public const string STATUS_SUSPENDED = "STATUS_SUSPENDED";
        public const string STATUS_TRANSFER_REQUESTED = "STATUS_TRANSFER_REQUESTED";
    }
}
