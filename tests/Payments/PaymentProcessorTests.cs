using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Java.Interop;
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
    [Collection("Database")]
    public class PaymentProcessorTests : IClassFixture<PaymentStandInFixture>
    {
        private readonly PaymentStandInFixture standIn;
        private readonly CashierPrompt prompt = new CashierPrompt();

        public PaymentProcessorTests(PaymentStandInFixture standIn)
        {
            this.standIn = standIn;
            // The controller is static, and each test instance sets its own prompt, so Warnings
            // starts empty in every test.
            PaymentUIController.Controller = prompt;
        }

        private static Payment CardPayment(double amount)
        {
            // TypeId 3 matches PaymentTypeIds { 3 } in each processor setting, so the processor
            // takes the payment.
            return new Payment { OperationType = OperationType.Sale, Mode = PaymentMode.Paid, Sign = 1, TypeId = 3, Quantity = amount };
        }

        [Fact]
        public void BoricaApprovesDeclinesAndIsReconciledAtEndOfDay()
        {
            Payment approved = CardPayment(12.34), declined = CardPayment(5.13);
            string closed = null;
            PaymentStandInFixture.InUse("Borica", new PaymentProcessor { SerialPort = standIn.BoricaPort, LocationId = "1", TerminalId = "7", PaymentTypeIds = new long[] { 3 } }, processor =>
            {
                Assert.Equal(PaymentProcessorResult.Approved, processor.ProcessPayment(approved));
                Assert.StartsWith("BORCC:A", approved.TransactionNumber);
                Assert.Equal(PaymentProcessorResult.Cancelled, processor.ProcessPayment(declined));
                Assert.Contains("Rejected by Borica!", prompt.Warnings);
                closed = standIn.Logged(() => PaymentStandInFixture.EndOfDayAction(" - Borica"));
            });

            Assert.Contains("[borica] end of day, period 1: 1 payment(s), 12.34", closed);
        }

        [Fact]
        public void BGBankTerminalApprovesForDskBankAndDeclinesForFIBank()
        {
            // The BGBank protocol has no end-of-day message: nothing to reconcile on these terminals.
            var settings = new PaymentProcessor { SerialPort = standIn.BGBankPort, BaudRate = 9600, LocationId = "TEST0100", PaymentTypeIds = new long[] { 3 } };
            // Both processors share the same serial port. Each disconnects before the other one
            // opens it.
            PaymentProcessorBase dsk = PaymentStandInFixture.Processor("DSKBank", settings), fibank = PaymentStandInFixture.Processor("FIBank", settings);
            Payment approved = CardPayment(12.34), declined = CardPayment(5.13);

            string logged = standIn.Logged(() =>
            {
                Assert.Equal(PaymentProcessorResult.Approved, dsk.ProcessPayment(approved));
                dsk.Disconnect();
                Assert.Equal(PaymentProcessorResult.Cancelled, fibank.ProcessPayment(declined));
                fibank.Disconnect();
            });

            Assert.StartsWith("DSKCC:A", approved.TransactionNumber);
            Assert.Contains("The transaction was declined!", prompt.Warnings);
            // The amount goes out in minor units: 12.34 is sent as 1234.
            Assert.Contains("[bgbank] payment of 1234 minor units approved", logged);
            Assert.Contains("[bgbank] payment of 513 minor units declined", logged);
        }

        [Fact]
        public void BlueCash50PinpadApprovesDeclinesAndIsReconciledAtEndOfDay()
        {
            // The pinpad SDK (com.android.pinpad, 002_Com) answers through the Java stand-in: the pinpad's socket is a
            // connection to the Sybedor stand-in.
            JavaStandIn.Reset();
            const string manager = "com/android/pinpad/PinpadManager", socket = "com/android/pinpad/PinpadSocket";
            var sockets = new Dictionary<JavaStandIn, TcpClient>();
            JavaStandIn.Register(manager, "getInstance.(Landroid/content/Context;)Lcom/android/pinpad/PinpadManager;", args => new JavaStandIn(manager));
            JavaStandIn.Register(manager, "getStatus.()I", args => 1);
            JavaStandIn.Register(manager, "openPinpad.()Lcom/android/pinpad/PinpadSocket;", args =>
            {
                var opened = new JavaStandIn(socket);
                lock (sockets)
                    sockets[opened] = new TcpClient("127.0.0.1", standIn.Ports["sybedor"]);
                return opened;
            });
            // The stream and close calls act on the most recently opened socket.
            Func<TcpClient> current = () => { lock (sockets) return sockets.Last().Value; };
            // One network stream serves both as the pinpad's input and its output.
            JavaStandIn.Register(socket, "getInputStream.()Ljava/io/InputStream;", args => current().GetStream());
            JavaStandIn.Register(socket, "getOutputStream.()Ljava/io/OutputStream;", args => current().GetStream());
            JavaStandIn.Register(socket, "close.()V", args => { current().Close(); return null; });

            Payment approved = CardPayment(12.34), declined = CardPayment(5.13);
            string closed = null;
            try
            {
                PaymentStandInFixture.InUse("BlueCash50", new PaymentProcessor { PaymentTypeIds = new long[] { 3 } }, processor =>
                {
                    Assert.Equal(PaymentProcessorResult.Approved, processor.ProcessPayment(approved));
                    Assert.StartsWith("BC50:", approved.TransactionNumber);
                    // This processor reports a decline as Failed, not Cancelled. The warning list
                    // must hold exactly that one message.
                    Assert.Equal(PaymentProcessorResult.Failed, processor.ProcessPayment(declined));
                    Assert.Equal(new[] { "Отказана транзакция (5)" }, prompt.Warnings);
                    closed = standIn.Logged(() => PaymentStandInFixture.EndOfDayAction(" - SybedorPay"));
                });
            }
            finally
            {
                // The registrations are cleared even when the test fails, so other tests do not
                // see the pinpad.
                JavaStandIn.Reset();
            }

            Assert.Contains("[sybedor] end of day, period 1: 1 payment(s), 12.34", closed);
        }

        /// <summary>The cashier's prompt: runs the processor's terminal step on a worker as the Android prompt does and keeps the warnings shown.</summary>
        private class CashierPrompt : PaymentUIController
        {
            public readonly List<string> Warnings = new List<string>();

            public override PaymentProcessorResult ShowSwipeCardPromptAndWait(Payment payment, Action<ManualResetEvent, Action<bool>> action, bool useOriginalQuantity = false, bool canCancel = true,
                EventHandler<CardSwipedEventArgs> cardSwiped = null, bool promptForCard = true, bool allowRetry = false)
            {
                var exitEvent = new ManualResetEvent(false);
                bool success = false;
                // Success is only true when the action calls back with true. If the action returns
                // without calling back, the result is Cancelled.
                var worker = new Thread(() => action(exitEvent, s => { success = s; exitEvent.Set(); }));
                worker.Start();
                // Join blocks the caller until the terminal step ends, as the Android prompt's
                // wait does.
                worker.Join();
                return success ? PaymentProcessorResult.Approved : PaymentProcessorResult.Cancelled;
            }

            public override void ShowSwipeCardPrompt(Payment payment, bool useOriginalQuantity = false, bool canCancel = true, ManualResetEvent onCancel = null, EventHandler<CardSwipedEventArgs> cardSwiped = null)
            {
            }

            public override void SetSwipeCardImage(CardImage image)
            {
            }

            public override void SetSwipeCardSumVisibility(bool visible)
            {
            }

            public override void SetSwipeCardPromptMessage(string message)
            {
            }

            public override void HideSwipeCardPrompt()
            {
            }

            public override void ShowWarningMessage(Func<string> getMessage, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            {
                // Warnings can come from the worker thread.
                lock (Warnings)
                    Warnings.Add(getMessage());
            }

            public override bool DisplayLicenseLimitationWarning()
            {
                return false;
            }

            public override void ShowApplicationChipSelectionPrompt(string[] applications, Action<int> onApplicationSelected)
            {
                // The first application on the chip is always chosen.
                onApplicationSelected(0);
            }
        }
    }
}
