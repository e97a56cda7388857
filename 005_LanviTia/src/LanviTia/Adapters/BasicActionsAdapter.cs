/*
 * Shows a list of actions, each a pair of drawable resource id and label text, as rows with a
 * tinted icon and a caption. The array goes to the base adapter for the row count and is also kept
 * here, so rows can be bound by position and Actions lets callers map a tapped position back to
 * its pair.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace LanviTia.Adapters
{
    class BasicActionsAdapter : ArrayAdapter
    {
        public KeyValuePair<int, string>[] Actions =>
            this.actions;

        public BasicActionsAdapter(Context context, KeyValuePair<int, string>[] actions)
          : base(context, Resource.Layout.list_row, (System.Collections.IList)actions)
        { this.actions = actions; inflater = LayoutInflater.From(context); }

        public override View GetView(
          int position,
          View convertView,
          ViewGroup parent)
        {
            // Recycled rows are reused as they are, and the icon, tint and label are set again on
            // every call.
            if (convertView == null)
                convertView = inflater.Inflate(Resource.Layout.list_row, (ViewGroup)null);
            var viewById1 = convertView.FindViewById<ImageView>(Resource.Id.icon);
            viewById1.Visibility = ViewStates.Visible;
            viewById1.SetImageResource(this.actions[position].Key);
            ComponentHelper.MakeDark(viewById1, inflater.Context);
            TextView viewById2 = convertView.FindViewById<TextView>(Resource.Id.label);
            viewById2.Text = this.actions[position].Value;
            return convertView;
        }

        private readonly KeyValuePair<int, string>[] actions;
        private readonly LayoutInflater inflater;
    }
}
