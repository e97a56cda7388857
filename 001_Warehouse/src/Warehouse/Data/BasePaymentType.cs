namespace Warehouse.Data
{
    /// <summary>
    /// The kind of payment a payment type is, as fiscal devices and reports know it. Stored as its
    /// number with each payment type; -1 means none. Every name is a kind of its own, as the device
    /// drivers tell them apart.
    /// </summary>
    public enum BasePaymentType
    {
        Cash = 1,
        Card = 2,
        BankTransfer = 3,
        Credit = 4,
        Cheque = 5,
        Voucher = 6,
        Coupon = 7,
        GiftCard = 8,
        Bonus = 9,
        Advance = 10,
        Prepayment = 11,
        Other = 12,
        Change = 13,
        AdvancePayment = 14,
        Bank = 15,
        Bank2 = 16,
        Bank4 = 17,
        BankCard = 18,
        BasicPayment1 = 19,
        BasicPayment2 = 20,
        Bonuses = 21,
        Card1 = 22,
        Card4 = 23,
        CashIn = 24,
        Cashless = 25,
        CashOut = 26,
        Checque = 27,
        CoronaVoucher = 28,
        CoronaVoucherCard = 29,
        CoronaVoucherOnline = 30,
        CreditCard = 31,
        Custom0 = 32,
        ElctronicCreditCard = 33,
        Exchange = 34,
        ExternalBonuses = 35,
        Gift = 36,
        Invoice = 37,
        Mobile = 38,
        MobilePayment = 39,
        Money = 40,
        PayPalCredit = 41,
        Postpayment = 42,
        Receivables = 43,
        StoreCredit = 44
    }
}
