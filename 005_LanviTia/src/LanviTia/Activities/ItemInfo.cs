/*
 * Shows one cached item on a full-screen card: its name, its sales-invoice retail price and unit,
 * an optional promotional price, and its cached image. The item id and the promo price arrive as
 * the intent extras "itemId" and "promoPrice". If the item is not found, the activity finishes
 * before any label is filled.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using LanviTia.Controls;
using System.IO;
using System.Reflection;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/barcode", WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    internal class ItemInfo : BaseActivity
    {
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.TextView lblItemName;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.TextView lblPrice;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.TextView lblMeasure;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.TextView lblDiscountPrice;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.TextView lblDiscountMeasure;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.ImageView imgItem;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.ProgressBar pgbClose;
        [AndroidView] [Obfuscation(Feature = "renaming")] private Android.Widget.Button btnClose;

        protected override string PageName => "Item Info";

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetNavigatedContentView(Resource.Layout.Activity_ItemInfo);

            SupportActionBar.Hide();
            // The auto-close countdown is started before the item lookup, so it is already running
            // even when the activity finishes at once for an unknown id.
            StartAutoClose(15, btnClose, pgbClose);

            // A missing "itemId" extra gives -1, which goes to the cache lookup like any other id;
            // only a null result ends the activity.
            var itemId = Intent.GetLongExtra("itemId", -1);
            var item = Item.Cache.GetById(itemId);
            if (item == null)
            {
                this.Finish();
                return;
            }

            // The price and measure unit shown are the item's sales-invoice values, not those of
            // any other operation type.
            var itemType = item.GetForOperationType(OperationType.SalesInvoice);

            lblItemName.Text = item.Name;
            lblPrice.Text = Currency.ToString(itemType.RetailPrice);
            lblMeasure.Text = "/ " + itemType.MUnit;

            var price = Intent.GetDoubleExtra("promoPrice", -1);
            // A negative value, including the -1 default for a missing "promoPrice", means no
            // promotion, so the strike-through is cleared and both discount labels are hidden; any
            // value of 0 or more strikes through the regular price and shows the promo, so 0
            // displays a discount price of zero.
            if (price < 0)
            {
                //--- Price
                lblPrice.PaintFlags &= ~Android.Graphics.PaintFlags.StrikeThruText;

                //--- Discount Price
                lblDiscountPrice.Visibility = Android.Views.ViewStates.Gone;
                lblDiscountMeasure.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                //--- Price
                lblPrice.PaintFlags |= Android.Graphics.PaintFlags.StrikeThruText;

                //--- Discount Price
                lblDiscountPrice.Text = Currency.ToString(price);
                // The discount line repeats the same sales-invoice unit as the regular price.
                lblDiscountMeasure.Text = "/ " + itemType.MUnit;
            }

            var image = ItemImage.Cache.Get(item.Id, 0);
            // When there is no cached image or it has no data, imgItem keeps whatever its layout
            // sets.
            var data = image?.Data;
            if (data != null)
            {
                Bitmap bitmap;
                // BitmapFactory.DecodeStream returns null for bytes it cannot decode, and that
                // null is passed on to SetImageBitmap.
                using (var stream = new MemoryStream(data))
                    bitmap = BitmapFactory.DecodeStream(stream);
                imgItem.SetImageBitmap(bitmap);
            }

            btnClose.Text = Translator.GetString("Close");

            // Runs last, after the action bar has been hidden and every view has been filled.
            EnterImmersiveMode();
        }
    }
}
