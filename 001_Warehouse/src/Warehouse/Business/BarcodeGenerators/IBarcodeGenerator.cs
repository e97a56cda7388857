using System;
using System.Linq;

namespace Warehouse.Business.BarcodeGenerators
{
    /// <summary>
    /// A generator of barcodes of a fixed length whose last digit is a check digit (EAN-8,
    /// EAN-13). The generating methods are in <see cref="BarcodeGeneratorExtensions"/>, so that
    /// every generator shares them.
    /// </summary>
    public interface IBarcodeGenerator
    {
        /// <summary>
        /// The length of the barcode, check digit included.
        /// </summary>
        int Length { get; }
    }

    /// <summary>
    /// Barcode generation for every <see cref="IBarcodeGenerator"/>.
    /// </summary>
    public static class BarcodeGeneratorExtensions
    {
        /// <summary>
        /// A barcode made of the prefix and the digits of the item code, with zeros between
        /// them to fill the length, and the check digit. A code too long for the room left keeps
        /// its last digits. Without an item code the digits come from the current time.
        /// Example (EAN-13): prefix "20", code "123" gives "2000000001234".
        /// </summary>
        public static string Generate(this IBarcodeGenerator generator, string itemCode, string prefix)
        {
            int dataLength = generator.Length - 1;
            string prefixDigits = new string((prefix ?? string.Empty).Where(char.IsDigit).ToArray());
            if (prefixDigits.Length > dataLength)
                prefixDigits = prefixDigits.Substring(0, dataLength);

            string codeDigits = new string((itemCode ?? string.Empty).Where(char.IsDigit).ToArray());
            if (codeDigits.Length == 0)
                codeDigits = DateTime.Now.Ticks.ToString();

            int room = dataLength - prefixDigits.Length;
            if (codeDigits.Length > room)
                codeDigits = codeDigits.Substring(codeDigits.Length - room);

            string data = prefixDigits + codeDigits.PadLeft(room, '0');
            return data + BarcodeEANGenerator.CalculateModulo10Checksum(data);
        }

        /// <summary>
        /// A barcode made after a format: each '#' (or 'X') takes the next digit of the item
        /// code, filled from the right with zeros on the left, and digits in the format stay as
        /// they are. The data is cut or zero-filled to the length, then the check digit is added.
        /// Example (EAN-8): format "21#####", code "42" gives "2100042" and its check digit.
        /// </summary>
        public static string GenerateCustom(this IBarcodeGenerator generator, string itemCode, string format)
        {
            int dataLength = generator.Length - 1;
            string codeDigits = new string((itemCode ?? string.Empty).Where(char.IsDigit).ToArray());
            format = format ?? string.Empty;

            int slots = format.Count(c => c == '#' || c == 'X' || c == 'x');
            if (codeDigits.Length > slots)
                codeDigits = codeDigits.Substring(codeDigits.Length - slots);
            codeDigits = codeDigits.PadLeft(slots, '0');

            var data = new System.Text.StringBuilder();
            int next = 0;
            foreach (char c in format)
            {
                if (c == '#' || c == 'X' || c == 'x')
                    data.Append(codeDigits[next++]);
                else if (char.IsDigit(c))
                    data.Append(c);
            }

            string result = data.ToString();
            result = result.Length > dataLength ? result.Substring(0, dataLength) : result.PadRight(dataLength, '0');
            return result + BarcodeEANGenerator.CalculateModulo10Checksum(result);
        }
    }
}
