namespace Warehouse.Data
{
    /// <summary>
    /// The state of a booking (stored as its number in the booking's properties).
    /// </summary>
    public enum BookingStatus
    {
        Nothing = 0,
        Inquired = 1,
        Pending = 2,
        Confirmed = 3,
        Checked = 4,
        Arrived = 5,
        InProgress = 6,
        Ongoing = 7,
        Completed = 8,
        NoShow = 9,
        Cancelled = 10
    }
}
