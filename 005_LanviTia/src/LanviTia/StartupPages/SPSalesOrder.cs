/*
 * Registered as a WorkBook extension, the Sales Order startup page launches through
 * BaseActivity.GetOpenOperationIntent with OperationType.SalesOrder, passing the caller's direct
 * flag unchanged.
 */
using Android.Content;
using Warehouse.Business;
using Mono.Addins;
using Warehouse.Data;

namespace LanviTia.StartupPages
{
	[Extension("/Warehouse/Presentation/WorkBook")]
	class SPSalesOrder : StartupPage
	{
		public const string CLASS_NAME = "Warehouse.AdvancedOperations.WbpSalesOrder";

		public override string Name => Translator.GetString("Sales Order");

		public override string ClassName => CLASS_NAME;

		public override Intent GetLaunchIntent(Context context, bool direct)
		{
			return Activities.BaseActivity.GetOpenOperationIntent(context, OperationType.SalesOrder, direct);
		}
	}
}
