using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace LanviTia.Adapters
{
    /// <summary>
    /// Spinner rows of values with their texts: the text is shown, the value is what the screen
    /// reads back (see ComponentHelper.Load / GetSelectedValue).
    /// </summary>
    internal class SpinnerItemAdapter : BaseAdapter
    {
        private readonly Context context;

        public List<object> ValuesList { get; }

        public List<string> TextsList { get; }

        /// <summary>
        /// Values and texts pair up by position; a missing text shows the value.
        /// </summary>
        public SpinnerItemAdapter(Context context, IEnumerable<object> values, IEnumerable<object> texts)
        {
            this.context = context;
            ValuesList = values?.ToList() ?? new List<object>();
            var textList = texts?.ToList() ?? new List<object>();
            TextsList = ValuesList.Select((v, i) => Convert.ToString(i < textList.Count ? textList[i] : v) ?? string.Empty).ToList();
        }

        public override int Count => ValuesList.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            return position >= 0 && position < TextsList.Count ? new Java.Lang.String(TextsList[position]) : null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetRow(position, convertView, parent, Android.Resource.Layout.SimpleListItem1);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetRow(position, convertView, parent, Android.Resource.Layout.SimpleDropDownItem1Line);
        }

        private View GetRow(int position, View convertView, ViewGroup parent, int layout)
        {
            var view = convertView as TextView ?? (TextView)LayoutInflater.From(context).Inflate(layout, parent, false);
            view.Text = TextsList[position];
            return view;
        }

        public object GetSelectedValue(Spinner spinner)
        {
            int position = spinner.SelectedItemPosition;
            return position >= 0 && position < ValuesList.Count ? ValuesList[position] : null;
        }

        public object GetSelectedText(Spinner spinner)
        {
            int position = spinner.SelectedItemPosition;
            return position >= 0 && position < TextsList.Count ? TextsList[position] : null;
        }

        /// <summary>
        /// The position of the value, matched by equality or else by its text form (so 5 and "5"
        /// or 5L match, as values come back from JSON); -1 when absent.
        /// </summary>
        public int GetIndexOfValue(object value)
        {
            int index = ValuesList.FindIndex(v => Equals(v, value));
            if (index >= 0)
                return index;

            string text = value?.ToString();
            return ValuesList.FindIndex(v => v?.ToString() == text);
        }
    }
}
