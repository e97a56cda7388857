/*
 * Lists the locations of one sync group, showing each location's name and the name of the replica
 * that manages it. The manager's name is resolved against the same group's replicas. GetView
 * indexes the group's Locations directly rather than the base adapter's items.
 */
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

using Warehouse.Business;
using Warehouse.Sync.Common;


namespace LanviTia.Adapters
{
	class SyncLocationsAdapter : ArrayAdapter<LocationDescription>
	{
		readonly GroupDescription groupDescription;

		public SyncLocationsAdapter(Context context, GroupDescription groupDescription)
			: base(context, global::Android.Resource.Layout.SimpleListItem1, groupDescription.Locations)
		{
			this.groupDescription = groupDescription;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (convertView == null)
			{
				var inflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate(Resource.Layout.DouImageListItem, null);
			}

			// Position is an index into the group's Locations, the same array the base adapter was
			// built from.
			LocationDescription location = groupDescription.Locations[position];

			ImageView imageView = convertView.FindViewById<ImageView>(Resource.Id.imageView1);
			imageView.SetImageResource(Resource.Drawable.boxes2);
			imageView.MakeDark(convertView.Context);

			// A manager id that matches no replica in the group is named "SeldaNex" when it
			// equals the cloud replica id, otherwise "Unknown".
			var replica = groupDescription.Replicas.FirstOrDefault(r => r.Id == location.ManagedByReplicaId);
			string managedByReplicaName;
			if (replica != null)
				managedByReplicaName = replica.Name;
			else if (location.ManagedByReplicaId == ReplicaDescription.SeldaNexReplicaId)
				managedByReplicaName = "SeldaNex";
			else
				managedByReplicaName = "Unknown";

			// textView1 shows the location name, textView3 a fixed label, and textView4 the
			// resolved manager name.
			convertView.FindViewById<TextView>(Resource.Id.textView1).Text = location.Name;
			convertView.FindViewById<TextView>(Resource.Id.textView3).Text = Translator.GetString("Managed by:");
			convertView.FindViewById<TextView>(Resource.Id.textView4).Text = managedByReplicaName;

			return convertView;
		}
	}
}
