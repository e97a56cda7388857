/*
 * Finds checked-in bookings that can take a room charge and moves a payment's sale onto a chosen
 * booking. Searches run either by room name or by guest name, and each match becomes a
 * HotelReservation with the booking id as text. The transfer step reads that id back as a long, so
 * the search output and the transfer input share the same invariant-culture id format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Addins;
using Warehouse.AdvancedOperations.Business.Bookings;
using Warehouse.AdvancedOperations.Business.Operations;
using Warehouse.AdvancedOperations.HotelLink.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

// ReSharper disable once CheckNamespace
namespace Warehouse.AdvancedOperations.HotelLink
{
    /// <summary>
    /// Mono.Addins picks up this class as an extension at the payment processor path.
    /// </summary>
    [Extension("/Warehouse/Business/PaymentProcessor")]
    internal class HotelLinkMineLorProcessor : HotelLinkProcessorBase
    {
        public override string TypeName => "MineLor";

        /// <summary>
        /// The translated template gets the product name put into its placeholder.
        /// </summary>
        public override string DisplayTypeName => string.Format(Translator.GetString("{0} Internal Booking", "ProductName"), DataHelper.ProductName);

        public override HotelLinkType HotelLinkType => HotelLinkType.MineLor;

        protected override HotelReservationSearchType[] AvailableSearchTypes =>
            new[] { HotelReservationSearchType.Room, HotelReservationSearchType.Guest };

        protected override HotelReservation[] SearchForReservations(string searchTerm, HotelReservationSearchType searchType)
        {
            var now = BusinessDomain.Now;

            var bookingProfile = BookingProfile.GetCurrent();
            // Without arrival and departure times, the current moment is cut to midnight so that
            // date-only bookings line up with the search bounds.
            if (!bookingProfile.EnableArrivalAndDepartureTimes)
                now = now.Date;

            switch (searchType)
            {
                case HotelReservationSearchType.Room:
                    // Only locations whose Name matches the search term are kept, and each one is
                    // then searched for bookings on its own.
                    var locations = Location.GetAll();
                    locations.FilterProperties.Add("Name");
                    locations.SetFilter(searchTerm);

                    // Now is passed as both bounds of the start range, and a booking is kept only
                    // if one of its details for this location is Checked. The guest name comes
                    // from the first detail for the location, or is empty if there is none.
                    return locations.SelectMany(l => Booking.GetAll(l.Id, startStart: now, startEnd: now)
                        .Where(b => ((Booking)b).AdditionalDetails.Any(d => d.BookingStatus == BookingStatus.Checked && d.LocationId == l.Id))
                        .Select(b => new HotelReservation
                                     {
                                         Id = ((Booking)b).Id.ToString(CultureInfo.InvariantCulture),
                                         Room = l.Name,
                                         RoomId = l.Id,
                                         FirstName = b.AdditionalDetails.FirstOrDefault(d => d.LocationId == l.Id)?.Guests ?? string.Empty,
                                         CanAcceptRoomCharge = true
                                     })).ToArray();

                case HotelReservationSearchType.Guest:
                    // Both the term and each Guests value are lowercased, so the Contains match
                    // ignores case.
                    searchTerm = searchTerm.ToLowerInvariant();

                    return Booking.GetAll(startStart: now, startEnd: now)
                        .Where(b => ((Booking)b).AdditionalDetails.Any(d => d.BookingStatus == BookingStatus.Checked))
                        .SelectMany(b =>
                                    {
                                        List<HotelReservation> ret = new List<HotelReservation>();
                                        // Each matching detail adds its own entry, so a booking
                                        // with two matching rooms gives two reservations with the
                                        // same Id.
                                        foreach (BookingDetail d in ((Booking)b).AdditionalDetails.Where(d => d.Guests.ToLowerInvariant().Contains(searchTerm)))
                                        {
                                            ret.Add(new HotelReservation
                                                    {
                                                        Id = ((Booking)b).Id.ToString(CultureInfo.InvariantCulture),
                                                        Room = d.LocationName,
                                                        RoomId = d.LocationId,
                                                        FirstName = d.Guests,
                                                        CanAcceptRoomCharge = true
                                                    });
                                        }
                                        return ret;
                                    })
                        .ToArray();

                default:
                    // An unknown search type gives an empty array, not null.
                    return new HotelReservation[0];
            }
        }

        protected override bool TransferPaymentToReservationId(Payment payment, string reservationId, string locationId)
        {
            var parentOperation = payment.ParentOperation as Sale;
            if (parentOperation == null)
            {
                // A missing parent is loaded by id only for Sale or TableService payments with a
                // positive OperationId. Anything else returns false with nothing changed.
                if ((payment.OperationType == OperationType.Sale ||
                     payment.OperationType == OperationType.TableService) &&
                    payment.OperationId > 0)
                    parentOperation = Sale<SaleDetail>.GetById(payment.OperationId);

                if (parentOperation == null)
                    return false;
            }

            // The id must parse as a long, for example "42" becomes 42. Input such as "abc"
            // returns false before any property is written.
            if (!long.TryParse(reservationId, out var longReservationId))
                return false;

            parentOperation.SetPropertyValue(OperationProperty.PARENT_OPERATION_KEY, longReservationId);
            parentOperation.SetPropertyValue(OperationProperty.PARENT_OPERATION_KEY, locationId);
            parentOperation.CommitProperties();

            // The payment is tied to the sale, its quantity is set to zero, and then it is saved.
            payment.ParentOperation = parentOperation;
            payment.Quantity = 0;
            payment.CommitChanges();
            return true;
        }
    }
}
