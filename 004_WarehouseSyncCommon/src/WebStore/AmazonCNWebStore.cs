/*
 * Amazon variant overriding just the store type and display name, inheriting credentials and field
 * lists from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonCNWebStore : AmazonWebStore {
        public AmazonCNWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonCN; } }
        public override string WebStoreTypeName { get { return "Amazon (China)"; } }
    }
}
