using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Warehouse.Data
{
    /// <summary>
    /// Text helpers, mostly for laying out printed lines of a fixed width.
    /// </summary>
    public static class Str
    {
        public static string NewLineString()
        {
            return "\n";
        }

        /// <summary>
        /// The first <paramref name="length"/> characters (the whole text when shorter).
        /// </summary>
        public static string First(this string text, int length)
        {
            if (string.IsNullOrEmpty(text) || length <= 0)
                return string.Empty;

            return text.Length <= length ? text : text.Substring(0, length);
        }

        /// <summary>
        /// The last <paramref name="length"/> characters (the whole text when shorter).
        /// </summary>
        public static string Last(this string text, int length)
        {
            if (string.IsNullOrEmpty(text) || length <= 0)
                return string.Empty;

            return text.Length <= length ? text : text.Substring(text.Length - length);
        }

        /// <summary>
        /// Cuts the text to <paramref name="maxLength"/> characters, after removing the spaces
        /// around it unless <paramref name="trimSpaces"/> is false.
        /// </summary>
        public static string Trim(this string text, int maxLength, bool trimSpaces = true)
        {
            if (text == null)
                return string.Empty;

            if (trimSpaces)
                text = text.Trim();

            return First(text, maxLength);
        }

        /// <summary>
        /// Cuts the text to <paramref name="maxLength"/> characters, ending it with "..." when cut.
        /// </summary>
        public static string TrimEllipsis(this string text, int maxLength)
        {
            if (text == null)
                return string.Empty;

            if (text.Length <= maxLength)
                return text;

            const string ellipsis = "...";
            return maxLength <= ellipsis.Length ? First(text, maxLength) : text.Substring(0, maxLength - ellipsis.Length) + ellipsis;
        }

        /// <summary>
        /// The text right-aligned in <paramref name="width"/> characters, filled on the left, or cut
        /// to the width when longer.
        /// </summary>
        public static string PadOrTrimLeft(this string text, int width, char fill = ' ')
        {
            text = text ?? string.Empty;
            return text.Length > width ? First(text, width) : text.PadLeft(width, fill);
        }

        /// <summary>
        /// The text left-aligned in <paramref name="width"/> characters, filled on the right, or cut
        /// to the width when longer.
        /// </summary>
        public static string PadOrTrimRight(this string text, int width, char fill = ' ')
        {
            text = text ?? string.Empty;
            return text.Length > width ? First(text, width) : text.PadRight(width, fill);
        }

        public static string AlignRight(this string text, int width)
        {
            return PadOrTrimLeft(text, width, ' ');
        }

        /// <summary>
        /// The text centred in <paramref name="width"/> characters (an odd fill goes to the right).
        /// </summary>
        public static string AlignCenter(this string text, int width, char fill = ' ')
        {
            text = text ?? string.Empty;
            if (text.Length >= width)
                return First(text, width);

            int left = (width - text.Length) / 2;
            return new string(fill, left) + text + new string(fill, width - text.Length - left);
        }

        /// <summary>
        /// The key on the left and the value on the right of a line <paramref name="width"/>
        /// characters wide, with <paramref name="fill"/> between them. The key is cut when both do
        /// not fit.
        /// </summary>
        public static string ToKeyValue(this string key, string value, int width, char fill)
        {
            key = key ?? string.Empty;
            value = value ?? string.Empty;
            int keyWidth = width - value.Length;
            if (keyWidth <= 0)
                return value;

            return PadOrTrimRight(key, keyWidth, fill) + value;
        }

        /// <summary>
        /// The text broken into lines of at most <paramref name="width"/> characters, at most
        /// <paramref name="maxLines"/> of them. Lines break at spaces; a word longer than a line is
        /// split when <paramref name="breakLongWords"/>, otherwise cut.
        /// </summary>
        public static IEnumerable<string> WrapLines(this string text, int width, int maxLines, bool breakLongWords)
        {
            List<string> lines = new List<string>();
            if (string.IsNullOrEmpty(text) || width <= 0 || maxLines <= 0)
                return lines;

            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                StringBuilder line = new StringBuilder();
                foreach (string word in paragraph.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string rest = word;
                    if (line.Length > 0 && line.Length + 1 + rest.Length <= width)
                    {
                        line.Append(' ').Append(rest);
                        continue;
                    }

                    if (line.Length > 0)
                    {
                        lines.Add(line.ToString());
                        line.Clear();
                    }

                    while (rest.Length > width)
                    {
                        lines.Add(rest.Substring(0, width));
                        rest = breakLongWords ? rest.Substring(width) : string.Empty;
                    }

                    line.Append(rest);
                }

                lines.Add(line.ToString());
            }

            return lines.Take(maxLines).ToList();
        }

        /// <summary>
        /// <see cref="WrapLines"/> joined into one text with new lines.
        /// </summary>
        public static string Wrap(this string text, int width, int maxLines, bool breakLongWords)
        {
            return string.Join(NewLineString(), WrapLines(text, width, maxLines, breakLongWords));
        }

        /// <summary>
        /// Removes emoji and other pictographs (surrogate pairs, symbol blocks, joiners and
        /// variation selectors), which devices and the database cannot take.
        /// </summary>
        public static string FilterEmojis(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsSurrogate(c) || (c >= '\u2600' && c <= '\u27BF') || c == '\u200D' || (c >= '\uFE00' && c <= '\uFE0F'))
                    continue;

                result.Append(c);
            }

            return result.ToString();
        }

        /// <summary>
        /// True when both texts are equal; null and empty are equal. Compares ignoring case unless
        /// <paramref name="ignoreCase"/> is false, with the current culture unless one is given.
        /// </summary>
        public static bool IsEqualTo(this string text, string other, bool ignoreCase = true, CultureInfo culture = null)
        {
            if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(other))
                return true;

            return string.Compare(text, other, culture ?? CultureInfo.CurrentCulture, ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None) == 0;
        }

        public static bool IsBase64(this string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length % 4 != 0)
                return false;

            try
            {
                Convert.FromBase64String(text);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// The text's characters as bytes, one byte a character (the low 8 bits).
        /// </summary>
        public static byte[] ToByteArray(this string text)
        {
            if (text == null)
                return new byte[0];

            return text.Select(c => (byte)c).ToArray();
        }

        /// <summary>
        /// The bytes as hex text. <paramref name="format"/> is either the 16 hex digits to use or
        /// a byte format such as "X2"; <paramref name="separate"/> puts a space between bytes.
        /// </summary>
        public static string ToString(byte[] data, string format, bool separate)
        {
            if (data == null)
                return string.Empty;

            StringBuilder result = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
            {
                if (separate && result.Length > 0)
                    result.Append(' ');

                if (format != null && format.Length == 16)
                    result.Append(format[b >> 4]).Append(format[b & 0x0F]);
                else
                    result.Append(b.ToString(format ?? "X2", CultureInfo.InvariantCulture));
            }

            return result.ToString();
        }
    }
}
