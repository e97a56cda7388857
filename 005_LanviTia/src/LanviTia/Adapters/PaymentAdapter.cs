/*
 * Shows payments in a multi-line row. The lines are partner name, signed amount in the partners'
 * balance currency, operation type name, and operation number with date. If the app configuration
 * asks for it, the related document number and date are added. Operation type names are looked up
 * once at construction. Lines past the sixth are hidden by looking up textView7 to textView32 by
 * name through reflection, so the layout may define fewer of them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Warehouse.Business.Entities;
using Android.Views;
using Warehouse.Business;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace LanviTia.Adapters
{
	class PaymentAdapter : BaseAdapter<Payment>
	{
		/// <summary>
		/// Upper bound of the textViewN loop, so ids are looked up as far as textView32.
		/// </summary>
		private const int MAX_FIELDS_COUNT = 32;
		readonly Context context;
		readonly IListModel<Payment> objects;
		/// <summary>
		/// Translated operation type names, filled in the constructor for every enum value above
		/// zero. Other values have no entry and show as an empty line.
		/// </summary>
		readonly Dictionary<OperationType, string> lookup = new Dictionary<OperationType, string>();

		public IListModel<Payment> Model => objects;

		public override int Count => objects.Count;
		public override Payment this[int position] => objects[position];

		public PaymentAdapter(Context context, IListModel<Payment> objects)
		{
			this.context = context;
			this.objects = objects;
			foreach (OperationType op in Enum.GetValues(typeof(OperationType)))
			{
				if (op > 0)
					lookup[op] = Translator.GetOperationTypeGlobalName(op);
			}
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
				convertView = inflater.Inflate(Resource.Layout.general_3_lines_listitem, null);
#pragma warning restore 618
			}

			Payment payment;
			// A failing or too-short model returns the view unchanged.
			try
			{
				if (objects.Count <= position)
					return convertView;
				payment = objects[position];
			}
			catch (Exception)
			{
				return convertView;
			}

			LinearLayout layout = (LinearLayout)convertView;
			SetTextView(layout, Resource.Id.textView1, payment.PartnerName);
			// QuantityWithSign is converted from base currency and formatted in the currency used
			// for partner balances.
			SetTextView(layout, Resource.Id.textView2, Currency.DefaultForPartnersBalance.ToStringFromBaseCurrency(payment.QuantityWithSign, PriceType.Real));
			SetTextView(layout, Resource.Id.textView3, lookup.TryGetValue(payment.OperationType, out var ot) ? ot : string.Empty);
			SetTextView(layout, Resource.Id.textView4, Operation.GetFormattedOperationNumber(payment.OperationId) + " - " + BusinessDomain.GetFormattedDate(payment.Date));

			if (BusinessDomain.AppConfiguration.ShowDocumentInfoInPayments)
			{
				SetTextView(layout, Resource.Id.textView5, Translator.GetString("Document:"));
				SetTextView(layout, Resource.Id.textView6, Operation.GetFormattedOperationNumber(payment.DocumentNumber) + " - " + BusinessDomain.GetFormattedDate(payment.DocumentDate));
			}
			else
			{
				HideTextView(layout, Resource.Id.textView5);
				HideTextView(layout, Resource.Id.textView6);
			}

			// Hide remaining text views, since this adapter uses only six (6) lines:
			var type = typeof(Resource.Id);
			for (int iFld = 6; iFld < MAX_FIELDS_COUNT; iFld++)
			{
				// iFld runs from 6 to 31, so the names built are textView7 to textView32. A name
				// with no matching Resource.Id field is skipped.
				System.Reflection.FieldInfo fieldInfo = type.GetField("textView" + (iFld + 1).ToString());
				if (fieldInfo == null)
					continue;

				var iTextView = (int)fieldInfo.GetValue(null);
				// The pattern check skips ids that are absent from this layout or not bound to a
				// TextView.
				if (layout.FindViewById(iTextView) is TextView textView)
					textView.Visibility = ViewStates.Gone;
			}

			return convertView;
		}

		private static void SetTextView(LinearLayout layout, int viewId, string text)
		{
			var view = layout.FindViewById<TextView>(viewId);
			if (view == null)
				return;

			// A null text hides the line, while an empty string still shows it.
			if (text == null)
				view.Visibility = ViewStates.Gone;
			else
			{
				view.Text = text;
				view.Visibility = ViewStates.Visible;
			}
		}

		private static void HideTextView(LinearLayout layout, int viewId)
		{
			var view = layout.FindViewById<TextView>(viewId);
			if (view != null)
				view.Visibility = ViewStates.Gone;
		}
	}
}
