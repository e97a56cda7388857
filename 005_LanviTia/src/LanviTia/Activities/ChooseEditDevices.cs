/*
 * Shows every device in a list and serves either as a picker or as an editor screen. When another
 * activity started it for a result, tapping a row returns that device's id and closes the screen.
 * Otherwise a tap or a long-press opens the editor, and a long-press can also delete. Each action
 * is gated by restriction-tree keys. After a successful add or edit, the list is reloaded and the
 * hardware is reinitialized with the previous and the new device.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/device")]
	class ChooseEditDevices : BaseListActivity
	{
		private List<Device> devices;

		private const int REQUEST_NEW_ENTITY = 1;
		private const int REQUEST_EDIT_ENTITY = 2;

		/// <summary>
		/// Holds the device that was chosen for editing, so that after the editor returns, the
		/// hardware can be reinitialized from the old settings to the new ones.
		/// </summary>
		private Device oldDevice;

		protected override string PageName
		{
			get { return "Choose Edit Devices"; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			OnCreateNavigated(bundle);
			if (AutoLoginUser())
				return;

			Title = Translator.GetString("Devices");
			RefreshModelAndAdapterInBackground();

			livBaseList.ItemLongClick += livBaseList_ItemLongClick;

			// Without the "new" permission the add button is removed entirely, not just disabled.
			btnFab.Visibility = BusinessDomain.RestrictionTree.HasAccess("mnuEditDevicesbtnNew") ? ViewStates.Visible : ViewStates.Gone;
		}

		protected override void OnBtnFabClicked(object sender, EventArgs e)
		{
			StartActivityForResult(typeof(EditNewDevice), REQUEST_NEW_ENTITY);
		}

		protected override void OnListItemClick(ListView l, View v, int position, long id)
		{
			var device = devices[position];
			// CallingActivity is set only when this screen was started for a result, so in that
			// case it acts as a picker.
			if (CallingActivity != null)
			{
				var data = new Intent();
				data.PutExtra("deviceId", device.Id);
				SetResult(Result.Ok, data);
				Finish();
			}
			else
			{
				if (BusinessDomain.RestrictionTree.HasAccess("mnuEditDevicesbtnEdit"))
				{
					oldDevice = device;
					var intent = new Intent(this, typeof(EditNewDevice));
					intent.PutExtra("deviceId", device.Id);
					StartActivityForResult(intent, REQUEST_EDIT_ENTITY);
				}
			}
		}

		private void livBaseList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			var actions = new List<KeyValuePair<int, string>>();

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditDevicesbtnEdit"))
				actions.Add(new KeyValuePair<int, string>(Resource.Drawable.edit, Translator.GetString("Edit")));

			if (BusinessDomain.RestrictionTree.HasAccess("mnuEditDevicesbtnDelete"))
				actions.Add(new KeyValuePair<int, string>(Resource.Drawable.delete, Translator.GetString("Delete")));

			// If the user has neither the edit nor the delete permission, no dialog is shown.
			if (actions.Count == 0)
				return;

			// The adapter is captured now, so the delete confirmation removes the row from the
			// adapter that was shown at long-press time.
			var adapter = (global::LanviTia.Adapters.DevicesAdapter)ListAdapter;
			new AlertDialog.Builder(this).SetTitle(devices[e.Position].Name).SetAdapter(new global::LanviTia.Adapters.BasicActionsAdapter(this, actions.ToArray()), (o, args) =>
				{
					// args.Which indexes the actions list in the order it was built, and the
					// drawable id doubles as the action id.
					switch (actions[args.Which].Key)
					{
						case Resource.Drawable.delete:
							new AlertDialog.Builder(this).SetMessage(Translator.GetString("Are you sure you want to delete this device?"))
								.SetPositiveButton(Translator.GetString("Yes"), (o1, args1) =>
								{
									adapter.RemoveEntity(e.Position);
								})
								.SetNegativeButton(Translator.GetString("No"), (o1, args1) => { })
								.Show();
							break;
						case Resource.Drawable.edit:
							oldDevice = devices[e.Position];
							var intent = new Intent(this, typeof(EditNewDevice));
							intent.PutExtra("deviceId", oldDevice.Id);
							StartActivityForResult(intent, REQUEST_EDIT_ENTITY);
							break;
					}
				})
				.Show();
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode != Result.Ok)
				return;

			// The list is reloaded before the lookup, so the saved device is found among fresh
			// data. A missing extra defaults to -1, which matches nothing and skips
			// reinitialization.
			RefreshModelAndAdapterInBackground(() =>
				{
					long deviceId = data.GetLongExtra("deviceId", -1);
					var newDevice = devices.FirstOrDefault(d => d.Id == deviceId);
					if (newDevice == null)
						return;
					switch (requestCode)
					{
						case REQUEST_NEW_ENTITY:
							// A newly added device has no previous settings, so null is passed as
							// the old device.
							ApplicationDomain.ReinitializeHardware(null, newDevice);
							break;
						case REQUEST_EDIT_ENTITY:
							ApplicationDomain.ReinitializeHardware(oldDevice, newDevice);
							break;
					}
				});
		}


		protected override void RefreshModel()
		{
			devices = Device.GetAll().ToList();
		}

		protected override int GetModelCount()
		{
			return devices.Count;
		}

		protected override void SetEmptyAdapter()
		{
			ApplicationDomain.Invoke(() => { ListAdapter = new global::LanviTia.Adapters.DevicesAdapter(this, Android.Resource.Layout.SimpleListItem1, new Device[0]); });
		}

		protected override void RefreshAdapter(bool modelRefreshed)
		{
			ApplicationDomain.Invoke(() => { ListAdapter = new global::LanviTia.Adapters.DevicesAdapter(this, Android.Resource.Layout.SimpleListItem1, devices); });
		}
	}
}
