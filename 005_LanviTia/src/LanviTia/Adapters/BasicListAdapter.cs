/*
 * Shows a list of strings, filling one text view per row from a custom row layout instead of the
 * base adapter's built-in row layout.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using LanviTia;


namespace LanviTia.Adapters
{
	class BasicListAdapter : ArrayAdapter<string>
	{
		readonly IList<string> objects;

		public BasicListAdapter(Context context, IList<string> objects)
			: base(context, global::Android.Resource.Layout.SimpleListItem1, objects)
		{
			this.objects = objects;
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A recycled row is reused as is, and a new row is inflated only when none is passed
			// in.
			if (convertView == null)
			{
				var inflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate(Resource.Layout.TextOnlyListItem, null);
			}

			var linearLayout = (LinearLayout)convertView;
			linearLayout.FindViewById<TextView>(Resource.Id.textView1).Text = objects[position];

			return convertView;
		}
	}
}
