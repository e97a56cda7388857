namespace Warehouse.Business.Devices
{
    /// <summary>
    /// Translation keys of the texts the device code prints and shows.
    /// </summary>
    public static class TranslationKey
    {
        /// <summary>
        /// Each value is its own name; translations are found by the value, so changing a value
        /// loses its translation.
        /// </summary>
        public const string DeviceManagerProgressCustomerOrderPrint = "DeviceManagerProgressCustomerOrderPrint";
        public const string ReceiptCaptionDeliveryOrder = "ReceiptCaptionDeliveryOrder";
        public const string ReceiptCaptionKitchenOrder = "ReceiptCaptionKitchenOrder";
        public const string ReceiptCaptionKitchenOrderDeltaSale = "ReceiptCaptionKitchenOrderDeltaSale";
        public const string ReceiptCaptionKitchenOrderSale = "ReceiptCaptionKitchenOrderSale";
        public const string ReceiptCaptionLocationName = "ReceiptCaptionLocationName";
        public const string ReceiptCaptionSaleNo = "ReceiptCaptionSaleNo";
        public const string ReceiptCaptionTablePosition = "ReceiptCaptionTablePosition";
        public const string ReceiptCaptionTakeawayOrder = "ReceiptCaptionTakeawayOrder";
        public const string ReceiptLineDeliveryTime = "ReceiptLineDeliveryTime";
        public const string ReceiptLineOperator = "ReceiptLineOperator";
        public const string ReceiptLineOrderTime = "ReceiptLineOrderTime";
        public const string ReceiptLinePartnerBulstat = "ReceiptLinePartnerBulstat";
        public const string ReceiptLineSaleNo = "ReceiptLineSaleNo";
        public const string TransOperationCashIn = "TransOperationCashIn";
        public const string TransOperationCashOut = "TransOperationCashOut";
        public const string TransReportXDaily = "TransReportXDaily";
        public const string TransReportZDaily = "TransReportZDaily";
        public const string TransSealsDeviceNumber = "TransSealsDeviceNumber";
        public const string TransSealsInternalInfo = "TransSealsInternalInfo";
        public const string TransSealsPublicInfo = "TransSealsPublicInfo";
    }
}
