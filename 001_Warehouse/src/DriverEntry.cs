/*
 * Declares DriverEntry, an empty internal class with only a parameterless constructor.
 */
using Warehouse.Business;
using Warehouse.Business.Devices;

internal class DriverEntry {
	public DriverEntry() {}
}
