namespace Warehouse.Hardware
{
    /// <summary>
    /// The USB-to-serial chip behind a serial port.
    /// </summary>
    public enum PortKind
    {
        /// <summary>A CDC ACM device (USB communication class).</summary>
        Default,
        /// <summary>An FTDI FT232 adapter.</summary>
        Ftdi,
        /// <summary>A Prolific PL2303 adapter.</summary>
        Prolific
    }
}
