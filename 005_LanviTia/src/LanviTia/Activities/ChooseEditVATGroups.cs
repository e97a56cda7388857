/*
 * Lists VAT groups, titled as tax groups when sales tax is configured, sorted by name and filtered
 * by the search box. From this list a group can be picked for a calling activity, opened for
 * editing, created or deleted, each gated by a RestrictionTree access key. Loading is split into
 * RefreshModel, GetModelCount, SetEmptyAdapter and RefreshAdapter, and the model field is shared
 * between them and FilterModel. A successful result from the edit screen triggers a background
 * reload.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.Widget;

using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/vatgroup")]
	internal class ChooseEditVATGroups : BaseListActivity
	{
		/// <summary>
		/// Request codes for EditNewVATGroup; OnActivityResult reloads only for these two codes and
		/// only on Result.Ok.
		/// </summary>
		private const int REQUEST_CODE_NEW_VAT_GROUP = 300;
		private const int REQUEST_CODE_EDIT_VAT_GROUP = 301;

		private IManageableListModel<VATGroup> model;

		protected override string PageName
		{
			get
			{
				return "Choose Edit VAT Groups";
			}
		}

		/// <summary>
		/// Returns whichever model RefreshModel built last, since each reload replaces the field.
		/// </summary>
		protected override Warehouse.Data.Model.IFilterable FilterModel
		{
			get
			{
				return this.model;
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			this.OnCreateNavigated(bundle);

			if (AutoLoginUser())
				return;

			this.Title = BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("Tax Groups") : Translator.GetString("VAT Groups");

			// The list loads in the background, and the long-click handler is attached separately
			// to livBaseList.
			this.RefreshModelAndAdapterInBackground();

			this.livBaseList.ItemLongClick += livBaseList_ItemLongClick;
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			this.MenuInflater.Inflate(Resource.Menu.search, menu);
			// The new-group button is hidden for users without the mnuEditVATGroupsbtnNew key.
			this.btnFab.Visibility = BusinessDomain.RestrictionTree.HasAccess("mnuEditVATGroupsbtnNew")
				? ViewStates.Visible : ViewStates.Gone;

			IMenuItem searchItem = menu.FindItem(Resource.Id.mnuSearch);
			searchItem.SetTitle(Translator.GetString("Search"));
			Android.Support.V7.Widget.SearchView searchView = searchItem.ActionView as Android.Support.V7.Widget.SearchView;
			searchView.SetOnQueryTextListener(this);

			return base.OnCreateOptionsMenu(menu);
		}

		protected override void OnBtnFabClicked(object sender, EventArgs e)
		{
			this.StartActivityForResult(typeof(EditNewVATGroup), REQUEST_CODE_NEW_VAT_GROUP);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode != Result.Ok)
				return;

			if (requestCode != REQUEST_CODE_NEW_VAT_GROUP && requestCode != REQUEST_CODE_EDIT_VAT_GROUP)
				return;

			this.RefreshModelAndAdapterInBackground();
		}

		/// <summary>
		/// Each reload builds a fresh model from VATGroup.GetAll, sorts it by Name ascending, and
		/// reapplies LastQueryText, so an active search survives a reload.
		/// </summary>
		protected override void RefreshModel()
		{
			this.model = new BindingListModel<VATGroup>(VATGroup.GetAll());
			this.model.Sort("Name", SortDirection.Ascending);
			this.model.FilterProperties.Add("Name");
			this.model.SetFilter(this.LastQueryText);
		}

		protected override int GetModelCount()
		{
			return this.model.Count;
		}

		protected override void SetEmptyAdapter()
		{
			ApplicationDomain.Invoke(
				delegate
				{
					this.ListAdapter = new LanviTia.Adapters.VATGroupsAdapter(this, new BindingListModel<VATGroup>());
				});
		}

		protected override void RefreshAdapter(bool modelRefreshed)
		{
			LanviTia.Adapters.VATGroupsAdapter adapter = this.ListAdapter as LanviTia.Adapters.VATGroupsAdapter;

			// If the current adapter reports removed objects and the model was not just rebuilt,
			// the model is reloaded before a new adapter is bound. With no adapter yet, adapter?.
			// yields null and the check is false.
			if (adapter?.HasRemovedObjects == true && !modelRefreshed)
				this.RefreshModel();

			ApplicationDomain.Invoke(
				delegate
				{
					this.ListAdapter = new LanviTia.Adapters.VATGroupsAdapter(this, this.model);
				});
		}

		protected override void OnListItemClick(ListView l, View v, int position, long id)
		{
			LanviTia.Adapters.VATGroupsAdapter adapter = (LanviTia.Adapters.VATGroupsAdapter)this.ListAdapter;
			VATGroup vatGroup = adapter[position];

			// With a caller, the chosen group's id is returned as vatGroupId. Otherwise the edit
			// screen opens only for users with the edit key, and for others a click does nothing.
			if (this.CallingActivity != null)
			{
				var intent = new Intent();
				intent.PutExtra("vatGroupId", vatGroup.Id);

				this.SetResult(Result.Ok, intent);
				this.Finish();
			}
			else if (BusinessDomain.RestrictionTree.HasAccess("mnuEditVATGroupsbtnEdit"))
			{
				var intent = new Intent(this, typeof(EditNewVATGroup));
				intent.PutExtra("vatGroupId", vatGroup.Id);

				this.StartActivityForResult(intent, REQUEST_CODE_EDIT_VAT_GROUP);
			}
		}

		/// <summary>
		/// Menu entries depend on the edit and delete keys, and no dialog appears when neither is
		/// granted. The chosen entry is found by args.Which in the same items list, so the list
		/// order must match the adapter. Delete asks for confirmation, then removes the entry at
		/// the position captured at the long click.
		/// </summary>
		private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			var items = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>>();

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditVATGroupsbtnEdit"))
				items.Add(new System.Collections.Generic.KeyValuePair<int, string>(Resource.Id.btnEdit, Translator.GetString("Edit")));

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditVATGroupsbtnDelete"))
				items.Add(new System.Collections.Generic.KeyValuePair<int, string>(Resource.Id.btnDelete, Translator.GetString("Delete")));

			if (items.Count == 0)
				return;

			LanviTia.Adapters.VATGroupsAdapter adapter = (LanviTia.Adapters.VATGroupsAdapter)this.ListAdapter;
			VATGroup vatGroup = adapter[e.Position];

			new AlertDialog.Builder(this)
				.SetTitle(vatGroup.Name)
				.SetAdapter(new LanviTia.Adapters.BasicActionsAdapter(this, items.ToArray()),
				(o, args) =>
				{
					switch (items[args.Which].Key)
					{
						case Resource.Id.btnDelete:
							new AlertDialog.Builder(this)
								.SetMessage(string.Format(BusinessDomain.AppConfiguration.UseSalesTaxInsteadOfVAT ? Translator.GetString("Do you want to delete tax group \"{0}\"?") : Translator.GetString("Do you want to delete VAT group \"{0}\"?"), vatGroup.Name))
								.SetPositiveButton(Translator.GetString("Yes"),
									(o1, args1) =>
									{
										adapter.RemoveEntity(e.Position);
									})
								.SetNegativeButton(Translator.GetString("No"),
									(o1, args1) =>
									{
									})
								.Show();
							break;

						case Resource.Id.btnEdit:
							{
								var intent = new Intent(this, typeof(EditNewVATGroup));
								intent.PutExtra("vatGroupId", vatGroup.Id);

								this.StartActivityForResult(intent, REQUEST_CODE_EDIT_VAT_GROUP);
								break;
							}
					}
				}).Show();
		}
	}
}
