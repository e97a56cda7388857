/*
 * String constants naming item fields; each value equals its constant's name, so the name is also
 * the text used.
 */
namespace Warehouse.Sync.Common
{
    public static class ExternalItemField
    {
        public const string SKU = "SKU";
        public const string ASIN = "ASIN";
        public const string ProductId = "ProductId";
        public const string Name = "Name";
        public const string Description = "Description";
    }
}
