using System.Globalization;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// Percentages (discounts, VAT rates): how they are shown, edited and read back.
    /// </summary>
    public static class Percent
    {
        /// <summary>
        /// Digits after the decimal point of a percentage.
        /// </summary>
        private const int Precision = 2;

        /// <summary>
        /// The percentage as shown, e.g. "20%" or "12.5%".
        /// </summary>
        public static string ToString(double value)
        {
            return ToEditString(value) + "%";
        }

        /// <summary>
        /// The percentage as the user edits it: no sign, no trailing zeros.
        /// </summary>
        public static string ToEditString(double value)
        {
            return Number.Round(value, Precision).ToString("0.##", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The percentage the user typed, which may be a calculation; 0 when it is no number.
        /// </summary>
        public static double ParseExpression(string text)
        {
            double value;
            return NumberExpression.TryEvaluate(text, out value) ? Number.Round(value, Precision) : 0;
        }
    }
}
