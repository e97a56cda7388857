namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Members the PaymentAccountRule parts use and none of them declares.
    /// </summary>
    public partial class PaymentAccountRule
    {
        /// <summary>
        /// Held by the Formula column when the formula is kept in a custom config entry.
        /// </summary>
        private const string FormulaStoredInConfig = CustomConfig.DataFormat;

        /// <summary>
        /// Formats of the custom config entry that keeps a long formula.
        /// </summary>
        private static class ConfigFormat
        {
            public const string Raw = CustomConfig.DataFormat;
        }
    }
}
