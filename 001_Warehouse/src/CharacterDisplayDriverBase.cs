using System.Collections.Generic;
using Warehouse.Business.Devices;
using Warehouse.Data;

/// <summary>
/// A character customer display (two lines of text). Drivers write the upper and lower line and
/// clear the screen; the payment and total messages are composed from those in
/// <see cref="DriverBase"/>.
/// </summary>
internal abstract class CharacterDisplayDriverBase<TCon> : ConnectorHost<TCon>, IExternalDisplayController
    where TCon : DeviceConnector, new()
{
    /// <summary>
    /// Attribute keys of display drivers.
    /// </summary>
    public static class Attributes
    {
        public const string IsDisplay = "IsDisplay";
        public const string IsBarcodeScanner = "IsBarcodeScanner";
    }

    private HashSet<DeviceCommands> displayCommands;

    public override HashSet<DeviceCommands> SupportedCommands
    {
        get
        {
            return displayCommands ?? (displayCommands = new HashSet<DeviceCommands>
            {
                DeviceCommands.DisplayClear,
                DeviceCommands.DisplayUpperText,
                DeviceCommands.DisplayLowerText
            });
        }
    }

    public override void Connect(ConnectParametersCollection parameters)
    {
        Connector.ConfigureFromParameters(parameters);
        base.Connect(parameters);
    }

    public override void GetStatus()
    {
    }
}
