using System;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace Warehouse.Payments.Processors {
    /// <summary>
    /// Payment processors reach the UI through the static Controller, which has to be set before
    /// any prompt is shown.
    /// </summary>
    internal abstract class PaymentUIController {
        public static PaymentUIController Controller { get; set; }

        /// <summary>
        /// This blocks until the prompt finishes. The action gets an event that can be signalled to
        /// finish, plus a callback taking a bool. With promptForCard false the prompt does not ask
        /// for the card (the terminal does). With allowRetry a failed action can be run again
        /// when the cashier chooses to retry.
        /// </summary>
        public abstract PaymentProcessorResult ShowSwipeCardPromptAndWait(Payment payment,
            Action<ManualResetEvent, Action<bool>> action, bool useOriginalQuantity = false, bool canCancel = true,
            EventHandler<CardSwipedEventArgs> cardSwiped = null, bool promptForCard = true, bool allowRetry = false);

        public abstract void ShowSwipeCardPrompt(Payment payment, bool useOriginalQuantity = false,
            bool canCancel = true, ManualResetEvent onCancel = null,
            EventHandler<CardSwipedEventArgs> cardSwiped = null);

        public abstract void SetSwipeCardImage(CardImage image);

        public abstract void SetSwipeCardSumVisibility(bool visible);
        public abstract void SetSwipeCardPromptMessage(string message);
        public abstract void HideSwipeCardPrompt();

        public abstract void ShowWarningMessage(Func<string> getMessage,
            ErrorSeverity errorSeverity = ErrorSeverity.Error);

        public abstract bool DisplayLicenseLimitationWarning();

        /// <summary>
        /// The callback receives the index of the chosen entry in applications.
        /// </summary>
        public abstract void ShowApplicationChipSelectionPrompt(string[] applications,
            Action<int> onApplicationSelected);
    }
}
