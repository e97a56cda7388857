/*
 * Lists payment processors by name and lets a row be deleted from storage and from the list
 * together.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Warehouse.Business.Entities;
using Android.Views;
using Warehouse.Business;

namespace LanviTia.Adapters
{
	class PaymentProcessorsAdapter : ArrayAdapter<PaymentProcessor>
	{
		/// <summary>
		/// The same list given to the base class; GetView indexes it by position.
		/// </summary>
		readonly IList<PaymentProcessor> objects;

		public PaymentProcessorsAdapter(Context context, int textViewResourceId, IList<PaymentProcessor> objects)
			: base(context, textViewResourceId, objects)
		{
			this.objects = objects;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// re-use the convert view if it exists, else inflate the card layout file 
			if (convertView == null)
			{
				var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
#pragma warning disable 618
				convertView = inflater.Inflate(Resource.Layout.general_listitem, null);
#pragma warning restore 618
			}

			LinearLayout layout = (LinearLayout)convertView;
			var entity = objects[position];

			var textView = layout.FindViewById<TextView>(Resource.Id.title);
			textView.Text = entity.Name;

			return convertView;
		}

		/// <summary>
		/// Deletes by id, then removes the item from the adapter's items and from the held list so
		/// both stay aligned with the rows. It then reinitializes the processors in the business
		/// layer and refreshes the view.
		/// </summary>
		public void RemoveEntity(int pos)
		{
			var o = objects[pos];
			PaymentProcessor.Delete(o.Id);
			Remove(o);
			objects.RemoveAt(pos);
			BusinessDomain.ReinitializePaymentProcessors();
			NotifyDataSetChanged();
		}
	}
}
