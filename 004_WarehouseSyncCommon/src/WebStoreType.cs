/*
 * Web store platforms numbered from zero; the Amazon entries come first as 0 to 7, then OpenCart,
 * Magento and WooCommerce.
 */
namespace Warehouse.Sync.Common
{

    public enum WebStoreType : int
    {
        Amazon,
        AmazonCOUK,
        AmazonDE,
        AmazonFR,
        AmazonJP,
        AmazonCN,
		AmazonCA,
		AmazonIT,
        OpenCart,
        Magento,
        WooCommerce
    }

}
