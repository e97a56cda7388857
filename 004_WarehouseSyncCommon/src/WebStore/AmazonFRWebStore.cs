/*
 * Amazon variant that changes only the store type and display name; credentials and field lists
 * come from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonFRWebStore : AmazonWebStore {
        public AmazonFRWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonFR; } }
        public override string WebStoreTypeName { get { return "Amazon (France)"; } }
    }
}
