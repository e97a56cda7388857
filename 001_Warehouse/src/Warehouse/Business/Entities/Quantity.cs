using System.Globalization;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Quantities of items: how they are rounded, shown, edited and read back, with the
    /// precision of the configuration.
    /// </summary>
    public static class Quantity
    {
        /// <summary>
        /// Digits after the decimal point when the configuration has no valid precision.
        /// </summary>
        private const int DefaultPrecision = 3;

        private static int GetPrecision()
        {
            ConfigurationHolderBase configuration = BusinessDomain.AppConfiguration;
            int precision = configuration == null ? DefaultPrecision : configuration.QuantityPrecision;
            return precision < 0 || precision > 15 ? DefaultPrecision : precision;
        }

        public static double Round(double value)
        {
            return Number.Round(value, GetPrecision());
        }

        /// <summary>
        /// The quantity as shown: rounded, without trailing zeros.
        /// </summary>
        public static string ToString(double value)
        {
            return ToEditString(value);
        }

        /// <summary>
        /// The quantity as the user edits it: rounded, no digit groups, no trailing zeros.
        /// </summary>
        public static string ToEditString(double value)
        {
            int precision = GetPrecision();
            string format = precision == 0 ? "0" : "0." + new string('#', precision);
            return Number.Round(value, precision).ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The quantity the user typed, which may be a calculation ("3*12"), rounded; 0 when the
        /// text is empty or no number.
        /// </summary>
        public static double ParseExpression(string text)
        {
            double value;
            return NumberExpression.TryEvaluate(text, out value) ? Round(value) : 0;
        }
    }
}
