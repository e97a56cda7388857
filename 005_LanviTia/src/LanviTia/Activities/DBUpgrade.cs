/*
 * Shows a full-screen progress screen while the database is upgraded. A background task then waits
 * for the database-connected signal and starts the activity that DBConnect.AutoSelect picks for
 * the user id passed in the "loggedUid" extra.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Data;

namespace LanviTia.Activities
{
	[Activity(NoHistory = true)]
	class DBUpgrade : Activity
	{
		bool waitForUpgrade;

		protected override void OnCreate(Bundle bundle)
		{
			Window.SetBackgroundDrawableResource(2131099802);
			base.OnCreate(bundle);
			SetContentView(2131296294);

			var label = FindViewById<TextView>(2131165541);
			label.Text = Translator.GetString("Upgrading database...");
			label.SetTextAppearance(this, 2131558570);

			FindViewById<ProgressBar>(2131165733).IndeterminateDrawable.SetColorFilter(Color.White, PorterDuff.Mode.SrcIn);
			Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

			// Only a fresh start (no saved state) waits for the upgrade, so a recreated activity
			// does not launch a second wait and a second activity.
			waitForUpgrade = bundle == null;
		}

		protected override void OnResume()
		{
			base.OnResume();

			if (!waitForUpgrade)
			{
				return;
			}

			// Cleared before the task starts so that a later resume of the same instance does not
			// queue another wait.
			waitForUpgrade = false;

			DataHelper.FireAndForget(() =>
			{
				// Blocks the background thread, not the UI thread, until the database connection
				// is signalled; the next screen is then started back on the UI thread.
				BusinessDomain.DatabaseConnectedEvent.WaitOne();
				var intent = DBConnect.AutoSelect(this, Intent.GetLongExtra("loggedUid", -1));
				RunOnUiThread(() => StartActivity(intent));
			});
		}
	}
}
