/*
 * Describes a WooCommerce store connection: the URL and API credentials it needs, plus the fixed
 * field names that items and partners can be matched or mapped by. Its values mirror the Magento
 * store's, and each list is a fresh array on every read.
 */
using Newtonsoft.Json;

namespace Warehouse.Sync.Common.WebStore
{
    public class WooCommerceWebStore : WebStoreBase
    {
        public WooCommerceWebStore()
        {
        }

        public string Url { get; set; }
        public string ApiUser { get; set; }
        public string ApiKey { get; set; }

        public override WebStoreType WebStoreType
        {
            get { return WebStoreType.WooCommerce; }
        }

        public override string WebStoreTypeName
        {
            get { return "WooCommerce"; }
        }

        public override string[] WebStoreItemMatchFields
        {
            get { return new[] {"sku", "external_id"}; }
        }

        public override string[] WebStoreItemFields
        {
            get { return new[] {"sku", "external_id", "tax_class"}; }
        }

        public override string[] WebStorePartnerMatchFields
        {
            // Both partner match fields, external_id and email, also appear in the larger set of
            // mappable partner fields below.
            get { return new[] {"external_id", "email"}; }
        }

        public override string[] WebStorePartnerFields
        {
            get { return new[] {"external_id", "email", "name", "street_1", "street_2", "city", "postcode", "phone"}; }
        }
    }
}
