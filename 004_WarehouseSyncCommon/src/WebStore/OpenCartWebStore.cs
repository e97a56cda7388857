/*
 * Describes an OpenCart store connection, which carries only a secret key and offers external_id
 * as the sole field for matching and mapping both items and partners.
 */
using Newtonsoft.Json;

namespace Warehouse.Sync.Common.WebStore
{
    public class OpenCartWebStore : WebStoreBase
    {
        public OpenCartWebStore()
        {
        }

        public string SecretKey { get; set; }

        public override WebStoreType WebStoreType
        {
            get { return WebStoreType.OpenCart; }
        }

        public override string WebStoreTypeName
        {
            get { return "OpenCart"; }
        }

        /// <summary>
        /// Unlike the Magento and WooCommerce stores, no sku or email field is offered here for
        /// either items or partners.
        /// </summary>
        public override string[] WebStoreItemMatchFields
        {
            get { return new[] {"external_id"}; }
        }

        public override string[] WebStoreItemFields
        {
            get { return new[] {"external_id"}; }
        }

        public override string[] WebStorePartnerMatchFields
        {
            get { return new[] {"external_id"}; }
        }

        public override string[] WebStorePartnerFields
        {
            get { return new[] {"external_id"}; }
        }
    }
}
