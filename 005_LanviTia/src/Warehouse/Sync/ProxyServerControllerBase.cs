/*
 * Abstract base whose controllers must react to a completed wipe.
 */
namespace Warehouse.Sync
{
	internal abstract class ProxyServerControllerBase
	{
		public abstract void OnWipeCompleted();
	}
}
