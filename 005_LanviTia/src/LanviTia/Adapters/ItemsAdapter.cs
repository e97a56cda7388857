/*
 * Binds a list model of items to rows that show name, code, price (optionally with quantity) and
 * purchase price, and deletes items on request. Deleted rows are never taken out of the model.
 * Their model indices are kept in a sorted list, Count subtracts them, and every position from the
 * list view is shifted past them before the model is read. Which fields appear depends on the
 * constructor flag and on the logged-in user's hide settings, which are checked on every bind.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.TouchScreen;

namespace LanviTia.Adapters
{
    class ItemsAdapter : BaseAdapter<Item>
    {
        public bool HasRemovedObjects { get { return this.removedPositions.Count > 0; } }
        private readonly Context context;
        private readonly IListModel<Item> objects;
        /// <summary>
        /// Holds model indices, not view positions, of items deleted through this adapter, kept
        /// ascending so GetInternalPosition can stop early.
        /// </summary>
        private readonly List<int> removedPositions = new List<int>();
        private readonly bool showAvailability;
        private readonly PriceGroup priceGroup;

        public ItemsAdapter(Context context, IListModel<Item> objects, bool showAvailability, PriceGroup priceGroup)
        {
            this.context = context;
            this.objects = objects;
            this.showAvailability = showAvailability;
            this.priceGroup = priceGroup;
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
                convertView = layoutInflater.Inflate(Resource.Layout.list_items_row, null);
            }
            // The view position becomes a model index, and if the model has since shrunk, the row
            // is returned without being filled.
            int i = GetInternalPosition(position);
            // Any exception while filling the row is swallowed, so the row is returned with
            // whatever fields were set before the failure.
            try
            {
                if (objects.Count <= i)
                    return convertView;
                Item obj = objects[i];
                LinearLayout linearLayout = (LinearLayout)convertView;
                ((TextView)linearLayout.FindViewById(Resource.Id.text1)).Text = obj.Name;
                ((TextView)linearLayout.FindViewById(Resource.Id.text2)).Text = obj.Code;
                // Non-inventory items show an infinity sign instead of a stock count. With
                // availability shown, the text reads, for example, "5 x " followed by the
                // price-group price.
                String quantity = obj.IsNonInventory ? "∞" : obj.Quantity.ToString();
                ((TextView)linearLayout.FindViewById(Resource.Id.text3)).Text =
                    (showAvailability && !BusinessDomain.LoggedInUser.HideItemsAvailability) ?
                    (quantity + " x " + Warehouse.Business.Entities.Currency.ToString(obj.GetPriceGroupPrice(priceGroup, true))) :
                    Warehouse.Business.Entities.Currency.ToString(obj.GetPriceGroupPrice(priceGroup, true));
                if (BusinessDomain.LoggedInUser.HideItemsPurchasePrice)
                {
                    ((TextView)linearLayout.FindViewById(Resource.Id.text4)).Visibility = ViewStates.Gone;
                }
                else
                {
                    ((TextView)linearLayout.FindViewById(Resource.Id.text4)).Text = string.Format(Translator.GetString("Purchase price: {0}"), Warehouse.Business.Entities.Currency.ToString(obj.Cost, Warehouse.Business.Entities.PriceType.Cost));
                }
            }
            catch (System.Exception) { }
            return convertView;
        }

        public override int Count => this.SafeCount();

        private int SafeCount()
        {
            // If reading the model throws, the list reports zero rows.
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
        /// pos is a view position. If the business layer reports the item as used in operations, or
        /// answers with either material permission, a toast is shown and nothing changes. Any other
        /// answer deletes the item's matching Entity record, if one exists, and the item itself,
        /// then hides its row.
        /// </summary>
        public void RemoveItemEntity(int pos)
        {
            pos = this.GetInternalPosition(pos);
            Item item = this.objects[pos];

            switch (Item.RequestDelete(item.Id))
            {
                case DeletePermission.Used:
                    ComponentHelper.LongToast(this.context, string.Format(Translator.GetString("The item \"{0}\" cannot be deleted, because it is used in operations."), item.Name));
                    return;
                case DeletePermission.MaterialRequired:
                case DeletePermission.MaterialNotRequired:
                    ComponentHelper.LongToast(this.context, string.Format(Translator.GetString("Cannot delete item \"{0}\"!"), item.Name));
                    return;
            }
            Entity entity = Entity.Get(true).FirstOrDefault(e => e.EntityId == item.Id && e.Type == "Item");
            if (entity != null)
                Entity.Delete(entity.Id);
            item.Delete();
            this.removedPositions.Add(pos);
            this.removedPositions.Sort();
            NotifyDataSetChanged();
        }

        public override Item this[int position] => this.objects[this.GetInternalPosition(position)];

        /// <summary>
        /// Walks the sorted removed indices and steps past each one at or below the running
        /// position. Example: with removed [1, 3], view position 2 becomes 3 after index 1, then 4
        /// after index 3, so model index 4 is shown.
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
