using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class Booking
    {
        /// <summary>
        /// The bookings of the location (of every location when null), with their additional
        /// details, whose start lies in [startStart, startEnd]; a null bound is open. The start
        /// is the booking's arrival, else the earliest arrival of its details.
        /// </summary>
        public static List<Booking> GetAll(long? locationId = null, DateTime? startStart = null, DateTime? startEnd = null)
        {
            var result = new List<Booking>();
            foreach (Booking booking in GetAll(locationId, null, null, null, null, false, true))
            {
                DateTime? start = booking.Arrival ?? booking.AdditionalDetails.Where(d => d.Arrival.HasValue).Select(d => d.Arrival).Min();
                if (start == null)
                    continue;

                if (startStart.HasValue && start.Value < startStart.Value)
                    continue;

                if (startEnd.HasValue && start.Value > startEnd.Value)
                    continue;

                result.Add(booking);
            }

            return result;
        }
    }
}
