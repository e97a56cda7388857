using System;

namespace Warehouse.Business.Devices
{
    public class BarcodeScannedArgs : EventArgs
    {
        public BarcodeScannedArgs (string barcode)
        {
            // The barcode is kept as given; a null is not replaced.
            Barcode = barcode;
        }

        public string Barcode { get; private set; }
    }
}
