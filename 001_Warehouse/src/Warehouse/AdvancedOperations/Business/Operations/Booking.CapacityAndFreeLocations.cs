/*
 * Checks booking capacity and lists free locations by collecting the ongoing and pending booking
 * usages in a date window and marking their arrival-to-departure ranges hour by hour in usage
 * containers, kept per location and per location type. The window is the booking's own Arrival and
 * Departure. When either is null, the earliest arrival or latest departure among the additional
 * details is used instead. CheckUsageCapacity reads these containers and throws when a detail
 * would overbook a location or a location type. The GetAllAvailable methods derive the same window
 * and pass it to lookups of free locations or location types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.AdvancedOperations.Business.Entities;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;
using Warehouse.Data.Model;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class Booking : OperationWithPropertiesBase<BookingSaleDetail, BookingDetail>, IReceiptOperation, IAdditionalOperation
    {
        /// <summary>
        /// Reads the Booking operation properties that match the string-table property name and
        /// this booking id. Properties without an operation number are dropped. The result is the
        /// distinct pairs of operation number and optional detail id.
        /// </summary>
        public static Tuple<long, long?>[] GetAllSaleIdsById(long bookingId)
        {
            return OperationProperty.GetAll(OperationType.Booking, null, null, StringTable.GetString2(-1981936129), bookingId).Select(p => new Tuple<long?, long?>(p.OperationNumber, p.OperationDetailId))
                .Where(t => t.Item1.HasValue).Select(t => new Tuple<long, long?>(t.Item1.Value, t.Item2)).Distinct().ToArray();
        }

        /// <summary>
        /// Throws InsufficientItemAvailabilityException when an additional detail collides with
        /// existing ongoing or pending usage. That can happen on its specific location or by using
        /// up every location of its location type. Otherwise it returns without effect.
        /// </summary>
        private void CheckUsageCapacity()
        {
            var type = operationType;

            // Operation types whose numeric value exceeds 1000 skip the whole check.
            if ((int) type > 1000)
            {
                return;
            }

            // Window start: Arrival, or the earliest detail arrival if Arrival is null. If no
            // detail has an arrival either, null is passed on to GetAllUsages.
            var max = Arrival;

            if (max == null)
            {
                if (additionalDetails.Any(d => d.Arrival != null))
                {
                    max = additionalDetails.Where(d => d.Arrival != null).Min(d => d.Arrival.Value);
                }
            }

            // Window end: Departure, or the latest detail departure. For example, details
            // departing on the 3rd and the 5th give the 5th.
            var min = Departure;

            if (min == null)
            {
                if (additionalDetails.Any(d => d.Departure != null))
                {
                    min = additionalDetails.Where(d => d.Departure != null).Max(d => d.Departure.Value);
                }
            }

            var availabilities = new Dictionary<long, DateTimeHourlyUsageContainer>();
            var typeAvailabilities = new Dictionary<long, DateTimeHourlyUsageContainer>();
            // Usages recorded for details this booking already holds (positive DetailId) are left
            // out, so those details are not counted against themselves.
            var excludedDetailIds = new HashSet<long>(AdditionalDetails.Where(d => d.DetailId > 0).Select(d => d.DetailId));
            // Only location types that this booking's details ask for are tallied. Usage of other
            // types is ignored.
            var locationTypeIds = new HashSet<long>(AdditionalDetails.Where(d => d.LocationTypeId > 0).Select(d => d.LocationTypeId.Value));

            foreach (var usage in BookingUsage.GetAllUsages(max, min))
            {
                // Other statuses are ignored, and so are usages missing either date, because they
                // cannot be placed on the hourly grid.
                if (usage.BookingStatus.IsIn(BookingStatus.Ongoing, BookingStatus.Pending) && !excludedDetailIds.Contains(usage.DetailId) && usage.Arrival != null && usage.Departure != null)
                {
                    if (usage.LocationId > 0)
                    {
                        DateTimeHourlyUsageContainer container;

                        if (!availabilities.TryGetValue(usage.LocationId, out container))
                        {
                            container = new DateTimeHourlyUsageContainer();
                            availabilities[usage.LocationId] = container;
                        }

                        container.SetRangeInUse(usage.Arrival.Value, usage.Departure.Value);

                        if (usage.LocationTypeId == null || usage.LocationTypeId <= 0)
                        {
                            // A usage with no type gets the first tag of its location that a
                            // detail asks for, so the type tally below can still count it. If no
                            // tag matches, the type stays null.
                            usage.LocationTypeId = Warehouse.Business.Entities.LocationsTag.GetAllForLocation(usage.LocationId).FirstOrDefault(lt => locationTypeIds.Contains(lt.Id))?.Id;
                        }
                    }

                    if (usage.LocationTypeId > 0 && locationTypeIds.Contains(usage.LocationTypeId.Value))
                    {
                        DateTimeHourlyUsageContainer container;

                        if (!typeAvailabilities.TryGetValue(usage.LocationTypeId.Value, out container))
                        {
                            container = new DateTimeHourlyUsageContainer();
                            typeAvailabilities[usage.LocationTypeId.Value] = container;
                        }

                        container.SetRangeInUse(usage.Arrival.Value, usage.Departure.Value);
                    }
                }
            }

            // For each tracked type, the peak overlapping usage is compared with the location
            // count returned for that type. For example, 3 locations and a peak of 3 overlapping
            // usages throws, while a peak of 2 passes.
            foreach (var availability in typeAvailabilities)
            {
                var totalCount = Warehouse.Business.Entities.Location.GetCount(null, new[] { availability.Key }, false);

                foreach (var locationDetail in AdditionalDetails.Where(d => d.LocationTypeId == availability.Key))
                {
                    // A detail without both dates is checked against the peak over the whole
                    // tracked period instead of its own range.
                    var usage = locationDetail.Arrival != null && locationDetail.Departure != null
                        ? availability.Value.GetMaxUsage(locationDetail.Arrival.Value, locationDetail.Departure.Value)
                        : availability.Value.GetMaxUsage();

                    if (usage >= totalCount)
                    {
                        throw new Warehouse.Data.InsufficientItemAvailabilityException(locationDetail.ItemName, locationDetail.ItemId) { LocationTypeId = locationDetail.LocationTypeId };
                    }
                }
            }

            // A detail bound to a specific location fails as soon as any existing usage overlaps
            // its range (usage above zero). A location with no recorded usage has no container and
            // passes.
            foreach (var locationDetail in AdditionalDetails.Where(d => d.LocationId > 0))
            {
                DateTimeHourlyUsageContainer availability;

                if (availabilities.TryGetValue(locationDetail.LocationId, out availability))
                {
                    var usage = locationDetail.Arrival != null && locationDetail.Departure != null
                        ? availability.GetMaxUsage(locationDetail.Arrival.Value, locationDetail.Departure.Value)
                        : availability.GetMaxUsage();

                    if (usage > 0)
                    {
                        throw new Warehouse.Data.InsufficientItemAvailabilityException(locationDetail.ItemName, locationDetail.ItemId) { LocationId = locationDetail.LocationId };
                    }
                }
            }
        }

        /// <summary>
        /// Derives the window the same way as CheckUsageCapacity and hands it to the static
        /// overload.
        /// </summary>
        public IManageableListModel<Warehouse.Business.Entities.Location> GetAllAvailableLocations(long[] locationTagIds)
        {
            var max = Arrival;

            if (max == null)
            {
                if (additionalDetails.Any(d => d.Arrival != null))
                {
                    max = additionalDetails.Where(d => d.Arrival != null).Min(d => d.Arrival.Value);
                }
            }

            var min = Departure;

            if (min == null)
            {
                if (additionalDetails.Any(d => d.Departure != null))
                {
                    min = additionalDetails.Where(d => d.Departure != null).Max(d => d.Departure.Value);
                }
            }

            return GetAllAvailableLocations(locationTagIds, max, min);
        }

        /// <summary>
        /// Returns the non-group locations under the given tags, descendant tags included, that no
        /// ongoing or pending usage in the from–to window refers to. A null from or to is passed to
        /// GetAllUsages as is.
        /// </summary>
        public static IManageableListModel<Warehouse.Business.Entities.Location> GetAllAvailableLocations(long[] locationTagIds, DateTime? from, DateTime? to)
        {
            var availabilities = new Dictionary<long, DateTimeHourlyUsageContainer>();
            var locationIds = new HashSet<long>();

            foreach (var usage in BookingUsage.GetAllUsages(from, to))
            {
                if (usage.BookingStatus.IsIn(BookingStatus.Ongoing, BookingStatus.Pending))
                {
                    if (usage.LocationId > 0)
                    {
                        // Any ongoing or pending usage of a location removes that location from
                        // the result, even when the usage lacks dates.
                        locationIds.Add(usage.LocationId);

                        if (usage.LocationTypeId == null || usage.LocationTypeId <= 0)
                        {
                            // Untyped usages take the first of their location's tags that is among
                            // the requested tags.
                            usage.LocationTypeId = Warehouse.Business.Entities.LocationsTag.GetAllForLocation(usage.LocationId).FirstOrDefault(lt => locationTagIds.Contains(lt.Id))?.Id;
                        }
                    }

                    if (usage.LocationTypeId > 0 && locationTagIds.Contains(usage.LocationTypeId.Value) && usage.Arrival != null && usage.Departure != null)
                    {
                        DateTimeHourlyUsageContainer container;

                        if (!availabilities.TryGetValue(usage.LocationTypeId.Value, out container))
                        {
                            container = new DateTimeHourlyUsageContainer();
                            availabilities[usage.LocationTypeId.Value] = container;
                        }

                        container.SetRangeInUse(usage.Arrival.Value, usage.Departure.Value);
                    }
                }
            }

            // Each tag's locations are fetched with descendants, then groups and occupied
            // locations are filtered out.
            return new BindingListModel<Warehouse.Business.Entities.Location>(locationTagIds.SelectMany(t => Warehouse.Business.Entities.Location.GetAllForTag(null, t, includeDescendants: true)).Where(l => !l.IsGroup && !locationIds.Contains(l.Id)).ToList(), true);
        }

        /// <summary>
        /// Uses the same window derivation as GetAllAvailableLocations and passes it to the
        /// overload that takes explicit from and to.
        /// </summary>
        public IManageableListModel<BookingTypeAvailability> GetAllAvailableLocationTypes(long[] locationTagIds)
        {
            var from = this.Arrival;

            if (@from == null)
            {
                if (additionalDetails.Any(d => d.Arrival != null))
                {
                    @from = additionalDetails.Where(d => d.Arrival != null).Min(d => d.Arrival.Value);
                }
            }

            var to = Departure;

            if (to == null)
            {
                if (additionalDetails.Any(d => d.Departure != null))
                {
                    to = additionalDetails.Where(d => d.Departure != null).Max(d => d.Departure.Value);
                }
            }

            return GetAllAvailableLocationTypes(locationTagIds, from, to);
        }
    }
}
