/*
 * Amazon variant that changes only the store type and display name; credentials and field lists
 * come from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonCAWebStore : AmazonWebStore {
        public AmazonCAWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonCA; } }
        public override string WebStoreTypeName { get { return "Amazon (Canada)"; } }
    }
}
