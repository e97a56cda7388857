/*
 * Lists devices by name in single-label rows and lets a caller delete one by position. Deletion
 * goes through the business layer first. The row then leaves both the adapter and the backing
 * list, the hardware for that device is reinitialized, and the list redraws.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace LanviTia.Adapters
{
    internal class DevicesAdapter : ArrayAdapter<Device>
    {
        private readonly IList<Device> objects;

        public DevicesAdapter(Context context, int textViewResourceId, IList<Device> objects)
            : base(context, textViewResourceId, (IList<Device>)objects)
        {
            this.objects = objects;        
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                LayoutInflater layoutInflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
                convertView = layoutInflater.Inflate(Resource.Layout.list_row, (ViewGroup)null);
            }
            LinearLayout linearLayout = (LinearLayout)convertView;
            linearLayout.FindViewById<TextView>(Resource.Id.label).Text = this.objects[position].Name;
            return convertView;
        }

        /// <summary>
        /// pos must be a valid index into the backing list. The device is read before any removal,
        /// so the same object is deleted, removed and passed to hardware reinitialization.
        /// </summary>
        public void RemoveEntity(int pos)
        {
            var objDel = objects[pos];
            BusinessDomain.DeviceManager.DeleteDevice(objDel);
            base.Remove(objDel);
            objects.RemoveAt(pos);
            ApplicationDomain.ReinitializeHardware(objDel);
            NotifyDataSetChanged();
        }

    }
}
