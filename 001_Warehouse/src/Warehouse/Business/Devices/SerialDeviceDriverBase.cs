namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A serial device that sends framed readings on its own (a scale or a reader). The frame
    /// reading and parsing is that of <see cref="RedBoxScale"/>: a start byte, a terminator or a
    /// fixed length, and the reading pattern whose first group holds the value.
    /// </summary>
    internal abstract class SerialDeviceDriverBase : RedBoxScale
    {
    }
}
