namespace Warehouse.Business.Operations
{
    public partial class Operation
    {
        /// <summary>
        /// Keys (by name) of the properties a booking's lines keep of their assortment.
        /// </summary>
        protected enum AssortimentProperties
        {
            AssortimentType,
            SourceDetail
        }

        /// <summary>
        /// Keys (by name) of the property a sale keeps of the booking it was made for.
        /// </summary>
        protected enum BookingProperties
        {
            Booking
        }

        /// <summary>
        /// Keys (by name) of the properties of orders and the sales made from them.
        /// </summary>
        protected enum OrderProperties
        {
            OrderTime,
            OrderAdditionalInvoiceInfo,
            OrderInterimInvoice
        }
    }
}
