namespace Warehouse.AdvancedOperations.Business.Bookings
{
    /// <summary>
    /// Keys of the booking values kept as operation properties of the booking lines, and the names
    /// of the line properties that change with them. Each key is the name of the BookingDetail
    /// property that shows it.
    /// </summary>
    public partial class BookingProfile
    {
        public const string ArrivalKey = "Arrival";
        public const string ArrivalDateKey = "ArrivalDate";
        public const string DepartureKey = "Departure";
        public const string DepartureDateKey = "DepartureDate";
        public const string LocationTypeIdKey = "LocationTypeId";
        public const string LocationTypeNameKey = "LocationTypeName";
        public const string AdultsKey = "Adults";
        public const string GuestsQtyKey = "GuestsQty";
        public const string GuestIdKey = "GuestId";
        public const string GuestsKey = "Guests";
        public const string GuestsListKey = "GuestsList";
        public const string RateTypeKey = "RateType";
        public const string RateTypeNameKey = "RateTypeName";
        public const string BookingStatusKey = "BookingStatus";
        public const string CheckInKey = "CheckIn";
        public const string CheckOutKey = "CheckOut";
        public const string NoShowKey = "NoShow";

        /// <summary>
        /// Separates the names of a list shown as one text (the guests of a line).
        /// </summary>
        public const string ListSeparator = ", ";
    }
}
