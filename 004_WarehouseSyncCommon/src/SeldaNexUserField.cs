/*
 * String constants naming user fields; each value equals its name: Code, Name, Card.
 */
namespace Warehouse.Sync.Common
{
	public static class SeldaNexUserField
	{
		public const string Code = "Code";
		public const string Name = "Name";
		public const string Card = "Card";
	}
}
