using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Payments.Processors;
using Xunit;

namespace Tests.Payments
{
    /// <summary>
    /// Card payments through each processor kind to its stand-in terminal. The tests begin behind the licence check:
    /// the processor is called directly with a cashier's prompt that stands in for the Android one.
    /// </summary>
    [Collection ( "Database" )]
    public class PaymentProcessorTests : IClassFixture<PaymentStandInFixture>
    {
        private readonly PaymentStandInFixture standIn;
        private readonly CashierPrompt prompt = new CashierPrompt ();

        public PaymentProcessorTests ( PaymentStandInFixture standIn )
        {
            this.standIn = standIn;
            PaymentUIController.Controller = prompt;
        }

        private static Payment CardPayment ( double amount )
        {
            return new Payment { OperationType = OperationType.Sale, Mode = PaymentMode.Paid, Sign = 1, TypeId = 3, Quantity = amount };
        }

        [Fact]
        public void BoricaApprovesDeclinesAndClosesTheDay ()
        {
            var processor = (Warehouse.Payments.Processors.Borica.ProcessorBorica) PaymentStandInFixture.Processor ( "Borica",
                new PaymentProcessor { SerialPort = standIn.BoricaPort, LocationId = "1", TerminalId = "7", PaymentTypeIds = new long [] { 3 } } );
            Payment approved = CardPayment ( 12.34 ), declined = CardPayment ( 5.13 );

            Assert.Equal ( PaymentProcessorResult.Approved, processor.ProcessPayment ( approved ) );
            Assert.StartsWith ( "BORCC:A", approved.TransactionNumber );
            Assert.Equal ( PaymentProcessorResult.Cancelled, processor.ProcessPayment ( declined ) );
            Assert.Contains ( "Rejected by Borica!", prompt.Warnings );
            string closed = standIn.Logged ( processor.Reconciliation );
            processor.Disconnect ();

            Assert.Contains ( "[borica] end of day, period 1: 1 payment(s), 12.34", closed );
        }

        /// <summary>The cashier's prompt: runs the processor's terminal step on a worker as the Android prompt does and keeps the warnings shown.</summary>
        private class CashierPrompt : PaymentUIController
        {
            public readonly List<string> Warnings = new List<string> ();

            public override PaymentProcessorResult ShowSwipeCardPromptAndWait ( Payment payment, Action<ManualResetEvent, Action<bool>> action, bool useOriginalQuantity = false, bool canCancel = true,
                EventHandler<CardSwipedEventArgs> cardSwiped = null, bool promptForCard = true, bool allowRetry = false )
            {
                var exitEvent = new ManualResetEvent ( false );
                bool success = false;
                var worker = new Thread ( () => action ( exitEvent, s => { success = s; exitEvent.Set (); } ) );
                worker.Start ();
                worker.Join ();
                return success ? PaymentProcessorResult.Approved : PaymentProcessorResult.Cancelled;
            }

            public override void ShowSwipeCardPrompt ( Payment payment, bool useOriginalQuantity = false, bool canCancel = true, ManualResetEvent onCancel = null, EventHandler<CardSwipedEventArgs> cardSwiped = null )
            {
            }

            public override void SetSwipeCardImage ( CardImage image )
            {
            }

            public override void SetSwipeCardSumVisibility ( bool visible )
            {
            }

            public override void SetSwipeCardPromptMessage ( string message )
            {
            }

            public override void HideSwipeCardPrompt ()
            {
            }

            public override void ShowWarningMessage ( Func<string> getMessage, ErrorSeverity errorSeverity = ErrorSeverity.Error )
            {
                lock ( Warnings )
                    Warnings.Add ( getMessage () );
            }

            public override bool DisplayLicenseLimitationWarning ()
            {
                return false;
            }

            public override void ShowApplicationChipSelectionPrompt ( string [] applications, Action<int> onApplicationSelected )
            {
                onApplicationSelected ( 0 );
            }
        }
    }
}
