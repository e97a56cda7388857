/*
 * Adds an end-of-day action, listed only in the manager report, that runs Reconciliation on every
 * loaded SybedorPay processor in turn.
 */
using System.Linq;
using Android.Content;
using Warehouse.Business;
using Warehouse.Presentation;

namespace Warehouse.Payments.Processors.Sybedor
{
	[Mono.Addins.Extension("/Warehouse/Presentation/CustomEndOfDayAction")]
	class CustomEndOfDayActionReconciliation : ICustomEndOfDayAction
	{
		public int Order => 6;
		public int Type => (int) OperationType.ReconciliationSybedorPay;

		/// <summary>
		/// Offered only when at least one SybedorPay processor is loaded, and only in the manager
		/// report.
		/// </summary>
		public bool Available => BusinessDomain.PaymentProcessors.Any(p => p is SybedorPayProcessorBase);
		public bool AvailableForOperatorReport => false;
		public bool AvailableForManagerReport => true;

		public string ActionLabel => Translator.GetString("Credit card payments reconciliation") + " - SybedorPay";
		public string ProgressMessage => Translator.GetString("Credit card payments reconciliation...");

		public void Run(long locationId, System.Action<double> onProgress)
		{
			// Progress is reported before each processor as i / count. With two processors this
			// gives 0 and then 0.5, and 1.0 is never reported here. With none loaded, nothing is
			// called.
			var processors = BusinessDomain.PaymentProcessors.OfType<SybedorPayProcessorBase>().ToList();
			for (var i = 0; i < processors.Count; i++)
			{
				onProgress((double) i / processors.Count);
				processors[i].Reconciliation();
			}
		}
	}
}
