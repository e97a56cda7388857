/*
 * Two default payment amounts; TotalOwed is value 0, the default.
 */
namespace Warehouse.Business
{
    public enum DefaultPaymentAmount
    {
        TotalOwed,
        Zero
    }
}
