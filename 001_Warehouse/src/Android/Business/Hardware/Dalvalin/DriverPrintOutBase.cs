using Warehouse.Business.Devices;

namespace Android.Business.Hardware.Dalvalin
{
    /// <summary>
    /// A receipt printer driven through a vendor SDK: the print job is prepared when a receipt
    /// opens (<see cref="PrepareForPrint"/>), filled line by line and started when it closes
    /// (<see cref="StartPrinting"/>).
    /// </summary>
    public abstract class DriverPrintOutBase<TCon> : DeviceDriver<TCon> where TCon : DeviceConnector, new()
    {
        /// <summary>
        /// Takes the print settings (line width, double text) from the device settings.
        /// </summary>
        protected void ApplyPrintParameters(ConnectParametersCollection parameters)
        {
            InitializeConnect(parameters);
        }

        public virtual void PrepareForPrint()
        {
        }

        public virtual void StartPrinting()
        {
        }

        /// <summary>
        /// The zoom (width and height multipliers) of the next lines.
        /// </summary>
        protected virtual void SetZoom(int width, int height)
        {
        }

        protected override void SetScale(int x, int y)
        {
            SetZoom(x, y);
        }

        public override void OpenNonFiscal(bool printHeader)
        {
            PrepareForPrint();
        }

        public override void OpenFiscal()
        {
            base.OpenFiscal();
            PrepareForPrint();
        }

        public override void FlushLines()
        {
            StartPrinting();
        }
    }
}
