/*
 * Pairs a user id with an array of web store configurations, each of which may be any WebStoreBase
 * subclass.
 */
namespace Warehouse.Sync.Common.WebStore
{
    public class WebStoreConnectorDescription
    {
        public WebStoreConnectorDescription()
        {
        }

        public long UserId { get; set; }
        public WebStoreBase[] WebStores { get; set; }
    }
}
