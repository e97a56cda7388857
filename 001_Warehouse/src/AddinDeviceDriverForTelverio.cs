using System;

/// <summary>
/// A driver found under an add-in path, kept as its type until it is created.
/// </summary>
internal sealed class AddinDeviceDriverForTelverio : DriverEntry
{
    public AddinDeviceDriverForTelverio (Type driverType)
    {
        DriverType = driverType;
    }

    public Type DriverType { get; private set; }
}
