/*
 * Startup page for the price checker. Its launch intent opens the Root activity with the
 * doPriceChecker extra set to true. ClearTop finishes any activities above an existing Root
 * instead of stacking a new one, and the direct flag is ignored.
 */
using Android.Content;
using Warehouse.Business;
using Mono.Addins;

namespace LanviTia.StartupPages
{
	[Extension("/Warehouse/Presentation/WorkBook")]
	class SPPriceChecker : StartupPage
	{
		public override string Name => Translator.GetString("Price Checker");

		public override string ClassName => "Warehouse.Presentation.WbpPriceChecker";

		public override Intent GetLaunchIntent(Context context, bool direct)
		{
			var launchIntent = new Intent(context, typeof(Activities.Root));
			launchIntent.PutExtra("doPriceChecker", true);
			launchIntent.AddFlags(ActivityFlags.ClearTop);
			return launchIntent;
		}
	}
}
