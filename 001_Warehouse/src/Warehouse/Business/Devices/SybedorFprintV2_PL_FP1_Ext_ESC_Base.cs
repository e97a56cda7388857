namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The ICL fiscal printer base of the Sybedor Fprint V2 printers with the ESC extension.
    /// </summary>
    public abstract class SybedorFprintV2_PL_FP1_Ext_ESC_Base<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
    {
    }
}
