using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;

namespace Warehouse.Business
{
    /// <summary>
    /// Payment processors: add-in types under "/Warehouse/Business/PaymentProcessor". One processor
    /// is created for each saved, enabled payment processor setting, of the type the setting names.
    /// </summary>
    public static partial class BusinessDomain
    {
        private const string PaymentProcessorAddinPath = "/Warehouse/Business/PaymentProcessor";
        private static List<PaymentProcessorBase> allPaymentProcessors;
        private static List<PaymentProcessorBase> paymentProcessors;

        /// <summary>
        /// One instance of every payment processor type that is installed.
        /// </summary>
        public static List<PaymentProcessorBase> AllPaymentProcessors
        {
            get
            {
                if (allPaymentProcessors == null)
                    allPaymentProcessors = Mono.Addins.ExtensionAttribute.GetAllTypes(PaymentProcessorAddinPath)
                        .Where(t => typeof(PaymentProcessorBase).IsAssignableFrom(t) && !t.IsAbstract)
                        .Select(t => (PaymentProcessorBase)Activator.CreateInstance(t))
                        .ToList();

                return allPaymentProcessors;
            }
        }

        /// <summary>
        /// The processors in use: one for each enabled payment processor setting (saved, or added by
        /// a <see cref="PaymentProcessor.InitialLoad"/> handler) whose type is installed.
        /// </summary>
        public static List<PaymentProcessorBase> PaymentProcessors
        {
            get
            {
                if (paymentProcessors == null)
                    ReinitializePaymentProcessors();

                return paymentProcessors;
            }
        }

        public static void ReinitializePaymentProcessors()
        {
            if (paymentProcessors != null)
                foreach (PaymentProcessorBase processor in paymentProcessors)
                    processor.Disconnect();

            var processors = new List<PaymentProcessorBase>();
            if (isDatabaseConnected)
                foreach (PaymentProcessor setting in PaymentProcessor.GetAll(true))
                {
                    if (!setting.Enabled)
                        continue;

                    PaymentProcessorBase installed = AllPaymentProcessors.FirstOrDefault(p => p.TypeName == setting.TypeName);
                    if (installed == null)
                        continue;

                    var processor = (PaymentProcessorBase)Activator.CreateInstance(installed.GetType(), true);
                    processor.Initialize(setting);
                    processors.Add(processor);
                }

            paymentProcessors = processors;
        }

        /// <summary>
        /// Passes a new payment to the processors in use; false when one of them did not complete it.
        /// </summary>
        public static bool OnPaymentProcessed(Payment payment)
        {
            foreach (PaymentProcessorBase processor in PaymentProcessors)
            {
                PaymentProcessorResult result = processor.ProcessPayment(payment);
                if (IsFailure(result))
                    return false;

                if (result == PaymentProcessorResult.SuccessAndBreak || result == PaymentProcessorResult.SuccessBreakAndCommit)
                    break;
            }

            return true;
        }

        public static void OnPaymentCommitted(Payment payment)
        {
            foreach (PaymentProcessorBase processor in PaymentProcessors)
                processor.PaymentCommitted(payment);
        }

        public static void OnPaymentDeleting(Payment payment)
        {
            foreach (PaymentProcessorBase processor in PaymentProcessors)
                processor.PaymentDeleting(payment);
        }

        /// <summary>
        /// A cancelled or failed payment must not be saved; every other result lets it go on.
        /// </summary>
        private static bool IsFailure(PaymentProcessorResult result)
        {
            return result == PaymentProcessorResult.Cancelled || result == PaymentProcessorResult.Failed;
        }
    }
}
