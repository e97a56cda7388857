namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members of Voucher that other files use and Voucher.cs lacks.
    /// </summary>
    public partial class Voucher
    {
        /// <summary>
        /// Name of the table, as LocalizationSet keys translations by it.
        /// </summary>
        public const string TABLE = "vouchers";
    }
}
