using Warehouse.Business.Devices;

/// <summary>
/// The ICL fiscal printer base of the drivers that are limited to some localizations.
/// </summary>
internal abstract class ConnectedDriverBase<TCon> : IclPrinterBase<TCon> where TCon : DeviceConnector, new()
{
    public override void Connect(ConnectParametersCollection parameters)
    {
        SetPassword(parameters);
        base.Connect(parameters);
    }
}
