/*
 * Shows the detail lines of an operation as rows with item name, note, quantity and price, plus a
 * line for expected quantity and discount, and highlights rows the caller reports as checked.
 * Stock-taking details carry their own entered and expected quantities. For other details, an
 * optional set of expected details is grouped once in the constructor into a lookup by item, unit
 * and discount. Refresh rebuilds the adapter contents from the same detail list and retries when
 * the list changes while being read.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Warehouse.Business.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace LanviTia.Adapters
{
    class OperationAdapter : ArrayAdapter
    {
        private readonly IList details;
        private readonly Func<int, bool> isItemChecked;
        private readonly bool usePriceOut;
        private readonly Dictionary<string, double> expectedQtty;
        public OperationAdapter(IList details, Context context, Func<int, bool> isItemChecked, bool usePriceOut = true,
                                IEnumerable<OperationDetail> expectedDetails = null)
            : base(context, Resource.Layout.list_items_row, details)
        {
            this.details = details;
            this.isItemChecked = isItemChecked;
            this.usePriceOut = usePriceOut;
            // Expected details that share item id, unit name and formatted discount are summed:
            // two lines for item 7 with the same unit and discount, holding 2 and 3, give 5 under
            // one key. The lookup is null when no expected details are given.
            this.expectedQtty = expectedDetails?.GroupBy(d => d.ItemId + "-" + d.MUnitName + "-" + Percent.ToString(d.Discount)).ToDictionary(d => d.Key, g => g.Sum(d => d.Quantity));
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                LayoutInflater layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
                convertView = layoutInflater.Inflate(Resource.Layout.list_items_row, null);
            }
            if (details.Count <= position)
                return convertView;
            LinearLayout layout = (LinearLayout)convertView;
            OperationDetail detail = (OperationDetail)details[position];
            StockTakingDetail stkTakeDetail = detail as StockTakingDetail;
            TextView tvItemName = layout.FindViewById<TextView>(Resource.Id.text1);
            tvItemName.Text = detail.ItemName;
            TextView tvMessage = layout.FindViewById<TextView>(Resource.Id.text2);
            if (string.IsNullOrWhiteSpace(detail.Note))
            {
                tvMessage.Visibility = ViewStates.Gone;
            }
            else
            {
                // Empty pieces between commas are dropped, so a note "a,,b" shows as "a, b".
                tvMessage.Text = string.Join(", ", detail.Note.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                tvMessage.Visibility = ViewStates.Visible;
            }
            // Uses the sale price with VAT by default, or the cost price with VAT when usePriceOut
            // is false.
            string price = usePriceOut ? 
                Warehouse.Business.Entities.Currency.ToString(detail.OriginalPriceOutPlusVAT) : 
                Warehouse.Business.Entities.Currency.ToString(detail.OriginalPriceInPlusVAT, PriceType.Cost);

            TextView tvAmount = layout.FindViewById<TextView>(Resource.Id.text3);
            double qty = stkTakeDetail?.EnteredQuantity ?? detail.Quantity;
            // A quantity of 0 or 1 shows just the price; 3 of unit kg shows as "3 kg x " followed
            // by the price. Zero-quantity rows are struck through, and the flags are cleared
            // otherwise because rows are recycled.
            tvAmount.Text = Number.IsZero(qty) || Number.IsEqualTo(qty, 1) ? price :
                string.Format("{0} {1} x {2}", qty, detail.MUnitName, price);
            if (Number.IsZero(qty))
            {
                tvItemName.PaintFlags |= PaintFlags.StrikeThruText;
                tvAmount.PaintFlags |= PaintFlags.StrikeThruText;
            }
            else
            {
                tvItemName.PaintFlags &= ~PaintFlags.StrikeThruText;
                tvAmount.PaintFlags &= ~PaintFlags.StrikeThruText;
            }
            TextView discount = layout.FindViewById<TextView>(Resource.Id.text4);
            // When expected quantities apply, the row reads like "Expected: 5 kg", with the
            // discount in front when it is not zero. A detail with no match in the lookup reads as
            // 0 expected.
            if (stkTakeDetail != null || expectedQtty != null)
            {
                double expected;
                if (stkTakeDetail != null)
                    expected = stkTakeDetail.ExpectedQuantity;
                else if (expectedQtty != null)
                    expectedQtty.TryGetValue(
                        detail.ItemId + "-" + detail.MUnitName + "-" + Percent.ToString(detail.Discount),
                        out expected);
                else
                    expected = 0;
                string strExp = string.Format("{0} {1} {2}", Translator.GetString("Expected:"),
                    expected, detail.MUnitName);
                if (!Number.IsZero(detail.Discount))
                    strExp = (detail.Discount < 0 ? "+" : string.Empty) + Percent.ToString(-detail.Discount) + ", " + strExp;
                discount.Text = strExp;
                discount.Visibility = ViewStates.Visible;
            }
            else if (Number.IsZero(detail.Discount))
            {
                discount.Visibility = ViewStates.Gone;
            }
            else
            {
                discount.Text = (detail.Discount < 0 ? "+" : string.Empty) + Percent.ToString(-detail.Discount);
                discount.Visibility = ViewStates.Visible;
            }

            // Both branches set the background and text colour, so a recycled row never keeps the
            // other state.
            if (isItemChecked(position))
            {
                convertView.SetBackgroundColor(ComponentHelper.GetColorFromAttribute(layout.Context, Resource.Attribute.selectedItemBackGroundColor));
                ComponentHelper.GetAllChildViews<TextView>(convertView).ForEach(v => v.SetTextColor(ComponentHelper.GetColorFromResource(layout.Context, Resource.Color.list_tab_text_color_pressed)));
            }
            else
            {
                convertView.SetBackgroundDrawable(null);
                ComponentHelper.GetAllChildViews<TextView>(convertView).ForEach(v => v.SetTextColor(ComponentHelper.GetColorFromResource(layout.Context, Resource.Color.list_tab_text_color_normal)));
            }
            return convertView;
        }

        /// <summary>
        /// Clears the adapter and re-adds a snapshot of the details. If that throws
        /// InvalidOperationException, as .NET enumeration does when a list changes mid-read, the
        /// error is logged and the copy is retried after 10 ms, up to five attempts in all. Other
        /// exceptions propagate.
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < 5; ++i)
            {
                try
                {
                    Clear();
                    AddAll(((IEnumerable)details).Cast<OperationDetail>().ToArray());
                    break;
                }

                catch (InvalidOperationException ex)
                {
                    ErrorHandling.LogException(ex, null, ErrorSeverity.Minor);
                    Thread.Sleep(10);
                    continue;
                }
            }
        }
    }
}
