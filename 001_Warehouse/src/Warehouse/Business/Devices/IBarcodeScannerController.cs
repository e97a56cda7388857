using System;

namespace Warehouse.Business.Devices
{
    public interface IBarcodeScannerController : IConnectableDevice
    {
        event EventHandler<BarcodeScannedArgs> BarcodeScanned;

        void EnableBarcodeScanning ();

        void DisableBarcodeScanning ();

        void OnScannedItemNotFound ();
    }
}
