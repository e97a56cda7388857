/*
 * Lists users and deletes them in place without reloading the list model. Deleted users stay in
 * the model, and their model indexes go into removedPositions. Count, the indexer and GetView map
 * a visible position past those indexes through GetInternalPosition.
 */
using System;
using System.Linq;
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
	class UsersAdapter : BaseAdapter<User>
	{
		readonly Context context;
		readonly IListModel<User> objects;
		/// <summary>
		/// Model indexes of deleted users, kept sorted ascending because GetInternalPosition relies
		/// on that order.
		/// </summary>
		readonly List<int> removedPositions = new List<int>();
		readonly Dictionary<UserAccessLevel, string> levelsLookup;

		public bool HasRemovedObjects { get { return removedPositions.Count > 0; } }

		public UsersAdapter(Context context, IListModel<User> objects)
		{
			this.context = context;
			this.objects = objects;
			levelsLookup = User.GetAllAccessLevels().ToDictionary(p => (UserAccessLevel)p.Key, p => p.Value);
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

			User user;
			try
			{
				// An index past the model's end, or a read that throws, leaves the row view
				// unchanged.
				if (objects.Count <= internalPosition)
					return convertView;

				user = objects[internalPosition];
			}
			catch (Exception)
			{
				return convertView;
			}

			var linearLayout = (LinearLayout)convertView;
			linearLayout.FindViewById<TextView>(Resource.Id.textView1).Text = user.Name;
			linearLayout.FindViewById<TextView>(Resource.Id.textView2).Text = levelsLookup[user.UserLevel];
			linearLayout.FindViewById<TextView>(Resource.Id.textView3).Visibility = ViewStates.Gone;
			linearLayout.FindViewById<TextView>(Resource.Id.textView4).Visibility = ViewStates.Gone;

			return convertView;
		}

		public override int Count
		{
			get
			{
				return objects.Count - removedPositions.Count;
			}
		}

		public void RemoveEntity(int pos)
		{
			// Converts to a model index first, because the removed list holds model indexes, not
			// visible positions.
			pos = GetInternalPosition(pos);

			User user = objects[pos];
			// For the three listed refusals, a toast is shown and nothing is deleted. Any other
			// answer deletes the user and hides its row.
			switch (User.RequestDelete(user.Id))
			{
				case DeletePermission.CurrentEntityIsUsed:
				case DeletePermission.RequiredDependentDataDeletionIsNotPermitted:
				case DeletePermission.SoftDeletionIsNotPermitted:
					ComponentHelper.LongToast(context, string.Format(Translator.GetString("Cannot delete user \"{0}\"!"), user.Name));
					return;
			}
			User.Delete(user.Id, true);
			removedPositions.Add(pos);
			removedPositions.Sort();
			NotifyDataSetChanged();
		}

		public override User this[int position]
		{
			get
			{
				return objects[GetInternalPosition(position)];
			}
		}

		/// <summary>
		/// Walks the sorted removed indexes, moving one model entry further for each index at or
		/// below the running position. With removed indexes 1 and 3, visible positions 0, 1 and 2
		/// map to model indexes 0, 2 and 4.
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
