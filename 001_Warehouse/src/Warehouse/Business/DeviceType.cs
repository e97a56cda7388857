namespace Warehouse.Business
{
    /// <summary>
    /// Group of a device's commands, as listed in the device settings.
    /// </summary>
    public enum DeviceType
    {
        None,
        Color,
        Common,
        Move,
        Power,
        MoveAndHold,
        Build,
        BuildLimits,
        Sensors,
        Simple,
        Speed
    }
}
