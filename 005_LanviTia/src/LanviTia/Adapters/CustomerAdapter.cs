/*
 * Shows customer entries in two-line rows. The left side gives the customer text and the operation
 * number. The right side shows the operator name and the guest count, each depending on a flag
 * fixed at construction. The model is read on every request, and model exceptions are treated as
 * an empty list or a blank row.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Warehouse.Business.Operations;
using Android.Views;
using Warehouse.Business;
using Warehouse.TouchScreen;

namespace LanviTia.Adapters
{
	class CustomerAdapter : BaseAdapter<Customer>
	{
		readonly Context context;
		readonly Warehouse.Data.Model.IListModel<Customer> objects;
		/// <summary>
		/// Flags chosen by the creator. When one is false, its right-hand view is hidden rather
		/// than left showing text from a recycled row.
		/// </summary>
		readonly bool showOperators;
		readonly bool showGuestsCount;

		public CustomerAdapter(Context context, Warehouse.Data.Model.IListModel<Customer> objects, bool showOperators, bool showGuestsCount)
		{
			this.context = context;
			this.objects = objects;
			this.showOperators = showOperators;
			this.showGuestsCount = showGuestsCount;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// re-use the convert view if it exists, else inflate the card layout file 
			if (convertView == null)
			{
				LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
#pragma warning disable 618
				convertView = inflater.Inflate(Resource.Layout.general_title_subtitle_listitem, null);
#pragma warning restore 618
			}

			Customer customer;
			// A failing or too-short model returns the view unchanged instead of throwing into the
			// list view.
			try
			{
				if (objects.Count <= position)
					return convertView;
				customer = objects[position];
			}
			catch (Exception)
			{
				return convertView;
			}

			LinearLayout layout = (LinearLayout)convertView;
			layout.FindViewById<TextView>(Resource.Id.textView1).Text = customer.CustomerText;
			// The operation number text is prefixed with "#", so number 12 shows as "#12".
			layout.FindViewById<TextView>(Resource.Id.textView2).Text = "#" + customer.OperationNumberText;

			TextView t = layout.FindViewById<TextView>(Resource.Id.textView1Right);
			if (showOperators)
			{
				t.Visibility = ViewStates.Visible;
				t.Text = Translator.GetString("Operator:") + " " + customer.OperatorText;
			}
			else
				t.Visibility = ViewStates.Gone;

			t = layout.FindViewById<TextView>(Resource.Id.textView2Right);
			if (showGuestsCount)
			{
				t.Visibility = ViewStates.Visible;
				t.Text = customer.NumberOfPeople.ToString() + " " + Translator.GetString("guests");
			}
			else
				t.Visibility = ViewStates.Gone;

			return convertView;
		}

		public override int Count
		{
			get
			{
				try
				{
					// Exceptions from the model count give 0 rows.
					return objects.Count;
				}
				catch (Exception)
				{
					return 0;
				}
			}
		}

		public override Customer this[int position]
		{
			get
			{
				// Unlike GetView, the indexer has no guard and lets model exceptions reach the
				// caller.
				return objects[position];
			}
		}
	}
}
