/*
 * Outcome of an optimization command; NeverStarted is zero, so an unset value reads as
 * NeverStarted.
 */
namespace Warehouse.Sync.Common
{

	public enum OptimizationResultType : int
	{
	    NeverStarted,
		Success,
		CommandNotSupported,
		Error,
		LicenseLimitationReached
	}
}
