/*
 * Android side of the hotel link UI controller; Configure installs it once as the static
 * Controller. Each dialog method hides the background action dialog and blocks the calling thread
 * until the user answers. Afterwards it restarts the dialog timer only if hiding reported that the
 * timer was running.
 */
using System;
using Warehouse.AdvancedOperations.HotelLink;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Android.App;
using Android.Content;
using Warehouse.Business.Entities;
using LanviTia.Activities;
using Warehouse.Business;

namespace LanviTia.HotelLink
{
    internal class HotelLinkUIControllerAndroid : Warehouse.AdvancedOperations.HotelLink.HotelLinkUIController
	{
		/// <summary>
		/// Five processors, created once per controller instance by the property initializer.
		/// </summary>
		public override HotelLinkProcessorBase[] AllHotelSystemProcessors { get; } = new HotelLinkProcessorBase[5]
		{
			new Warehouse.AdvancedOperations.HotelLink.HotelLinkProtelApiProcessor(),
			new Warehouse.AdvancedOperations.HotelLink.HotelLinkMewsSystemsProcessor(),
			new Warehouse.AdvancedOperations.HotelLink.HotelLinkFidelioOperaM87Processor(),
			new Warehouse.AdvancedOperations.HotelLink.HotelLinkMineLorProcessor(),
			new Warehouse.AdvancedOperations.HotelLink.HotelLinkClockPMSPlusProcessor()
		};

        public static void Configure()
        {
            // ConfigureBase runs on every call, even when the Android controller is already
            // installed.
            HotelLinkUIController.ConfigureBase();
            if (Controller is HotelLinkUIControllerAndroid)
            {
                return;
            }
            Controller = new HotelLinkUIControllerAndroid();
        }

        public override HotelReservation ShowChooseHotelReservationAndWait(Payment payment, HotelReservationSearchType[] availableSearchTypes, Func<string, HotelReservationSearchType, HotelReservation[]> search)
		{
            bool flag = ApplicationDomain.HideBackgroundActionDialog();
            BaseActivity currentActivity = ApplicationDomain.CurrentActivity;
			// The search types and the search callback reach the chooser activity through static
			// fields. The amount travels as an intent extra converted to double.
			ChooseHotelReservation.AvailableSearchTypes = availableSearchTypes;
			ChooseHotelReservation.SearchCallback = search;
			Intent intent = new Intent(currentActivity, typeof(ChooseHotelReservation));
			intent.PutExtra("PaymentAmount", (double)payment.Quantity);
            currentActivity.ProxyCallStartActivityForResult(intent);
            // Parks the calling thread until the activity result event is signaled, for as long as
            // the chooser stays open.
            currentActivity.ProxyCallActivityResultEvent.WaitOne();
            if (flag)
            {
                ApplicationDomain.RestartBackgroundActionDialogTimer();
            }
            // Any result other than Ok yields null. Otherwise the reservation the activity stored
            // in Selected is returned.
            if (currentActivity.ProxyCallResultCode != Result.Ok)
			{
				return null;
			}
			return ChooseHotelReservation.Selected;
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
			// A Pro license skips the notice and returns false, meaning no limitation applies.
			if (LicenseHelper.HasProLicense)
			{
				return false;
			}
			// The alert shows at most once. After the persisted flag is set, later calls return
			// true without showing anything.
			if (Android.Business.AndroidConfigurationHolder.HotelLinkLicenseLimitationWarningDisplayed)
			{
				return true;
			}
			bool flag = ApplicationDomain.HideBackgroundActionDialog();
			ComponentHelper.ShowAlertAndWait(ApplicationDomain.CurrentActivity, () => Translator.GetString("The Hotel Link module requires a Pro license! To use this module please purchase a license."));
            if (flag)
            {
                ApplicationDomain.RestartBackgroundActionDialogTimer();
            }
            Android.Business.AndroidConfigurationHolder.HotelLinkLicenseLimitationWarningDisplayed = true;
			return true;
		}
	}
}
