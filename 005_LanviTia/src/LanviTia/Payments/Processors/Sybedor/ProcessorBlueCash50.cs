/*
 * Payment processor for the BlueCash-50 pinpad, registered as a Mono.Addins extension at the
 * payment processor path. Connect replaces any live connection with a new connector bound to the
 * application context and reports failures as hardware errors. While the swipe prompt is shown, a
 * broadcast receiver copies the pinpad's four LED states onto the SwipeCard activity.
 */
using System;
using Mono.Addins;
using Warehouse.Payments.Processors.Sybedor;
using LanviTia.Activities;
using Android.Business.Hardware.Sybedor.SDK;
using Android.Content;
using Warehouse.Business.Devices;

namespace LanviTia.Payments.Processors.Sybedor
{
    [Extension("/Warehouse/Business/PaymentProcessor")]
    internal class ProcessorBlueCash50 : SybedorPayProcessorBase
	{
        private readonly PinpadReceiver ledStateReceiver = new PinpadReceiver();

        public override string TypeName => "BlueCash50";

		public override string DisplayTypeName => "BlueCash-50";

		protected override string CardCompletedPrefix => "BC50:";

		protected override void Connect()
		{
			// Drops a live connection before a new connector replaces the field.
			if (connector != null && connector.IsConnected)
			{
				connector.Disconnect();
			}
			try
			{
				try
				{
					connector = new Android.Business.Hardware.Sybedor.SDK.BlueCashPinpadConnector().SetContext(Android.App.Application.Context);
					connector.Connect();
				}
				catch (Exception innerException)
				{
					// Any connector failure becomes a BadSerialPort hardware error that carries
					// the original exception.
					throw new HardwareErrorException(new ErrorState("BadSerialPort", HardwareErrorSeverity.Error), innerException);
				}
			}
			catch (Exception)
			{
				// Disconnect runs on every failure, and then the exception is rethrown unchanged.
				Disconnect();
				throw;
			}
		}

		protected override void OnShowSwipeCardPrompt()
		{
			base.OnShowSwipeCardPrompt();
			// The one receiver instance is registered after the base show logic and unregistered
			// before the base hide logic runs.
			BlueCashPinpadConnector.RegisterLedStateChangeReceiver(ledStateReceiver);
		}

		protected override void OnHideSwipeCardPrompt()
		{
			BlueCashPinpadConnector.UnRegisterLedStateChangeReceiver(ledStateReceiver);
			base.OnHideSwipeCardPrompt();
		}
	}

	internal class PinpadReceiver : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			SwipeCard swipeCardActivity = SwipeCard.Instance;
			if (!(swipeCardActivity == null))
			{
				// Skipped when no SwipeCard exists; otherwise each LED state is read from the
				// broadcast intent.
				swipeCardActivity.Led1State = BlueCashPinpadConnector.GetLed1State(intent);
				swipeCardActivity.Led2State = BlueCashPinpadConnector.GetLed2State(intent);
				swipeCardActivity.Led3State = BlueCashPinpadConnector.GetLed3State(intent);
				swipeCardActivity.Led4State = BlueCashPinpadConnector.GetLed4State(intent);
			}
		}
	}
}
