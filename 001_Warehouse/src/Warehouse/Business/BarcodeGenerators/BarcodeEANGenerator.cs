namespace Warehouse.Business.BarcodeGenerators
{
    /// <summary>
    /// The EAN 8 or 13 barcode, which is both numeric and are internationally standardized and validated (and the last character is a check digit).
    /// </summary>
    public abstract class BarcodeEANGenerator : IBarcodeGenerator
    {
        protected BarcodeEANGenerator()
        {
        }

        /// <summary>
        /// Gets the length of the EAN8 or EAN13 barcode: must be 8 or 13.
        /// </summary>
        public abstract int Length { get; }

        /// <summary>
        /// Calculates the modulo-10 "check digit" of the first 7 or 12 digits of a EAN8 or EAN13 barcode string.
        /// </summary>
        /// <param name="data">The data of an EAN8 or EAN13 barcode (minus the last [check digit] character).</param>
        /// <returns>The check digit as a digit.</returns>
        public static char CalculateModulo10Checksum(string data)
        {
            int sum = 0;
            int divisor = 0;
            // Weights are counted from the rightmost digit, so 7- and 12-digit inputs both give
            // that digit weight 3.
            for (int index = data.Length - 1; index >= 0; index--)
            {
                int weight = divisor % 2 == 0 ? 3 : 1;
                sum += (data[index] - '0') * weight;
                divisor++;
            }
            // The outer modulo turns a result of 10 into 0. For "1234568" the weighted sum is 63,
            // so the check digit is '7'.
            return (char)('0' + ((10 - (sum % 10)) % 10));
        }
    }
}
