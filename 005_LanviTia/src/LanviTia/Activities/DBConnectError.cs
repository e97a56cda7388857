/*
 * Shows a database connection error screen and tries to reconnect Wi‑Fi as soon as the screen is
 * created. The user can retry with the button or the Enter key, or open the database settings from
 * the menu. A retry calls DBConnect.AutoSelect in the background and starts the activity it
 * returns. A flag keeps a second retry from starting while one is running.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Data;
using Warehouse.Sync.Exchange;
using Android.Business;
using LanviTia.Controls;
using Warehouse.Sync.Common.Exchange;
using Newtonsoft.Json;

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/database")]
	class DBConnectError : BaseActivity
	{
		#region Controls

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		TextView lblMessage;

		[AndroidView]
		[Obfuscation(Feature = "renaming")]
		Button btnRetry;

		#endregion

		#region Fields

		/// <summary>
		/// Set on the UI thread before the background attempt starts and cleared inside it once
		/// AutoSelect returns, so repeated taps during an attempt are ignored.
		/// </summary>
		bool retryClicked = false;

		#endregion

		#region BaseActivit Members

		protected override String PageName
		{
			get { return "DBConnectError"; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.DataBaseConnectError);
			Title = DataHelper.ProductName;

			lblMessage.Text = Translator.GetString("The connection with database was interrupted!");
			btnRetry.Text = Translator.GetString("Retry");
			btnRetry.Click += BtnRetryClick;

			// Reconnection begins on every creation of this screen, before the user does anything.
			ApplicationDomain.TryReconnectWiFi(true);
		}

		#endregion

		#region Events

		void BtnRetryClick(object sender, EventArgs e)
		{
			if (retryClicked)
				return;

			retryClicked = true;
			// The attempt runs off the UI thread. The flag is reset whether or not an intent comes
			// back, so a failed attempt leaves retry usable again.
			ApplicationDomain.InvokeBackgroundAction(() =>
			{
				Intent intent = DBConnect.AutoSelect(this, -1);

				retryClicked = false;
				// On null, nothing is started and this screen stays open for another retry.
				if (intent != null)
					StartActivity(intent);
			}, null, 500, false);
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.DatabaseSettings, menu);

			IMenuItem itmSettings = menu.FindItem(Resource.Id.mnuSettings);
			ComponentHelper.SetTitle(itmSettings, Translator.GetString("Database"));

			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.mnuSettings:
					StartActivity(ComponentHelper.DoChangeDatabase(this));
					return true;

				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		#endregion

		#region Overrides

		public override bool DispatchKeyEvent(KeyEvent e)
		{
			// Both Enter keys act as the retry button and the event is consumed. Sender and args
			// are passed as null, and BtnRetryClick does not read them.
			if (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter)
			{
				BtnRetryClick(null, null);
				return true;
			}

			return base.DispatchKeyEvent(e);
		}

		#endregion
	}
}
