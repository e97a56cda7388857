/*
 * Lists stored certificates, each row showing issuer, expiration date, subject and friendly name
 * as four label/value pairs. Deleting a row calls the certificate's Delete method but leaves the
 * certificate in the underlying list model. The adapter instead remembers the removed model
 * indices and hides them. Count subtracts those indices, and every lookup by visible row goes
 * through GetInternalPosition to reach the model index. This way the display, the indexer and
 * RemoveEntity all agree on which certificate a row means.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Warehouse.Business.Entities;
using Android.Views;
using Android.Business.Entities;
using Warehouse.Business;

namespace LanviTia.Adapters
{
	class CertificatesAdapter : BaseAdapter<X509PersistableCert>
	{
		readonly Context context;
		readonly Warehouse.Data.Model.IListModel<X509PersistableCert> objects;
		/// <summary>
		/// Becomes true after the first successful RemoveEntity and stays true, since removed
		/// indices are never cleared.
		/// </summary>
		public bool HasRemovedObjects => removedPositions.Count > 0;
		/// <summary>
		/// Model indices of deleted certificates, kept in ascending order because
		/// GetInternalPosition stops at the first index above the position.
		/// </summary>
		readonly List<int> removedPositions = new List<int>();

		public CertificatesAdapter(Context context, Warehouse.Data.Model.IListModel<X509PersistableCert> objects)
		{
			this.context = context;
			this.objects = objects;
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

			LinearLayout layout = (LinearLayout)convertView;

			// Maps the visible row to the model index before the bounds check, so removed
			// certificates are skipped.
			position = GetInternalPosition(position);
			if (objects.Count <= position)
				return convertView;
			X509PersistableCert cert = objects[position];

			TextView t = layout.FindViewById<TextView>(Resource.Id.textView1);
			t.Text = Translator.GetString("Issuer:");
			t.Visibility = ViewStates.Visible;
			t = layout.FindViewById<TextView>(Resource.Id.textView2);
			// Puts each comma-separated part on its own line; for example "CN=A, O=B" becomes two
			// lines.
			t.Text = cert.Issuer.Replace(", ", "\n");
			t.Visibility = ViewStates.Visible;

			t = layout.FindViewById<TextView>(Resource.Id.textView3);
			t.Text = Translator.GetString("Expiration date:", "Certificate");
			t.Visibility = ViewStates.Visible;
			t = layout.FindViewById<TextView>(Resource.Id.textView4);
			t.Text = BusinessDomain.GetFormattedDateTime(cert.ExpirationDate);
			t.Visibility = ViewStates.Visible;

			t = layout.FindViewById<TextView>(Resource.Id.textView5);
			t.Text = Translator.GetString("Subject:");
			t.Visibility = ViewStates.Visible;
			t = layout.FindViewById<TextView>(Resource.Id.textView6);
			t.Text = cert.Subject.Replace(", ", "\n");
			t.Visibility = ViewStates.Visible;

			t = layout.FindViewById<TextView>(Resource.Id.textView7);
			t.Text = Translator.GetString("Friendly name:");
			t.Visibility = ViewStates.Visible;
			t = layout.FindViewById<TextView>(Resource.Id.textView8);
			t.Text = cert.FriendlyName.Replace(", ", "\n");
			t.Visibility = ViewStates.Visible;

			// Hide all other text views, since this adapter uses only eight lines:
			layout.FindViewById<TextView>(Resource.Id.textView9).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView10).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView11).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView12).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView13).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView14).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView15).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView16).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView17).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView18).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView19).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView20).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView21).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView22).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView23).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView24).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView25).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView26).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView27).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView28).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView29).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView30).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView31).Visibility = ViewStates.Gone;
			layout.FindViewById<TextView>(Resource.Id.textView32).Visibility = ViewStates.Gone;

			return convertView;
		}

		public override int Count
		{
			get
			{
				try
				{
					// Rows shown are the model count minus the removed ones; for example, 5
					// certificates with 2 removed give 3 rows. Any exception from the model yields
					// 0 rows.
					return objects.Count - removedPositions.Count;
				}
				catch (Exception)
				{
					return 0;
				}
			}
		}

		public void RemoveEntity(int pos)
		{
			// Translates the visible row to the model index first, and the model index, not the
			// row, is what gets recorded.
			pos = GetInternalPosition(pos);
			var o = objects[pos];
			// Delete runs before the index is recorded, so if it throws, the row stays visible and
			// the count is unchanged.
			o.Delete();
			removedPositions.Add(pos);
			// Sorting keeps the ascending order that GetInternalPosition relies on.
			removedPositions.Sort();
			NotifyDataSetChanged();
		}

		public override X509PersistableCert this[int position]
		{
			get
			{
				return objects[GetInternalPosition(position)];
			}
		}

		/// <summary>
		/// Walks the sorted removed indices and adds one for each removed index at or below the
		/// running position. With removed [1, 3] and visible row 2: 1 ≤ 2 gives 3, then 3 ≤ 3 gives
		/// 4, so row 2 is model index 4. Rows 0 and 1 map to 0 and 2.
		/// </summary>
		int GetInternalPosition(int position)
		{
			foreach (var r in removedPositions)
			{
				if (r > position)
					break;
				position++;
			}
			return position;
		}
	}
}
