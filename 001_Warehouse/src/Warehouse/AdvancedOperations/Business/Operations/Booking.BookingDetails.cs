/*
 * Keeps a booking's Arrival and Departure, its list of per-location details (additionalDetails)
 * and the billing interval of a BookingProfile consistent with one another.
 * AdjustBookingProperties pulls the booking's dates up from its details. AdjustBookingDetails
 * pushes new dates, a stay length and a location count down into the details, adding or removing
 * details to match. The BookingDetailByType overloads do the same for one group of details that
 * share a rate type. Changed details are passed to AdjustSaleDetails so their linked sale lines
 * follow. A removed detail that is already stored stays in the list with quantity 0 rather than
 * being deleted.
 */
using Mono.Addins;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Warehouse.Data;
using Warehouse.Business.Operations;
using Warehouse.Business;
using UD = Warehouse.Data;
using AO = Warehouse.AdvancedOperations.Business.Operations;
using BK = Warehouse.AdvancedOperations.Business.Bookings;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class Booking : OperationWithPropertiesBase<BookingSaleDetail, BookingDetail>, IReceiptOperation, IAdditionalOperation
    {
        /// <summary>
        /// Derives the booking's dates from its details: the earliest known arrival and the latest
        /// known departure. With no details, the current values are left as they are.
        /// </summary>
        public void AdjustBookingProperties()
        {
            if (additionalDetails.Count == 1)
            {
                Arrival = additionalDetails[0].Arrival;

                Departure = additionalDetails[0].Departure;
            }
            else if (additionalDetails.Count > 1)
            {
                // Min over nullable dates skips nulls, so if every detail lacks an arrival the
                // booking's Arrival becomes null.
                Arrival = additionalDetails.Select(x => x.Arrival).Where(x => x.HasValue).DefaultIfEmpty().Min();

                Departure = additionalDetails.Select(x => x.Departure).Where(x => x.HasValue).DefaultIfEmpty().Max();
            }
        }

        /// <summary>
        /// Recalculate details values based on given arrival, departure, stay and locations parameters.
        /// If any this parameters are given overwrite obsolete values from master object.
        /// </summary>
        public void AdjustBookingDetails(BK::BookingProfile profile, DateTime? arrivalDate = null, TimeSpan? arrivalTime = null, DateTime? departureDate = null, TimeSpan? departureTime = null, Int32? stay = null, Int32? locations = null)
        {
            // Date and time are combined when both are given. A time alone replaces only the time
            // of the existing Arrival, and leaves a null Arrival null.
            if (arrivalDate != null && arrivalTime != null)
            {
                Arrival = arrivalDate.Value.Add(arrivalTime.Value);
            }
            else if (arrivalDate != null)
            {
                Arrival = arrivalDate;
            }
            else if (arrivalTime != null)
            {
                Arrival = Arrival?.Date.Add(arrivalTime.Value);
            }

            if (departureDate != null && departureTime != null)
            {
                Departure = departureDate.Value.Add(departureTime.Value);
            }
            else if (departureDate != null)
            {
                Departure = departureDate;
            }
            else if (departureTime != null)
            {
                Departure = Departure?.Date.Add(departureTime.Value);
            }

            // The profile's interval decides whether a stay counts calendar days or hours. Any
            // other interval throws in each switch below.
            BillingInterval type = profile.BillingInterval;

            if (Arrival.HasValue)
            {
                if (stay != null)
                {

                    // With a daily stay, departure moves to the day arrival plus stay and keeps
                    // the departure time-of-day already set above. For example, arrival 10 Jan
                    // 14:00, stay 3 and a departure at 11:00 give 13 Jan 11:00.
                    TimeSpan? oldDepartureTime = null;

                    switch (type)
                    {
                        case BillingInterval.Daily:

                            oldDepartureTime = Departure?.TimeOfDay;

                            Departure = Arrival.Value.Date.AddDays(stay.Value);

                            if (oldDepartureTime != null)
                            {
                                Departure = Departure.Value.Add(oldDepartureTime.Value);
                            }
                            else if (departureTime != null)
                            {
                                Departure = Departure.Value.Add(departureTime.Value);
                            }
                            break;

                        case BillingInterval.Hourly:

                            Departure = Arrival.Value.AddHours(stay.Value);

                            break;

                        default:

                            throw new ArgumentOutOfRangeException(nameof(type), type, null);
                    }
                }
                else if (Departure == null)
                {
                    // With no stay and no departure, a default one-unit stay is assumed: the next
                    // day for daily billing, one hour later for hourly.
                    switch (type)
                    {
                        case BillingInterval.Daily:

                            Departure = Arrival.Value.Date.AddDays(1);

                            if (departureTime != null)
                            {
                                Departure = Departure.Value.Add(departureTime.Value);
                            }
                            break;

                        case BillingInterval.Hourly:

                            // A same-day departure time is used only if it falls after the arrival
                            // time. Otherwise departure is arrival plus one hour, so it never ends
                            // before it starts.
                            Departure = departureTime != null && departureTime > Arrival.Value.TimeOfDay ? Arrival.Value.Date.Add(departureTime.Value) : Arrival.Value.AddHours(1);

                            break;

                        default:

                            throw new ArgumentOutOfRangeException(nameof(type), type, null);
                    }
                }

                Int32? calculatedStay = stay;

                if (Departure != null)
                {
                    // A departure earlier than arrival is pulled up to arrival, which makes the
                    // stay 0 rather than negative.
                    if (Arrival > Departure) 
                    {
                        Departure = Arrival;
                    }
                    switch (type)
                    {
                        case BillingInterval.Daily:

                            // Daily stays count calendar-day boundaries and ignore times, so 10
                            // Jan 23:00 to 11 Jan 01:00 is 1 day.
                            TimeSpan difference = Departure.Value.Date - Arrival.Value.Date;
                            calculatedStay = (int)difference.TotalDays;
                            break;

                        case BillingInterval.Hourly:

                            TimeSpan difference2 = Departure.Value - Arrival.Value;
                            // The cast truncates, so 90 minutes counts as 1 hour.
                            calculatedStay = (int)difference2.TotalHours;
                            break;

                        default:

                            throw new ArgumentOutOfRangeException(nameof(type), type, null);
                    }
                }

                // Stays are capped at 100 units by moving departure. In the daily case this also
                // resets departure to midnight.
                if (calculatedStay > 100)
                {
                    calculatedStay = 100;

                    switch (type)
                    {
                        case BillingInterval.Daily:

                            Departure = Arrival.Value.Date.AddDays(calculatedStay.Value);

                            break;

                        case BillingInterval.Hourly:

                            Departure = Arrival.Value.AddHours(calculatedStay.Value);

                            break;

                        default:

                            throw new ArgumentOutOfRangeException(nameof(type), type, null);
                    }
                }
            }

            // When the booking has no dates of its own, the details' earliest arrival and latest
            // departure are used as the values to spread.
            DateTime? arrival = Arrival;

            if (!arrival.HasValue && additionalDetails.Any(x => x.Arrival.HasValue))
            {
                arrival = additionalDetails.Where(x => x.Arrival.HasValue).Min(x => x.Arrival.Value);
            }

            DateTime? departure = Departure;

            if (!departure.HasValue && additionalDetails.Any(x => x.Departure.HasValue))
            {
                departure = additionalDetails.Where(x => x.Departure.HasValue).Max(x => x.Departure.Value);
            }

            foreach (BookingDetail detail in additionalDetails)
            {
                Boolean adjusted = false;

                // A detail is overwritten only for the sides the caller actually passed. A stay
                // counts as a departure change because it moves Departure.
                if (detail.Arrival != arrival)
                {
                    if (arrivalDate != null || arrivalTime != null)
                    {
                        detail.Arrival = arrival.Value;

                        adjusted = true;
                    }
                }

                if (detail.Departure != departure)
                {
                    if (departureDate != null || departureTime != null || stay != null)
                    {
                        detail.Departure = departure.Value;

                        adjusted = true;
                    }
                }

                // Sale lines are recalculated only for details whose dates changed.
                if (adjusted)
                {
                    AdjustSaleDetails(profile, detail);
                }
            }

            // A stored place removed earlier stays in the list with quantity 0 and is not counted;
            // a new place is counted before its rate gives it a quantity.
            Func<BookingDetail, bool> isActive = x => x.DetailId <= 0 || x.Quantity != 0;

            // With no location count given, the current number of active details is kept. If there
            // are none, one location is assumed.
            if (locations == null && additionalDetails.Any(isActive))
            {
                locations = additionalDetails.Count(isActive);
            }

            if (locations == null)
            {
                locations = 1;
            }

            // New locations copy the resolved dates, start with one adult and list the partner as
            // guest when partnerId is set.
            for (int i = additionalDetails.Count(isActive); i < locations; i++)
            {
                BookingDetail detail = (BookingDetail)additionalDetails.AddNew();

                detail.Arrival = arrival;
                detail.Departure = departure;

                detail.Adults = 1;

                if (partnerId > 0)
                {
                    detail.GuestsIds = new[] { partnerId };
                }

                AdjustSaleDetails(profile, detail);
            }

            // Walks backwards so that removing a row does not shift rows still to be visited. The
            // walk stops once the active count is down to locations. Stored rows stay in the list
            // but turn inactive.
            for (int i = additionalDetails.Count - 1; i >= 0 && additionalDetails.Count(isActive) > locations; i--)
            {
                if (isActive(additionalDetails[i]))
                {
                    RemoveLocationDetail(profile, i);
                }
            }
        }

        /// <summary>
        /// Resizes one group of details to byType.Quantity. The group's own Details list and the
        /// booking's additionalDetails are changed together.
        /// </summary>
        public void AdjustBookingDetails(BK::BookingProfile profile, BookingDetailByType byType)
        {
            // The flag is restored in finally, so an exception while resizing cannot leave it set.
            Boolean backup = EditingFromDetailByType;

            try
            {
                EditingFromDetailByType = true;

                for (int i = byType.Details.Count; i < byType.Quantity; i++)
                {
                    BookingDetail lasti = byType.Details.LastOrDefault();

                    // Each new detail is inserted right after the group's last detail, which keeps
                    // the group contiguous in additionalDetails. An empty group appends at the
                    // end.
                    int ind = lasti != null ? additionalDetails.IndexOf(lasti) + 1 : additionalDetails.Count;

                    BookingDetail detail = new BookingDetail();

                    additionalDetails.Insert(ind, detail);

                    // Insert is used here instead of AddNew, so the item is subscribed explicitly
                    // before its properties are set.
                    SubscribeToItem(detail);

                    detail.Arrival = byType.Arrival;
                    detail.Departure = byType.Departure;

                    if (byType.LocationType != null)
                    {
                        detail.LocationTypeEvaluate(byType.LocationType);
                    }

                    detail.Adults = 1;

                    if (partnerId > 0)
                    {
                        detail.GuestsIds = new[] { partnerId };
                    }

                    // Pricing for the new detail comes through RateTypeEvaluate. That call adjusts
                    // sale lines only when the detail accepts the rate type.
                    RateTypeEvaluate(profile, detail, byType.RateTypeName, byType.ItemId);

                    byType.Details.Add(detail);
                }

                // Surplus details are taken from the end of the group. A detail no longer found in
                // additionalDetails is dropped from the group only.
                for (int i = byType.Details.Count - 1; i >= byType.Quantity; i--)
                {
                    BookingDetail removed = byType.Details[i];

                    byType.Details.RemoveAt(i);

                    int row = additionalDetails.IndexOf(removed);

                    if (row >= 0)
                    {
                        RemoveLocationDetail(profile, row);
                    }
                }
            }
            finally
            {
                EditingFromDetailByType = backup;
            }
        }

        /// <summary>
        /// Zeroes the guests and recalculates sale lines first, then retires the row. A detail with
        /// a stored id keeps its row with quantity 0, which isActive treats as removed. An unsaved
        /// detail is deleted outright.
        /// </summary>
        public void RemoveLocationDetail(BK::BookingProfile profile, Int32 row)
        {
            BookingDetail detail = additionalDetails[row];

            detail.Adults = 0;

            AdjustSaleDetails(profile, detail);

            if (detail.DetailId > 0)
            {
                detail.Quantity = 0;
            }
            else
            {
                additionalDetails.RemoveAt(row);
            }
        }

        /// <summary>
        /// The previous ItemId is captured before the detail changes, so AdjustSaleDetails can tell
        /// which item the sale lines came from.
        /// </summary>
        public void RateTypeEvaluate(BK::BookingProfile profile, BookingDetail detail, String rateTypeName, Int64 rateTypeItemId)
        {
            Int64 oldItemId = detail.ItemId;

            // When the detail reports no change, nothing is repriced.
            if (!detail.RateTypeEvaluate(rateTypeName, rateTypeItemId))
            {
                return;
            }

            // The detail's linked sale lines lose any manual price and are allowed to take price
            // rules.
            foreach (BookingSaleDetail saleDetail in Details.Where(x => x.BookingDetailId == detail.Id))
            {
                saleDetail.ManualSalePrice = false;

                saleDetail.AllowPriceRuleApplyWhenSaved = true;
            }

            AdjustSaleDetails(profile, detail, oldItemId);

            // The permission is cleared on every sale line afterwards, so it holds only during
            // this adjustment.
            foreach (BookingSaleDetail saleDetail in Details)
            {
                saleDetail.AllowPriceRuleApplyWhenSaved = false;
            }
        }

        /// <summary>
        /// Applies the per-detail adjustment to each detail of the group in turn, passing the same
        /// oldItemId to each.
        /// </summary>
        public void AdjustSaleDetails(BK::BookingProfile profile, BookingDetailByType detail, Int64? oldItemId = null)
        {
            foreach (BookingDetail item in detail.Details)
            {
                AdjustSaleDetails(profile, item, oldItemId);
            }
        }
    }
}
