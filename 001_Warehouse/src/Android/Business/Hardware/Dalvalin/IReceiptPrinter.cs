namespace Android.Business.Hardware.Dalvalin
{
    /// <summary>
    /// Marks a driver that prints on the built-in receipt printer of the terminal.
    /// </summary>
    public interface IReceiptPrinter
    {
    }
}
