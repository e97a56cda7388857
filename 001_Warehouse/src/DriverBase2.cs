using Warehouse.Business.Devices;
using Warehouse.Business.Licensing;

/// <summary>
/// The ICL fiscal printer base of the drivers that check a licence of their own
/// (<see cref="CC_FISCALPRINTER"/>).
/// </summary>
internal abstract class DriverBase2<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
{
    /// <summary>
    /// The licence the driver was loaded with; drivers re-read it in Reinit.
    /// </summary>
    protected License CC_FISCALPRINTER;
}
