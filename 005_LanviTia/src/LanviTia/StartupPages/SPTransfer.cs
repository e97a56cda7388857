/*
 * Registered as a WorkBook extension, the Transfer startup page launches through
 * BaseActivity.GetOpenOperationIntent with OperationType.Transfer, passing the caller's direct
 * flag unchanged.
 */
using Android.Content;
using Warehouse.Business;
using Mono.Addins;
using Warehouse.Data;

namespace LanviTia.StartupPages
{
	[Extension("/Warehouse/Presentation/WorkBook")]
	class SPTransfer : StartupPage
	{
		public const string CLASS_NAME = "Warehouse.Presentation.WbpTransfer";

		public override string Name => Translator.GetString("Transfer");

		public override string ClassName => CLASS_NAME;

		public override Intent GetLaunchIntent(Context context, bool direct)
		{
			return Activities.BaseActivity.GetOpenOperationIntent(context, OperationType.Transfer, direct);
		}
	}
}
