/*
 * Turns Android broadcasts from a scanner into barcode events. OnReceive filters by intent action,
 * trims the "barcode" extra and passes it to every handler registered through AddBarcodeScanned.
 */
using System;
using Android.Content;
using Warehouse.Business.Devices;

sealed class BarcodeScanReceiver : BroadcastReceiver
{
    private EventHandler<BarcodeScannedArgs> barcodeScannedEvent;

    public void AddBarcodeScanned(EventHandler<BarcodeScannedArgs> eventHandler)
    {
        barcodeScannedEvent += eventHandler;
    }

    public void RemoveBarcodeScanned(EventHandler<BarcodeScannedArgs> eventHandler)
    {
        barcodeScannedEvent -= eventHandler;
    }

    public override void OnReceive(Context aContext, Intent anIntent)
    {
        // Broadcasts with any other action are ignored.
        if ("si.datadurst.tcd.RECVR" != anIntent.Action)
            return;

        string barcode = anIntent.GetStringExtra("barcode").Trim();
        barcodeScannedEvent?.Invoke(this, new BarcodeScannedArgs(barcode));
    }
}
