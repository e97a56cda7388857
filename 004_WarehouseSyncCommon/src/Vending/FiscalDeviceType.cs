/*
 * Fiscal device kinds; the only member, IncotexFVCKL, is zero and therefore the default.
 */
namespace Warehouse.Sync.Common.Vending
{
    public enum FiscalDeviceType : int
    {
        IncotexFVCKL
    }
}
