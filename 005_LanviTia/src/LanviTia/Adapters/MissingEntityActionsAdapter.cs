/*
 * Lists suggested actions. Each row has an icon picked from the action's icon kind, a title, an
 * optional subtitle and a column of key/value lines. When a row is drawn, the adapter subscribes
 * SuggestionOnPropertyChanged to that action's PropertyChanged.
 */
using Android.App;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Refractored.Fab;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Math = Java.Lang.Math;
using Warehouse.Business.Suggestion;

namespace LanviTia.Adapters
{
	partial class MissingEntityActionsAdapter : ArrayAdapter
	{
		/// <summary>
		/// The same array passed to the base class; GetView indexes it directly by position.
		/// </summary>
		readonly SuggestionEntity[] actions;
		readonly LayoutInflater inflater;

		public MissingEntityActionsAdapter(Context context, SuggestionEntity[] actions)
			: base(context, Resource.Layout.general_icon_title_subtitle_listitem, actions)
		{
			this.actions = actions;
			inflater = LayoutInflater.From(context);
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (convertView == null)
				convertView = inflater.Inflate(Resource.Layout.general_icon_title_subtitle_listitem, null);

			SuggestionEntity action = actions[position];
			// Removing the handler before adding it keeps at most one subscription per action from
			// this adapter, however often the row is redrawn.
			action.PropertyChanged -= SuggestionOnPropertyChanged;
			action.PropertyChanged += SuggestionOnPropertyChanged;

			int drawableId;
			switch (action.Icon)
			{
				case SuggestionEntityIcon.Add:
					drawableId = Resource.Drawable.action_add_round;
					break;
				case SuggestionEntityIcon.ReassignTo:
					drawableId = Resource.Drawable.action_transform;
					break;
				case SuggestionEntityIcon.Custom0:
					// For Custom0, the action supplies its own object, which is cast straight to a
					// drawable resource id.
					drawableId = (int)action.GetCustomIconObject();
					break;
				default:
					// Any other icon kind falls back to the delete icon.
					drawableId = Resource.Drawable.action_delete_round;
					break;
			}

			var image = convertView.FindViewById<ImageView>(Resource.Id.icon1);
			image.SetImageResource(drawableId);
			ComponentHelper.MakeDark(image, inflater.Context);

			var title = convertView.FindViewById<TextView>(Resource.Id.textViewTitle);
			title.Text = action.Title;

			// The subtitle is cleared when there is no long value, so a recycled view does not
			// keep a subtitle from an earlier row.
			if (!string.IsNullOrEmpty(action.LongValue))
			{
				title = convertView.FindViewById<TextView>(Resource.Id.subtitle);
				title.Text = action.LongValue;
				title.Visibility = ViewStates.Visible;
			}
			else
			{
				var subtitle = convertView.FindViewById<TextView>(Resource.Id.subtitle);
				subtitle.Text = string.Empty;
			}

			var elements = convertView.FindViewById<LinearLayout>(Resource.Id.valuesList);
			// Clearing first stops a recycled view from keeping value lines that belonged to
			// another action.
			elements.RemoveAllViews();
			foreach (var element in action.Values)
			{
				// Each pair becomes one line, with key and value separated by a space.
				elements.AddView(new TextView(Context)
				{
					Text = element.Key + " " + element.Value,
					Gravity = GravityFlags.CenterVertical,
					LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
				});
			}

			return convertView;
		}
	}
}
