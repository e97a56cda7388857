/*
 * Amazon variant overriding just the store type and display name, inheriting credentials and field
 * lists from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonITWebStore : AmazonWebStore {
        public AmazonITWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonIT; } }
        public override string WebStoreTypeName { get { return "Amazon (Italy)"; } }
    }
}
