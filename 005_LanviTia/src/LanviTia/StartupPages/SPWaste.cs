/*
 * Registered as a WorkBook extension, the Waste startup page launches through
 * BaseActivity.GetOpenOperationIntent with OperationType.Waste, passing the caller's direct flag
 * unchanged.
 */
using Android.Content;
using Warehouse.Business;
using Mono.Addins;
using Warehouse.Data;

namespace LanviTia.StartupPages
{
	[Extension("/Warehouse/Presentation/WorkBook")]
	class SPWaste : StartupPage
	{
		public const string CLASS_NAME = "Warehouse.AdvancedOperations.WbpWaste";

		public override string Name => Translator.GetString("Waste");

		public override string ClassName => CLASS_NAME;

		public override Intent GetLaunchIntent(Context context, bool direct)
		{
			return Activities.BaseActivity.GetOpenOperationIntent(context, OperationType.Waste, direct);
		}
	}
}
