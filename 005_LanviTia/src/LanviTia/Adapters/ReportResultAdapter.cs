/*
 * Shows the rows of a report query result as list rows. For each row, the result's cell view model
 * turns the row into strings. These fill text views found by reflection on Resource.Id names
 * "textView1", "textView2" and so on, and text views after the last string are hidden. Count and
 * the indexer read the same row collection as GetView.
 */
using System;
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;

using Warehouse.Data;

using Android.Business.Reporting;


namespace LanviTia.Adapters
{
	class ReportResultAdapter : BaseAdapter<Warehouse.Data.Model.LazyTableDataRow>
	{
		private const int MAX_FIELDS_COUNT = 32;

		readonly AndroidDataQueryResult result;
		readonly Context context;

		public ReportResultAdapter(AndroidDataQueryResult result, Context context)
		{
			this.result = result;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			Warehouse.Data.Model.LazyTableDataRow row = result.Result[position];
			return GetView(row, convertView);
		}

		public View GetView(Warehouse.Data.Model.LazyTableDataRow row, View convertView)
		{
			if (convertView == null)
			{
				var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate(Resource.Layout.LinearListItem1, null);
			}

			var linearLayout = (LinearLayout)convertView;
			string[] cells;
			// If formatting the row throws, the row is drawn with no cells, so all its text views
			// are hidden and the exception does not reach the list.
			try
			{
				cells = result.CellViewModel(row);
			}
			catch (Exception)
			{
				cells = new string[0];
			}
			
			Type resIdsType = typeof(Resource.Id);
			int i;
			for (i = 0; i < MAX_FIELDS_COUNT && cells.Length > i; i++)
			{
				FieldInfo textViewField = resIdsType.GetField("textView" + (i + 1));
				if (textViewField == null)
					break;
				int textViewId = (int)textViewField.GetValue(null);
				var textView = linearLayout.FindViewById(textViewId) as TextView;
				if (textView == null)
					break;

				textView.Text = cells[i];
				textView.Visibility = ViewStates.Visible;
			}
			// Starts where the fill loop stopped and hides the rest, so a recycled view shows none
			// of the cells of a longer earlier row.
			for(; i < MAX_FIELDS_COUNT; i++)
			{
				FieldInfo textViewField = resIdsType.GetField("textView" + (i + 1));
				if (textViewField == null)
					continue;
				int textViewId = (int)textViewField.GetValue(null);
				var textView = linearLayout.FindViewById(textViewId) as TextView;
				if (textView == null)
					continue;
				textView.Visibility = ViewStates.Gone;
			}

			return convertView;
		}

		public override int Count
		{
			get
			{
				return result.Result.Count;
			}
		}

		public override Warehouse.Data.Model.LazyTableDataRow this[int position]
		{
			get
			{
				return result.Result[position];
			}
		}

	}
}
