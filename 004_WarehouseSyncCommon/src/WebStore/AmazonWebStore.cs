/*
 * Amazon store settings built on WebStoreBase: credential strings plus overrides for the store
 * type, display name and field-name lists. Each list getter builds a new array on every call, so a
 * caller that changes one does not affect the next read.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonWebStore : WebStoreBase {
        public AmazonWebStore() : base() { }
        public string MerchantId { get; set; }
        public string MarketplaceId { get; set; }
        public string AccessKeyId { get; set; }
        public string SecretKey { get; set; }
        public string MerchantToken { get; set; }
        public override WebStoreType WebStoreType { get { return WebStoreType.Amazon; } }
        public override string WebStoreTypeName { get { return "Amazon"; } }
        /// <summary>
        /// The item match fields are the first three item fields; IsEnabled and Quantity appear in
        /// the item list but are not matched on.
        /// </summary>
        public override string[] WebStoreItemMatchFields { get { return new[] { "Title", "ListPrice", "StandardProductID_Value" }; } }
        public override string[] WebStoreItemFields { get { return new[] { "Title", "ListPrice", "StandardProductID_Value", "IsEnabled", "Quantity" }; } }
        /// <summary>
        /// Likewise, the partner match fields are the first three of the nine partner fields.
        /// </summary>
        public override string[] WebStorePartnerMatchFields { get { return new[] { "IsEnabled", "IsExpedited", "DestinationRegion" }; } }
        public override string[] WebStorePartnerFields { get { return new[] { "IsEnabled", "IsExpedited", "DestinationRegion", "PartnerName", "Price", "TaxRate", "TaxInclusive", "TaxPartnerId", "ReceiptRule" }; } }
    }
}
