namespace Warehouse.Business.BarcodeGenerators
{
    /// <summary>
    /// EAN-8: seven data digits followed by one check digit.
    /// </summary>
    public class BarcodeEAN8Generator : BarcodeEANGenerator
    {
        public BarcodeEAN8Generator()
        {

        }

        /// <summary>
        /// Gets the length of a EAN8 barcode: 8 characters.
        /// </summary>
        public override int Length => 8;
    }
}
