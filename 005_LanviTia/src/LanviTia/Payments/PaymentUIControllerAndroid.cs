/*
 * Android side of the payment UI controller, covering card prompts, the card application chooser,
 * warnings and the license notice. ShowSwipeCardPromptAndWait builds its own alert dialog and
 * blocks until the payment action ends or is canceled. ShowSwipeCardPrompt, the Set methods and
 * HideSwipeCardPrompt instead drive the SwipeCard activity through its static Instance. UI changes
 * are marshaled with RunOnUiThread. The backgroundActionTimerWasRunning field carries the
 * hidden-dialog state to the later point that restarts the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Payments.Processors;
using LanviTia.Activities;
using LanviTia.Adapters;
using Android.Content;
using Warehouse.Business.Devices;
using Android.App;
using System.Linq;

namespace LanviTia.Payments
{
    internal class PaymentUIControllerAndroid : PaymentUIController
    {
        /// <summary>
        /// Written by ShowSwipeCardPrompt and ShowApplicationChipSelectionPrompt and read by
        /// HideSwipeCardPrompt and the chip selection click. A later write replaces an earlier one.
        /// </summary>
        private bool backgroundActionTimerWasRunning;

        public static void Configure()
        {
            // Repeated calls keep the controller already installed.
            if (Controller is PaymentUIControllerAndroid)
            {
                return;
            }
            Controller = new PaymentUIControllerAndroid();
        }

        /// <summary>
        /// Blocks the caller until Cancel or the completion callback sets exitEvent. Both run on
        /// the UI thread, so calling this from the UI thread would never return. With allowRetry a
        /// failed action asks the cashier whether to try again; retrying shows the prompt again
        /// and runs the action once more.
        /// </summary>
        public override PaymentProcessorResult ShowSwipeCardPromptAndWait(Payment payment, Action<ManualResetEvent, Action<bool>> action, bool useOriginalQuantity = false, bool canCancel = true, EventHandler<CardSwipedEventArgs> cardSwiped = null, bool promptForCard = true, bool allowRetry = false)
        {
            bool timerWasRunning = ApplicationDomain.HideBackgroundActionDialog();
            // Captures the caller's transaction context so it can be reinstated on the worker
            // thread that runs the action.
            TransactionContext context = TransactionContext.GetCurrent(BusinessDomain.DataAccessProvider);
            ManualResetEvent exitEvent = new ManualResetEvent(initialState: false);
            AlertDialog alert = null;
            // Stays Canceled unless a completion callback reports success, so both Cancel and a
            // declined retry return Canceled.
            PaymentProcessorResult passFailResult = PaymentProcessorResult.Canceled;
            var currentActivity = ApplicationDomain.CurrentActivity;
            // Uses OriginalQuantity when useOriginalQuantity is set and Quantity otherwise,
            // formatted by Currency.ToString.
            string title = string.Format(Translator.GetString("Processing payment for {0}"), Currency.ToString(useOriginalQuantity ? payment.OriginalQuantity : payment.Quantity));

            // Both delegates are declared before they are assigned because the Retry handler
            // inside runAction calls showPrompt and runAction again.
            Action showPrompt = null;
            Action runAction = null;

            showPrompt = delegate
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(currentActivity).SetTitle(title).SetCancelable(canCancel);
                if (promptForCard)
                {
                    builder.SetMessage(Translator.GetString("Please scan card"));
                }
                if (canCancel)
                {
                    // Cancel only signals exitEvent, which the action also receives. A failure
                    // reported afterwards finds the event set and skips the retry question.
                    builder.SetNegativeButton(Translator.GetString("Cancel"), delegate
                    {
                        alert = null;
                        exitEvent.Set();
                    });
                }
                // Kept so the completion callback can dismiss this dialog.
                alert = builder.Show();
            };

            runAction = delegate
            {
                // The action runs off the UI thread; its completion callback switches back to the
                // UI thread to update the dialog and the result.
                DataHelper.FireAndForget(delegate
                {
                    try
                    {
                        // Reinstates the captured context on this worker; the finally block clears
                        // it once action returns.
                        TransactionContext.SetCurrent(context, BusinessDomain.DataAccessProvider);
                        action(exitEvent, delegate (bool success)
                        {
                            currentActivity.RunOnUiThread(delegate
                            {
                                alert?.Dismiss();
                                alert = null;
                                if (success)
                                {
                                    passFailResult = PaymentProcessorResult.Approved;
                                }
                                else if (allowRetry && !exitEvent.WaitOne(0))
                                {
                                    // Reached on a failure when retry is allowed and exitEvent is
                                    // not yet set; WaitOne(0) tests the event without blocking.
                                    // Example: the first attempt fails, the cashier taps Retry,
                                    // and the second attempt succeeds. passFailResult then becomes
                                    // Approved and the method returns Approved.
                                    new AlertDialog.Builder(currentActivity)
                                        .SetTitle(title)
                                        .SetMessage(Translator.GetString("The payment was not completed. Do you want to try again?"))
                                        .SetCancelable(false)
                                        .SetPositiveButton(Translator.GetString("Retry"), delegate
                                        {
                                            showPrompt();
                                            runAction();
                                        })
                                        .SetNegativeButton(Translator.GetString("Cancel"), delegate
                                        {
                                            exitEvent.Set();
                                        })
                                        .Show();
                                    // Returning here leaves exitEvent unset, so the caller keeps
                                    // waiting while the question is open.
                                    return;
                                }
                                // Ends the wait after a success, a failure without retry, or a
                                // failure after Cancel.
                                exitEvent.Set();
                            });
                        });
                    }
                    finally
                    {
                        TransactionContext.SetCurrent(null, BusinessDomain.DataAccessProvider);
                    }
                });
            };

            // The prompt and the first attempt are posted to the UI thread, which must stay free
            // for the wait below to end.
            currentActivity.RunOnUiThread(delegate
            {
                showPrompt();
                runAction();
            });
            exitEvent.WaitOne();
            alert = null;
            if (timerWasRunning)
            {
                ApplicationDomain.RestartBackgroundActionDialogTimer();
            }
            return passFailResult;
        }

        public override void ShowSwipeCardPrompt(Payment payment, bool useOriginalQuantity = false, bool canCancel = true, ManualResetEvent onCancel = null, EventHandler<CardSwipedEventArgs> cardSwiped = null)
		{
			// Does nothing while a SwipeCard activity exists, so a second call neither starts
			// another one nor overwrites the saved timer state.
			if (!SwipeCard.InstanceCreated)
			{
				backgroundActionTimerWasRunning = ApplicationDomain.HideBackgroundActionDialog();
                ApplicationDomain.CurrentActivity.StartActivity(typeof(SwipeCard));
                // Instance can be null at this point; the sum is then left unset.
                SwipeCard swipeCardActivity = SwipeCard.Instance;
                if (swipeCardActivity != null)
				{
                    ApplicationDomain.CurrentActivity.RunOnUiThread(delegate
                    {
                        swipeCardActivity.Sum = Currency.ToString(useOriginalQuantity ? payment.OriginalQuantity : payment.Quantity);
                    });
                }
            }
		}

		public override void SetSwipeCardImage(CardImage image)
		{
			// Reads Instance on the calling thread and does nothing without one; only the
			// assignment runs on the UI thread. The two setters below follow the same pattern.
			SwipeCard swipeCardActivity = SwipeCard.Instance;
			if (swipeCardActivity != null)
			{
				ApplicationDomain.CurrentActivity.RunOnUiThread(delegate
				{
					swipeCardActivity.CardImage = image;
				});
			}
		}

		public override void SetSwipeCardSumVisibility(bool visible)
		{
			SwipeCard swipeCardActivity = SwipeCard.Instance;
			if (swipeCardActivity != null)
			{
				ApplicationDomain.CurrentActivity.RunOnUiThread(delegate
				{
					swipeCardActivity.SumVisible = visible;
				});
			}
		}

		public override void SetSwipeCardPromptMessage(string message)
		{
			SwipeCard swipeCardActivity = SwipeCard.Instance;
			if (swipeCardActivity != null)
			{
				ApplicationDomain.CurrentActivity.RunOnUiThread(delegate
				{
					swipeCardActivity.Message = message;
				});
			}
		}

		public override void HideSwipeCardPrompt()
		{
			// Without a SwipeCard instance, the saved timer state is left as it is and the timer
			// is not restarted.
			if (!SwipeCard.InstanceCreated)
			{
				return;
			}
            BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
            // Finishing and clearing Instance are queued to the UI thread, so the timer restart
            // below can run before they happen.
            currentActivity.RunOnUiThread(delegate
			{
				SwipeCard.Instance?.Finish();
				SwipeCard.Instance = null;
            });
			if (backgroundActionTimerWasRunning)
			{
				ApplicationDomain.RestartBackgroundActionDialogTimer();
			}
		}

		public override void ShowWarningMessage(Func<string> getMessage, ErrorSeverity errorSeverity = ErrorSeverity.Error)
		{
			bool flag = ApplicationDomain.HideBackgroundActionDialog();
			ComponentHelper.ShowAlertAndWait(ApplicationDomain.CurrentActivity, getMessage);
            if (flag)
            {
                ApplicationDomain.RestartBackgroundActionDialogTimer();
            }
        }

		public override bool DisplayLicenseLimitationWarning()
		{
			// Any license, not only Pro, suppresses this notice. The persisted flag limits the
			// alert to one showing.
			if (LicenseHelper.HasLicense)
			{
				return false;
			}
			if (Android.Business.AndroidConfigurationHolder.PaymentProcessorLicenseLimitationWarningDisplayed)
			{
				return true;
			}
			bool flag = ApplicationDomain.HideBackgroundActionDialog();
			ComponentHelper.ShowAlertAndWait(ApplicationDomain.CurrentActivity, () => Translator.GetString("The Payments Processor module is not free! To use this module please purchase a license."));
            if (flag)
            {
                ApplicationDomain.RestartBackgroundActionDialogTimer();
            }
            Android.Business.AndroidConfigurationHolder.PaymentProcessorLicenseLimitationWarningDisplayed = true;
			return true;
		}

		public override void ShowApplicationChipSelectionPrompt(string[] applications, Action<int> onApplicationSelected)
		{
            // Prefers the SwipeCard activity so the chooser appears over an open card prompt.
            Activity activity = (SwipeCard.InstanceCreated ? SwipeCard.Instance : ApplicationDomain.CurrentActivity);
            activity.RunOnUiThread(delegate
            {
                backgroundActionTimerWasRunning = ApplicationDomain.HideBackgroundActionDialog();
                // Each application name becomes a row with the card icon. The clicked row's index
                // is passed to onApplicationSelected.
                new AlertDialog.Builder(activity).SetTitle(Translator.GetString("Select Application")).SetAdapter(new BasicActionsAdapter(activity, applications.Select((string a) => new KeyValuePair<int, string>(Resource.Drawable.card, a)).ToArray()), delegate (object o, DialogClickEventArgs args)
                {
                    onApplicationSelected?.Invoke(args.Which);
                    if (backgroundActionTimerWasRunning)
                    {
                        ApplicationDomain.RestartBackgroundActionDialogTimer();
                    }
                }).Show();
            });
        }
    }
}
