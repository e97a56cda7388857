using Warehouse.Business.Devices;

namespace Android.Business.Hardware.Sybedor.SDK
{
    /// <summary>
    /// Wraps the scanner's broadcast intents: configuration goes out through SendBroadcast, and
    /// decoded barcodes come back through an internal BarcodeScanReceiver and are re-raised as
    /// BarcodeScanned with this manager as sender.
    /// </summary>
    public class BlueCashBarcodeManager
    {
        #region Class constants

        #region Symbology Constants

        /// <summary>
        /// All barcodes
        /// </summary>
        public const int SYMBOLOGY_CODE_ALL = 0x00;

        /// <summary>
        /// Aztec code - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_AZTEC_CODE = 0x01;

        /// <summary>
        /// China postal - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_CHINA_POST = 0x02;

        /// <summary>
        /// Codabar - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_CODABAR = 0x03;

        /// <summary>
        /// Codablock A - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_CODABLOCK_A = 0x04;

        /// <summary>
        /// Codablock F - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_CODABLOCK_F = 0x05;

        /// <summary>
        /// Code11 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_CODE_11 = 0x06;

        /// <summary>
        /// Code39 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_CODE_39 = 0x07;

        /// <summary>
        /// Code93 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_CODE_93 = 0x08;

        /// <summary>
        /// Code128 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_CODE_128 = 0x09;

        /// <summary>
        /// DataMatrix - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_DATA_MATRIX = 0x0A;

        /// <summary>
        /// EAN-8/JAN-8 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_EAN_JAN_8 = 0x0B;

        /// <summary>
        /// EAN-13/JAN-13 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_EAN_JAN_13 = 0x0C;

        /// <summary>
        /// GS1-128
        /// </summary>
        public const int SYMBOLOGY_GS1_128 = 0x0D;

        /// <summary>
        /// GS1 composite
        /// </summary>
        public const int SYMBOLOGY_GS1_COMPOSITE = 0x0E;

        /// <summary>
        /// GS1 data bar omnidirectional
        /// </summary>
        public const int SYMBOLOGY_GS1_DATABAR_OMNIDIRETIONAL = 0x11;

        /// <summary>
        /// GS1 data bar limited
        /// </summary>
        public const int SYMBOLOGY_GS1_DATABAR_LIMITED = 0x10;

        /// <summary>
        /// GS1 data bar expanded
        /// </summary>
        public const int SYMBOLOGY_GS1_DATABAR_EXPANDED = 0x0F;

        /// <summary>
        /// Han Xin - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_HAN_XIN = 0x12;

        /// <summary>
        /// Interleaved 2 of 5 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_INTERLEAVED_2_5 = 0x13;

        /// <summary>
        /// Korean postal - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_KOREA_POST = 0x14;

        /// <summary>
        /// Matrix 2 of 5 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_MATRIX_2_5 = 0x15;

        /// <summary>
        /// MaxiCode - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_MAXICODE = 0x16;

        /// <summary>
        /// MSI Plessey - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_MSI_PLESSEY = 0x17;

        /// <summary>
        /// uPDF (micro PDF417) - 2D stacked barcode
        /// </summary>
        public const int SYMBOLOGY_MICRO_PDF417 = 0x18;

        /// <summary>
        /// NEC 2 of 5 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_NEC_2_5 = 0x19;

        /// <summary>
        /// PDF417 - 2D stacked barcode
        /// </summary>
        public const int SYMBOLOGY_PDF417 = 0x1A;

        /// <summary>
        /// QR code - 2D matrix barcode
        /// </summary>
        public const int SYMBOLOGY_QR_CODE = 0x1B;

        /// <summary>
        /// Straight 2 of 5 (Industrial) - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_STRAIGHT_2_5 = 0x1C;

        /// <summary>
        /// Straight 2 of 5 (IATA) - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_STRAIGHT_2_5_IATA = 0x1D;

        /// <summary>
        /// Telepen - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_TELEPEN = 0x1E;

        /// <summary>
        /// TLC 39 (Italian code) - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_TCIF_LINKED_CODE_39 = 0x1F;

        /// <summary>
        /// Trioptic code - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_TRIOPTIC_CODE = 0x20;

