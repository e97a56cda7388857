/*
 * String constants naming item fields for SeldaNex; each value equals its constant's name.
 */
namespace Warehouse.Sync.Common
{
	public static class SeldaNexItemField
	{
		public const string Code = "Code";
		public const string Name = "Name";
		public const string Barcode = "Barcode";
		public const string Catalog = "Catalog";
		public const string Description = "Description";
	}
}
