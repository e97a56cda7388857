using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace LanviTia.Controls
{
    /// <summary>
    /// Asks for the quantity (and the discount) of an item picked from the item list.
    /// </summary>
    internal static class ItemSelectionNumpad
    {
        /// <summary>
        /// OK gives the pick and false; "Add and new" (when allowed) gives the pick and true, so the
        /// caller can let the user pick more; Cancel calls onCancelled.
        /// </summary>
        public static void Show(Context context, double quantity, double discount, Action<ItemSelectionInfo, bool> onSelected,
            Action onCancelled, Item item, bool showDiscount, bool allowAddAndNew)
        {
            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };

            var lblQuantity = AddValue(layout, context, Translator.GetString("Quantity:"), quantity, Resource.Id.lblNumpadQuantity);
            // Stays null when the discount is not shown; read then keeps the discount passed in.
            TextView lblDiscount = null;
            if (showDiscount)
                lblDiscount = AddValue(layout, context, Translator.GetString("Discount %:"), discount, Resource.Id.lblNumpadDiscount);

            // The first digit replaces the proposed quantity, and a decimal key is shown.
            var numpad = new NumpadPanel(context, lblQuantity, false, true);
            layout.AddView(numpad, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // A tap on a value makes it the one the numpad types into.
            lblQuantity.Click += (sender, e) => Select(numpad, lblQuantity, lblDiscount);
            if (lblDiscount != null)
                lblDiscount.Click += (sender, e) => Select(numpad, lblDiscount, lblQuantity);
            // The quantity starts as the value being typed.
            Select(numpad, lblQuantity, lblDiscount);

            Func<ItemSelectionInfo> read = () =>
            {
                // The text is checked as an expression before ParseExpression is given it.
                if (!Currency.IsValidExpression(lblQuantity.Text) || (lblDiscount != null && !Currency.IsValidExpression(lblDiscount.Text)))
                {
                    ComponentHelper.LongToast(context, Translator.GetString("Invalid value!"));
                    return null;
                }

                double qty = Currency.ParseExpression(lblQuantity.Text);
                double disc = lblDiscount == null ? discount : Currency.ParseExpression(lblDiscount.Text);
                // The quantity must be above 0 and the discount within 0 to 100: a quantity of 0
                // or a discount of 120 is refused.
                if (qty <= 0 || disc < 0 || disc > 100)
                {
                    ComponentHelper.LongToast(context, Translator.GetString("Invalid value!"));
                    return null;
                }

                return new ItemSelectionInfo { ItemId = item.Id, Quantity = qty, Discount = disc };
            };

            // Not cancellable, so the back key does not close it; only the three buttons do.
            var builder = new AlertDialog.Builder(context)
                .SetTitle(item.Name)
                .SetView(layout)
                .SetCancelable(false)
                .SetPositiveButton(Translator.GetString("OK"), (sender, e) =>
                {
                    // A button closes the dialog even when the input is refused, so a refused
                    // value ends as a cancel after the toast.
                    var info = read();
                    if (info != null)
                        onSelected(info, false);
                    else
                        onCancelled?.Invoke();
                })
                .SetNegativeButton(Translator.GetString("Cancel"), (sender, e) => onCancelled?.Invoke());

            if (allowAddAndNew)
                builder.SetNeutralButton(Translator.GetString("Add and new"), (sender, e) =>
                {
                    var info = read();
                    if (info != null)
                        onSelected(info, true);
                    else
                        onCancelled?.Invoke();
                });

            // Set after Show, so the enter key can find the dialog's positive button.
            numpad.SetDialog(builder.Show());
        }

        private static TextView AddValue(LinearLayout layout, Context context, string caption, double value, int id)
        {
            var row = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            // Width 0 with weight 1 on both cells splits the row evenly between caption and value.
            row.AddView(new TextView(context) { Text = caption }, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));

            // Formatted in the current culture, matching the numpad's decimal separator key.
            var lblValue = new TextView(context) { Id = id, Text = value.ToString(CultureInfo.CurrentCulture) };
            lblValue.SetTextSize(Android.Util.ComplexUnitType.Sp, 24);
            row.AddView(lblValue, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));

            layout.AddView(row, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            return lblValue;
        }

        private static void Select(NumpadPanel numpad, TextView selected, TextView other)
        {
            numpad.Target = selected;
            selected.SetTypeface(null, TypefaceStyle.Bold);
            // other is null when there is no discount row.
            other?.SetTypeface(null, TypefaceStyle.Normal);
        }
    }
}
