using System;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// How a voucher is used; the kinds are flags that a voucher may combine.
    /// </summary>
    [Flags]
    public enum VoucherType
    {
        None = 0,
        OneTimeUse = 1,
        SelectableAtUsage = 2
    }
}
