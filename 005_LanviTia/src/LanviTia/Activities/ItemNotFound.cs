/*
 * Shows a full-screen notice that no item matches the scanned barcode, with the action bar hidden
 * and immersive mode turned on; the screen closes through the base class's auto-close routine or
 * its close button.
 */
#region Using Directives


	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.Media;
	using Android.OS;
	using Android.Provider;
	using Android.Views;
	using Android.Views.InputMethods;
	using Android.Widget;
	using Warehouse.Business;
	using Warehouse.Business.Entities;

#endregion

namespace LanviTia.Activities
{
	[Activity(Icon = "@drawable/barcode", WindowSoftInputMode = SoftInput.AdjustResize)]
	internal class ItemNotFound : BaseActivity
	{
		protected override string PageName { get { return "Item Not Found"; } }

		#region Widgets

#pragma warning disable 11414

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private TextView lblItemNotFound;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private ProgressBar pgbClose;

		[AndroidView]
		[System.Reflection.Obfuscation(Feature = "renaming")]
		private Button btnClose;

#pragma warning restore

		#endregion Widgets

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetNavigatedContentView(Resource.Layout.ItemNotFound);

			SupportActionBar.Hide();

			// The count of 5, the close button and the progress bar are handed to the auto-close
			// routine before the label and button texts are set.
			StartAutoClose(5, btnClose, pgbClose);

			lblItemNotFound.Text = Translator.GetString("No item found with this barcode!");
			btnClose.Text = Translator.GetString("Close");

			EnterImmersiveMode();
		}
	}
}
