/*
 * Turns the booking's flat list of sale details into per-partner-code operations and sales.
 * Details that share a PartnerCode are gathered into a temporary Operation so price rules can be
 * undone and reapplied when a booking detail's location or date changes. The operation's header
 * values are then copied back into those details, and the booking's detail list is re-sorted.
 * BuildSales groups the details the same way to produce Sale objects with state, payments,
 * properties and a receipt. AddSale and ReloadPayments keep the sale and payment caches in step,
 * and the static loaders fetch bookings and load their details.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.AdvancedOperations.Business.Bookings;

namespace Warehouse.AdvancedOperations.Business.Operations
{
	public partial class Booking : OperationWithPropertiesBase<BookingSaleDetail, BookingDetail>, IReceiptOperation, IAdditionalOperation
	{
		/// <summary>
		/// The price rule check only counts active conditions of active rules, so the undo and
		/// reapply step runs whenever any such condition exists. The condition's type is not
		/// considered.
		/// </summary>
		public void ReapplyPriceRulesOnLocationChanged(BookingDetail detail, Location oldLocation)
		{
			List<Operation<BookingSaleDetail>> operations = GroupDetailsByOperation(detail);

			foreach(Operation<BookingSaleDetail> operation in operations)
			{
				if(operation.Details.Count > 0)
				{
					// check if we have any location based price rules
					List<PriceRuleCondition> locationConditions = PriceRule.Cache.GetAll(false).Where(r => r.IsActive && (r.ManageableConditionTypes?.Count ?? 0) > 0).SelectMany(r => r.ManageableConditionTypes).Where(c => c.IsActive).ToList();

					if(locationConditions.Count > 0)
					{
						// we have at least 1 location based price rule
						// first undo all other price rules
						for(int i = operation.Details.Count - 1; i >= 0; i--)
						{
							operation.Details[i].UndoPriceRuleChanges<BookingSaleDetail, BookingSaleDetail>(operation, PriceGroup.RegularPrice, PriceGroup.RegularPrice);
						}

						// now reapply on location
						PriceRule.ReapplyOnLocationChanged<BookingSaleDetail, BookingSaleDetail>(operation, oldLocation, (message, action) => action(), false);

						// Reapplying can change the operation's detail list, so the header values
						// are written back into every detail and the booking's list is rebuilt.
						SyncDetailsWithOperation(operation, detail);
					}
				}
			}
		}

		/// <summary>
		/// Runs the single-detail overload for each contained detail, with the same oldDate.
		/// </summary>
		public void ReapplyPriceRulesOnDateChanged(BookingDetailByType detail, DateTime oldDate)
		{
			foreach(BookingDetail bookingDetail in detail.Details)
			{
				ReapplyPriceRulesOnDateChanged(bookingDetail, oldDate);
			}
		}

		public void ReapplyPriceRulesOnDateChanged(BookingDetail detail, DateTime oldDate)
		{
			List<Operation<BookingSaleDetail>> operations = GroupDetailsByOperation(detail);

			foreach(Operation<BookingSaleDetail> operation in operations)
			{
				if(operation.Details.Count > 0)
				{
					// check if we have any date based price rules
					List<PriceRuleCondition> dateConditions = PriceRule.Cache.GetAll(false).Where(r => r.IsActive && (r.ManageableConditionTypes?.Count ?? 0) > 0).SelectMany(r => r.ManageableConditionTypes).Where(c => c.IsActive).ToList();

					if(dateConditions.Count > 0)
					{
						// we have at least 1 date based price rule
						// first undo all other price rules
						for(int i = operation.Details.Count - 1; i >= 0; i--)
						{
							operation.Details[i].UndoPriceRuleChanges<BookingSaleDetail, BookingSaleDetail>(operation, PriceGroup.RegularPrice, PriceGroup.RegularPrice);
						}

						// now reapply on date
						PriceRule.ReapplyOnDateChanged<BookingSaleDetail, BookingSaleDetail>(operation, oldDate, (message, action) => action());

						SyncDetailsWithOperation(operation, detail);
					}
				}
			}
		}

		/// <summary>
		/// For each package setting that lists this booking detail's code, the Totals of the
		/// matching package items are subtracted from the base price. For example, with base 100
		/// and item totals 30 and 20, OriginalPriceOut becomes 50 and 100 is stored as the base.
		/// Because every setting starts from that stored base, the last matching setting whose item
		/// sum is below the base decides the price.
		/// </summary>
		private void ApplyPackageDiscounts(BookingProfile profile, BookingDetail bookingDetail, BookingSaleDetail saleDetail, List<BookingSaleDetail> packages)
		{
			List<PackageSettings> packageSettings = profile.PackageSettings.Where(p => p.Codes.Contains(bookingDetail.Code)).ToList();

			if(packageSettings.Count == 0)
			{
				return;
			}

			foreach(PackageSettings packageSetting in packageSettings)
			{
				double otherProductsPricesForPackage = 0;

				foreach(PackageItemSettings packageItem in packageSetting.Items)
				{
					// Only the first detail with a given item code is counted, and codes that have
					// no detail add nothing.
					var otherPackage = packages.FirstOrDefault(s => s.Code == packageItem.Code);
					if(otherPackage != null)
					{
						otherProductsPricesForPackage += otherPackage.Total;
					}
				}

				double packagePrice = saleDetail.OriginalPriceOutBeforePackages ?? saleDetail.OriginalPriceOut;
				if(packagePrice > otherProductsPricesForPackage)
				{
					// If the item sum is at least the base price, OriginalPriceOut keeps its
					// current value.
					saleDetail.OriginalPriceOut = packagePrice - otherProductsPricesForPackage;
				}

				// A zero base is not stored, so the next call falls back to OriginalPriceOut
				// again.
				if(packagePrice > 0)
				{
					saleDetail.OriginalPriceOutBeforePackages = packagePrice;
				}
			}
		}

		private List<Operation<BookingSaleDetail>> GroupDetailsByOperation(BookingDetail bookingDetail)
		{
			List<Operation<BookingSaleDetail>> operations = new List<Operation<BookingSaleDetail>>();
			// The filter fixes PartnerCode to the booking detail's code, so this yields at most
			// one group and the returned list has zero or one operation.
			foreach(IGrouping<string, BookingSaleDetail> details in this.details.Where(d => d.PartnerCode == bookingDetail.Code).GroupBy(d => d.PartnerCode))
			{
				Operation<BookingSaleDetail> operation = new Operation<BookingSaleDetail>()
				{
					PartnerId = partnerId,
					OperationType = OperationType.Booking
				};

				operation.Details.AddRange(details);

				// A GroupBy group is never empty, so index 0 exists. The operation's header fields
				// are taken from its first detail.
				BookingSaleDetail firstDetail = operation.Details[0];
				operation.LocationId = firstDetail.LocationId;
				operation.Location = firstDetail.LocationName;
				operation.SetPropertyValue(AssortimentProperties.AssortimentType.ToString(), bookingDetail.LocationTypeId);
				operation.Date = firstDetail.SaleDate;
				operation.Id = firstDetail.SaleId;
				operation.UserId = firstDetail.SaleUserId;
				operation.LoggedInUserId = firstDetail.SaleLoggedInUserId;

				operations.Add(operation);
			}

			return operations;
		}

		private List<Sale> BuildSales()
		{
			List<Sale> sales = new List<Sale>();

			// Without a partner the result is an empty list.
			if(partnerId > 0)
			{
				foreach(IGrouping<string, BookingSaleDetail> details in this.details.GroupBy(d => d.PartnerCode))
				{
					Sale sale;
					BookingSaleDetail[] detailList = details.ToArray();
					BookingSaleDetail firstDetail = detailList[0];

					// Groups whose first detail has a negative LocationId and no SourceDetail
					// produce no sale.
					if(firstDetail.LocationId >= 0 || firstDetail.SourceDetail != null)
					{
						sale = new Sale
						{
							PartnerId = partnerId,
							LocationId = firstDetail.LocationId,
							UserId = firstDetail.SaleUserId > 0 ? firstDetail.SaleUserId : userId,
							LoggedInUserId = firstDetail.SaleLoggedInUserId > 0 ? firstDetail.SaleLoggedInUserId : loggedInUserId,
							Date = firstDetail.SaleDate.Date
						};

						// A nonzero SaleId marks an existing sale: its payments are attached and
						// moved to the sale's location. A new sale instead takes its state from
						// the booking's new draft or pending state.
						if(firstDetail.SaleId != 0)
						{
							sale.Id = firstDetail.SaleId;
							sale.Payments.AddRange(AllPayments.Where(p => p.OperationId == sale.Id));

							foreach(Payment payment in sale.Payments)
							{
								payment.LocationId = sale.LocationId;
							}
						}
						else if(State == OperationState.NewDraft)
						{
							sale.SetState(OperationState.New);
						} else if(State == OperationState.NewPending)
						{
							sale.SetState(OperationState.Pending);
						}

						sale.DetailsLoaded = true;
						sale.Details.AddRange(detailList.Select(d => (SaleDetail)d));
						sale.LoadAllProperties();

						// Once the booking is saved, a sale still in NewDraft after its properties
						// are loaded becomes Draft.
						if(State == OperationState.Saved && sale.State == OperationState.NewDraft)
						{
							sale.SetState(OperationState.Draft);
						}

						if(State == OperationState.NewPending)
						{
							foreach(SaleDetail saleDetail in sale.Details)
							{
								saleDetail.ReferenceDocumentId = referenceDocumentId;
							}
						}

						for(int i = 0; i < sale.Details.Count; i++)
						{
							// Every detail gets the first detail's source id, or null when there
							// is no source detail.
							sale.Details[i].SetPropertyValue(AssortimentProperties.SourceDetail.ToString(), firstDetail.SourceDetail?.DetailId);
						}

						// set position and group on Sale
						TimeSpan time = firstDetail.SaleDate.TimeOfDay;
						// Sale.Date keeps only the day. A nonzero time of day is stored separately
						// on a fixed date, so 14:30 becomes 2000-01-01 14:30.
						if(time.TotalSeconds > 0)
						{
							sale.SetPropertyValue(OrderProperties.OrderTime.ToString(), (DateTime?)new DateTime(2000, 1, 1).Add(time));
						}
						sale.SetPropertyValue(BookingProperties.Booking.ToString(), (long?)id);

						// Uses the first non-null receipt of the sale, otherwise the booking's
						// first receipt.
						sale.Receipt = ECRReceipt.GetForOperation(sale).FirstOrDefault(r => r != null) ?? CollectionHelpers.FirstItemOrDefault(ECRReceipt.GetForOperation(this));

						sales.Add(sale);
					}
				}
			}

			return sales;
		}

		public void AddSale(Sale sale)
		{
			if(BusinessDomain.AppConfiguration.CheckForExternalModificationBeforeSave)
			{
				// With this setting on, the stored copy is reloaded by id and its details are used
				// instead of the passed ones.
				sale = Sale.GetById(sale.Id);
			}

			details.AddRange(sale.Details.Select(d => (BookingSaleDetail)d));

			AllSales.Add(sale);
			// Clearing the payment cache makes the next read include the new sale's payments.
			cachedPayments = null;
		}

		public void ReloadPayments()
		{
			// Payments are cleared only on sales that are already cached.
			if(cachedSales != null)
			{
				foreach(Sale sale in cachedSales)
				{
					sale.Payments.Clear();
				}
			}

			cachedPayments = null;
		}

		private void SyncDetailsWithOperation(Operation<BookingSaleDetail> operation, BookingDetail bookingDetail)
		{
			foreach(BookingSaleDetail saleDetail in operation.Details)
			{
				saleDetail.SaleId = operation.Id;
				saleDetail.SaleDate = operation.Date;
				saleDetail.LocationId = operation.LocationId;
				saleDetail.LocationName = operation.Location;
				saleDetail.SaleUserId = operation.UserId;
				saleDetail.SaleLoggedInUserId = operation.LoggedInUserId;
				saleDetail.SourceDetail = bookingDetail;
				saleDetail.SourceDetailId = bookingDetail.DetailId;
			}

			// ToList materializes the result before details is cleared, which matters because the
			// query reads details. Union also drops duplicates, and the result is ordered by
			// SaleDate, then DetailId.
			List<BookingSaleDetail> sortedDetails = details.Where(d => !operation.Details.Contains(d))
				.Union(operation.Details)
				.OrderBy(d => d.SaleDate)
				.ThenBy(d => d.DetailId)
				.ToList();

			details.Clear();
			details.AddRange(sortedDetails);
		}

		public static IManageableListModel<Booking> GetAll(long? locationId = null, long? customerId = null, long? userId = null, DateTime? from = null, DateTime? to = null, bool loadDetails = true, bool loadAdditionalDetails = true)
		{
			var bookings = Configuration.DataProviderExtender.GetAllBookings<Booking>(locationId, customerId, userId, from, to, OrderProperties.OrderAdditionalInvoiceInfo.ToString(), OrderProperties.OrderInterimInvoice.ToString());

			// loadDetails takes precedence, and loadAdditionalDetails is used only when
			// loadDetails is false.
			if(loadDetails)
			{
				foreach(Booking booking in bookings)
				{
					booking.LoadDetails(false);
				}
			}
			else if(loadAdditionalDetails)
			{
				foreach(Booking booking in bookings)
				{
					booking.LoadAdditionalDetails(true);
				}
			}

			return bookings;
		}

		public static Booking GetById(long bookingId)
		{
			Booking booking = BusinessDomain.DataAccessProvider.GetOperationWithPartnerById<Booking>(OperationType.Booking, bookingId);

			// Returns null when no booking has this id; otherwise its details are loaded first.
			booking?.LoadDetails(false);

			return booking;
		}
	}
}
