namespace Warehouse.Business
{
    /// <summary>
    /// One tax group line of a Z report, with the amounts already formatted for printing.
    /// </summary>
    public class TaxDetail
    {
        public string TaxRate { get; set; }

        public string Turnover { get; set; }

        public string NetAmount { get; set; }

        public string TaxAmount { get; set; }
    }
}
