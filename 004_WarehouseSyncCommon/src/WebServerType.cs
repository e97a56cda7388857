/*
 * Web server kinds; Unknown is last (3), so the default value is Nginx, not Unknown.
 */
namespace Warehouse.Sync.Common
{

    public enum WebServerType: int
    {
        Nginx,
        Apache,
        Other,
        Unknown
    }

}
