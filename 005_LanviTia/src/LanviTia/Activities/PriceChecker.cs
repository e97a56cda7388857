/*
 * Runs a price-check screen: a scanned barcode opens the item's details, or a not-found page when
 * no item matches. The action bar is hidden and the screen runs in immersive mode. The hardware
 * barcode scanner is on only between OnStart and OnStop, and each scan is handled in a background
 * action. The Exit button asks for a login, and the action bar comes back only when that login
 * succeeds.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using LanviTia.Controls;
using System;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/barcode", WindowSoftInputMode = SoftInput.AdjustPan)]
    class PriceChecker : BaseActivity
    {
        [AndroidView]
        private TextView lblScanItem;
        [AndroidView]
        private Button btnScan;
        [AndroidView]
        private Button btnExit;

        protected override String PageName
        {
            get { return "Price Checker"; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetNavigatedContentView(Resource.Layout.PriceChecker);
            Title = Translator.GetString("Price Checker");
            SupportActionBar.Hide();

            lblScanItem.Text = Translator.GetString("Scan an item to see the price");

            // The camera-scan button is shown only when the app configuration enables it; hardware
            // scans work either way.
            btnScan.Visibility = BusinessDomain.AppConfiguration.ShowScanBarcodeInPriceChecker
                                    ? ViewStates.Visible
                                    : ViewStates.Gone;
            btnScan.Text = Translator.GetString("Scan using camera");
            // The scanner is started with this activity as its host.
            btnScan.Click += ((sender, args) => BarcodeScanner.InitiateScan(this));

            btnExit.Text = Translator.GetString("Exit");
            btnExit.Click += BtnExitOnClick;
            EnterImmersiveMode();
        }

        void BtnExitOnClick(Object sender, EventArgs e)
        {
            // Runs in the background because WaitOne blocks until the login activity reports its
            // result, which would freeze the UI thread.
            Data.DataHelper.FireAndForget(() =>
            {
                var loginIntent = new Intent(this, typeof(Login));
                loginIntent.PutExtra("LoginAction", (int)Login.LoginAction.Login);
                ProxyCallStartActivityForResult(loginIntent);
                ProxyCallActivityResultEvent.WaitOne();
                // Only a successful login restores the action bar, on the UI thread; this activity
                // stays open either way.
                if (ProxyCallResultCode == Result.Ok)
                {
                    ApplicationDomain.Invoke(() => SupportActionBar.Show());
                }
            });
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Scanning is enabled only while the activity is visible, and turned off again in
            // OnStop.
            EnableBarcodeScanner();
        }

        protected override void OnStop()
        {
            base.OnStop();
            DisableBarcodeScanner();
        }

        protected internal override void OnBarcodeScanned(Object sender, Warehouse.Business.Devices.BarcodeScannedArgs e)
        {
            ApplicationDomain.InvokeBackgroundAction(() =>
            {
                var item = Item.GetByBarCode(e.Barcode);
                Intent intent;
                if (item == null)
                    intent = new Intent(this, typeof(ItemNotFound));
                else
                {
                    // Only the first active promotion in the Standard price group is used; without
                    // one, no promoPrice extra is added and ItemInfo gets only the item id.
                    var promotion = PromotionDescription.Cache.GetAllActiveByItemId(item.Id).FirstOrDefault(p => p.PriceGroup == PriceGroup.Standard);
                    intent = new Intent(this, typeof(ItemInfo));
                    intent.PutExtra("itemId", item.Id);
                    if (promotion != null)
                        intent.PutExtra("promoPrice", promotion.PromoPrice);
                    // Makes sure the item's image is in the cache before ItemInfo opens.
                    ItemImage.Cache.EnsureByIds(new ObjectsContainer<Int64, Int32, Boolean>(item.Id, 0, false));
                }
                StartVerifiedActivity(intent);
            }, waitBeforeMessage: 500);
        }
    }
}
