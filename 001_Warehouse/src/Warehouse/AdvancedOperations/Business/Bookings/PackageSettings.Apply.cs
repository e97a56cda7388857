using System;
using System.Linq;

namespace Warehouse.AdvancedOperations.Business.Bookings
{
    public partial class PackageSettings
    {
        private string[] _codes;

        /// <summary>
        /// The codes of the booking lines whose sale lines the package's discount applies to.
        /// </summary>
        public string[] Codes
        {
            get { return _codes ?? (_codes = new string[0]); }
            set { _codes = value; }
        }

        /// <summary>
        /// Whether the package is added by itself to the matching booking lines (see Date,
        /// Period and RoomType); off by default.
        /// </summary>
        public bool AutoApply { get; set; }

        /// <summary>
        /// The id of the location an auto-applied package is for.
        /// </summary>
        public long Date { get; set; }

        /// <summary>
        /// The period of the stay an auto-applied package is for.
        /// </summary>
        public BookingPeriod Period { get; set; }

        /// <summary>
        /// The room type (rate item) an auto-applied package is for.
        /// </summary>
        public RoomType RoomType { get; set; }
    }

    /// <summary>
    /// The period of a stay a package is given for.
    /// </summary>
    public enum BookingPeriod
    {
        Any,
        Night,
        Day,
        Week,
        Month
    }

    /// <summary>
    /// A room type, by the id of the item it is rented as.
    /// </summary>
    public enum RoomType : long
    {
        Any = 0
    }

    public static class BookingPeriodExtensions
    {
        /// <summary>
        /// The period named by <paramref name="text"/> (a BookingPeriod name, any case); Any when
        /// the text names none.
        /// </summary>
        public static BookingPeriod ToBookingPeriod(this string text)
        {
            BookingPeriod period;
            if (string.IsNullOrWhiteSpace(text) || !Enum.TryParse(text.Trim(), true, out period) || !Enum.IsDefined(typeof(BookingPeriod), period))
                return BookingPeriod.Any;

            return period;
        }
    }
}
