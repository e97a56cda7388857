/*
 * Starts a camera barcode scan once the activity has camera permission, and passes any scanned
 * text back to that same activity's barcode handler.
 */
using LanviTia.Activities;
using Warehouse.Data;
using ZXing;
using ZXing.Mobile;

namespace LanviTia
{
    /// <summary>
    /// Класс для сканирования штрих-кодов
    /// </summary>
    internal static class BarcodeScanner
    {
        public static void InitiateScan(BaseActivity activity)
        {
            activity.EnsureCameraPermissions(async () =>
            {                
                MobileBarcodeScanner.Initialize(ApplicationDomain.Instance);
                var scanner = new MobileBarcodeScanner();
                // The scan is awaited inside the permission callback, and a null result skips the
                // handler entirely.
                var result = await scanner.Scan();

                if (result != null)
                    activity.OnBarcodeScanned(activity, new Warehouse.Business.Devices.BarcodeScannedArgs(result.Text));
            });
        }
    }
}
