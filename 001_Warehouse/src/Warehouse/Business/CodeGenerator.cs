using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Warehouse.Data;

namespace Warehouse.Business
{
    /// <summary>
    ///     Provides methods to work with entity code numbering.
    /// </summary>
    public static class CodeGenerator
    {
        /// <summary>
        /// Generates code from number and a valid pattern.
        /// </summary>
        public static string GenerateCode(string pattern, long number)
        {
            // The pattern must match the regex with three capture groups: prefix, digit
            // placeholder run and suffix. Anything else is rejected below.
            var match = DataProvider.EntityCodePatternRegex.Match(pattern);

            if(!match.Success)
            {
                throw new ArgumentException("Wrong pattern");
            }

            var prefix = match.Groups[1].Value;
            var format = match.Groups[2].Value;
            var suffix = match.Groups[3].Value;

            // Only the placeholder length is used, as a minimum width. With prefix "A-", five
            // placeholders, suffix "X" and number 42, the code is "A-00042X"; a number longer than
            // the placeholders is never truncated.
            return string.Format(@"{0}{1}{2}",
                prefix, number.ToString(CultureInfo.InvariantCulture).PadLeft(format.Length, '0'), suffix);
        }

        /// <summary>
        /// Returns true if pattern is valid.
        /// </summary>
        public static bool PatternIsValid(string pattern)
        {
            return DataProvider.EntityCodePatternRegex.IsMatch(pattern);
        }
        /// <summary>
        /// Returns true, if regex-pattern is valid
        /// </summary>
        public static bool ValidationPatternIsValid(string pattern)
        {
            // An empty or blank validation pattern counts as valid, matching the rule in
            // CodeMatchesValidationPattern.
            if(string.IsNullOrWhiteSpace(pattern))
            {
                return true;
            }

            try
            {
                // Matching against an empty string only forces the pattern to compile, so any
                // syntax error surfaces as ArgumentException.
                Regex.IsMatch(string.Empty, pattern);
            }
            catch(ArgumentException)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true, if validation code pattern is correct.
        /// Returns true if the validation pattern is empty.
        /// </summary>
        public static bool CodeMatchesValidationPattern(string code, string pattern)
        {
            if(string.IsNullOrWhiteSpace(pattern))
            {
                return true;
            }

            try
            {
                return Regex.IsMatch(code, pattern);
            }
            catch(ArgumentException)
            {
                // An invalid validation pattern makes every code fail instead of throwing to the
                // caller.
                return false;
            }
        }
    }
}