        /// <summary>
        /// UPC-A - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_UPC_A = 0x21;

        /// <summary>
        /// UPC-E0 - 1D barcode
        /// </summary>
        public const int SYMBOLOGY_UPC_E0 = 0x22;

        /// <summary>
        /// Max value of valid symbology identifier values range.
        /// </summary>
        public const int MAX_SYMBOLOGY = 35;

        #endregion

        #region Barcode input configurations

        /// <summary>
        /// Data from the barcode output on this interface will NOT be sent to the active client application.
        /// (It can be captured by third party application only.)
        /// </summary>
        public const string DATA_RECV_NONE = "NONE";

        /// <summary>
        /// Data from the barcode output on this interface will be sent to the client application as an intent.
        /// </summary>
        public const string DATA_RECV_BROADCAST_EVENT = "BROADCAST_EVENT";

        /// <summary>
        /// Data from the barcode output on this interface will be sent to the client application as a keyboard/keystroke event.
        /// </summary>
        public const string DATA_RECV_KEYBOARD_EVENT = "KEYBOARD_EVENT";

        /// <summary>
        /// Data from the barcode output on this interface will be sent to the client application as a keyboard/keystroke event
        /// and an intent.
        /// </summary>
        public const string DATA_RECV_KEYBOARD_BROADCAST_EVENT = "KEYBOARD/BORADCAST";

        #endregion

        #region Barcode input/output interface constants

        /// <summary>
        /// !!!! Do not change !!!! - action that identifies the barcode decoding event
        /// </summary>
        public const string SCAN_DECODING_BROADCAST = "com.xcheng.scanner.action.BARCODE_DECODING_BROADCAST";

        /// <summary>
        /// !!!! Do not change !!!! - scanned barcode identifier
        /// </summary>
        public const string SCAN_DECODING_DATA = "EXTRA_BARCODE_DECODING_DATA";

        /// <summary>
        /// !!!! Do not change !!!! - scanned barcode symbology type
        /// </summary>
        public const string SCAN_SYMBOLOGY_TYPE = "EXTRA_BARCODE_DECODING_SYMBOLE";

        #endregion

        #endregion

        /// <summary>
        /// Used for every SendBroadcast call and for registering m_scanner, so the context must
        /// stay alive while scanning is enabled.
        /// </summary>
        private readonly Android.Content.Context m_context;
        /// <summary>
        /// Created once per manager, so the same instance is registered in EnableBarcodeScanning
        /// and unregistered in DisableBarcodeScanning.
        /// </summary>
        private readonly BarcodeScanReceiver m_scanner;
        /// <summary>
        /// Backing delegate for BarcodeScanned. It is null while nobody is subscribed, which the
        /// null-conditional invoke in Scanner_BarcodeScanned relies on.
        /// </summary>
        private System.EventHandler<BarcodeScannedArgs> m_barcodeScanned;

        public BlueCashBarcodeManager(Android.Content.Context context)
        {
            m_context = context;
            m_scanner = new BarcodeScanReceiver();

            // The receiver's event is hooked once here and never unhooked. Subscribers attach to
            // BarcodeScanned, not to the receiver directly.
            m_scanner.AddBarcodeScanned(new System.EventHandler<BarcodeScannedArgs>(Scanner_BarcodeScanned));
        }


        /// <summary>
        /// Explicit accessors replace the delegate with a lock-free compare-and-swap loop, so
        /// concurrent add and remove calls cannot lose a subscriber.
        /// </summary>
        public event System.EventHandler<BarcodeScannedArgs> BarcodeScanned
        {
            add
            {
                System.EventHandler<BarcodeScannedArgs> handler = m_barcodeScanned;
                System.EventHandler<BarcodeScannedArgs> assumed;

                do
                {
                    // If another thread swapped m_barcodeScanned since it was read,
                    // CompareExchange returns that newer value, and the loop rebuilds the combined
                    // delegate from it.
                    assumed = handler;

                    System.EventHandler<BarcodeScannedArgs> temp = (System.EventHandler<BarcodeScannedArgs>)System.Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_barcodeScanned, temp, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                System.EventHandler<BarcodeScannedArgs> handler = m_barcodeScanned;
                System.EventHandler<BarcodeScannedArgs> assumed;

                do
                {
                    assumed = handler;

                    // Delegate.Remove returns null when the last handler is removed, which brings
                    // the field back to the unsubscribed state.
                    System.EventHandler<BarcodeScannedArgs> temp = (System.EventHandler<BarcodeScannedArgs>)System.Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref m_barcodeScanned, temp, assumed);
                }
                while (handler != assumed);
            }
        }

