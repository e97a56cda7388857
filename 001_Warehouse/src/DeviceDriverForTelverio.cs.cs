using Warehouse.Business;
using Warehouse.Business.Devices;
using Warehouse.Hardware.Emulation;

/// <summary>
/// Base type for the entries returned by the driver search.
/// </summary>
internal class DriverEntry {
	public DriverEntry() {}
}
