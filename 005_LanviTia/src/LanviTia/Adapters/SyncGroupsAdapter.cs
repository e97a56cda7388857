/*
 * Lists the sync groups of a user profile, followed by one extra licenses entry. Count is the
 * group count plus one, and GetView treats the position equal to the group count as that extra
 * last row. Every other position shows a group's name, its database count, and whether it holds
 * the current replica.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

using Warehouse.Business;
using Warehouse.Sync;
using Warehouse.Sync.Common;


namespace LanviTia.Adapters
{
	class SyncGroupsAdapter : BaseAdapter
	{
		readonly Context context;
		readonly UserProfileDescription profile;

		public SyncGroupsAdapter(Context context, UserProfileDescription profile)
		{
			this.context = context;
			this.profile = profile;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// Returns a fixed placeholder whatever the position; rows are drawn from the profile
			// in GetView, not from this item.
			return new Java.Lang.String("Dummy string");
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if(convertView == null)
			{
				var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate(Resource.Layout.DouImageListItem, null);
			}

			ImageView imageView1 = convertView.FindViewById<ImageView>(Resource.Id.imageView1);
			TextView textView1 = convertView.FindViewById<TextView>(Resource.Id.textView1);
			TextView textView3 = convertView.FindViewById<TextView>(Resource.Id.textView3);
			TextView textView2 = convertView.FindViewById<TextView>(Resource.Id.textView2);

			imageView1.MakeDark(context);

			// With 3 groups, for example, Count is 4 and position 3 is the licenses row.
			if(position == profile.Groups.Length)
			{
				imageView1.SetImageResource(Resource.Drawable.key);
				textView1.Text = Translator.GetString("My Licenses");
				textView3.Visibility = ViewStates.Gone;
				textView2.Visibility = ViewStates.Gone;
			}
			else
			{
				GroupDescription group = profile.Groups[position];
				imageView1.SetImageResource(Resource.Drawable.folder);
				textView1.Text = group.Name;
				// One replica gives "{0} database", two or more give "{0} databases", and zero
				// gives "No databases".
				textView3.Text = group.Replicas.Length > 0
					? string.Format(group.Replicas.Length > 1 ? Translator.GetString("{0} databases") : Translator.GetString("{0} database"), group.Replicas.Length)
					: Translator.GetString("No databases");
				textView3.Visibility = ViewStates.Visible;
				Guid? currentReplicaId = SyncClient.CurrentReplicaId;
				// The current-group tag shows only when a current replica id is set and one of
				// this group's replicas has that id.
				if(currentReplicaId != null && group.Replicas.Any(r => r.Id == currentReplicaId))
				{
					textView2.Text = Translator.GetString("current group");
					textView2.Visibility = ViewStates.Visible;
				}
				else
				{
					textView2.Visibility = ViewStates.Gone;
				}
			}

			return convertView;
		}

		public override int Count
		{
			get
			{
				return profile.Groups.Length + 1;
			}
		}
	}
}
