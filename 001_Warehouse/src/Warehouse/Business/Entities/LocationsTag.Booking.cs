using System.Linq;
using Warehouse.AdvancedOperations.Business.Bookings;

namespace Warehouse.Business.Entities
{
    public partial class LocationsTag
    {
        /// <summary>
        /// True when the tag is one of the location types of the current booking profile, so the
        /// booking screens show it.
        /// </summary>
        public bool IsShownForBooking
        {
            get { return BookingProfile.GetCurrent().LocationTypesSettings.Any(s => s.TagId == Id); }
        }
    }
}
