/*
 * Kinds of service, numbered from zero in declared order; adding a member anywhere but the end
 * renumbers the members after it.
 */
namespace Warehouse.Sync.Common
{
	public enum ServiceType : int
	{
		VendingConnector,
		WebStoreConnector,
		GettiConnector,
		QuickBooksConnector,
		RsGeConnector,
		WebAccess,
		QuickOrdersConnector,
		DatabaseOptimizer,
		WebApi,
		GDPRCompliance,
		GroupSync,
		LicenseDistribution,
		EmailReport
	}
}
