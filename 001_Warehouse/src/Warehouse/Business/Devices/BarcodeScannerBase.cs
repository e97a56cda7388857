using System;

namespace Warehouse.Business.Devices
{
    /// <summary>
    /// The base of the barcode scanner drivers: a driver reads the barcodes from its connector and
    /// reports each one with <see cref="OnBarcodeScanned"/>.
    /// </summary>
    public abstract class BarcodeScannerBase<TCon> : ConnectorHost<TCon>, IBarcodeScannerController where TCon : DeviceConnector, new()
    {
        public event EventHandler<BarcodeScannedArgs> BarcodeScanned;

        protected void OnBarcodeScanned(BarcodeScannedArgs args)
        {
            BarcodeScanned?.Invoke(this, args);
        }

        public override void GetStatus()
        {
        }
    }
}
