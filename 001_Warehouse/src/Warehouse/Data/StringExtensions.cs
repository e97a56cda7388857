using System;
using System.Globalization;

namespace Warehouse.Data
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text with its first letter in upper case (current culture); null and empty stay as they are.
        /// </summary>
        public static string ToFirstUpper(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }

        /// <summary>
        /// Splits on one separator (string.Split ( char, StringSplitOptions ) is not in .NET Framework).
        /// </summary>
        public static string[] Split(this string text, char separator, StringSplitOptions options)
        {
            return text.Split(new[] { separator }, options);
        }

        /// <summary>
        /// Splits on one separator string (string.Split ( string, StringSplitOptions ) is not in .NET Framework).
        /// </summary>
        public static string[] Split(this string text, string separator, StringSplitOptions options)
        {
            return text.Split(new[] { separator }, options);
        }

        /// <summary>
        /// string.Format with this text as the format (current culture).
        /// </summary>
        public static string FormatStr(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
