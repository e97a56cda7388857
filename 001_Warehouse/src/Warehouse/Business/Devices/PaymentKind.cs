namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The payment kinds fiscal printers tell apart.
    /// </summary>
    public enum PaymentKind
    {
        Cash,
        Card,
        GiftCard,
        StoreCredit,
        Bonuses,
        ExternalBonuses,
        PayPalCredit,
        CoronaVoucher,
        CoronaVoucherCard,
        CoronaVoucherOnline
    }
}