        /// <summary>
        /// Enables or disables the barcode decoder receive of trigger button presses.<br/>
        /// Usually you only need this for one or both scan keys.<br/>
        /// You can find the key codes of the scan buttons in keyevents.xml<br/>
        /// 520 = Right<br/>
        /// 521 = Left<br/>
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="keys"></param>
        public void SetTriggerStates(bool enabled, int[] keys)
        {
            // One configuration broadcast is sent per key code. An empty array sends nothing, and
            // a null array throws before any broadcast.
            for (int i = 0; i < keys.Length; i++)
            {
                Android.Content.Intent intent = new Android.Content.Intent();
                intent.SetAction("com.xcheng.scanner.action.BARCODE_CFG");
                intent.PutExtra("EXTRA_SCAN_DECODE_TRIG", keys[i]);
                intent.PutExtra("EXTRA_TRIG_MODE_ENABLE", enabled);
                // Sent without a permission or target package, so any receiver listening for this
                // action gets the request.
                m_context.SendBroadcast(intent);
            }
        }

        /// <summary>
        /// Starts a decode using the trigger identified by keycode. The same extra name is used as
        /// in SetTriggerStates.
        /// </summary>
        public void OpenBarcode(int keycode)
        {
            Android.Content.Intent intent = new Android.Content.Intent("com.xcheng.scanner.action.BARCODE_OPERATION");
            intent.PutExtra("EXTRA_SCAN_DECODE_TRIG", keycode);
            m_context.SendBroadcast(intent);
        }

        public void CloseBarcode()
        {
            Android.Content.Intent intent = new Android.Content.Intent();
            intent.SetAction("com.xcheng.scanner.action.BARCODE_CLOSE");
            m_context.SendBroadcast(intent);
        }

        /// <summary>
        /// enables/disables the specified symbology
        /// </summary>
        /// <param name="symbology"></param>
        /// <param name="enabled"></param>
        public void EnableSymbology(int symbology, bool enabled)
        {
            // The enable or disable flag picks the action string itself rather than an extra, so
            // both actions carry only the symbology index.
            Android.Content.Intent intent = new Android.Content.Intent(enabled ? "com.xcheng.scanner.action.BARCODE_ENABLEBYTYPEID_CMD" : "com.xcheng.scanner.action.BARCODE_DISABLEBYTYPEID_CMD");
            // SYMBOLOGY_CODE_ALL (0) is passed by Enable/DisableBarcodeScanning to switch every
            // symbology at once.
            intent.PutExtra("EXTRA_BARCODE_DECODING_SYMBOL_TYPE_INDEX", symbology);
            m_context.SendBroadcast(intent);
        }

        /// <summary>
        /// Has no effect. The type argument is ignored.
        /// </summary>
        public void SetBroadcastOutputType(string type) { }

        public void EnableBarcodeScanning()
        {
            // The receiver is registered before symbologies are enabled, so a decode broadcast
            // produced right after enabling is not missed. Calling this twice registers the same
            // receiver twice.
            m_context.RegisterReceiver(m_scanner, new Android.Content.IntentFilter(SCAN_DECODING_BROADCAST));
            EnableSymbology(SYMBOLOGY_CODE_ALL, true);
        }

        public void DisableBarcodeScanning()
        {
            // Decoding is switched off before the receiver is removed, so no late results are
            // lost. UnregisterReceiver throws if the receiver is not currently registered.
            EnableSymbology(SYMBOLOGY_CODE_ALL, false);
            m_context.UnregisterReceiver(m_scanner);
        }

        private void Scanner_BarcodeScanned(object sender, BarcodeScannedArgs args)
        {
            // Raised on whatever thread delivers the broadcast, with this manager as sender
            // instead of the receiver.
            m_barcodeScanned?.Invoke(this, args);
        }
    }
}
