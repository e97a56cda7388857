namespace Warehouse.Data
{
    /// <summary>
    /// Whether a payment row is an amount due (owed on the operation) or an amount paid. The other
    /// names the code uses stand for one of the two.
    /// </summary>
    public enum PaymentMode
    {
        Unknown = -1,
        Due = 0,
        Paid = 1,

        Debt = Due,
        Cash = Paid,
        Buy = Paid,
        Credit = Paid
    }
}
