using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace LanviTia.Controls
{
    /// <summary>
    /// On-screen number keys that type into a TextView: digits, decimal point, + and - (the text
    /// is read as an expression), backspace, clear and enter (the dialog's positive button).
    /// </summary>
    internal class NumpadPanel : LinearLayout
    {
        private static string DecimalSeparator => CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        private readonly bool integerOnly;
        private bool replaceOnNextKey;
        private AlertDialog dialog;

        /// <summary>
        /// The TextView the keys type into.
        /// </summary>
        public TextView Target { get; set; }

        /// <param name="integerOnly">No decimal point key.</param>
        /// <param name="replaceOnFirstKey">The first digit replaces the text shown at first (e.g. a
        /// proposed amount) instead of being appended to it.</param>
        public NumpadPanel(Context context, TextView target, bool integerOnly, bool replaceOnFirstKey) : base(context)
        {
            Target = target;
            this.integerOnly = integerOnly;
            replaceOnNextKey = replaceOnFirstKey;
            Orientation = Orientation.Vertical;

            AddRow(Key("7", Resource.Id.btnNumpad7), Key("8", Resource.Id.btnNumpad8), Key("9", Resource.Id.btnNumpad9), Key("+", Resource.Id.btnNumpadPlus));
            AddRow(Key("4", Resource.Id.btnNumpad4), Key("5", Resource.Id.btnNumpad5), Key("6", Resource.Id.btnNumpad6), Key("-", Resource.Id.btnNumpadMinus));
            AddRow(Key("1", Resource.Id.btnNumpad1), Key("2", Resource.Id.btnNumpad2), Key("3", Resource.Id.btnNumpad3), Key("C", Resource.Id.btnNumpadClear));
            AddRow(integerOnly ? null : Key(DecimalSeparator, Resource.Id.btnNumpadDot), Key("0", Resource.Id.btnNumpad0), Key("\u2190", Resource.Id.btnNumpadBackspace), Key("\u21B5", Resource.Id.btnNumpadEnter));
        }

        /// <summary>
        /// The dialog whose positive button the enter key presses.
        /// </summary>
        public void SetDialog(AlertDialog alertDialog)
        {
            dialog = alertDialog;
        }

        private void AddRow(params Button[] keys)
        {
            var row = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            foreach (var key in keys)
                if (key != null)
                    row.AddView(key, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));

            AddView(row, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }

        private Button Key(string text, int id)
        {
            var button = new Button(Context) { Text = text, Id = id };
            button.Click += (sender, e) => OnKey(id, text);
            return button;
        }

        private void OnKey(int id, string text)
        {
            if (id == Resource.Id.btnNumpadEnter)
            {
                dialog?.GetButton((int)DialogButtonType.Positive)?.PerformClick();
                return;
            }

            if (Target == null)
                return;

            string current = Target.Text ?? string.Empty;
            if (id == Resource.Id.btnNumpadClear)
                current = string.Empty;
            else if (id == Resource.Id.btnNumpadBackspace)
                current = replaceOnNextKey || current.Length == 0 ? string.Empty : current.Substring(0, current.Length - 1);
            else if (replaceOnNextKey && id != Resource.Id.btnNumpadPlus && id != Resource.Id.btnNumpadMinus)
                current = id == Resource.Id.btnNumpadDot ? "0" + text : text;
            else if (id == Resource.Id.btnNumpadDot && integerOnly)
                return;
            else
                current += text;

            replaceOnNextKey = false;
            Target.Text = Normalize(current);
        }

        /// <summary>
        /// "0" for nothing, and no leading zeros before a digit ("007" is "7", "0.5" stays).
        /// </summary>
        private static string Normalize(string text)
        {
            while (text.Length > 1 && text[0] == '0' && char.IsDigit(text[1]))
                text = text.Substring(1);

            return text.Length == 0 ? "0" : text;
        }
    }
}
