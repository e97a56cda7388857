/*
 * Amazon variant that changes only the store type and display name; credentials and field lists
 * come from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonCOUKWebStore : AmazonWebStore {
        public AmazonCOUKWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonCOUK; } }
        public override string WebStoreTypeName { get { return "Amazon (United Kingdom)"; } }
    }
}
