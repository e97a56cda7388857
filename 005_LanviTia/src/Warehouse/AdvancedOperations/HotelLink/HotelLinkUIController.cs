/*
 * Holds the one UI controller, in a static property, that the hotel processors use for reservation
 * picking, warnings and license checks. ConfigureBase hooks the payment processor initial load,
 * and at that load the handler adds a hidden, enabled processor entry for the configured hotel
 * system.
 */
using System;
using System.Linq;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;

namespace Warehouse.AdvancedOperations.HotelLink
{
	internal abstract class HotelLinkUIController
	{
		public static HotelLinkUIController Controller { get; set; }

		public abstract HotelLinkProcessorBase[] AllHotelSystemProcessors { get; }

		public abstract HotelReservation ShowChooseHotelReservationAndWait(Payment payment,
			HotelReservationSearchType[] availableSearchTypes, Func<string, HotelReservationSearchType, HotelReservation[]> search);
		public abstract void ShowWarningMessage(Func<string> getMessage, ErrorSeverity errorSeverity = ErrorSeverity.Notice);
		public abstract bool DisplayLicenseLimitationWarning();

		protected static void ConfigureBase()
		{
			// Removing before adding means repeated calls leave exactly one handler.
			PaymentProcessor.InitialLoad -= PaymentProcessor_InitialLoad;
			PaymentProcessor.InitialLoad += PaymentProcessor_InitialLoad;
		}

		private static void PaymentProcessor_InitialLoad(object sender, CollectionEventArgs<PaymentProcessor> e)
		{
			// Nothing is added when sending bills is disabled or no processor matches the
			// configured hotel type.
			var config = HotelLinkConfig.Addin;

			if (!config.SendBillsEnabled)
				return;

			var processor = Controller.AllHotelSystemProcessors.FirstOrDefault(p => p.HotelLinkType == config.Type);

			if (processor == null)
				return;

			e.Collection.Add(new PaymentProcessor
			{
				Enabled = true,
				Hidden = true,
				Name = config.Type.ToString(),
				PaymentTypeIds = config.PaymentTypeIds,
				TypeName = processor.TypeName,
				DisplayTypeName = processor.DisplayTypeName
			});
		}
	}
}
