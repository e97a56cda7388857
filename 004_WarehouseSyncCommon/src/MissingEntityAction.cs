/*
 * Choices for handling an entity that is absent; NotSet is zero, so it is the default.
 */
namespace Warehouse.Sync.Common
{
	public enum MissingEntityAction : int
	{
		NotSet,
		Skip,
		Create,
		UseDefault
	}
}
