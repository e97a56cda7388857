/*
 * Binds a list model of locations to rows with a name and an optional icon, and removes a
 * location's layout records on request. Removed rows stay in the model: their model indices are
 * kept sorted, Count subtracts them, and each view position is shifted past them. The icon is
 * chosen from two optional inputs: an entity array that marks groups, and a list of location ids
 * that have restaurant orders.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;

namespace LanviTia.Adapters
{
    class LocationAdapter : BaseAdapter<Location>
    {
        private readonly Context context;
        private readonly IListModel<Location> objects;
        private readonly Entity[] entities;
        private readonly List<long> withRestaurantOrders;
        private readonly List<int> removedPositions = new List<int>();

        public LocationAdapter(Context context, IListModel<Location> objects, Entity[] entities = null, List<long> withRestaurantOrders = null)
        {
            this.context = context;
            this.objects = objects;
            this.entities = entities;
            // A null list becomes empty, so Contains and Count can be called without checks.
            this.withRestaurantOrders = withRestaurantOrders ?? new List<long>();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                LayoutInflater layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                convertView = layoutInflater.Inflate(Resource.Layout.list_row, null);
            }
            int i = GetInternalPosition(position);
            Location obj;
            try
            {
                if (objects.Count <= i)
                    return convertView;
                obj = objects[i];
            }
            catch (System.Exception)
            {
                return convertView;
            }

            LinearLayout linearLayout = (LinearLayout)convertView;
            ImageView viewById = linearLayout.FindViewById<ImageView>(Resource.Id.icon);
            // With entities, the icon is always shown: a folder for ids listed as a LocationGroup
            // entity, otherwise a location icon that differs when the id has restaurant orders.
            // Without entities, the icon is shown only when some restaurant ids were given.
            // Otherwise its visibility is left as the layout or the recycled row has it.
            if (entities != null)
            {
                viewById.Visibility = ViewStates.Visible;
                if (entities.Any(e => e.EntityId == obj.Id && e.Type == "LocationGroup"))
                    viewById.SetImageResource(Resource.Drawable.folder);
                else
                    viewById.SetImageResource(this.withRestaurantOrders.Contains(obj.Id) ? Resource.Drawable.location_with_restaurant : Resource.Drawable.location);
            }
            else if (this.withRestaurantOrders.Count > 0)
            {
                viewById.Visibility = ViewStates.Visible;
                viewById.SetImageResource(this.withRestaurantOrders.Contains(obj.Id) ? Resource.Drawable.location_with_restaurant : Resource.Drawable.location);
            }
            ComponentHelper.MakeDark(viewById, linearLayout.Context);
            ((TextView)linearLayout.FindViewById(Resource.Id.label)).Text = obj.Name;
            return convertView;
        }

        public override int Count => this.SafeCount();

        private int SafeCount()
        {
            try
            {
                return this.objects.Count - this.removedPositions.Count;
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// pos is a view position. Deletes, when present, the LocationsGrid entity whose parent is
        /// this location and the Location or LocationGroup entity for it, then hides the row. The
        /// location object in the model is not touched here.
        /// </summary>
        public void RemoveLocationEntity(int pos)
        {
            pos = this.GetInternalPosition(pos);
            Location location = this.objects[pos];
            Entity entity = Entity.Get(true).FirstOrDefault(e => e.ParentEntityId == location.Id && e.Type == "LocationsGrid");
            if (entity != null)
                Entity.Delete(entity.Id);
            entity = Entity.Get(true).FirstOrDefault(e => e.EntityId == location.Id && (e.Type == "Location" || e.Type == "LocationGroup"));
            this.removedPositions.Add(pos);
            this.removedPositions.Sort();
            if (entity != null)
                Entity.Delete(entity.Id);
            NotifyDataSetChanged();
        }

        public override Location this[int position] => this.objects[this.GetInternalPosition(position)];

        /// <summary>
        /// Same mapping as in the items list: with removed [0], view position 0 becomes model index
        /// 1.
        /// </summary>
        private int GetInternalPosition(int position)
        {
            foreach (int removedPosition in this.removedPositions)
            {
                if (removedPosition > position)
                    break;
                ++position;
            }
            return position;
        }

    }
}
