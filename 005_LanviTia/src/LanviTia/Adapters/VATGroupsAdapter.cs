/*
 * Lists VAT groups with their name and total VAT percentage, and deletes them in place. Deleted
 * groups stay in the list model, and their model indexes go into removedPositions. Count, the
 * indexer and GetView convert a visible position to a model index past them through
 * GetInternalPosition. A refused deletion is reported by a toast, worded for sales tax or VAT
 * according to the app configuration.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.Model;


namespace LanviTia.Adapters
{
	class VATGroupsAdapter : BaseAdapter<VATGroup>
	{
		readonly Context context;
		readonly IListModel<VATGroup> objects;
		/// <summary>
		/// Model indexes of deleted groups, kept sorted ascending because GetInternalPosition
		/// depends on that order.
		/// </summary>
		readonly List<int> removedPositions = new List<int>();
		
		public bool HasRemovedObjects { get { return removedPositions.Count > 0; } }

		public VATGroupsAdapter(Context context, IListModel<VATGroup> objects)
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
				convertView = inflater.Inflate(Resource.Layout.GenericListItem2, null);
			}

			int internalPosition = GetInternalPosition(position);

			VATGroup VATGroup;
			try
			{
				// An out-of-range index, or a read that throws, returns the view unchanged.
				if (objects.Count <= internalPosition)
					return convertView;

				VATGroup = objects[internalPosition];
			}
			catch (Exception)
			{
				return convertView;
			}

			var linearLayout = (LinearLayout)convertView;
			linearLayout.FindViewById<TextView>(Resource.Id.textView1).Text = VATGroup.Name;
			linearLayout.FindViewById<TextView>(Resource.Id.textView3).Text = Percent.ToString(VATGroup.TotalVatValue);
			linearLayout.FindViewById<TextView>(Resource.Id.textView2).Visibility = ViewStates.Gone;
			linearLayout.FindViewById<TextView>(Resource.Id.textView4).Visibility = ViewStates.Gone;

			return convertView;
		}

		public override int Count
		{
			get
			{
				// For example, 5 groups with 2 deleted gives 3 rows.
				return objects.Count - removedPositions.Count;
			}
		}

		public void RemoveEntity(int pos)
		{
			pos = GetInternalPosition(pos);

			VATGroup VATGroup = objects[pos];
			// A group used by items gets its own message, while the other two listed refusals
			// share one that names the group. Any other answer falls through to deletion.
			switch (VATGroup.RequestDelete(VATGroup.Id))
			{
				case DeletePermission.CurrentEntityIsUsed:
					ComponentHelper.LongToast(context, BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT
						? Translator.GetString("This tax group cannot be deleted, because it is used by items.")
						: Translator.GetString("This VAT group cannot be deleted, because it is used by items."));
					return;
				case DeletePermission.RequiredDependentDataDeletionIsNotPermitted:
				case DeletePermission.SoftDeletionIsNotPermitted:
					ComponentHelper.LongToast(context, string.Format(BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT
						? Translator.GetString("Cannot delete tax group \"{0}\"!")
						: Translator.GetString("Cannot delete VAT group \"{0}\"!"), VATGroup.Name));
					return;
			}
			VATGroup.Delete(VATGroup.Id);
			removedPositions.Add(pos);
			removedPositions.Sort();
			// Redraws the list so that rows reread their shifted positions.
			NotifyDataSetChanged();
		}

		public override VATGroup this[int position]
		{
			get
			{
				return objects[GetInternalPosition(position)];
			}
		}

		/// <summary>
		/// Each removed index at or below the running position pushes it one further. With removed
		/// indexes 0 and 2, visible positions 0 and 1 map to model indexes 1 and 3.
		/// </summary>
		private int GetInternalPosition(int position)
		{
			foreach (int value in removedPositions)
			{
				if (value > position)
					break;
				position++;
			}
			return position;
		}
	}
}
