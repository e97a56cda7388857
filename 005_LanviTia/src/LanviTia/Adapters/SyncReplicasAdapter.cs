/*
 * Lists sync replicas, showing each one's name, how long ago it last synchronized, and a tag on
 * the replica the sync client reports as current. GetView reads, by position, the list kept at
 * construction, which is also the list the base adapter was built from.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using LanviTia;

using Warehouse.Business;
using Warehouse.Sync;
using Warehouse.Sync.Common;


namespace LanviTia.Adapters
{
	class SyncReplicasAdapter : ArrayAdapter<ReplicaDescription>
	{
		readonly IList<ReplicaDescription> objects;

		public SyncReplicasAdapter(Context context, IList<ReplicaDescription> objects)
			: base(context, global::Android.Resource.Layout.SimpleListItem1, objects)
		{
			this.objects = objects;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if(convertView == null)
			{
				var inflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate(Resource.Layout.DouImageListItem, null);
			}

			ReplicaDescription replica = objects[position];

			ImageView imageView = convertView.FindViewById<ImageView>(Resource.Id.imageView1);
			imageView.SetImageResource(Resource.Drawable.database);
			imageView.MakeDark(convertView.Context);
			convertView.FindViewById<TextView>(Resource.Id.textView1).Text = replica.Name;
			// The last sync timestamp is converted to local time before it is compared with the
			// sync client's current time. A null timestamp shows the never-synchronized text
			// instead.
			convertView.FindViewById<TextView>(Resource.Id.textView3).Text = replica.LastSyncTimestamp != null
				? Translator.GetString("Last sync:") + " " + Translator.ToFriendlyTimeAgoString(replica.LastSyncTimestamp.Value.ToLocalTime(), SyncClient.Now)
				: Translator.GetString("Never synchronized", "Database");

			var textView2 = convertView.FindViewById<TextView>(Resource.Id.textView2);
			Guid? currentReplicaId = SyncClient.CurrentReplicaId;
			// When no current replica id is set, no row is tagged.
			if(currentReplicaId != null && replica.Id == currentReplicaId)
			{
				textView2.Text = Translator.GetString("current database");
				textView2.Visibility = ViewStates.Visible;
			}
			else
			{
				textView2.Visibility = ViewStates.Gone;
			}

			return convertView;
		}
	}
}
