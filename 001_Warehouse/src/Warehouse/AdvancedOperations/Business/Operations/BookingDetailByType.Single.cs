namespace Warehouse.AdvancedOperations.Business.Operations
{
    public partial class BookingDetailByType
    {
        /// <summary>
        /// A group that starts with one booking line.
        /// </summary>
        public BookingDetailByType(Booking booking, BookingDetail sourceDetail)
            : this(booking, new[] { sourceDetail })
        {
        }
    }
}
