using System;
using System.Globalization;

namespace Warehouse.Data
{
    /// <summary>
    /// Comparing and rounding amounts and quantities, which are doubles.
    /// </summary>
    public static class Number
    {
        /// <summary>
        /// Differences below this count as none.
        /// </summary>
        private const double Epsilon = 0.0000001;

        public static bool IsZero(this double value)
        {
            return Math.Abs(value) < Epsilon;
        }

        public static bool IsEqualTo(this double value, double other)
        {
            return Math.Abs(value - other) < Epsilon;
        }

        /// <summary>
        /// Rounds to <paramref name="decimals"/> places, halves away from zero.
        /// </summary>
        public static double Round(double value, int decimals)
        {
            if (decimals < 0)
                decimals = 0;
            if (decimals > 15)
                decimals = 15;

            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The number as the user edits it: no group separators, no trailing zeros.
        /// </summary>
        public static string ToEditString(double value)
        {
            return Round(value, 15).ToString("0.###############", CultureInfo.CurrentCulture);
        }
    }
}
