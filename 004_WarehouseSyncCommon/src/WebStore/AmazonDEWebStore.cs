/*
 * Amazon variant overriding just the store type and display name, inheriting credentials and field
 * lists from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonDEWebStore : AmazonWebStore {
        public AmazonDEWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonDE; } }
        public override string WebStoreTypeName { get { return "Amazon (Germany)"; } }
    }
}
