namespace Warehouse.Business.BarcodeGenerators
{
    /// <summary>
    /// The EAN 13 barcode, which is 13 characters in length.
    /// </summary>
    public class BarcodeEAN13Generator : BarcodeEANGenerator
    {
        /// <summary>
        /// Twelve data digits followed by one check digit.
        /// </summary>
        public BarcodeEAN13Generator()
        {
        }

        /// <summary>
        /// Gets the length of a EAN13 barcode: 13 characters.
        /// </summary>
        public override int Length => 13;
    }
}
