namespace Warehouse.Business.Environments
{
    /// <summary>
    /// Text fixes for the environment the program prints in.
    /// </summary>
    public static class ExecutionHelper
    {
        /// <summary>
        /// The euro sign as it arrives in text read as Latin-1 from code page 1250 (byte 0x80).
        /// </summary>
        public const string CP1250Sign = "\u0080";

        /// <summary>
        /// The euro sign as the print fonts draw it.
        /// </summary>
        public const string FontPrintSign = "\u20AC";
    }
}
