namespace Warehouse.Business.Entities
{
    /// <summary>
    /// State of a voucher.
    /// </summary>
    public enum VoucherStatus
    {
        Passive = 0,
        Active = 1,
        Valid = 2
    }
}
