/*
 * Wraps each type that ExtensionAttribute.GetAllTypes returns for the path in an
 * AddinDeviceDriverForTelverio, returned as DriverEntry array.
 */
using System.Linq;

internal sealed class DriverCollectionBuilder
{
	public static DriverEntry[] FindDrivers (string addinPath)
	{
        return Mono.Addins.ExtensionAttribute.GetAllTypes(addinPath).Select (x=>new AddinDeviceDriverForTelverio(x)).Cast<DriverEntry>().ToArray();
	}
}
