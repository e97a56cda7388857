/*
 * Renders an array of hotel reservations as list rows. GetView builds an ordered list of text and
 * colour pairs from the reservation's non-blank fields. Pair i goes into the text view whose
 * Resource.Id field is named "textView" + (i + 1), found by reflection. Text views after the last
 * pair are hidden, so a recycled row shows no stale text. The payment amount given at construction
 * decides the colour of the credit limit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using ObjectWithNamedProperties = Warehouse.Data.ObjectsContainer<string, System.Nullable<Android.Graphics.Color>>;

using Model = Warehouse.AdvancedOperations.HotelLink.Model;

using Warehouse.Business;
using Warehouse.Business.Entities;


namespace LanviTia.Adapters
{
	class HotelReservationAdapter : BaseAdapter<Model.HotelReservation>
	{
		/// <summary>
		/// Upper bound on the text views probed per row; pairs beyond this count are not shown.
		/// </summary>
		const int MAX_FIELDS_COUNT = 32;

		readonly Context context;
		readonly Model.HotelReservation[] result;
		/// <summary>
		/// A credit limit below this amount is shown in red, otherwise in green.
		/// </summary>
		readonly double paymentAmount;

		public HotelReservationAdapter(Context context, Model.HotelReservation[] result, double paymentAmount)
		{
			this.context = context;
			this.result = result;
			this.paymentAmount = paymentAmount;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			Model.HotelReservation row = result[position];
			return GetView(row, convertView);
		}

		public View GetView(Model.HotelReservation reservation, View convertView)
		{
			if (convertView == null)
			{
				var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
				convertView = inflater.Inflate(Resource.Layout.LinearListItem1, null);
			}

			// Pairs are added two at a time, label then value, so they land in adjacent text
			// views. The full name gets an empty partner to keep that pairing: a reservation with
			// only Room and Company fills textView1 to textView4.
			var cells = new List<ObjectWithNamedProperties>();

			if(!String.IsNullOrWhiteSpace(reservation.Room))
			{
				cells.Add(new ObjectWithNamedProperties(Translator.GetString("Room:"), null));
				cells.Add(new ObjectWithNamedProperties(reservation.Room, null));
			}
			if(!String.IsNullOrWhiteSpace(reservation.FullName))
			{
				cells.Add(new ObjectWithNamedProperties(reservation.FullName, null));
				cells.Add(new ObjectWithNamedProperties(string.Empty, null));
			}
			if(!String.IsNullOrWhiteSpace(reservation.Event))
			{
				cells.Add(new ObjectWithNamedProperties(Translator.GetString("Event:"), null));
				cells.Add(new ObjectWithNamedProperties(reservation.Event, null));
			}
			if(!String.IsNullOrWhiteSpace(reservation.Company))
			{
				cells.Add(new ObjectWithNamedProperties(Translator.GetString("Company:"), null));
				cells.Add(new ObjectWithNamedProperties(reservation.Company, null));
			}
			if(!reservation.CanAcceptRoomCharge)
			{
				cells.Add(new ObjectWithNamedProperties(Translator.GetString("Blocked for transfers", "HotelReservation"), Color.Red));
				cells.Add(new ObjectWithNamedProperties(string.Empty, Color.Red));
			}
			if(reservation.CreditLimit != null)
			{
				// Since the comparison is strict, a limit of 100 against a payment of 150 is red,
				// and a limit equal to the payment is green.
				cells.Add(new ObjectWithNamedProperties(Translator.GetString("Credit limit:"), reservation.CreditLimit < paymentAmount ? Color.Red : Color.Green));
				cells.Add(new ObjectWithNamedProperties(Currency.ToString(reservation.CreditLimit.Value), reservation.CreditLimit < paymentAmount ? Color.Red : Color.Green));
			}

			var linearLayout = (LinearLayout)convertView;
			Type resIdsType = typeof(Resource.Id);

			int i;
			// Stops at the first missing id field or view, leaving i at the first unfilled slot
			// for the hiding loop below.
			for(i = 0; i < MAX_FIELDS_COUNT && cells.Count > i; i++)
			{
				FieldInfo textViewField = resIdsType.GetField("textView" + (i + 1).ToString());
				if(textViewField == null)
				{
					break;
				}
				int textViewId = (int)textViewField.GetValue(null);
				var textView = linearLayout.FindViewById(textViewId) as TextView;
				if(textView == null)
				{
					break;
				}

				textView.Text = cells[i].Value1;
				textView.Visibility = ViewStates.Visible;
				// With a null colour, the text colour set earlier on this view is kept.
				if(cells[i].Value2 != null)
				{
					textView.SetTextColor(cells[i].Value2.Value);
				}
			}
			// Unlike the fill loop, this loop skips a missing field or view instead of stopping,
			// so later slots up to the maximum are still hidden.
			for(; i < MAX_FIELDS_COUNT; i++)
			{
				FieldInfo textViewField = resIdsType.GetField("textView" + (i + 1).ToString());
				if(textViewField == null)
				{
					continue;
				}
				int textViewId = (int)textViewField.GetValue(null);
				var textView = linearLayout.FindViewById(textViewId) as TextView;
				if(textView == null)
				{
					continue;
				}
				textView.Visibility = ViewStates.Gone;
			}

			return convertView;
		}

		public override int Count
		{
			get
			{
				return result.Length;
			}
		}

		public override Model.HotelReservation this[int position]
		{
			get
			{
				return result[position];
			}
		}
	}
}
