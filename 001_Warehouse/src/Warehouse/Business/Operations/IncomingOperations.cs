namespace Warehouse.Business.Operations
{
    /// <summary>
    /// A sale that came in from another system (a web shop, another device) rather than being
    /// made here.
    /// </summary>
    public class SalesIncoming : Sale
    {
    }

    /// <summary>
    /// Goods a partner brings back: they come into the location as a purchase does.
    /// </summary>
    public class PartnerReturnIncoming : Purchase
    {
    }

    /// <summary>
    /// A sale made on the spot, without an order before it.
    /// </summary>
    public class AdHoc : Sale
    {
    }
}
