/*
 * Describes a Magento store connection: the URL and API credentials it needs, plus the fixed field
 * names that items and partners can be matched or mapped by. Each field list is built as a new
 * array on every read, so a caller may change a returned array without affecting the next read.
 */
using Newtonsoft.Json;

namespace Warehouse.Sync.Common.WebStore
{
    public class MagentoWebStore : WebStoreBase
    {
        public MagentoWebStore()
        {
        }

        public string Url { get; set; }
        public string ApiUser { get; set; }
        public string ApiKey { get; set; }

        public override WebStoreType WebStoreType
        {
            get { return WebStoreType.Magento; }
        }

        public override string WebStoreTypeName
        {
            get { return "Magento"; }
        }

        public override string[] WebStoreItemMatchFields
        {
            // The match fields are a subset of the item fields below, which add tax_class.
            get { return new[] {"sku", "external_id"}; }
        }

        public override string[] WebStoreItemFields
        {
            get { return new[] {"sku", "external_id", "tax_class"}; }
        }

        public override string[] WebStorePartnerMatchFields
        {
            get { return new[] {"external_id", "email"}; }
        }

        public override string[] WebStorePartnerFields
        {
            get { return new[] {"external_id", "email", "name", "street_1", "street_2", "city", "postcode", "phone"}; }
        }
    }
}
