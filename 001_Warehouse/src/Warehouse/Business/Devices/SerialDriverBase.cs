namespace Warehouse.Business.Devices
{
    /// <summary>
    /// A serial device whose text readings end with a terminator byte and are matched by a reading
    /// pattern; the listening and parsing is that of <see cref="RedBoxScale"/>.
    /// </summary>
    internal abstract class SerialDriverBase : RedBoxScale
    {
    }
}
