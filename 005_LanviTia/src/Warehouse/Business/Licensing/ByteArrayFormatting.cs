using System;
using System.Text;

namespace Warehouse.Business.Licensing
{
    /// <summary>
    /// Writes bytes as text in the digits of a given alphabet, as used for hardware activation codes.
    /// </summary>
    public static class ByteArrayFormatting
    {
        /// <summary>
        /// The bytes read as one unsigned big-endian number, written in base alphabet.Length with the
        /// alphabet's characters as digits, most significant digit first (at least one digit).
        /// </summary>
        public static string ToFormattedStringOld(this byte[] bytes, string alphabet)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));
            if (string.IsNullOrEmpty(alphabet) || alphabet.Length < 2)
                throw new ArgumentException("The alphabet needs at least two characters.", nameof(alphabet));

            int radix = alphabet.Length;
            byte[] number = (byte[])bytes.Clone();
            StringBuilder digits = new StringBuilder();
            int start = 0;

            do
            {
                // Divide the remaining number by the radix; the remainder is the next least significant digit.
                int remainder = 0;
                for (int i = start; i < number.Length; i++)
                {
                    int value = (remainder << 8) | number[i];
                    number[i] = (byte)(value / radix);
                    remainder = value % radix;
                }

                digits.Insert(0, alphabet[remainder]);
                while (start < number.Length && number[start] == 0)
                    start++;
            }
            while (start < number.Length);

            return digits.ToString();
        }
    }
}
