/*
 * Shows a list of Bluetooth devices. Each row gives the device name, with its address to the
 * right, and the second-line views are hidden. The adapter also enumerates its items in order, so
 * callers can walk the current devices with foreach or LINQ.
 */
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Widget;
using Android.Views;

namespace LanviTia.Adapters
{
    class BluetoothDevicesAdapter : ArrayAdapter<BluetoothDevice>, IEnumerable<BluetoothDevice>
    {
        readonly Context context;

        public BluetoothDevicesAdapter(Context context, List<BluetoothDevice> list)
            : base(context, Resource.Layout.general_title_subtitle_listitem, list)
        {
            this.context = context;
        }

        /// <summary>
        /// The row position is the id, so an id changes whenever items are inserted or removed
        /// before that row.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // re-use the convert view if it exists, else inflate the card layout file 
            if (convertView == null)
            {
                LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
#pragma warning disable 618
                // Passing a null root means the layout parameters of the layout's root are not
                // applied to the row.
                convertView = inflater.Inflate(Resource.Layout.general_title_subtitle_listitem, null);
#pragma warning restore 618
            }

            // A position at or past the item count returns the view without filling it, so a
            // recycled view keeps its earlier texts.
            if (this.Count <= position)
                return convertView;

            LinearLayout layout = (LinearLayout)convertView;
            var device = base.GetItem(position);
            layout.FindViewById<TextView>(Resource.Id.textView1).Text = device.Name;
            layout.FindViewById<TextView>(Resource.Id.textView1Right).Text = device.Address;

            layout.FindViewById<TextView>(Resource.Id.textView2).Visibility = ViewStates.Gone;
            layout.FindViewById<TextView>(Resource.Id.textView2Right).Visibility = ViewStates.Gone;
            return convertView;
        }

        public IEnumerator<BluetoothDevice> GetEnumerator()
        {
            // Reads through the base class's GetItem from 0 to Count - 1, so each step sees the
            // adapter's items as they are at that moment.
            for (int i = 0; i < this.Count; i++)
                yield return base.GetItem(i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
