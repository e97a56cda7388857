/*
 * End-of-day action, registered at a Mono.Addins extension point, that runs Reconciliation on each
 * configured Borica processor. It is offered only when at least one such processor exists and only
 * for the manager report.
 */
using Mono.Addins;
using Warehouse.Business;
using Warehouse.Presentation;
using System.Linq;

namespace Warehouse.Payments.Processors.Borica
{

    [Extension("/Warehouse/Presentation/CustomEndOfDayAction")]
    class CustomEndOfDayActionReconciliation : ICustomEndOfDayAction
    {

        public int Order { get { return 5; } }
        public int Type { get { return 1005; } }

        public bool Available
        {
            get { return BusinessDomain.PaymentProcessors.Any(p => p is ProcessorBorica); }
        }

        public bool AvailableForOperatorReport { get { return false; } }

        public bool AvailableForManagerReport { get { return true; } }

        public string ActionLabel
        {
            get { return Translator.GetString("Credit card payments reconciliation") + " - Borica"; }
        }

        public string ProgressMessage
        {
            get { return Translator.GetString("Credit card payments reconciliation..."); }
        }

        public void Run(long locationId, System.Action<double> onProgress)
        {
            var processors = BusinessDomain.PaymentProcessors.OfType<ProcessorBorica>().ToList();
            for (int i = 0; i < processors.Count; i++)
            { 
                // Progress is reported before each processor, so with two processors it reports 0
                // and then 0.5, never 1.
                onProgress(i / (double)processors.Count);
                processors[i].Reconciliation();
            }
        }

    }

}
