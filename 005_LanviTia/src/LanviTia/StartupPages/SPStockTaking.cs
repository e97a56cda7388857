/*
 * Registered as a WorkBook extension, the Stock-taking startup page launches through
 * BaseActivity.GetOpenOperationIntent with OperationType.StockTaking, passing the caller's direct
 * flag unchanged.
 */
using Android.Content;
using Warehouse.Business;
using Mono.Addins;
using Warehouse.Data;

namespace LanviTia.StartupPages
{
	[Extension("/Warehouse/Presentation/WorkBook")]
	class SPStockTaking : StartupPage
	{
		public const string CLASS_NAME = "Warehouse.Presentation.WbpStockTaking";

		public override string Name => Translator.GetString("Stock-taking");

		public override string ClassName => CLASS_NAME;

		public override Intent GetLaunchIntent(Context context, bool direct)
		{
			return Activities.BaseActivity.GetOpenOperationIntent(context, OperationType.StockTaking, direct);
		}
	}
}
