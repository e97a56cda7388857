/*
 * Lets a cashier charge a sale to a hotel room in two phases. Before a credit payment is saved,
 * ProcessPayment has the user pick a reservation through the static
 * HotelLinkUIController.Controller. It then stores the reservation and room ids in the payment's
 * transaction number behind the authorization prefix. After the payment is committed,
 * PaymentCommitted parses that string back and hands it to the subclass's
 * TransferPaymentToReservationId, then may print guest copies on a background task. Subclasses
 * supply the search types, the search and the transfer. The virtual members return defaults that
 * mark a feature as unused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.HotelLink
{
	internal abstract class HotelLinkProcessorBase : PaymentProcessorBase
	{
		public abstract HotelLinkType HotelLinkType { get; }

		/// <summary>
		/// The authorization prefix marks a payment whose reservation is chosen but not yet posted;
		/// the completion prefix replaces it once the hotel server accepts the posting.
		/// </summary>
		protected const string AUTHORIZATION_PREFIX = "HLAUTH:";
		protected const string COMPLETION_PREFIX = "HLCOMP:";
		protected abstract HotelReservationSearchType[] AvailableSearchTypes { get; }
		/// <summary>
		/// Passed to the UI controller as the search callback; each call returns the matches for
		/// one term and search type.
		/// </summary>
		protected abstract HotelReservation[] SearchForReservations(string searchTerm, HotelReservationSearchType searchType);
		/// <summary>
		/// A false result makes PaymentCommitted report Failure.
		/// </summary>
		protected abstract bool TransferPaymentToReservationId(Payment payment, string reservationId, string locationId);

		public virtual bool UsesServices
		{
			get { return false; }
		}

		public virtual string ServicesLabel
		{
			get { return null; }
		}

		public virtual bool UsesOutlets
		{
			get { return false; }
		}

		public virtual string OutletsLabel
		{
			get { return null; }
		}

		public virtual bool UsesItemGroupToAccountingGroupMapping
		{
			get { return false; }
		}

		public virtual string ItemGroupToAccountingGroupMappingLabel
		{
			get { return null; }
		}

		public virtual bool CanPrintCashReceipts
		{
			get { return false; }
		}

		public virtual string XMLInvoicesFolderLabel
		{
			get { return null; }
		}

		public virtual string XMLInvoicesFolderChooseTitle
		{
			get { return null; }
		}

		public virtual string SoftwareBaseFolderLabel
		{
			get { return null; }
		}

		public virtual string SoftwareBaseFolderChooseTitle
		{
			get { return null; }
		}

		public override PaymentProcessorResult ProcessPayment(Payment payment)
		{
			// Only unsaved (Id <= 0), positive, non-zero credit payments on a sale whose type id
			// is in the configured list reach the reservation picker; any other payment passes
			// with Success and is saved normally.
			if (payment == null ||
			  payment.Id > 0 ||
			  payment.Mode != PaymentMode.Credit ||
			  payment.Sign <= 0 ||
			  payment.Quantity.IsZero() ||
			  payment.OperationType != Data.OperationType.Sale ||
			  HotelLinkConfig.Addin.PaymentTypeIds.All(id => id != payment.TypeId))
				return PaymentProcessorResult.Success;

			var controller = HotelLinkUIController.Controller;

			// When the license warning is shown, the payment goes through with no reservation
			// attached.
			if (controller.DisplayLicenseLimitationWarning())
				return PaymentProcessorResult.Success;

			// Blocks until the user picks a reservation or cancels; a null result means cancel.
			var reservation = controller.ShowChooseHotelReservationAndWait(payment, AvailableSearchTypes, SearchForReservations);

			if (reservation != null)
			{
				var op = payment.ParentOperation;

				if (op != null)
				{
					// Guest details are copied onto the parent operation as named properties, so
					// they stay with the sale after the picker closes.
					op.SetPropertyValue("HotelReservationRoom", reservation.Room);
					op.SetPropertyValue("HotelReservationGuest", reservation.FullName);
					op.SetPropertyValue("HotelReservationEvent", reservation.Event);
					op.SetPropertyValue("HotelReservationCompany", reservation.Company);
				}

				// For example, reservation id "1234" and room id 56 give "HLAUTH:1234|56";
				// PaymentCommitted strips the prefix and splits on '|' to recover both values.
				payment.TransactionNumber = AUTHORIZATION_PREFIX + reservation.Id + '|' + reservation.RoomId.ToString(CultureInfo.InvariantCulture);

				BusinessDomain.FeedbackProvider.TrackEvent("HotelLink", "Reservation selected");

				return PaymentProcessorResult.SuccessBreakAndCommit;
			}

			BusinessDomain.FeedbackProvider.TrackEvent("HotelLink", "Reservation selection cancelled");

			return PaymentProcessorResult.Cancel;
		}

		public override PaymentProcessorResult PaymentCommitted(Payment payment)
		{
			// Only saved credit payments that have a transaction number are handled; numbers
			// without the authorization prefix, such as completed ones, are left alone.
			if (payment == null ||
			  payment.Id <= 0 ||
			  payment.Mode != PaymentMode.Credit ||
			  payment.TransactionNumber == null)
				return PaymentProcessorResult.Success;

			if (!payment.TransactionNumber.StartsWith(AUTHORIZATION_PREFIX))
				return PaymentProcessorResult.Success;

			var parameters = payment.TransactionNumber.Substring(AUTHORIZATION_PREFIX.Length)
				.Split('|');

			// A number without a '|' splits into fewer than two parts and fails instead of being
			// transferred.
			if (parameters.Length < 2)
				return PaymentProcessorResult.Failure;

			// The second part, the room id, is passed on as the location id.
			var res = TransferPaymentToReservationId(payment, parameters[0], parameters.Length > 1 ? parameters[1] : string.Empty);

			if (!res)
				return PaymentProcessorResult.Failure;

			BusinessDomain.FeedbackProvider.TrackEvent("HotelLink", "Payment transferred");

			// Guest copies are printed only when the customer-orders printer is enabled, at least
			// one copy is configured and the payment has a parent operation, which the cast
			// requires to be a Sale.
			if (BusinessDomain.AppConfiguration.CustomerOrdersPrinterEnabled &&
				HotelLinkConfig.Addin.ReceiptCopies > 0 &&
				payment.ParentOperation != null)
			{
				var guestCopy = (Sale)payment.ParentOperation.Clone();

				// Only the clone gets the signature footer, so the saved operation is unchanged.
				guestCopy.SetPropertyValue("ReceiptFooter", " \n \n" + "Guest signature:".GetString() + " \n \n");

				var options = new FinalizeOperationOptions
				{
					CustomerOrderSale = guestCopy,
					CustomerOrderTitle = ReceiptTitleType.None,
					Action = FinalizeAction.Print,
					NoLock = true
				};

				// If preparation fails, the result is Failure even though the transfer to the
				// hotel has already succeeded.
				if (!BusinessDomain.WorkflowManager.PrepareTransferToHotelReceipt(options))
					return PaymentProcessorResult.Failure;

				// Printing runs in the background: it waits one second, then holds the device
				// manager's finalize lock so that no other holder of the lock finalizes at the
				// same time.
				DataHelper.FireAndForget(() =>
				{
					Thread.Sleep(1000);

					BusinessDomain.DeviceManager.FinalizeOperationLock.WaitOne();

					try
					{
						// Prints ReceiptCopies times, so a setting of 2 gives two copies; an
						// exception is logged and stops the remaining copies, and the finally
						// block always releases the lock.
						for (int i = 0; i < HotelLinkConfig.Addin.ReceiptCopies; i++)
						{
							BusinessDomain.DeviceManager.TryReceiptPrinterCommand(a => BusinessDomain.DeviceManager.FinalizeOperation(options));

							BusinessDomain.FeedbackProvider.TrackEvent("HotelLink", "Receipt copy printed");
						}
					}
					catch (Exception e)
					{
						e.LogException();
					}
					finally
					{
						BusinessDomain.DeviceManager.FinalizeOperationLock.Release();
					}
				});
			}

			return PaymentProcessorResult.SuccessAndBreak;
		}

		public override PaymentProcessorResult PaymentDeleting(Payment payment)
		{
			return PaymentProcessorResult.Success;
		}

		public virtual Dictionary<string, string> GetAllServices()
		{
			return null;
		}

		public virtual Dictionary<string, string> GetAllOutlets()
		{
			return null;
		}

		public virtual Dictionary<string, string> GetAllAccountingCategories()
		{
			return null;
		}

		/// <summary>
		/// Both the map and the out config are null by default.
		/// </summary>
		public virtual AccountingCategoryItemMap GetAccountingCategoriesMap(out CustomConfig mapConfig)
		{
			mapConfig = null;
			return null;
		}

		public virtual string EditAccountingCategoryMapDialogTitle
		{
			get { return null; }
		}

		/// <summary>
		/// The base accepts any configuration; overrides can reject settings before they are saved.
		/// </summary>
		public virtual bool ValidateConfiguration(bool savingSettings)
		{
			return true;
		}
	}
}
