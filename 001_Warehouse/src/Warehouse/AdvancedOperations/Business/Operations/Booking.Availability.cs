/*
 * Works out how many locations of each bookable location tag are still free over a date range. It
 * counts the locations per tag and subtracts the usage recorded for active bookings.
 * GetLocationTypesUsage builds one hourly usage container per tag, and both availability methods
 * read from those containers. One availability method gives a single figure for the whole range,
 * and the other samples the usage once per day. The class also totals payments per location, looks
 * up pending or existing bookings, and supplies the option lists for billing intervals and
 * quantity multipliers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;
using Warehouse.Data;

using Newtonsoft.Json;
using System.Text;
using Warehouse.AdvancedOperations.Business.Bookings;
using Warehouse.AdvancedOperations.Business.Entities;
using Newtonsoft.Json.Linq;

namespace Warehouse.AdvancedOperations.Business.Operations
{
	public partial class Booking : OperationWithPropertiesBase<BookingSaleDetail, BookingDetail>, IReceiptOperation, IAdditionalOperation
	{
		public static IManageableListModel<BookingTypeAvailability> GetAllAvailableLocationTypes(long[] locationTagIds, DateTime? from, DateTime? to)
		{
			// Usage is gathered for every requested id, but only tags with IsShownForBooking
			// produce a result.
			var locationsTags = locationTagIds.Select(LocationsTag.GetById).Where(o => o.IsShownForBooking);
            var usage = GetLocationTypesUsage(locationTagIds, from, to);

			var list = new List<BookingTypeAvailability>();

			foreach (var tag in locationsTags)
			{
				var allLocations = Location.GetCount(locationsTagIds: new long[] { tag.Id });

				if (usage.TryGetValue(tag.Id, out var quantity))
                {
					// The container's GetMaxUsage value is subtracted, so a tag with 5 locations
					// and a value of 3 reports 2.
					allLocations -= quantity.GetMaxUsage();
                }

				// Tags with nothing left are left out of the list entirely rather than listed with
				// zero.
				if(allLocations > 0)
                {
					list.Add(new BookingTypeAvailability(tag, allLocations));
                }
			}

			return new BindingListModel<BookingTypeAvailability>(list);
		}

		public static IManageableListModel<BookingTypeDetailedAvailability> GetLocationTypesDetailedDailyAvailability(long[] locationTagIds, DateTime? from, DateTime? to)
		{
			// Both ends are moved to 23:00 on their day, or on today when null: the date plus one
			// day minus one hour, so 10 March 14:30 becomes 10 March 23:00.
			from = (from ?? BusinessDomain.Today).Date.AddDays(1).AddHours(-1);
			to = (to ?? BusinessDomain.Today).Date.AddDays(1).AddHours(-1);

			var list = new List<BookingTypeDetailedAvailability>();

			// When both ends fall on the same day or from is later, the result is an empty list.
			if(from < to)
            {
                var usage = GetLocationTypesUsage(locationTagIds, from, to);

                var locationsTags = locationTagIds.Select(LocationsTag.GetById).Where(o => o.IsShownForBooking);

                foreach (var tag in locationsTags)
                {
                    var allLocations = Location.GetCount(locationsTagIds: new long[] { tag.Id });

                    // A tag with no usage leaves quantity null, and that counts as zero usage
                    // below.
                    usage.TryGetValue(tag.Id, out var quantity);

                    var dayliAvailability = new List<int>();

                    // There is one entry per day, with from included and to excluded, so 10 March
                    // to 13 March yields the samples for the 10th, 11th and 12th.
                    for (var time = from.Value; time < to.Value; time = time.AddDays(1))
                    {
                        dayliAvailability.Add(allLocations - (quantity?.GetUsageAt(time) ?? 0));
                    }

                    list.Add(new BookingTypeDetailedAvailability(tag, dayliAvailability));
                }
            }

			return new BindingListModel<BookingTypeDetailedAvailability>(list);
		}

		public static Dictionary<long, DateTimeHourlyUsageContainer> GetLocationTypesUsage(long[] locationTagIds, DateTime? from, DateTime? to)
        {
            var bookingUsages = BookingUsage.GetAllUsages(from, to);
            var locationTypesUsage = new Dictionary<long, DateTimeHourlyUsageContainer>();
            foreach (var usage in bookingUsages)
            {
                // Only pending, confirmed and ongoing bookings take up space; any other status is
                // ignored.
                if (!(usage.BookingStatus == BookingStatus.Pending ||
                    usage.BookingStatus == BookingStatus.Confirmed ||
                    usage.BookingStatus == BookingStatus.Ongoing))
                {
                    continue;
                }

				// Usages with no tag, a non-positive tag id or a tag outside the requested ids are
				// skipped.
				if(usage.LocationTypeId == null || usage.LocationTypeId <= 0 || !locationTagIds.Contains(usage.LocationTypeId.Value))
                {
					continue;
                }

				// Both arrival and departure are needed to mark a range, so open-ended usages are
				// ignored.
				if(usage.Arrival == null) { continue; }
				if(usage.Departure == null) { continue; }

				DateTimeHourlyUsageContainer container;
				// A container is created the first time a tag appears, and later usages of that
				// tag add to the same container.
				if(!locationTypesUsage.TryGetValue(usage.LocationTypeId.Value, out container))
                {
					container = new DateTimeHourlyUsageContainer();
					locationTypesUsage[usage.LocationTypeId.Value] = container;
                }

                container.SetRangeInUse(usage.Arrival.Value, usage.Departure.Value);
            }

            return locationTypesUsage;
        }

		public double GetTotalPaid(long locId)
		{
			return this.AllPayments.Where(p => p.Mode == PaymentMode.Paid && p.LocationId == locId).Sum(p => p.Amount);
		}

		public double GetTotalDue(long locId)
		{
			// Paid entries are summed by Amount and due entries by BaseAmount.
			return this.AllPayments.Where(p => p.Mode == PaymentMode.Due && p.LocationId == locId).Sum(p => p.BaseAmount);
		}

		public double GetTotalDebt(long locId)
		{
			// For example, 100 due and 60 paid for the location gives a debt of 40.
			return this.GetTotalDue(locId) - this.GetTotalPaid(locId);
		}

        public OperationType Type
        {
            get { return OperationType.Booking; }
        }

        public Operation GetByOperationId(long operationId)
        {
            return Booking.GetById(operationId);
        }

        public Operation GetPendingOperation(long pId, long lId)
        {
            var pending = BusinessDomain.DataAccessProvider.GetPendingOperationWithPartner<Booking>(OperationType.Booking, pId, lId);

            if(pending != null)
            {
                // Loading the details would otherwise leave the booking flagged as changed, so
                // IsDirty is cleared afterwards.
                pending.LoadDetails(false);

                pending.IsDirty = false;
            }

            return pending;
        }

		public static KeyValuePair<BillingInterval, string>[] GetAllBillingIntervals()
		{
			return new KeyValuePair<BillingInterval, string>[]
			{
                new KeyValuePair<BillingInterval, string>(BillingInterval.Daily, Translator.GetString("Day")),
                new KeyValuePair<BillingInterval, string>(BillingInterval.Hourly, Translator.GetString("Hour")),
			};
		}

		public static KeyValuePair<int, string>[] GetAllQuantityMultipliers()
		{
			return new KeyValuePair<int, string>[]
			{
				new KeyValuePair<int, string>(0, "Total"),
				new KeyValuePair<int, string>(1, Translator.GetString("PerUnitOfTime")),
			};
		}

		public void AddNewDetailByType()
		{
            var list = this.DetailsByType;
			var newItem = list.AddNew();
		}

		private bool AllDetailsReferToDocument(Sale sale)
		{
			// A sale with no details counts as referring to the document, because All is true on
			// an empty sequence.
			return sale.Details.All(detail => detail.ReferenceDocumentId == referenceDocumentId);
		}

		private BookingDetailByType CreateDetailByType(IGrouping<string, BookingDetail> grouping)
        {
			return new BookingDetailByType(this, grouping);
        }

        /// <summary>
        /// Uses the same referenceDocumentId field as AllDetailsReferToDocument, but for a single
        /// booking detail.
        /// </summary>
        private bool MatchesBookingDetailReference(BookingDetail detail)
        {
            return detail.ReferenceDocumentId == referenceDocumentId;
        }
	}
}
