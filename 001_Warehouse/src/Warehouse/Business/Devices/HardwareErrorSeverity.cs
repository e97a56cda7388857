namespace Warehouse.Business.Devices
{
    /// <summary>
    /// How serious a device error is, from least to most severe.
    /// </summary>
    public enum HardwareErrorSeverity
    {
        Warning,
        Error,
        Critical
    }
}
