using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;

namespace LanviTia.Adapters
{
    /// <summary>
    /// Partner rows (name, code, city and address, phone) of the partner chooser.
    /// </summary>
    internal class PartnerAdapter : BaseAdapter<Partner>
    {
        private readonly Context context;
        private readonly IListModel<Partner> objects;
        private readonly List<int> removedPositions = new List<int>();

        public PartnerAdapter(Context context, IListModel<Partner> objects)
        {
            this.context = context;
            this.objects = objects;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                convertView = inflater.Inflate(Resource.Layout.general_title_subtitle_listitem, null);
            }

            Partner partner;
            // The model may change while the list draws; a row that cannot be read stays as it is.
            try
            {
                position = GetInternalPosition(position);
                if (objects.Count <= position)
                    return convertView;
                partner = objects[position];
            }
            catch (Exception)
            {
                return convertView;
            }

            var layout = (LinearLayout)convertView;
            layout.FindViewById<TextView>(Resource.Id.textView1).Text = partner.Name;
            SetText(layout, Resource.Id.textView1Right, partner.Code);
            SetText(layout, Resource.Id.textView2, string.Join(", ", new[] { partner.City, partner.Address }.Where(s => !string.IsNullOrWhiteSpace(s))));
            SetText(layout, Resource.Id.textView2Right, partner.Telephone);

            return convertView;
        }

        private static void SetText(View layout, int id, string text)
        {
            var view = layout.FindViewById<TextView>(id);
            view.Text = text;
            view.Visibility = string.IsNullOrWhiteSpace(text) ? ViewStates.Gone : ViewStates.Visible;
        }

        public override int Count
        {
            get
            {
                try
                {
                    return objects.Count - removedPositions.Count;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        public override Partner this[int position] => objects[GetInternalPosition(position)];

        /// <summary>
        /// Takes the partner at the visible position off the quick list of partners (the
        /// "Customer" entries of the touch-screen layout) and out of this list. The partner
        /// itself is kept.
        /// </summary>
        public void RemovePartnerEntity(int position)
        {
            position = GetInternalPosition(position);
            Partner partner = objects[position];

            foreach (var entity in Entity.Get().Where(e => e.Type == "Customer" && e.EntityId == partner.Id).ToList())
                Entity.Delete(entity.Id);

            removedPositions.Add(position);
            removedPositions.Sort();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Maps a visible position to the model position by skipping the removed rows.
        /// </summary>
        private int GetInternalPosition(int position)
        {
            foreach (int removed in removedPositions)
            {
                if (removed > position)
                    break;
                position++;
            }

            return position;
        }
    }
}
