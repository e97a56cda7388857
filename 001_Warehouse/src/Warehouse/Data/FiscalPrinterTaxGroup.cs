namespace Warehouse.Data
{
    /// <summary>
    /// The tax groups of a fiscal printer. A..E (Cyrillic А, Б, В, Г, Д, Е) are the groups of the
    /// Bulgarian-style devices; Group1..4 and the VATClass names are the same groups under other
    /// devices' names.
    /// </summary>
    public enum FiscalPrinterTaxGroup
    {
        Default = 0,
        None = 0,
        A = 1,
        B = 2,
        V = 3,
        G = 4,
        D = 5,
        E = 6,
        C = 7,
        Group1 = A,
        Group2 = B,
        Group3 = V,
        Group4 = G,
        VATClassB = B,
        VATClassГ = G,
        VATClassД = D,
        VATClassE = E,
        NotTaxable = 8,
        NotTaxed = NotTaxable,
        Exempt = 9,
        TaxExempt = Exempt,
        NoVAT = 10,
        Tax4 = 11
    }
}
