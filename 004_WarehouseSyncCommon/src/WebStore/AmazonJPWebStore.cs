/*
 * Amazon variant that changes only the store type and display name; credentials and field lists
 * come from AmazonWebStore.
 */
namespace Warehouse.Sync.Common.WebStore {
    public class AmazonJPWebStore : AmazonWebStore {
        public AmazonJPWebStore() : base() { }
        public override WebStoreType WebStoreType { get { return WebStoreType.AmazonJP; } }
        public override string WebStoreTypeName { get { return "Amazon (Japan)"; } }
    }
}
