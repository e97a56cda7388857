using System;
using System.Globalization;
using System.Text;

namespace Warehouse.Data
{
    /// <summary>
    /// Reads a number the user typed, which may be a simple calculation: numbers (with '.' or ','
    /// as the decimal point, spaces between digit groups), + - * / and brackets, e.g.
    /// "2 * 3,5 + 1". Currency symbols and a trailing '%' are ignored.
    /// </summary>
    internal static class NumberExpression
    {
        public static bool TryEvaluate(string text, out double value)
        {
            value = 0;
            // Null fails, while text left empty after cleaning counts as 0.
            if (text == null)
                return false;

            string expression = Clean(text);
            if (expression.Length == 0)
                return true;

            int position = 0;
            double result;
            // Leftover characters fail the whole text, e.g. "2a"; a result too large for a double
            // also fails.
            if (!TryParseSum(expression, ref position, out result) || position != expression.Length ||
                double.IsNaN(result) || double.IsInfinity(result))
                return false;

            value = result;
            return true;
        }

        private static string Clean(string text)
        {
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string symbol = format.CurrencySymbol;
            // A currency symbol of "." or "," is kept, since removing it would remove decimal
            // points too.
            if (!string.IsNullOrEmpty(symbol) && symbol != "." && symbol != ",")
                text = text.Replace(symbol, string.Empty);

            StringBuilder builder = new StringBuilder();
            foreach (char c in text)
            {
                // Spaces go, so "1 000" reads as 1000. '%' goes without dividing by 100, so "5%"
                // is 5.
                if (char.IsWhiteSpace(c) || c == '%')
                    continue;

                builder.Append(c);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Operators of one level apply left to right, e.g. "8-2-1" is 5 and "8/2/2" is 2. * and /
        /// bind tighter than + and -.
        /// </summary>
        private static bool TryParseSum(string text, ref int position, out double value)
        {
            if (!TryParseProduct(text, ref position, out value))
                return false;

            while (position < text.Length && (text[position] == '+' || text[position] == '-'))
            {
                char op = text[position++];
                double right;
                if (!TryParseProduct(text, ref position, out right))
                    return false;

                value = op == '+' ? value + right : value - right;
            }

            return true;
        }

        private static bool TryParseProduct(string text, ref int position, out double value)
        {
            if (!TryParseFactor(text, ref position, out value))
                return false;

            while (position < text.Length && (text[position] == '*' || text[position] == '/'))
            {
                char op = text[position++];
                double right;
                if (!TryParseFactor(text, ref position, out right))
                    return false;

                // Division by exactly zero fails rather than giving infinity.
                if (op == '/' && right == 0)
                    return false;

                value = op == '*' ? value * right : value / right;
            }

            return true;
        }

        private static bool TryParseFactor(string text, ref int position, out double value)
        {
            value = 0;
            if (position >= text.Length)
                return false;

            char c = text[position];
            // Leading signs can repeat and follow an operator, e.g. "--3" is 3 and "2*-3" is -6.
            if (c == '+' || c == '-')
            {
                position++;
                if (!TryParseFactor(text, ref position, out value))
                    return false;

                if (c == '-')
                    value = -value;
                return true;
            }

            if (c == '(')
            {
                position++;
                // A bracket left open fails, e.g. "(1+2".
                if (!TryParseSum(text, ref position, out value) || position >= text.Length || text[position] != ')')
                    return false;

                position++;
                return true;
            }

            return TryParseNumber(text, ref position, out value);
        }

        /// <summary>
        /// Digits with '.' or ',' marks. When there are several marks, the last one is the
        /// decimal point and the others separate digit groups.
        /// </summary>
        private static bool TryParseNumber(string text, ref int position, out double value)
        {
            value = 0;
            int start = position;
            int lastMark = -1;
            while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.' || text[position] == ','))
            {
                // "1.234,5" has marks at 1 and 5; the last one, ',', becomes the point, giving
                // 1234.5. A lone mark is always the point, so "1,000" is 1.
                if (!char.IsDigit(text[position]))
                    lastMark = position;
                position++;
            }

            // Marks alone with no digits, e.g. ".", fail in TryParse below.
            if (position == start)
                return false;

            StringBuilder number = new StringBuilder();
            for (int i = start; i < position; i++)
            {
                char c = text[i];
                if (char.IsDigit(c))
                    number.Append(c);
                else if (i == lastMark)
                    number.Append('.');
            }

            // The built text has only digits and at most one '.', so the invariant culture reads
            // it whatever the user's culture.
            return double.TryParse(number.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value);
        }
    }
}
