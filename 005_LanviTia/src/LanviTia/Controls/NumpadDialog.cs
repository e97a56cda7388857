using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace LanviTia.Controls
{
    /// <summary>
    /// A dialog that asks for one number on the on-screen numpad.
    /// </summary>
    internal static class NumpadDialog
    {
        /// <summary>
        /// Shows the value; OK gives the entered value (an expression such as "2+3" is worked
        /// out) to onValueEntered, Cancel gives nothing.
        /// </summary>
        public static void Show(Context context, double value, Action<double> onValueEntered)
        {
            var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };

            var lblValue = new TextView(context) { Id = Resource.Id.lblNumpadValue, Text = value.ToString(CultureInfo.CurrentCulture) };
            lblValue.SetTextSize(Android.Util.ComplexUnitType.Sp, 24);
            layout.AddView(lblValue, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            var numpad = new NumpadPanel(context, lblValue, false, true);
            layout.AddView(numpad, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            var dialog = new AlertDialog.Builder(context)
                .SetView(layout)
                .SetPositiveButton(Translator.GetString("OK"), (sender, e) =>
                {
                    if (Currency.IsValidExpression(lblValue.Text))
                        onValueEntered(Currency.ParseExpression(lblValue.Text));
                    else
                        ComponentHelper.LongToast(context, Translator.GetString("Invalid value!"));
                })
                .SetNegativeButton(Translator.GetString("Cancel"), (sender, e) => { })
                .Show();

            numpad.SetDialog(dialog);
        }
    }
}
